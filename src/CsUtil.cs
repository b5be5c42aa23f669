using UnityEngine;

/// <summary>
/// Small helpers for the IMGUI screens: style sizing and time strings.
/// </summary>
public static class CsUtil
{
    // The size is a design-space height, scaled to the screen like CsGUI.CY. Colour and anchor
    // are changed only when given.
    public static void AdjustGUIStyle(ref GUIStyle style, int fontSize, Color? color = null, TextAnchor? anchor = null, bool wordWrap = false)
    {
        if (style == null)
        {
            style = new GUIStyle();
        }
        style.fontSize = (int)CsGUI.CY(fontSize);
        if (color.HasValue)
        {
            style.normal.textColor = color.Value;
        }
        if (anchor.HasValue)
        {
            style.alignment = anchor.Value;
        }
        style.wordWrap = wordWrap;
    }

    // 75 gives "01:15"; minutes are not capped, so 3700 gives "61:40".
    public static string GetStrBySeconds(int seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    // 3700 gives "01:01:40".
    public static string GetFullStrBySeconds(int seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }
}
