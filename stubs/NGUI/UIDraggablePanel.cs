// Stands in for NGUI's UIDraggablePanel: a clipped panel whose contents scroll; moving it shifts the object and its clip range.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
    // Units the contents move for one step of Scroll.
    const float ScrollStep = 50f;

    public bool disableDragIfFits;

    Vector3 startPosition;
    bool placed;

    void Awake()
    {
        Place();
    }

    void Place()
    {
        if (!placed)
        {
            placed = true;
            startPosition = transform.localPosition;
        }
    }

    // Moves the contents by relative; the clip range moves back by as much, so the visible
    // window stays where it is and the contents slide under it.
    public void MoveRelative(Vector3 relative)
    {
        Place();
        transform.localPosition += relative;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector4 clip = panel.clipRange;
            clip.x -= relative.x;
            clip.y -= relative.y;
            panel.clipRange = clip;
        }
    }

    // Scrolls as a mouse wheel does: a positive delta brings earlier contents into view. The
    // axis is the long side of the clip range (vertical when there is none).
    public void Scroll(float delta)
    {
        if (!enabled || !gameObject.activeInHierarchy)
        {
            return;
        }
        UIPanel panel = GetComponent<UIPanel>();
        bool horizontal = panel != null && panel.clipRange.z > panel.clipRange.w;
        Vector3 step = horizontal ? new Vector3(delta * ScrollStep, 0f, 0f) : new Vector3(0f, -delta * ScrollStep, 0f);
        MoveRelative(step);
    }

    // Scrolls back to where the contents started.
    public void ResetPosition()
    {
        Place();
        MoveRelative(startPosition - transform.localPosition);
    }
}
