// Stands in for NGUI's UIPanel: the container that draws its widgets; alpha and the clip range are kept as state.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    // Clipping area: x, y centre and z, w size, in the panel's local units.
    public Vector4 clipRange;

    float panelAlpha = 1f;

    // Multiplies the alpha of every widget under the panel.
    public float alpha
    {
        get { return panelAlpha; }
        set { panelAlpha = Mathf.Clamp01(value); }
    }

    // The nearest UIPanel on t or above it.
    internal static UIPanel Find(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            UIPanel p = t.gameObject.GetComponent<UIPanel>();
            if (p != null)
            {
                return p;
            }
        }
        return null;
    }
}
