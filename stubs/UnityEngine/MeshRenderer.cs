// Stands in for UnityEngine.MeshRenderer: draws the mesh of the object's MeshFilter (state only).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
        internal override Mesh DrawnMesh
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                return filter == null ? null : filter.sharedMesh;
            }
        }
    }
}
