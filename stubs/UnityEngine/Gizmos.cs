// Stands in for UnityEngine.Gizmos: editor drawing; there is no scene view, so nothing is drawn.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color = new Color(1f, 1f, 1f, 1f);

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
