// Stands in for UnityEngine.GUISkin: a set of named GUIStyles and a font.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUISkin : Object
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(System.StringComparer.OrdinalIgnoreCase);

        public Font font;

        // The skins here hold no drawn styles: one asked for by name is made blank, with that name.
        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle style;
            if (!styles.TryGetValue(styleName ?? string.Empty, out style))
            {
                style = new GUIStyle();
                style.name = styleName ?? string.Empty;
                styles[style.name] = style;
            }
            return style;
        }
    }
}
