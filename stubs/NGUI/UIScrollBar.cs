// Stands in for NGUI's UIScrollBar: a bar whose size (0..1) is kept as state; the game uses it as a progress bar.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
    float size = 1f;

    public float barSize
    {
        get { return size; }
        set { size = Mathf.Clamp01(value); }
    }
}
