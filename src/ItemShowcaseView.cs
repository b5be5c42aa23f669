/*
 * Draws a shop column of up to two item cards, at y -3 and 262, and handles buying, equipping and
 * unloading through ShopGUI and PlayerStoreData. Each card's buttons depend on whether the item is
 * owned, is a pack (ItemID above 2100) or is a plain item, and the health potion gets no equip
 * button. BuyItem checks and deducts gold or diamonds, then StoreItem grants the item or the
 * pack's contents. The caller must assign commonData and call LoadTexture before drawing.
 */
using UnityEngine;

public class ItemShowcaseView : ITouchSlidePanelView
{
    public ShopGUI commonData;

    private Texture2D[] itemTex;
    private ItemData[] itemData;

    public ItemShowcaseView(ItemData up, ItemData down)
    {
        itemTex = new Texture2D[2];
        itemData = new ItemData[2];
        itemData[0] = up;
        itemData[1] = down;
    }
    public ItemShowcaseView(ItemData up)
    {
        itemTex = new Texture2D[2];
        itemData = new ItemData[2];
        itemData[0] = up;
        itemData[1] = null;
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
        if (itemData[0] != null)
        {
            itemTex[0] = Resources.Load("Texture/Item/bg_" + itemData[0].ItemID, typeof(Texture2D)) as Texture2D;
        }
        if (itemData[1] != null)
        {
            itemTex[1] = Resources.Load("Texture/Item/bg_" + itemData[1].ItemID, typeof(Texture2D)) as Texture2D;
        }
    }
    public void OnDrawView(float startX, float startY, bool buttonActive = true)
    {
        float sx = startX / CsGUI.XRate;
        DrawSellBox(sx, -3, 0, buttonActive);
        if (itemData[1] != null)
        {
            DrawSellBox(sx, 262, 1, buttonActive);
        }
    }
    private void DrawSellBox(float posX, float posY, int i, bool buttonActive)
    {
        GUI.DrawTexture(CsGUI.CRect(posX, posY, 262, 265), commonData.weaponFrame);

        // A Texture2D converts to false when it is null, so a card whose texture failed to load is
        // drawn without an icon.
        if (itemTex[i])
        {
            GUI.DrawTexture(CsGUI.CRect(posX + 60, posY + 25, 128, 128), itemTex[i]);
        }
        GUI.Label(CsGUI.CRect(posX + 5, posY + 8, 250, 180), itemData[i].ItemName, commonData.skillNameStyle);
        if (commonData.selectedItemID == itemData[i].ItemID)
        {
            GUI.DrawTexture(CsGUI.CRect(posX + 2, posY + 1, 246, 192), commonData.selectedFrame);
        }
        if (GUI.Button(CsGUI.CRect(posX, posY, 250, 180), string.Empty, "btnWeaponPreview")
            && commonData.selectedItemID != itemData[i].ItemID && buttonActive)
        {
            // A tap only selects when the first touch moved less than 10 on x, so a horizontal
            // drag of the slide panel does not select the card. With no active touch (a mouse
            // click) the tap selects.
            if (Input.touchCount == 0 || Input.touches[0].deltaPosition.x < 10)
            {
                commonData.selectedItemID = itemData[i].ItemID;
            }
        }
        CharacterItemData item = PlayerStoreData.Instance.GetItem(itemData[i].ItemID);
        if (item != null)
        {
            // An owned health potion gets one centred buy button and, further down, no equip
            // button; other owned items put buy on the left and equip or unload on the right.
            if(itemData[i].ItemID == PlayerItemSkill.HealthPotionID)
            {
                if (GUI.Button(CsGUI.CRect(posX + 67, posY + 195, 120, 65), commonData.scripts.GetScript("Buy"), commonData.buyItemStyle) && buttonActive)
                {
                    BuyItem(itemData[i]);
                }
            }else if (GUI.Button(CsGUI.CRect(posX + 13, posY + 195, 110, 65), commonData.scripts.GetScript("Buy"), commonData.buyItemStyle) && buttonActive)
            {
                BuyItem(itemData[i]);
            }
        }
        else if (itemData[i].ItemID > 2100)
        {
            // Ids above 2100 are treated as packs and cast to ItemPackData. A pack whose levelLock
            // is above the player's Level is masked and locked and shows only the level-required
            // button.
            ItemPackData data = itemData[i] as ItemPackData;
            if (data.levelLock > PlayerStoreData.Instance.Level)
            {
                //未达到级别，不能买
                GUI.Label(CsGUI.CRect(posX + 2, posY + 1, 246, 192), string.Empty, "btnMask");
                GUI.DrawTexture(CsGUI.CRect(posX +85, posY + 45, 91, 113), commonData.lockIcon);
                if (GUI.Button(CsGUI.CRect(posX + 62, posY + 195, 138, 67), commonData.scripts.GetScript("NeedLevel") + data.levelLock , commonData.operateItemStyleL) && buttonActive)
                {
                    commonData.NotReachLevelAquire();
                }
            }
            else
            {
                if (GUI.Button(CsGUI.CRect(posX + 61, posY + 195, 120, 65), commonData.scripts.GetScript("Buy"), commonData.buyItemStyle) && buttonActive)
                {
                    BuyItem(itemData[i]);
                }
            }
        }
        else
        {
            if (GUI.Button(CsGUI.CRect(posX + 61, posY + 195, 120, 65), commonData.scripts.GetScript("Buy"), commonData.buyItemStyle) && buttonActive)
            {
                BuyItem(itemData[i]);
            }
        }

        if (itemData[i].BuyType == 0)
        {
            GUI.DrawTexture(CsGUI.CRect(posX + 10, posY + 148, 30, 30), commonData.goldIcon);
        }
        else
        {
            GUI.DrawTexture(CsGUI.CRect(posX + 10, posY + 148, 30, 30), commonData.diamondIcon);
        }
        // The price label uses goldPriceStyle in both cases; only the icon follows BuyType, where
        // 0 means gold.
        GUI.Label(CsGUI.CRect(posX + 45, posY + 150, 100, 30), itemData[i].Price.ToString(), commonData.goldPriceStyle);

        if (item != null)
        {
            GUI.Label(CsGUI.CRect(posX + 180, posY + 150, 100, 30), "X " + item.number, commonData.skillLevelStyle);
            GUI.enabled = true;

            // An item counts as equipped when its id appears anywhere in itemPackage; the scan
            // stops at the first match.
            bool isEquipped = false;

            foreach (int id in PlayerStoreData.Instance.itemPackage)
            {
                if (id == itemData[i].ItemID)
                {
                    isEquipped = true;
                    break;
                }
            }
            if(item.itemID != PlayerItemSkill.HealthPotionID)
            {
                // The label key switches between 13 and 1 with the equipped state, and the click
                // switches between EquipItem and UnloadItem.
                if (GUI.Button(CsGUI.CRect(posX + 125, posY + 195, 110, 65), commonData.scripts.GetScript(isEquipped ? 13 : 1), commonData.operateItemStyle) && buttonActive)
                {
                    if (!isEquipped)
                    {
                        commonData.EquipItem(itemData[i].ItemID);
                    }
                    else
                    {
                        commonData.UnloadItem(itemData[i].ItemID);
                    }
                }
            }
            
            GUI.enabled = true;
        }
    }

