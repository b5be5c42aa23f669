// Stands in for UnityEngine.GUI (IMGUI, with ScaleMode): draws nothing, keeps the frame's label and button texts for the host, and reports host clicks.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        // Stand-in only: what the last OnGUI pass drew. Labels are kept as their text, buttons
        // and toggles as "[key]": the text, or the style's name when the text is empty, with
        // "#2", "#3"... added when the same key comes again in the pass.
        public static readonly List<string> drawn = new List<string>();

        static readonly List<string> clicks = new List<string>();
        static readonly Dictionary<string, int> keysSeen = new Dictionary<string, int>();
        static GUISkin defaultSkin = new GUISkin();
        static GUISkin currentSkin;

        public static bool enabled = true;
        public static Color color = Color.white;
        public static Color contentColor = Color.white;
        public static Color backgroundColor = Color.white;
        public static int depth;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        public delegate void WindowFunction(int id);

        public static GUISkin skin
        {
            get { return currentSkin ?? defaultSkin; }
            set { currentSkin = value; }
        }

        // Stand-in only: clicks the button or toggle with this key in the next OnGUI pass.
        public static void Click(string key)
        {
            clicks.Add(key);
        }

        internal static void BeginPass()
        {
            drawn.Clear();
            keysSeen.Clear();
            Event.current = new Event();
        }

        internal static void EndPass()
        {
            clicks.Clear();
        }

        static void Record(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                drawn.Add(text);
            }
        }

        static bool Clickable(string text, GUIStyle style)
        {
            string key = string.IsNullOrEmpty(text) ? (style == null ? string.Empty : style.name) : text;
            int seen;
            keysSeen.TryGetValue(key, out seen);
            keysSeen[key] = ++seen;
            if (seen > 1)
            {
                key += "#" + seen;
            }
            drawn.Add("[" + key + "]");
            if (enabled && !Event.current.used && clicks.Remove(key))
            {
                return true;
            }
            return false;
        }

        public static void Label(Rect position, string text)
        {
            Record(text);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Record(text);
        }

        public static void Label(Rect position, Texture image)
        {
        }

        public static void Label(Rect position, Texture image, GUIStyle style)
        {
        }

        public static bool Button(Rect position, string text)
        {
            return Clickable(text, skin.GetStyle("button"));
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return Clickable(text, style);
        }

        public static bool Button(Rect position, Texture image)
        {
            return Clickable(image == null ? null : image.name, skin.GetStyle("button"));
        }

        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            return Clickable(image == null ? null : image.name, style);
        }

        /// <summary>
        /// Returns the text unchanged because no typing reaches it here. Unity's TextField returns
        /// the edited text.
        /// </summary>
        public static string TextField(Rect position, string text)
        {
            Record(text);
            return text;
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            return Toggle(position, value, text, skin.GetStyle("toggle"));
        }

        public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
        {
            return Clickable(text, style) ? !value : value;
        }

        public static void DrawTexture(Rect position, Texture image)
        {
        }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
        {
        }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
        {
        }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
        {
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            return Window(id, clientRect, func, text, skin.GetStyle("window"));
        }

        /// <summary>
        /// Calls func at once and returns clientRect as given. Unity runs the window function in
        /// its own pass and can return a dragged rect.
        /// </summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
        {
            Record(text);
            func(id);
            return clientRect;
        }

        internal static void ResetState()
        {
            drawn.Clear();
            clicks.Clear();
            keysSeen.Clear();
            defaultSkin = new GUISkin();
            currentSkin = null;
            enabled = true;
            color = Color.white;
            contentColor = Color.white;
            backgroundColor = Color.white;
            depth = 0;
            matrix = Matrix4x4.identity;
            Event.current = new Event();
        }
    }

    public enum ScaleMode
    {
        StretchToFill = 0,
        ScaleAndCrop = 1,
        ScaleToFit = 2
    }
}
