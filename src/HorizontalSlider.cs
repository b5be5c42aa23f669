using UnityEngine;

/// <summary>
/// An IMGUI slider drawn with a bar and a thumb texture; pressing on the bar moves the value to
/// the touched point.
/// </summary>
[System.Serializable]
public class HorizontalSlider
{
    public Texture2D barTexture;
    public Texture2D thumbTexture;

    public float Draw(Rect area, float min, float max, float value, Vector2 thumbSize)
    {
        if (Input.GetMouseButton(0))
        {
            Vector2 touch = Input.mousePosition;
            touch.y = Screen.height - touch.y;
            Rect hit = new Rect(area.x, area.y - thumbSize.y / 2, area.width, area.height + thumbSize.y);
            if (hit.Contains(touch))
            {
                value = Mathf.Lerp(min, max, (touch.x - area.x) / area.width);
            }
        }
        float t = Mathf.InverseLerp(min, max, value);
        GUI.DrawTexture(area, barTexture);
        GUI.DrawTexture(new Rect(area.x + t * area.width - thumbSize.x / 2, area.y + (area.height - thumbSize.y) / 2, thumbSize.x, thumbSize.y), thumbTexture);
        return value;
    }
}
