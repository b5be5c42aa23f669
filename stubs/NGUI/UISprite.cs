// Stands in for NGUI's UISprite: a widget showing one sprite of an atlas; atlas, sprite name and fill amount are kept as state.
using UnityEngine;

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName = string.Empty;

    float fill = 1f;

    // The part of the sprite shown, 0..1 (a filled sprite, as used for cool-down masks).
    public float fillAmount
    {
        get { return fill; }
        set { fill = Mathf.Clamp01(value); }
    }
}
