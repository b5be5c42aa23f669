/*
 * Draws a skill button's cooldown and duration as mask fills, and sets its enabled look and input.
 */
using UnityEngine;

public class SkillButton : MonoBehaviour {

    public int skillID;

    public UISprite skillIcon;

    public UISprite cdMask;

    public UISprite durationMask;

    public float CD
    {
        set
        {
            // The fill is the inverse of the value: 0.25 gives 0.75, and 1 clears the mask.
            cdMask.fillAmount = 1 - value;
        }
    }

    public float Duration
    {
        set
        {
            durationMask.fillAmount = 1 - value;
        }
    }

    public bool IsEnable
    {
        set
        {
            // Enabling turns the collider on and clears both masks; disabling fills both masks but
            // does not turn the collider off.
            if (value)
            {
                if (collider)
                {
                    collider.enabled = true;
                }

                if (cdMask)
                {
                    cdMask.fillAmount = 0;
                }

                if (durationMask)
                {
                    durationMask.fillAmount = 0;
                }
            }
            else
            {
                if (cdMask)
                {
                    cdMask.fillAmount = 1;
                }

                if (durationMask)
                {
                    durationMask.fillAmount = 1;
                }
            }
        }
    }
}
