/*
 * A script on one shop list entry that holds the entry's data (an item, skill, innate or weapon)
 * and its buttons. Each button handler passes that data and this entry to the shop screen stored
 * in GameData.shopNgui, then refreshes the description through ItemDescribe. GameData.shopNgui is
 * set in ShopNGUI.Start, so these handlers depend on that screen having started.
 */
using UnityEngine;
using System.Collections.Generic;
using VelteLix;

/// <summary>
/// 商店列表项的任务脚本
/// </summary>
public class ShopTaskItemCenter : MonoBehaviour
{
    public UITexture LockIcon;//加锁的贴图
    public UISprite ItemPic;
    public UIPanel LeftUpPic;

    public List<UITexture> LeftUpStar;//宝石
    public UITexture LeftDownPic1;//金币
    public UITexture LeftDownPic2;//金币框

    public UILabel LeftUp;//左上文本
    public UILabel LeftDown;//左下文本
    public UILabel RightDown;//右下文本

    /// <summary>
    /// ShopNGUI.ItemDescribe picks the first non-null field among data, sdata, wdata and idata, so
    /// whichever one is set decides the text shown.
    /// </summary>
    public ItemData data;//商品数据
    public UIImageButton ButtonBag1;//操作按钮购买
    public UIImageButton ButtonBag2;//安装按钮
    public UIImageButton ButtonBag3;//卸载按钮
    public UIImageButton ButtonBag4;//使用钻石购买按钮

    //技能
    public SkillData sdata;
    public UIImageButton ButtonSkill1;//升级
    public UIImageButton ButtonSkill2;//钻石升级按钮
    public UIImageButton ButtonSkill3;//等级不足显示按钮
    //天赋
    public InnateData idata;
    public UIImageButton ButtonInnate1;//普通升级
    public UIImageButton ButtonInnate2;//钻石升级
    public UIImageButton ButtonInnate3;//等级不足显示
    //武器
    public WeaponData wdata;
    public UIImageButton Buttonweapon1;//购买
    public UIImageButton Buttonweapon2;//钻石购买
    public UIImageButton Buttonweapon3;//升级
    public UIImageButton Buttonweapon4;//更新显示
    public UIImageButton Buttonweapon5;//等级不足显示  

    /// <summary>
    /// 购买物品
    /// </summary>
    public void BuyItem(GameObject btn)
    {
        Debug.Log("~~~~~~~~~~~buyItem~~~~~~~~");
        ShopNGUI shopg = GameData.shopNgui;
        shopg.BuyItem(data, btn, this);

        // Redraws the description after the purchase so it matches the new state.
        ItemDescribe(btn);
    }

    /// <summary>
    /// 安装物品
    /// </summary>
    public void EquipItem(GameObject btn)
    {
        Debug.Log("~~~~~~~~~~~EquipItem~~~~~~~~");
        ShopNGUI shopg = GameData.shopNgui;
        shopg.EquipItem(data, btn, this);

        ItemDescribe(btn);
    }

    /// <summary>
    /// 卸载物品
    /// </summary>
    public void UnloadItem(GameObject btn)
    {
        Debug.Log("~~~~~~~~~~~UnloadItem~~~~~~~~");
        ShopNGUI shopg = GameData.shopNgui;
        shopg.UnloadItem(data, btn, this);

        ItemDescribe(btn);
    }

    /// <summary>
    /// 升级技能
    /// </summary>
    /// <param name="btn"></param>
    public void BuySkill(GameObject btn)
    {
        Debug.Log("~~~~~~~~~~~BuySkill~~~~~~~~");
        ShopNGUI shopg = GameData.shopNgui;
        // Forwards to UpgradeSkill, which also redraws the equipped skill icons and the currency
        // labels.
        shopg.UpgradeSkill(sdata, btn, this);

        ItemDescribe(btn);
    }

    public void BuySkillByDiamond(GameObject btn)
    {
        Debug.Log("~~~~~~~~~~~BuySkillByDiamond~~~~~~~~");
        ShopNGUI shopg = GameData.shopNgui;
        // Goes through UpgradeSkillIgnore instead of UpgradeSkill; in every other respect it
        // matches BuySkill.
        shopg.UpgradeSkillIgnore(sdata, btn, this);

        ItemDescribe(btn);
    }

    public void NeedLevel(GameObject btn)
    {
        Debug.Log("~~~~~~~~~~~NeedLevel~~~~~~~~");
        ShopNGUI shopg = GameData.shopNgui;
        // Only opens the level-requirement panel; unlike the other handlers, it does not refresh
        // the description.
        shopg.showLevelEnoughPanel(btn);
    }

    public void Upgrade(GameObject btn)
    {
        Debug.Log("~~~~~~~~~~~Upgrade~~~~~~~~");
        ShopNGUI shopg = GameData.shopNgui;
        // Innate upgrades refresh the currency labels but no icons.
        shopg.Upgrade(idata, btn, this);

        ItemDescribe(btn);
    }

    public void UpgradeIgnoreLv(GameObject btn)
    {
        Debug.Log("~~~~~~~~~~~UpgradeIgnoreLv~~~~~~~~");
        ShopNGUI shopg = GameData.shopNgui;
        shopg.UpgradeIgnoreLv(idata, btn, this);

        ItemDescribe(btn);
    }

    public void BuyGun(GameObject btn)
    {
        Debug.Log("~~~~~~~~~~~BuyGun~~~~~~~~");
        ShopNGUI shopg = GameData.shopNgui;
        shopg.BuyGun(wdata, btn, this);

        ItemDescribe(btn);
    }

    public void buyGunIgnoreLevel(GameObject btn)
    {
        Debug.Log("~~~~~~~~~~~buyGunIgnoreLevel~~~~~~~~");
        ShopNGUI shopg = GameData.shopNgui;
        shopg.buyGunIgnoreLevel(wdata, btn, this);

        ItemDescribe(btn);
    }

    public void UpdateGun(GameObject btn)
    {
        Debug.Log("~~~~~~~~~~~UpdateGun~~~~~~~~");
        ShopNGUI shopg = GameData.shopNgui;
        shopg.UpdateGun(wdata, btn, this);

        ItemDescribe(btn);
    }

    public void ChangeGun(GameObject btn)
    {
        Debug.Log("~~~~~~~~~~~ChangeGun~~~~~~~~");
        ShopNGUI shopg = GameData.shopNgui;
        // Changing guns never opens the not-enough panel, because ShopNGUI.ChangeGun ignores the
        // result.
        shopg.ChangeGun(wdata, btn, this);

        ItemDescribe(btn);
    }

    /// <summary>
    /// 物品描述
    /// </summary>
    public void ItemDescribe(GameObject btn)
    {
        Debug.Log("~~~~~~~~~~~ItemDescribe~~~~~~~~");
        ShopNGUI shopg = GameData.shopNgui;
        // Sends all four data fields; ShopNGUI uses the first non-null one.
        shopg.ItemDescribe(data, sdata, idata, wdata, btn, this);
    }
}
