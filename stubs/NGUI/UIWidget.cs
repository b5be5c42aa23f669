// Stands in for NGUI's UIWidget: the base of everything NGUI draws; colour, alpha and pivot are kept as state (nothing is drawn).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        Center
    }

    public Pivot pivot = Pivot.Center;

    Color widgetColor = Color.white;

    public Color color
    {
        get { return widgetColor; }
        set { widgetColor = value; }
    }

    public float alpha
    {
        get { return widgetColor.a; }
        set { widgetColor.a = Mathf.Clamp01(value); }
    }

    // The nearest UIPanel on this object or above it: the panel that would draw the widget.
    public UIPanel panel
    {
        get { return UIPanel.Find(transform); }
    }

    // Its own alpha times that of its panel.
    public float finalAlpha
    {
        get
        {
            UIPanel p = panel;
            return widgetColor.a * (p == null ? 1f : p.alpha);
        }
    }

    // Shown: enabled on an active object, with some alpha left, under an enabled panel (or none).
    public bool isVisible
    {
        get
        {
            UIPanel p = panel;
            return enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f && (p == null || p.enabled);
        }
    }

    // Puts the widget on its panel's layer, as NGUI draws a widget only on that layer.
    public void CheckLayer()
    {
        UIPanel p = panel;
        if (p != null && p.gameObject.layer != gameObject.layer)
        {
            gameObject.layer = p.gameObject.layer;
        }
    }

    // Snaps the widget to whole pixels: position rounded, scale rounded to at least one pixel, z scale 1.
    public virtual void MakePixelPerfect()
    {
        Transform t = transform;
        Vector3 pos = t.localPosition;
        pos.x = Mathf.Round(pos.x);
        pos.y = Mathf.Round(pos.y);
        pos.z = Mathf.Round(pos.z);
        t.localPosition = pos;
        Vector3 scale = t.localScale;
        scale.x = PixelSize(scale.x);
        scale.y = PixelSize(scale.y);
        scale.z = 1f;
        t.localScale = scale;
    }

    static float PixelSize(float value)
    {
        float size = Mathf.Max(1f, Mathf.Round(Mathf.Abs(value)));
        return value < 0f ? -size : size;
    }
}