    /// <summary>
    /// Marks the item as selected, then pays from gold when BuyType is 0 and from diamonds
    /// otherwise. The balance must cover Price, and at least 1 is deducted, so a price of 0 still
    /// costs 1. On a shortfall, the not-enough-money board is shown with true for gold and false
    /// for diamonds.
    /// </summary>
    private void BuyItem(ItemData itemData)
    {
        commonData.selectedItemID = itemData.ItemID;
        if (itemData.BuyType == 0)
        {
            if (PlayerStoreData.Instance.Gold >= itemData.Price)
            {
                CommonFunction.gamePointHandle(VelteLix.GamePointState.CONSUME_RECORD_LIST, itemData.Price + "#" + "购买道具" + itemData.ItemName + "#" + "金币");
                commonData.PlayButtonSound(commonData.adiPurchase);
                PlayerStoreData.Instance.Gold -= Mathf.Max(1, itemData.Price);
                StoreItem(itemData);
            }
            else
            {
                commonData.ShowNotEnoughMoneyBroad(true);
            }
        }
        else
        {
            if (PlayerStoreData.Instance.Diamond >= itemData.Price)
            {
                CommonFunction.gamePointHandle(VelteLix.GamePointState.CONSUME_RECORD_LIST, itemData.Price + "#" + "购买道具" + itemData.ItemName + "#" + "钻石");
                commonData.PlayButtonSound(commonData.adiPurchase);
                PlayerStoreData.Instance.Diamond -= Mathf.Max(1, itemData.Price);
                StoreItem(itemData);
            }
            else
            {
                commonData.ShowNotEnoughMoneyBroad(false);
            }
        }
    }
    /// <summary>
    /// Grants a bought item. For a pack, each element is added: ids above 2000 go to BuyItem with
    /// their count, lower ids go to BuyGun, and then PurchaseItemPack runs. A single item adds one
    /// unit and is equipped automatically when that makes the count exactly 1, which is the first
    /// copy owned.
    /// </summary>
    private void StoreItem(ItemData itemData)
    {
        MobclickAgent.OnBuyItemInShop(itemData.ItemID, itemData.ItemName);
        if(itemData.ItemID > 2100)
        {
            ItemPackData iteminpack = itemData as ItemPackData;
            foreach(var element in iteminpack.elements)
            {
                if(element.elemID > 2000)
                {
                    PlayerStoreData.Instance.BuyItem(element.elemID, element.num);
                }
                else
                {
                    PlayerStoreData.Instance.BuyGun(element.elemID);
                }
                
            }
            commonData.PurchaseItemPack();
        }else{
            PlayerStoreData.Instance.BuyItem(itemData.ItemID, 1);
            if (PlayerStoreData.Instance.GetItem(itemData.ItemID).number == 1)
            {
                commonData.EquipItem(itemData.ItemID);
            }
        }
    }
}
