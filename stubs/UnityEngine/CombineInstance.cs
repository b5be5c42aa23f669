// Stands in for UnityEngine.CombineInstance: one part for Mesh.CombineMeshes, a submesh and where it goes.
namespace UnityEngine
{
    public struct CombineInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
        public Matrix4x4 transform;
    }
}
