/*
 * Draws a shop column of up to two innate-skill cards, at y -3 and 262, and lets the player select
 * one or raise it by a level through InnateManager. Each card looks up the next level with
 * StaticGameData.GetInnate, and that record decides whether the card asks for a character level,
 * shows the max level, shows a cooldown or offers a purchase. DrawSellBox takes its data by ref,
 * so a successful upgrade replaces innateDataUp or innateDataDown and the next frame draws the new
 * level. The caller must assign commonData and call LoadTexture before drawing.
 */
using UnityEngine;
using String = System.String;
using VelteLix;

public class InnateShowcaseView : ITouchSlidePanelView
{
    public ShopGUI commonData;
    private Texture innateTexUp;
    private Texture innateTexDown;

    private InnateData innateDataUp;
    private InnateData innateDataDown;

    public InnateShowcaseView(InnateData up, InnateData down)
    {
        innateDataUp = up;
        innateDataDown = down;
    }
    /// <summary>
    /// innateDataDown stays null here, so only the upper card is drawn.
    /// </summary>
    public InnateShowcaseView(InnateData up)
    {
        innateDataUp = up;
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
        if (innateDataUp != null)
        {
            innateTexUp = Resources.Load("Texture/Innate/bg_" + innateDataUp.InnateID, typeof(Texture)) as Texture;
        }
        if (innateDataDown != null)
        {
            innateTexDown = Resources.Load("Texture/Innate/bg_" + innateDataDown.InnateID, typeof(Texture)) as Texture;
        }
    }
    public void OnDrawView(float startX, float startY, bool buttonActive = true)
    {
        float sx = startX / CsGUI.XRate;
        DrawSellBox(sx, -3, ref innateDataUp, innateTexUp, buttonActive);
        if (innateDataDown != null)
        {
            DrawSellBox(sx, 262, ref innateDataDown, innateTexDown, buttonActive);
        }
    }
    private void DrawSellBox(float posX, float posY, ref InnateData data,
        Texture tex, bool buttonActive)
    {
        GUI.DrawTexture(CsGUI.CRect(posX, posY, 262, 265), commonData.weaponFrame);
        GUI.DrawTexture(CsGUI.CRect(posX + 60, posY + 25, 128, 128), tex);
        GUI.DrawTexture(CsGUI.CRect(posX + 58, posY + 23, 132, 132), commonData.skillSelectedFrame);
        GUI.Label(CsGUI.CRect(posX + 5, posY + 7, 250, 180), data.InnateName, commonData.skillNameStyle);
        if (commonData.selectedInnateID == data.InnateID)
        {
            GUI.DrawTexture(CsGUI.CRect(posX + 2, posY + 1, 246, 192), commonData.selectedFrame);
        }
        if (GUI.Button(CsGUI.CRect(posX, posY, 250, 180), string.Empty, "btnWeaponPreview") && commonData.selectedInnateID != data.InnateID && buttonActive)
        {
            if (Input.touchCount == 0 || Input.touches[0].deltaPosition.x < 10)
            {
                commonData.selectedInnateID = data.InnateID;
            }
        }

        // next is null when no record exists for the level above, and the code treats that as the
        // top level.
        InnateData next = StaticGameData.GetInnate(data.InnateID, data.InnateLV+ 1);
        string buttonstr = string.Empty;

        int leftcd = 0;

        // Level gate: when the player's Level is below the next level's NeedCharLV, the card shows
        // the level requirement and a diamond price, BuyIgnoreLv, for upgrading past it.
        if (next != null && PlayerStoreData.Instance.Level < next.NeedCharLV)
        {
            //NeedLvl
            buttonstr = StaticGameScripts.GetSceneScript("Innate").GetScript("ReqLvl") + next.NeedCharLV;
            if (GUI.Button(CsGUI.CRect(posX + 8, posY + 195, 138, 67), buttonstr, commonData.operateItemStyleL))
            {
                commonData.NotReachLevelAquire();
            }

            if (GUI.Button(CsGUI.CRect(posX + 145, posY + 195, 90, 65), "       " + next.BuyIgnoreLv.ToString(), commonData.buyItemIgnoreLevelStyle))
            {
                if (InnateManager.UpgradeIgnoreLv(data.InnateID, data.InnateLV))
                {
                    data = next;

                    GuideManager.Instance.OnLearnInnate();
                }
                else
                {
                    commonData.ShowNotEnoughMoneyBroad(false);
                }
            }

            GUI.DrawTexture(CsGUI.CRect(posX + 155, posY + 216, 30, 30), commonData.diamondIcon);
        }
        else
        {
            // The checks run in order, so leftcd is fetched from InnateManager only when a next
            // level exists and either gold covers the price or the price is in diamonds. Otherwise
            // leftcd stays 0 and a click goes straight to Upgrade.
            if (next == null)   //this innate has been reached its top lv
            {
                buttonstr = StaticGameScripts.GetSceneScript("Innate").GetScript("MaxLvl");
                GUI.enabled = false;
            }
            else if (next.PayType != 1 && PlayerStoreData.Instance.Gold < next.Gold)   //Gold not enough
            {
                buttonstr = "购买";
            }
            else if((leftcd = InnateManager.GetLeftCDTime()) != 0)    //Lv is still cdOver
            {
                buttonstr = CsUtil.GetFullStrBySeconds(leftcd);
            }
            else
            {
                buttonstr = commonData.scripts.GetScript("Buy");
            }
            
            if (GUI.Button(CsGUI.CRect(posX + 60, posY + 195, 120, 65), buttonstr, commonData.buyItemStyle) && buttonActive)
            {
                // During a cooldown a click does not upgrade; it opens an info board whose body is
                // drawn by ShowNeedDiamond.
                if (leftcd != 0)  //this lv is under cd
                {
                    GuideManager.Instance.OnLearnInnate();

                    commonData.GetComponent<CommonInfoBroad>().ShowInfoBroad(
                        Board.INNATE_REQDIAMOND, new CommonInfoBroad.ShowInfoFunc(ShowNeedDiamond), commonData.scripts.GetScript("Buy"), commonData.scripts.GetScript("Back"), 0);
                }
                else
                {
                    if (InnateManager.Upgrade(data.InnateID, data.InnateLV))
                    {
                        data = next;
                       
                        GuideManager.Instance.OnLearnInnate();
                    }
                    else
                    {
                        // When an upgrade fails, the not-enough-money board is told gold or
                        // diamonds from the next level's PayType, where 1 means diamonds.
                        if(next.PayType == 1)  //diamond remind
                        {
                            commonData.ShowNotEnoughMoneyBroad(false);
                        }
                        else
                        {
                            commonData.ShowNotEnoughMoneyBroad(true);
                        }
                    }
                }
            }
        }


        GUI.enabled = true;
        // The price shown is next.Gold for both pay types, and only the icon changes; at the max
        // level no price is drawn.
        if (next != null)   //show gold or diamond price
        {
            if (next.PayType == 1)
            {
                GUI.DrawTexture(CsGUI.CRect(posX + 10, posY + 150, 30, 30), commonData.diamondIcon);
            }
            else
            {
                GUI.DrawTexture(CsGUI.CRect(posX + 10, posY + 150, 30, 30), commonData.goldIcon);
            }
            GUI.Label(CsGUI.CRect(posX + 45, posY + 152, 100, 30), next.Gold.ToString(), commonData.goldPriceStyle);
        }
        
        // This is drawn after any upgrade made in this call, so the level shown is already the new
        // one.
        GUI.Label(CsGUI.CRect(posX + 160, posY + 152, 100, 30), "Level:" + data.InnateLV, commonData.skillLevelStyle);
    }

    /// <summary>
    /// Callback for the cooldown info board; it uses fixed screen coordinates rather than card
    /// offsets and shows the diamond cost InnateManager.DiamondToRemoveCD.
    /// </summary>
    private void ShowNeedDiamond()
    {
        GUI.Label(CsGUI.CRect(245, 250, 525, 175), StaticGameScripts.GetSceneScript("Innate").GetScript("ReqDiamond"), commonData.infoMessageStyle);
        GUI.DrawTexture(CsGUI.CRect(630, 380, 61, 59), commonData.diamondIcon);
        GUI.Label(CsGUI.CRect(700, 380, 60, 50), "x" + InnateManager.DiamondToRemoveCD, commonData.infoMessageStyle);
    }
}
