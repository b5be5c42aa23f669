using UnityEngine;

/// <summary>
/// The offer shown before a battle from the menu: one gun that is on sale and not owned yet, at
/// its discount. Buying pays the discounted price and adds the gun; either way the battle then
/// loads through the loading page.
/// </summary>
public class SalePromotion : MonoBehaviour
{
    private WeaponData saleWeapon;

    public void BeforeBattleSell()
    {
        saleWeapon = null;
        foreach (WeaponData data in StaticGameData.WeaponDataList)
        {
            if (data.onSale == 1 && !PlayerStoreData.Instance.HasGun(data.id))
            {
                saleWeapon = data;
                break;
            }
        }
        if (saleWeapon == null)
        {
            GoToBattle();
        }
    }

    private int SalePrice
    {
        get { return saleWeapon.Price * (100 - saleWeapon.discount) / 100; }
    }

    void OnGUI()
    {
        if (saleWeapon == null)
        {
            return;
        }
        GUI.depth = -10;
        GUI.Label(CsGUI.CRect(312, 250, 400, 60), saleWeapon.WeaponName + " -" + saleWeapon.discount + "%");
        GUI.Label(CsGUI.CRect(312, 310, 400, 60), saleWeapon.Price + " -> " + SalePrice);
        if (GUI.Button(CsGUI.CRect(312, 400, 180, 80), StaticGameScripts.GetSceneScript("Shop").GetScript("Buy")))
        {
            PlayerStoreData data = PlayerStoreData.Instance;
            if (saleWeapon.payType == 0 && data.Gold >= SalePrice)
            {
                data.Gold -= SalePrice;
                data.BuyGun(saleWeapon.id);
            }
            else if (saleWeapon.payType != 0 && data.Diamond >= SalePrice)
            {
                data.Diamond -= SalePrice;
                data.BuyGun(saleWeapon.id);
            }
            GoToBattle();
        }
        if (GUI.Button(CsGUI.CRect(532, 400, 180, 80), StaticGameScripts.GetSceneScript("MainMenu").GetScript("Cancel")))
        {
            GoToBattle();
        }
    }

    private void GoToBattle()
    {
        saleWeapon = null;
        GlobalPlayerInfo.Instance.lastLevelName = "BattleScene";
        SceneTools.LoadLevel("loadingPage");
    }
}
