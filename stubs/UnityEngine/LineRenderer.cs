// Stands in for UnityEngine.LineRenderer: the points and widths of a drawn line (state only).
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        public bool useWorldSpace = true;

        public void SetVertexCount(int count)
        {
            Vector3[] resized = new Vector3[Mathf.Max(0, count)];
            System.Array.Copy(positions, resized, Mathf.Min(positions.Length, resized.Length));
            positions = resized;
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            positions[index] = position;
        }
    }
}
