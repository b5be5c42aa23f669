using UnityEngine;

/// <summary>
/// The NGUI level select's function panels. While a guide runs, SetPanelBack(true) moves them back
/// behind the guide's layer so that they take no clicks; SetPanelBack(false) brings them forward.
/// </summary>
public class SelectLevelNGUIPanel : MonoBehaviour
{
    private const float backZ = 200f;

    public void SetPanelBack(bool back)
    {
        Vector3 pos = transform.localPosition;
        pos.z = back ? backZ : 0f;
        transform.localPosition = pos;
        foreach (Collider c in GetComponentsInChildren<Collider>())
        {
            c.enabled = !back;
        }
    }
}
