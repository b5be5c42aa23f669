// Stands in for UnityEngine.MeshFilter: the mesh an object shows.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        Mesh meshValue;
        bool instanced;

        public Mesh sharedMesh
        {
            get { return meshValue; }
            set
            {
                meshValue = value;
                instanced = false;
            }
        }

        // Reading mesh gives this filter its own copy of a shared mesh, once, as in Unity.
        public Mesh mesh
        {
            get
            {
                if (!instanced && meshValue != null)
                {
                    Mesh copy = new Mesh();
                    copy.CopyFrom(meshValue);
                    copy.name = meshValue.name + " Instance";
                    meshValue = copy;
                }
                instanced = true;
                return meshValue;
            }
            set
            {
                meshValue = value;
                instanced = true;
            }
        }
    }
}
