/*
 * Rescales a UI panel's clip area once at Start: its width and height follow the screen-to-design
 * size ratio, and with enableStretch the clip center and transform position also scale by the
 * CsGUI rates.
 */
using UnityEngine;

public class AdaptivePanel : MonoBehaviour
{
    public bool enableStretch;
    void Start()
    {
        UIPanel panel = GetComponent<UIPanel>();
        Vector4 rate = panel.clipRange;

        rate.z *= Screen.width / CsGUI.DesignWidth;
        rate.w *= Screen.height / CsGUI.DesignHeight;

        if (enableStretch)
        {
            rate.x *= CsGUI.XRate;
            rate.y *= CsGUI.YRate;
            transform.position = new Vector3(transform.position.x * CsGUI.XRate, transform.position.y * CsGUI.YRate, 0);
        }

        panel.clipRange = rate;
    }
}
