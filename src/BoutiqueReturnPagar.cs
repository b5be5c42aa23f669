using UnityEngine;

/// <summary>
/// The popup for a prize the player already has, paid back in gold or diamonds (返还). Its
/// sure button closes it.
/// </summary>
public class BoutiqueReturnPagar : MonoBehaviour
{
    public GameObject sureBtnLab;
    public UILabel getNum;
    public UILabel IsMax;
    public UILabel youget;
    public UITexture target;
    public UITexture token;

    void Start()
    {
        if (sureBtnLab != null)
        {
            UIEventListener.Get(sureBtnLab).onClick = ClickSure;
        }
    }

    private void ClickSure(GameObject button)
    {
        Destroy(gameObject);
    }
}
