using UnityEngine;
using System.Collections.Generic;/*********************************************
 * ShowBuyTokenPanel.cs
 * 
 * 购买道具面板的面板脚本
 * 
 **********************************************/
using System.Globalization;

public class ShowBuyTokenPanel : MonoBehaviour {
	public List<Texture> AllTokenPic;//存储商品背景图片的列表
	public List<Texture> AllTokenTypePic;//存储商品类型图片的列表

	public GameObject waittingPanel = null;
	
	private CultureInfo country = null;
	private bool isShowPanel = false;//是否显示面板
	private Vector3 showPosition;//记录显示面板的位置坐标

	private UILabel GoldPanel;
	private UILabel DiamondPanel;

    private List<TokenItemAllInfo> allInfos = null;
    private int commodityIndex;
    public bool isShowGoldPanel;

    void Awake(){
		isShowPanel = true;

		GoldPanel = GameObject.Find ("Money_NUM").GetComponent<UILabel>();
		DiamondPanel = GameObject.Find ("DFI_NUM").GetComponent<UILabel>();

		this.GetComponent<BoxCollider>().enabled = true;
		InitTokenItemInPanel ();

        waittingPanel.GetComponent<LoadingAnimation>().isPay = true;
		waittingPanel.SetActive (false);
	}
	
	// Use this for initialization
	void Start () {
		RotateHero hero = Camera.main.transform.GetComponent<RotateHero>();
		if (hero != null) {
			Camera.main.transform.GetComponent<RotateHero>().enabled = false;
			hero.removeEvent();
		}
	}

	void OnDestroy() {
		RotateHero hero = Camera.main.transform.GetComponent<RotateHero>();
		if (hero != null) {
			hero.enabled = true;
			hero.addEvent();
		}
	}

	void InitTokenItemInPanel () {
        allInfos = new List<TokenItemAllInfo>();
        float[] rmbNum = new float[4];
		if(GlobalPlayerInfo.Instance.Language == ScriptLanguage.Chinese){
			country = new CultureInfo("zh-CN");
            rmbNum[0] = CsConst.CommodityMoneyCh[0];
            rmbNum[1] = CsConst.CommodityMoneyCh[1];
            rmbNum[2] = CsConst.CommodityMoneyCh[2];
            rmbNum[3] = CsConst.CommodityMoneyCh[3];
		}else if(GlobalPlayerInfo.Instance.Language == ScriptLanguage.English){
			country = new CultureInfo("en-US");
            rmbNum[0] = CsConst.CommodityMoneyEn[0];
            rmbNum[1] = CsConst.CommodityMoneyEn[1];
            rmbNum[2] = CsConst.CommodityMoneyEn[2];
            rmbNum[3] = CsConst.CommodityMoneyEn[3];
		}

		for (int i = 0; i < 8; i++) {
			TokenItemAllInfo itemInfo = GameObject.Find ("UITokenGrid").transform.GetChild (i).gameObject.GetComponent<TokenItemAllInfo> ();
			itemInfo.Id = i + 1;
            itemInfo.Preferential.text = string.Empty;
			if (i <= 3) {
				if(GlobalPlayerInfo.Instance.Language == ScriptLanguage.Chinese){
					itemInfo.RMB.text = "RMB " + rmbNum[i];
				}else{
					itemInfo.RMB.text = rmbNum[i].ToString("c", country);
				}
                Debug.Log(rmbNum[i].ToString("c", country) + " | " + country);

				itemInfo.TokenBackType.mainTexture = AllTokenPic [i];
				itemInfo.TokenNum.text = ((int)CsConst.CommodityDiamondNum[i]).ToString ();
				itemInfo.TokenType.mainTexture = AllTokenTypePic [1];
			} else {
				Debug.Log (i - 4);
				itemInfo.RMB.text = ((int)CsConst.CommodityMoneyCh [i - 4]).ToString ();
				itemInfo.TokenBackType.mainTexture = AllTokenPic [i];
				itemInfo.TokenNum.text = ((int)CsConst.CommodityGoldNum[i - 4]).ToString ();
				itemInfo.TokenType.mainTexture = AllTokenTypePic [0];
			}
            allInfos.Add(itemInfo);
		}

	}

