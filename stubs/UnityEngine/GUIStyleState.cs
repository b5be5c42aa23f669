// Stands in for UnityEngine.GUIStyleState: a GUIStyle's background and text colour in one state.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.black;

        internal GUIStyleState Copy()
        {
            GUIStyleState copy = new GUIStyleState();
            copy.background = background;
            copy.textColor = textColor;
            return copy;
        }
    }
}
