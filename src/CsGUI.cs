using UnityEngine;

/// <summary>
/// Scales the IMGUI layout, which is drawn for a 1024x768 screen, to the real screen size. The
/// rates are worked out on first use and again after Reset.
/// </summary>
public static class CsGUI
{
    public const float DesignWidth = 1024f;
    public const float DesignHeight = 768f;

    private static float xRate = 0f;
    private static float yRate = 0f;

    public static float XRate
    {
        get
        {
            if (xRate == 0f)
            {
                xRate = Screen.width / DesignWidth;
            }
            return xRate;
        }
    }

    public static float YRate
    {
        get
        {
            if (yRate == 0f)
            {
                yRate = Screen.height / DesignHeight;
            }
            return yRate;
        }
    }

    // Forgets the rates, so a changed screen size is picked up on the next call.
    public static void Reset()
    {
        xRate = 0f;
        yRate = 0f;
    }

    public static float CX(float x)
    {
        return x * XRate;
    }

    public static float CY(float y)
    {
        return y * YRate;
    }

    public static Rect CRect(float x, float y, float width, float height, UIRelative relative = UIRelative.AllRelative)
    {
        return new Rect(CX(x), CY(y), CX(width), CY(height));
    }

    // t is clamped to 0..1, so an animation that overruns stops at the target rectangle.
    public static Rect LerpRect(Rect from, Rect to, float t)
    {
        t = Mathf.Clamp01(t);
        return new Rect(Mathf.Lerp(from.x, to.x, t), Mathf.Lerp(from.y, to.y, t),
            Mathf.Lerp(from.width, to.width, t), Mathf.Lerp(from.height, to.height, t));
    }
}
