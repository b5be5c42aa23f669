// Stands in for NGUI's UICheckbox: a box that a click checks or unchecks.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
    public bool isChecked;

    void OnClick()
    {
        if (enabled)
        {
            isChecked = !isChecked;
        }
    }
}
