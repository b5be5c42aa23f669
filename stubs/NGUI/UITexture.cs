// Stands in for NGUI's UITexture: a widget showing a whole texture with its material; both are kept as state.
using UnityEngine;

public class UITexture : UIWidget
{
    Texture texture;
    Material widgetMaterial;

    // The texture shown: the one given here, else the material's main texture.
    public Texture mainTexture
    {
        get { return texture != null ? texture : material.mainTexture; }
        set { texture = value; }
    }

    public Material material
    {
        get
        {
            if (widgetMaterial == null)
            {
                widgetMaterial = new Material((Shader)null);
            }
            return widgetMaterial;
        }
        set { widgetMaterial = value; }
    }

    // Sizes the widget to the texture's pixels, then snaps it to whole pixels.
    public override void MakePixelPerfect()
    {
        Texture tex = mainTexture;
        if (tex != null && tex.width > 0 && tex.height > 0)
        {
            transform.localScale = new Vector3(tex.width, tex.height, 1f);
        }
        base.MakePixelPerfect();
    }
}
