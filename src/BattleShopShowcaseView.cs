/*
 * Draws one battle-shop card for a single item: its background, icon, name, price with a gold icon
 * when BuyType is 0 or a diamond icon otherwise, the owned count, a buy button and an equip or
 * unload button whose clicks go to the shared OverlayPanelGUI. The constructor sets only the item,
 * so the caller must assign commonData and call LoadTexture before OnDrawView, which reads both on
 * every draw. Ownership comes from PlayerStoreData.GetItem and the equipped state from a scan of
 * itemPackage, so each draw shows the store's current data.
 */
using UnityEngine;

public class BattleShopShowcaseView : ITouchSlidePanelView
{
    public OverlayPanelGUI commonData;

    public Texture2D itemTex;
    public ItemData itemData;

    public BattleShopShowcaseView(ItemData data)
    {
        itemData = data;
    }
    public float Width
    {
        get { return CsGUI.CX(255); }
    }
    public float Height
    {
        get { return CsGUI.CY(230); }
    }
    public void LoadTexture()
    {
        // The path is built from the item id, so id 5 loads Texture/Item/bg_5; if no such resource
        // exists, itemTex stays null.
        itemTex = Resources.Load("Texture/Item/bg_" + itemData.ItemID) as Texture2D;
    }
    public void OnDrawView(float startX, float startY, bool buttonActive = true)
    {
        float sx = startX / CsGUI.XRate;
        GUI.DrawTexture(CsGUI.CRect(sx + 20, startY, 214, 171), commonData.texShopItemBg);
        GUI.DrawTexture(CsGUI.CRect(sx + 63, startY + 20, 128, 128), itemTex);
        commonData.labItemNumStyle.fontSize = (int)CsGUI.CY(20);
        GUI.Label(CsGUI.CRect(sx + 30, startY + 3, 150, 30), itemData.ItemName, commonData.labItemNumStyle);

        if (itemData.BuyType == 0)
        {
            GUI.DrawTexture(CsGUI.CRect(sx + 25, startY + 120, 40, 40), commonData.texGold);
        }
        else
        {
            GUI.DrawTexture(CsGUI.CRect(sx + 25, startY + 120, 40, 40), commonData.texDiamond);
        }
        GUI.Label(CsGUI.CRect(sx + 65, startY + 130, 100, 30), itemData.Price.ToString(), commonData.labItemNumStyle);
        // labItemNumStyle is shared, so the size set here for the count label stays in force until
        // the next draw sets it back to CY(20) at the top.
        commonData.labItemNumStyle.fontSize = (int)CsGUI.CY(30);
        CharacterItemData charItem = PlayerStoreData.Instance.GetItem(itemData.ItemID);
        if (charItem != null)
        {
            GUI.Label(CsGUI.CRect(sx + 180, startY + 125, 60, 40), "X"+ charItem.number, commonData.labItemNumStyle);
        }
        if (GUI.Button(CsGUI.CRect(sx, startY + 175, 120, 60), commonData.uiText.GetScript("BuyItem"), commonData.buyItemBtnStyle) && buttonActive)
        {
            commonData.BuyItem(itemData);
        }

        bool isEquipped = false;
        foreach (int id in PlayerStoreData.Instance.itemPackage)
        {
            if (id == itemData.ItemID)
            {
                isEquipped = true;
                break;
            }
        }
        string buttonstr = string.Empty;
        if (charItem == null)
        {
            buttonstr = commonData.uiText.GetScript("NoItem");
            // Disabling the GUI here greys out only the equip button below; the buy button was
            // already drawn, and the state is restored at the end.
            GUI.enabled = false;
        }
        else if (isEquipped)
        {
            buttonstr = commonData.uiText.GetScript("Equipped");
        }
        else
        {
            buttonstr = commonData.uiText.GetScript("EquipItem");
        }
        if (GUI.Button(CsGUI.CRect(sx + 130, startY + 175, 120, 60), buttonstr, isEquipped ? commonData.unequipItemBtnStyle : commonData.equipItemBtnStyle) && buttonActive)
        {
            if (!isEquipped)
            {
                commonData.EquipItem(itemData);

                GuideManager.Instance.OnEquipItemInBattle();
            }
            else
            {
                commonData.UnloadItem(itemData);
            }
        }
        GUI.enabled = true;
    }
}
