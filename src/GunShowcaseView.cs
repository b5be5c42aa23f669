/*
 * Draws a shop column of up to two gun cards, stacked at y -3 and 262 so that the 265-high frames
 * meet, and turns their buttons into selection, purchase, suit-up and upgrade actions on the
 * shared ShopGUI and PlayerStoreData. Each card takes one of three states: level-locked and
 * unowned, owned, or unowned and buyable. The caller must assign commonData and call LoadTexture
 * before drawing; the upper WeaponData must not be null, while the lower one may be. GUI.enabled
 * is switched off to grey out buttons and set back to true after each card.
 */
using UnityEngine;
using String = System.String;
using VelteLix;

public class GunShowcaseView : ITouchSlidePanelView
{
    public ShopGUI commonData;

    private Texture2D[] weaponTex;
    private WeaponData[] weaponData;

    public GunShowcaseView(WeaponData up, WeaponData down)
    {
        weaponTex = new Texture2D[2];
        weaponData = new WeaponData[2];
        weaponData[0] = up;
        weaponData[1] = down;
    }
    /// <summary>
    /// In a single-card column the lower slot stays null, so OnDrawView draws only the upper card.
    /// </summary>
    public GunShowcaseView(WeaponData up)
    {
        weaponTex = new Texture2D[2];
        weaponData = new WeaponData[2];
        weaponData[0] = up;
        weaponData[1] = null;
    }
    public float Width
    {
        get { return CsGUI.CX(260); }
    }
    public float Height
    {
        get { return 400; }
    }
    public void LoadTexture()
    {
        if (weaponData[0] != null)
        {
            weaponTex[0] = Resources.Load("Texture/Shop/bg_" + weaponData[0].modelName, typeof(Texture2D)) as Texture2D;
        }
        if (weaponData[1] != null)
        {
            weaponTex[1] = Resources.Load("Texture/Shop/bg_" + weaponData[1].modelName, typeof(Texture2D)) as Texture2D;
        }
    }
    public void OnDrawView(float startX, float startY, bool buttonActive = true)
    {
        float sx = startX / CsGUI.XRate;
        DrawWeaponSellBox(sx, -3, 0, buttonActive);
        if (weaponData[1] != null)
        {
            DrawWeaponSellBox(sx, 262, 1, buttonActive);
        }
    }
    private void DrawWeaponSellBox(float posX, float posY, int i, bool buttonActive)
    {
        // A gun the player cannot use is not drawn at all, because the method returns before any
        // frame or button.
        bool canUseIt = PlayerStoreData.Instance.CanUseGun(weaponData[i].id);
        if (!canUseIt)
        {
            return;
        }
        GUI.DrawTexture(CsGUI.CRect(posX, posY, 262, 265), commonData.weaponFrame);

        GUI.DrawTexture(CsGUI.CRect(posX, posY, 250, 180), weaponTex[i]);

        // Stars sit 30 apart and are 31 wide, so they touch; for starGrade 3 they start at x
        // offsets 0, 30 and 60.
        for (int j = 0; j < (int)weaponData[i].starGrade; j++)
        {
            GUI.DrawTexture(CsGUI.CRect(posX + (j * 30), posY + 10, 31, 30), commonData.gradeIcon);
        }
        if (commonData.selectedGunID == weaponData[i].id)
        {
            GUI.DrawTexture(CsGUI.CRect(posX + 2, posY + 1, 246, 192), commonData.selectedFrame);
        }
        // A click on the preview acts only when this gun is not already selected, so further
        // clicks on the selected card do nothing.
        if (GUI.Button(CsGUI.CRect(posX, posY, 250, 180), string.Empty, "btnWeaponPreview")
            && commonData.selectedGunID != weaponData[i].id && buttonActive)
        {
            if (Input.touchCount == 0 || Input.touches[0].deltaPosition.x < 10)
            {
                if (canUseIt)
                {
                    commonData.ChangeGun(weaponData[i]);
                }
                commonData.selectedGunID = weaponData[i].id;
            }
        }
        // Locked state: the gun's LevelLock is above the player's MaxLevel and the gun is not
        // owned. The card is masked with a lock and shows a level-required button that reports
        // through NotReachLevelAquire, plus a diamond price for buying past the lock.
        if (weaponData[i].LevelLock > PlayerStoreData.Instance.MaxLevel && canUseIt && PlayerStoreData.Instance.GetGun(weaponData[i].id) == null)
        {
            GUI.Label(CsGUI.CRect(posX + 2, posY + 1, 246, 192), string.Empty, "btnMask");
            
            GUI.DrawTexture(CsGUI.CRect(posX + 85, posY + 45, 91, 113), commonData.lockIcon);
            if (GUI.Button(CsGUI.CRect(posX + 8, posY + 195, 138, 67), commonData.scripts.GetScript("NeedLevel") + weaponData[i].LevelLock, commonData.operateItemStyleL))
            {
                commonData.NotReachLevelAquire();
            }

            if (GUI.Button(CsGUI.CRect(posX + 145, posY + 195, 90, 65), "       " + weaponData[i].ignoreLvPrice.ToString(), commonData.buyItemIgnoreLevelStyle) && buttonActive)
            {
                // Using the event stops later controls drawn in this pass from reacting to the
                // same click.
                Event.current.Use();
                if(canUseIt)
                {
                    commonData.buyGunIgnoreLevel(weaponData[i]);
                }else
                {
                    commonData.OnUseInvalideGun(GetRecommendCharID(weaponData[i].id));
                }
            }

            GUI.DrawTexture(CsGUI.CRect(posX + 155, posY + 216, 30, 30), commonData.diamondIcon);
        }
        else
        {
            CharacterArmData data = PlayerStoreData.Instance.GetGun(weaponData[i].id);
            if (data != null)
            {
                // grade is zero-based, so the label shows grade + 1. Grade 6 is the top: it shows
                // Level:7, with the upgrade button disabled and no upgrade cost.
                int level = data.grade;
                // The suit-up button is greyed out when this gun is already the selected
                // character's current gun.
                if (PlayerStoreData.Instance.SelectedChar.outfit.currentGunID == weaponData[i].id)
                {
                    GUI.enabled = false;
                }
                if (GUI.Button(CsGUI.CRect(posX + 13, posY + 195, 110, 65), commonData.scripts.GetScript(1), commonData.operateItemStyle) && buttonActive)
                {
                    Event.current.Use();
                    if (canUseIt)
                    {
                        commonData.PlayButtonSound(commonData.adiSuitup);
                        commonData.ChangeGun(weaponData[i]);
                        commonData.selectedGunID = weaponData[i].id;
                        PlayerStoreData.Instance.SelectedChar.outfit.currentGunID = weaponData[i].id;
                    }else
                    {
                        commonData.OnUseInvalideGun(GetRecommendCharID(weaponData[i].id));
                    }
                }
                GUI.enabled = true;
                GUI.Label(CsGUI.CRect(posX + 165, posY + 150, 100, 30), "Level:" + (level+1), commonData.goldPriceStyle);
                if (data.grade == 6)
                {
                    GUI.enabled = false;
                }
                else
                {
                    GUI.DrawTexture(CsGUI.CRect(posX + 10, posY + 148, 30, 30), commonData.goldIcon);
                    GUI.Label(CsGUI.CRect(posX + 45, posY + 150, 100, 30), weaponData[i].GetUpgradeGold(data.grade).ToString(), commonData.goldPriceStyle);
                }

                if (GUI.Button(CsGUI.CRect(posX + 125, posY + 195, 110, 65), commonData.scripts.GetScript(2), commonData.operateItemStyle) && buttonActive)
                {
                    UnityEngine.Debug.Log("升级武器~~~~");
                    Event.current.Use();
                    // level holds the grade read before the increment, so the cost that is
                    // checked, logged and deducted is the cost for the current grade. At least 1
                    // gold is deducted, so a cost of 0 still takes 1.
                    if (PlayerStoreData.Instance.Gold >= weaponData[i].GetUpgradeGold(level))
                    {
                        CommonFunction.gamePointHandle(VelteLix.GamePointState.CONSUME_RECORD_LIST, weaponData[i].GetUpgradeGold(level) + "#" + "升级武器" + weaponData[i].modelName + "#" + "金币");
                        commonData.PlayButtonSound(commonData.adiWeaponUpgrade);
                        PlayerStoreData.Instance.Gold -= Mathf.Max(1, weaponData[i].GetUpgradeGold(data.grade));
                        data.grade++;
                        Counter.OnWeaponLvlup();

                        GuideManager.Instance.OnUpgradeGun();
                    }
                    else
                    {
                        commonData.ShowNotEnoughMoneyBroad(true);
                    }
                }
                GUI.enabled = true;
            }
            else
            {
                // Unowned and unlocked: payType 0 gets the gold icon and gold style, and any other
                // value gets diamond.
                GUI.DrawTexture(CsGUI.CRect(posX + 10, posY + 148, 30, 30), weaponData[i].payType == 0 ? commonData.goldIcon : commonData.diamondIcon);
                GUI.Label(CsGUI.CRect(posX + 45, posY + 150, 100, 30), weaponData[i].Price.ToString(), weaponData[i].payType == 0 ? commonData.goldPriceStyle : commonData.diamondPriceStyle);
                if (GUI.Button(CsGUI.CRect(posX + 60, posY + 195, 120, 65), commonData.scripts.GetScript(0), commonData.buyItemStyle) && buttonActive)
                {
                    Event.current.Use();
                    if (canUseIt)
                    {
                        commonData.BuyGun(weaponData[i]);
                    }else
                    {
                        commonData.OnUseInvalideGun(GetRecommendCharID(weaponData[i].id));
                    }
                }
            }
        }
        GUI.enabled = true;
        if (!canUseIt)
        {
            GUI.Label(CsGUI.CRect(posX + 2, posY + 1, 246, 192), string.Empty, "btnMask");
            string mstr = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("CharName" + GetRecommendCharID(weaponData[i].id));
            GUI.Label(CsGUI.CRect(posX, posY, 250, 180), mstr + StaticGameScripts.GetSceneScript("Shop").GetScript("CanUse"), commonData.canUseAlterStyle);
        }
    }
    private void drawProgresing(float posX, float posY, int grad)
    {
        posX += 110;
        posY += 154;
        GUI.Label(CsGUI.CRect(posX + 80, posY, 50, 26), "level:6");
    }
    /// <summary>
    /// Maps a weapon id to a character id by weaponID / 10. For example, id 43 gives group 4 and
    /// character 2; groups with no case, such as 2 or 7, fall back to 1.
    /// </summary>
    private int GetRecommendCharID(int weaponID)
    {
        int gunType = weaponID/10;
        switch(gunType)
        {
            case 0:
                return 1;
            case 1:
                return 2;
            case 3:
                return 2;
            case 4:
                return 2;
            case 5:
                return 4;

            case 6:
                return 3;
        }
        return 1;
    }
}