	/**
	 * 
	 * @param commodityIndex 购买物品的序列号;
	 * 
	 */
    public void AttemptBuyDiamond(int commodityIndex)
    {
        waittingPanel.SetActive(true);
        Debug.Log("AttemptBuyDiamond ");
        switch (GlobalPlayerInfo.Instance.payChannel)
        {
            case IAPPlugin.IAppPay:
                GainDiamondByPay(commodityIndex);
                break;
            case IAPPlugin.StoreKit:
                GainDiamondByPay(commodityIndex);
                break;
            case IAPPlugin.None:
                GainDiamondByPay(commodityIndex);
                break;
        }
	}

	public void AttemptBuyGold(int item, int dfiCount) 
    {
        Debug.Log("AttemptBuyGold");
        DepositGoldByPayDfi(item, dfiCount);
	}

    void GainDiamondByPay(int commodityIndex)
    {
        GainDiamondAfterPaidInToken(CsConst.CommodityDiamondNum[commodityIndex]);
    }
	
	/**
	 * 用钻石购买金币的部分
	 * 
	 * @param comIndex 道具的编号
	 * @param DfiCount 该道具钻石的总额
	 */
	void DepositGoldByPayDfi(int commodityIndex, int DfiCount) {
       
		GainGoldAfterPaidInToken (CsConst.CommodityGoldNum [commodityIndex], DfiCount);
	}
	
	/**
	 * 获取钻石后做的广播工作， 不同于金币，钻石需要触发后面的广播工作
	 * 主要涉及到数据统计的事情
	 * @param dfi 钻石的数量
	 */
	void GainDiamondAfterPaidInToken(int dfi) {
		PlayerStoreData.Instance.Diamond += dfi;
		MobclickAgent.OnPayDiamond(dfi);
		UpdateTokenInfoInMaster ();
		PlayerStoreData.Instance.CumulaRecharge += dfi;
	}

	/**
	 * 获取金币后做的广播工作， 不同于钻石，金币不需要触发后面的广播工作
	 * @param gold 金币数量
	 */
	void GainGoldAfterPaidInToken(int gold, int DfiCount) {
		Debug.Log ("GainGoldAfterPaidInToken");
		PlayerStoreData.Instance.Gold += gold;
		PlayerStoreData.Instance.Diamond -= DfiCount;
		UpdateTokenInfoInMaster ();
	}

	void UpdateTokenInfoInMaster() {
		GoldPanel.text = PlayerStoreData.Instance.Gold.ToString ();
		DiamondPanel.text = PlayerStoreData.Instance.Diamond.ToString ();
        PlayerStoreData.Instance.HasFirstCharge = true;
	}

    private void purchaseFailed(string error)
    {
        OnTransactionComplete();
        Debug.Log("purchase failed with error: " + error);
        waittingPanel.SetActive(false);
    }

    private void purchaseCancelled(string error)
    {
        OnTransactionComplete();
        Debug.Log("purchase canceled with error: " + error);
        waittingPanel.SetActive(false);
    }

    private void purchaseSuccessful(string productIdentifier, string receipt, int quantity)
    {
        DepositDiamond(commodityIndex);
        PlayerStoreData.Instance.HasFirstCharge = true;
        waittingPanel.SetActive(false);
    }

    #region iAppPay
    private void OnIAppPaySuccess()
    {
        OnTransactionComplete();
        DepositDiamond(commodityIndex);
        PlayerStoreData.Instance.HasFirstCharge = true;
    }

    private void OnIAppPayFailed()
    {
        OnTransactionComplete();
    }
    private void OnIAppPayCanceled()
    {
        OnTransactionComplete();
    }

    private void OnIAppPayVerifyFailed()
    {
        OnTransactionComplete();
    }
    #endregion

    private void DepositDiamond(int commodityIndex)
    {
        GainDiamondAfterPaid(CsConst.CommodityDiamondNum[commodityIndex]);
    }

    void GainDiamondAfterPaid(int money)
    {
        PlayerStoreData.Instance.Diamond += money;
        MobclickAgent.OnPayDiamond(money);
        UpdateTokenInfoInMaster();
    }
	/**
	 * 返回指定编号的物品金币数
	 * @param id 商品编号
	 * @return 该商品对应的金币数
	 * 
	 */
	public int GetGoldNumById(int id){
		return CsConst.CommodityMoneyCh[id];
	}
	/**
	 * 
	 * 记录显示位置：
	 *  从哪个面板显示过来的就返回到哪个面板上
	 *  
	 * */
	public void WhereIsShow(GameObject obj){
		showPosition = obj.transform.localPosition;
	}

	/**
	 * 关闭面板
	 */
	public void CloseThisPanel(){
		Destroy (this.gameObject);
	}

	void OnTransactionComplete()
    {
        waittingPanel.SetActive(false);
    }
	
}
