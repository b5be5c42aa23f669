using UnityEngine;
using VelteLix;

/// <summary>
/// The select-hero panel that offers a locked hero for its unlock price: UnLockWho shows it with
/// the price, GetHeroModelByPay pays gold or diamonds and unlocks the hero when there is enough,
/// else opens the purchase panel for what is missing.
/// </summary>
public class WarnPanleCenter : MonoBehaviour
{
    public UILabel priceLabel;

    public void UnLockWho(int heroIndex)
    {
        CharacterStoreData charData = PlayerStoreData.Instance.charData[heroIndex];
        transform.localPosition = new Vector3(0, 0, -400);
        GetComponent<BoxCollider>().enabled = true;
        GetComponent<UIPanel>().enabled = true;
        priceLabel.text = charData.unlockMoney.ToString();
    }

    public void GetHeroModelByPay(int charID)
    {
        PlayerStoreData data = PlayerStoreData.Instance;
        CharacterStoreData charData = data.charData[charID - 1];
        if (!charData.isLocked)
        {
            return;
        }
        if (charData.useDiamond)
        {
            if (data.Diamond < charData.unlockMoney)
            {
                GameData.eventHandleFunction.SendMessage("NoDFIToPay");
                return;
            }
            data.Diamond -= charData.unlockMoney;
        }
        else
        {
            if (data.Gold < charData.unlockMoney)
            {
                GameData.eventHandleFunction.SendMessage("NoGoldToPay");
                return;
            }
            data.Gold -= charData.unlockMoney;
        }
        charData.isLocked = false;
        Counter.OnUnlockChar(charID);
        data.SaveData();
        if (GameData.enableSelectHero != null)
        {
            GameData.enableSelectHero.HeroBtnOnClick(charID);
            GameData.enableSelectHero.ShowGoldDFILevel();
        }
    }
}
