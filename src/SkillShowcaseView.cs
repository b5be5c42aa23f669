/*
 * An IMGUI page of ITouchSlidePanelView that draws one or two skill cards stacked vertically, each
 * with its icon, name, selection frame, price, level and buy or upgrade buttons. commonData (a
 * ShopGUI) supplies the textures, styles, current selection and purchase methods, so it must be
 * assigned before drawing. LoadTexture must run before OnDrawView, or the icons are drawn from
 * null textures. Each card is redrawn on every GUI pass, and button clicks act within that same
 * pass.
 */
using UnityEngine;

/// <summary>
/// 小技能展示页面
/// </summary>
public class SkillShowcaseView : ITouchSlidePanelView
{
    public ShopGUI commonData;

    /// <summary>
    /// Parallel to skillData: index 0 is the upper card and index 1 the lower card.
    /// </summary>
    Texture2D[] skillTex;

    SkillData[] skillData;

    public SkillShowcaseView(SkillData up, SkillData down)
    {
        this.skillTex = new Texture2D[2];

        this.skillData = new SkillData[2];
        
        this.skillData[0] = up;
        this.skillData[1] = down;
    }

    public SkillShowcaseView(SkillData up)
    {
        this.skillTex = new Texture2D[2];

        this.skillData = new SkillData[2];

        this.skillData[0] = up;
        // With only one skill, the lower slot stays null, so OnDrawView draws just the upper card.
        this.skillData[1] = null;
    }

    public float Width
    {
        // The width is scaled through CsGUI.CX, while the height is a fixed 400.
        get { return CsGUI.CX(260); }
    }

    public float Height
    {
        get { return 400f; }
    }

    public void LoadTexture()
    {
        if (skillData[0] != null)
        {
            // Loads from Resources at Texture/Skill/bg_<SkillID>_128; SkillID 7 loads
            // "Texture/Skill/bg_7_128". The "as" cast gives null if the asset is not a Texture2D.
            skillTex[0] = Resources.Load("Texture/Skill/bg_" + skillData[0].SkillID + "_128", typeof(Texture2D)) as Texture2D;
        }

        if (skillData[1] != null)
        {
            skillTex[1] = Resources.Load("Texture/Skill/bg_" + skillData[1].SkillID + "_128", typeof(Texture2D)) as Texture2D;
        }
    }

    public void OnDrawView(float startX, float startY, bool buttonActive = true)
    {
        float cx = startX / CsGUI.XRate;

        // The upper card sits at y = -3 and the lower card at 262, just below the upper card's
        // 265-unit frame.
        this.DrawSellBox(cx, -3, 0, buttonActive);

        if (skillData[1] != null)
        {
            this.DrawSellBox(cx, 262, 1, buttonActive);
        }
    }

