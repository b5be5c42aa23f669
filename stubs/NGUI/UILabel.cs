// Stands in for NGUI's UILabel: a widget showing text; the text is kept, wrapped and measured (nothing is drawn).
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
    // Widest a line may be, in pixels (0: no limit). Text wider than that wraps when multiLine is on.
    public int lineWidth;
    public bool multiLine = true;

    string labelText = string.Empty;

    static readonly Regex colorCodes = new Regex(@"\[([0-9a-fA-F]{6}|-)\]");

    public string text
    {
        get { return labelText; }
        set { labelText = value ?? string.Empty; }
    }

    // The printed size in font-size units (the label's scale is its font size in pixels): x is the
    // widest line, y the number of lines.
    public Vector2 relativeSize
    {
        get
        {
            float widest = 0f;
            List<string> lines = PrintedLines();
            foreach (string line in lines)
            {
                widest = Mathf.Max(widest, LineWidth(line));
            }
            return new Vector2(widest, Mathf.Max(1, lines.Count));
        }
    }

    // The text as shown: colour codes like [ff0000] and [-] taken out, wrapped at lineWidth.
    public string processedText
    {
        get { return string.Join("\n", PrintedLines().ToArray()); }
    }

    // Stand-in only: the text of every label now shown (active, enabled, with alpha, under an
    // enabled panel), in hierarchy order, for the host to print what NGUI shows.
    public static List<string> VisibleTexts()
    {
        List<string> texts = new List<string>();
        foreach (GameObject go in EngineLoop.objects.ToArray())
        {
            if (!go.destroyed && go.transform.parent == null)
            {
                CollectVisible(go.transform, texts);
            }
        }
        return texts;
    }

    static void CollectVisible(Transform t, List<string> texts)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        foreach (UILabel label in t.gameObject.GetComponents<UILabel>())
        {
            if (label.isVisible && label.labelText.Length > 0)
            {
                texts.Add(label.processedText);
            }
        }
        foreach (Transform child in t.children.ToArray())
        {
            CollectVisible(child, texts);
        }
    }

    List<string> PrintedLines()
    {
        string plain = colorCodes.Replace(labelText, string.Empty);
        List<string> lines = new List<string>();
        float scale = Mathf.Abs(transform.localScale.x);
        float limit = lineWidth > 0 && scale > 0f ? lineWidth / scale : 0f;
        string[] paragraphs = multiLine ? plain.Split('\n') : new string[] { plain.Replace("\n", " ") };
        foreach (string paragraph in paragraphs)
        {
            if (limit <= 0f)
            {
                lines.Add(paragraph);
                continue;
            }
            StringBuilder line = new StringBuilder();
            float width = 0f;
            foreach (char c in paragraph)
            {
                float w = GlyphWidth(c);
                if (line.Length > 0 && width + w > limit)
                {
                    if (!multiLine)
                    {
                        break;
                    }
                    lines.Add(line.ToString());
                    line.Length = 0;
                    width = 0f;
                }
                line.Append(c);
                width += w;
            }
            lines.Add(line.ToString());
            if (!multiLine)
            {
                break;
            }
        }
        return lines;
    }

    static float LineWidth(string line)
    {
        float width = 0f;
        foreach (char c in line)
        {
            width += GlyphWidth(c);
        }
        return width;
    }

    // A full-width (CJK) character is one font size wide, any other half of one.
    static float GlyphWidth(char c)
    {
        return c >= '\u2E80' ? 1f : 0.5f;
    }
}
