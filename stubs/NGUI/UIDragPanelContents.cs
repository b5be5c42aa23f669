// Stands in for NGUI's UIDragPanelContents: marks an item as content of a draggable panel, the one it drags.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;

    void Awake()
    {
        for (Transform t = transform.parent; draggablePanel == null && t != null; t = t.parent)
        {
            draggablePanel = t.gameObject.GetComponent<UIDraggablePanel>();
        }
    }
}
