// Stands in for UnityEngine.GUILayout: areas and labels, kept like GUI's for the host.
namespace UnityEngine
{
    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static void Label(string text)
        {
            GUI.Label(new Rect(0f, 0f, 0f, 0f), text);
        }
    }
}
