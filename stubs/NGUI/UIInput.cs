// Stands in for NGUI's UIInput: a text field whose typed text lives in its label.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;

    // The typed text, kept in the label (a host or a test types by setting it).
    public string text
    {
        get
        {
            FindLabel();
            return label == null ? string.Empty : label.text;
        }
        set
        {
            FindLabel();
            if (label != null)
            {
                label.text = value;
            }
        }
    }

    void Awake()
    {
        FindLabel();
    }

    void FindLabel()
    {
        if (label == null)
        {
            UILabel[] labels = GetComponentsInChildren<UILabel>(true);
            label = labels.Length > 0 ? labels[0] : null;
        }
    }
}