    private void DrawSellBox(float posX, float posY, int i, bool buttonActive)
    {
        // IMGUI draws in call order, so the frame goes first and the icon, name and selection
        // frame are layered on top.
        GUI.DrawTexture(CsGUI.CRect(posX, posY, 262, 265, UIRelative.AllRelative), commonData.weaponFrame);

        //技能图片
        GUI.DrawTexture(CsGUI.CRect(posX + 60, posY + 20, 128, 128, UIRelative.AllRelative), skillTex[i]);
        //技能名称
        GUI.Label(CsGUI.CRect(posX + 5, posY + 8, 250, 180, UIRelative.AllRelative), skillData[i].SkillName, commonData.skillNameStyle);

        if (commonData.selectedSkillID == skillData[i].SkillID)//如果选中,则显示选中框
            GUI.DrawTexture(CsGUI.CRect(posX + 2, posY + 1, 246, 192, UIRelative.AllRelative), commonData.selectedFrame);

        // An invisible button over the card's upper area selects the skill, but only if it is not
        // already selected and buttonActive is true.
        if (GUI.Button(CsGUI.CRect(posX, posY, 250, 180, UIRelative.AllRelative), string.Empty, "btnWeaponPreview"))
        {
            if (commonData.selectedSkillID != skillData[i].SkillID && buttonActive)
            {
                // Ignores taps that arrive as part of a horizontal slide so swiping the panel does
                // not change selection; this reads the first touch when one is active.
                if (Input.touchCount == 0 || Input.touches[0].deltaPosition.x < 10)
                {
                    commonData.selectedSkillID = skillData[i].SkillID;
                }
            }
        }

        // A level of 0 means the character does not own the skill, so level 1's price and buy
        // buttons are shown.
        int lv = 0;
        CharacterSkillData skilldata = PlayerStoreData.Instance.SelectedChar.GetSkill(skillData[i].SkillID);
        if (skilldata != null)
        {
            lv = skilldata.skillLevel;
        }

        if (lv == 0)
        {
            //技能价格
            GUI.DrawTexture(CsGUI.CRect(posX + 10, posY + 148, 30, 30, UIRelative.AllRelative), skillData[i].UseGold(1) ? commonData.goldIcon : commonData.diamondIcon);
            GUI.Label(CsGUI.CRect(posX + 45, posY + 150, 100, 30, UIRelative.AllRelative), skillData[i].GetUpgradePrice(1).ToString(), skillData[i].UseGold(1) ? commonData.goldPriceStyle : commonData.diamondPriceStyle);

            // When the player is below the required level, two buttons appear: one labelled with
            // script 12 plus the required level, which calls NotReachLevelAquire, and one that
            // buys regardless of level at GetBuyIgnoreLv's price. Unlike the normal buy button,
            // neither checks buttonActive.
            if (skillData[i].GetUpgradeLv(lv + 1) > PlayerStoreData.Instance.Level)
            {
                if (GUI.Button(CsGUI.CRect(posX + 8, posY + 195, 138, 67, UIRelative.AllRelative), commonData.scripts.GetScript(12) + skillData[i].GetUpgradeLv(lv + 1), commonData.operateItemStyleL))
                {
                    commonData.NotReachLevelAquire();
                }

                // The leading spaces leave room for the diamond icon drawn over this button just
                // after it.
                if (GUI.Button(CsGUI.CRect(posX + 145, posY + 195, 90, 65, UIRelative.AllRelative), "       " + skillData[i].GetBuyIgnoreLv(lv + 1).ToString(), commonData.buyItemIgnoreLevelStyle))
                {
                    if (commonData.UpgradeSkillIgnore(skillData[i], lv + 1))
                    {
                        // A first purchase that succeeds also equips the skill; upgrades of an
                        // owned skill do not.
                        commonData.EquipSkill(skillData[i].SkillID);
                    }
                }
                GUI.DrawTexture(CsGUI.CRect(posX + 155, posY + 216, 30, 30, UIRelative.AllRelative), commonData.diamondIcon);
            }
            else
            {
                if (GUI.Button(CsGUI.CRect(posX + 60, posY + 195, 120, 65, UIRelative.AllRelative), commonData.scripts.GetScript(0), commonData.buyItemStyle) && buttonActive)
                {
                    if (commonData.UpgradeSkill(skillData[i], lv + 1))
                    {
                        commonData.EquipSkill(skillData[i].SkillID);
                    }
                }
            }
        }
        else
        {
            //技能等级
            GUI.Label(CsGUI.CRect(posX + 185, posY + 150, 100, 30, UIRelative.AllRelative), "Lv:" + lv, commonData.skillLevelStyle);

            if (lv == skillData[i].MaxSkillLv)
            {
                GUI.enabled = false;
                GUI.Label(CsGUI.CRect(posX + 45, posY + 191, 120, 65, UIRelative.AllRelative), commonData.scripts.GetScript(11), commonData.buyItemStyle);
            }
            else
            {
                //技能价格
                GUI.DrawTexture(CsGUI.CRect(posX + 10, posY + 148, 30, 30, UIRelative.AllRelative), skillData[i].UseGold(lv + 1) ? commonData.goldIcon : commonData.diamondIcon);
                GUI.Label(CsGUI.CRect(posX + 45, posY + 150, 100, 30, UIRelative.AllRelative), skillData[i].GetUpgradePrice(lv + 1).ToString(), skillData[i].UseGold(lv + 1) ? commonData.goldPriceStyle : commonData.diamondPriceStyle);

                if (skillData[i].GetUpgradeLv(lv + 1) > PlayerStoreData.Instance.Level)
                {
                    if (GUI.Button(CsGUI.CRect(posX + 8, posY + 195, 138, 67, UIRelative.AllRelative), commonData.scripts.GetScript(12) + skillData[i].GetUpgradeLv(lv + 1), commonData.operateItemStyleL))
                    {
                        commonData.NotReachLevelAquire();
                    }

                    if (GUI.Button(CsGUI.CRect(posX + 145, posY + 195, 90, 65, UIRelative.AllRelative), "       " + skillData[i].GetBuyIgnoreLv(lv + 1).ToString(), commonData.buyItemIgnoreLevelStyle))
                    {
                        commonData.UpgradeSkillIgnore(skillData[i], lv + 1);
                    }
                    GUI.DrawTexture(CsGUI.CRect(posX + 155, posY + 216, 30, 30, UIRelative.AllRelative), commonData.diamondIcon);
                }
                else
                {
                    // The normal upgrade for an owned skill below max level, labelled with script
                    // 2 and priced for level lv + 1.
                    if (GUI.Button(CsGUI.CRect(posX + 60, posY + 195, 120, 65, UIRelative.AllRelative), commonData.scripts.GetScript(2), commonData.buyItemStyle) && buttonActive)
                    {
                        commonData.UpgradeSkill(skillData[i], lv + 1);
                    }
                }
            }

            GUI.enabled = true;
        }
    }
}
