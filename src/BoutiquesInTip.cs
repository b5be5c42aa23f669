using UnityEngine;

/// <summary>
/// The short notice of a prize won on the lucky wheel: text, count and picture; it goes away by
/// itself.
/// </summary>
public class BoutiquesInTip : MonoBehaviour
{
    public UILabel youGet;
    public UILabel getNum;
    public UITexture target;
    // Shown when the draw was made with the luck option.
    public GameObject luckSign;
    public float showTime = 2.5f;

    public void WarnGetTokenAndWearon(string text, string num, Texture tex, bool isImprove)
    {
        if (youGet != null)
        {
            youGet.text = text;
        }
        if (getNum != null)
        {
            getNum.text = "X" + num;
        }
        if (target != null)
        {
            target.mainTexture = tex;
        }
        if (luckSign != null)
        {
            luckSign.SetActive(isImprove);
        }
        Destroy(gameObject, showTime);
    }
}
