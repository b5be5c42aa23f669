using UnityEngine;
using VelteLix;

public class YiJiaoRecharge : MonoBehaviour
{
    public UILabel moneyLable;

    void Awake()
    {
        if (GameData.yiJiaoRecharge == null)
        {
            GameData.yiJiaoRecharge = this;
        }
        CommonFunction.getMobilePhoneType();
        if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.JalvoliaPay ||
            GlobalPlayerInfo.Instance.payChannel == IAPPlugin.Jalvolia3Pay)
        {
            moneyLable.text = "1";
        }
        else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.UnicomPay ||
            GlobalPlayerInfo.Instance.payChannel == IAPPlugin.Unicom3Pay)
        {
            moneyLable.text = "0.1";
        }
        else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.MobileMMPay ||
            GlobalPlayerInfo.Instance.payChannel == IAPPlugin.MobileJDPay)
        {
            moneyLable.text = "0.01";
        }
    }

    void OneJiaoClosePanel()
    {
        Transform signPanel = GameObject.Find("FunctionPanelParent").transform.FindChild("MasterSignPanel(Clone)");
        if (signPanel == null)
        {
            RotateHero hero = Camera.main.transform.GetComponent<RotateHero>();
            if (hero != null)
            {
                hero.enabled = true;
                hero.addEvent();
            }
        }
        Destroy(this.gameObject);
    }

    void OnDestroy()
    {
    }

    public void OneJiaoRecharge()
    {
        Debug.Log("新手礼包购买~");

        CommonFunction.zhiFuOther(GameConstants.newPlayerPackage);
    }

    public void YiJiaoSyncItemData()
    {
        Debug.Log("领取道具");
        CommonFunction.ShowSuccess(StaticGameScripts.GetSceneScript("Shop").GetScript("BuyPackageSuccess"));

        int[] itemIDs = new int[] { 2003, 2008, 2007, 2009 };//双倍能量，护盾卡，生命药水，庇护罩
        int[] itemNumbers = new int[] { 5, 2, 2, 2 };
        for (int i = 0; i < itemIDs.Length; i++)
        {
            if (PlayerStoreData.Instance.HasItem(itemIDs[i]))
            {
                PlayerStoreData.Instance.GetItem(itemIDs[i]).number += itemNumbers[i];
            }
            else
            {
                PlayerStoreData.Instance.BuyItem(itemIDs[i], itemNumbers[i]);
            }
        }

        PlayerStoreData.Instance.isYiJiaoRecharge = true;//新手礼包有没有买过啊
        PlayerStoreData.Instance.SaveData();
        OneJiaoClosePanel();
    }
}
