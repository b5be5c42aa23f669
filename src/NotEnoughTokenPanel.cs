using UnityEngine;

/// <summary>
/// The popup that says there is not enough gold or diamond; its label is filled by the caller.
/// </summary>
public class NotEnoughTokenPanel : MonoBehaviour
{
    public UILabel NotTokenStr;
}
