// Stands in for UnityEngine.SkinnedMeshRenderer: a mesh bent by bones (state only).
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        Transform[] boneList = new Transform[0];

        public Mesh sharedMesh;
        public Transform rootBone;

        public Transform[] bones
        {
            get { return (Transform[])boneList.Clone(); }
            set { boneList = value == null ? new Transform[0] : (Transform[])value.Clone(); }
        }

        internal override Mesh DrawnMesh
        {
            get { return sharedMesh; }
        }
    }
}
