// Stands in for UnityEngine.TextMesh: text shown in the 3D scene (kept, not drawn).
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = string.Empty;
        public int fontSize;
    }
}
