/*
 * Boss health display: its setters push a head texture, a name, visibility and a health fraction
 * straight into the linked widgets.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossLife : MonoBehaviour
{
    public UITexture bossHeadPic;
    public UITexture healthBar;
    public TextMesh bossName;
    public List<Texture> bossPics;

    public Texture BossHead { set { bossHeadPic.mainTexture = value; } }
    public float HpPercentage {
        set {
            // The fraction is floored at 0.00001 so the bar's x scale stays above zero; 0.5 gives
            // 147.5 of the full 295.
            if (value <= 0.00001f)
            {
                value = 0.00001f;
            }
            healthBar.transform.localScale = new Vector3(295 * value, 31, 1);
        }
    }
    public string BossName { set { bossName.text = value; } }
    public bool IsShow { set { gameObject.SetActive(value); } }

    Texture bossHead;
    bool isShow;
}
