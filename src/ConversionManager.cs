 /*
  * Runs the shop panel where the player buys diamonds with real money through one payment channel
  * and buys gold with diamonds. Awake caches the header balance labels. Start subscribes to the
  * result events of the single payment agent picked by GlobalPlayerInfo.payChannel, wires the
  * buttons, and builds one list item per diamond and gold commodity from the CsConst arrays.
  * AttemptBuyDiamond stores the chosen index in a field, shows the waiting panel and hands off to
  * the matching SDK; success callbacks later credit diamonds from that stored index. OnDestroy
  * unsubscribes the same agent, restores camera rotation and clears the preselected item.
  */
 using UnityEngine;
using System.Collections.Generic;
public class ConversionManager : MonoBehaviour
{
		public GameObject DiamondNotEnought;
		public GameObject CloseButton;
		/// <summary>
		/// Indexed by a commodity's position in CsConst.CommodityDiamondNum, so it needs at least
		/// that many entries; AllGoldPics follows CsConst.CommodityGoldNum the same way.
		/// </summary>
		public List<Texture> AllDiamondPics;
		public List<Texture> AllGoldPics;
		/// <summary>
		/// Entry 0 is the sell icon for diamond items and entry 1 the sell icon for gold items.
		/// </summary>
		public List<Texture> GoldPicType;
		/// <summary>
		/// Shown while an external payment is in progress; the channel callbacks hide it again.
		/// </summary>
		public GameObject WaittingPanel;
		public GameObject ClickStrShowAdd;
		public UILabel addupstr;
		public GameObject PayView;

		private GameObject ConverItem;
		public UILabel Lab_Title;
		private UILabel GoldPanel;
		private UILabel DiamondPanel;
		private bool isShowPanel;
		
        /// <summary>
        /// Holds the commodity chosen by the latest AttemptBuyDiamond. The SDK callbacks carry no
        /// index, so every success handler credits whatever this field holds when it fires.
        /// </summary>
        private int commodityIndex;
		[HideInInspector]
		public List<GameObject> AllBuyTokenItems;
		
		/// <summary>
		/// InitConversionPanel appends to this list without clearing it, so each call adds another
		/// full set.
		/// </summary>
		private List<ConversionItemInfo> ALLConversionItem=new List<ConversionItemInfo> ();

		void Awake()
		{
				isShowPanel =true;
				// Both labels are found by object name; if either object is missing, GetComponent
				// is called on null and Awake throws.
				GoldPanel = GameObject.Find ("Money_NUM").GetComponent<UILabel> ();
				DiamondPanel = GameObject.Find ("DFI_NUM").GetComponent<UILabel> ();
				// Hidden here so that it appears only after AttemptBuyDiamond starts a purchase.
				WaittingPanel.SetActive (false);
		}
		void Start ()
		{
				// Only the agent matching the current channel is subscribed, and OnDestroy repeats
				// the same branch to unsubscribe. The channel therefore has to stay the same while
				// this panel exists. IAppPay, StoreKit and None get no subscription because their
				// purchases are credited at once.
				if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.NbPay) {
						NbSdkPayAgent.OnNbPaySuccess += NbSdkPayAgent_OnNbPaySuccess;
						NbSdkPayAgent.OnNbPayFaild += NbSdkPayAgent_OnNbPayFaild;
						NbSdkPayAgent.OnNbPayCancel += NbSdkPayAgent_OnNbPayCancel;
				} else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.xiaomiPay) {
						XiaoMiPayAgent.OnXMPaySuccess += XiaoMiPayAgent_OnXMPaySuccess;
						XiaoMiPayAgent.OnXMPayFaild += XiaoMiPayAgent_OnXMPayFaild;
						XiaoMiPayAgent.OnXMPayCancel += XiaoMiPayAgent_OnXMPayCancel;	
				} else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.UnicomPay) {
						UnicomPayAgent.OnUnicomCancel += UnicomPayAgent_OnUnicomCancel;
						UnicomPayAgent.OnUnicomFaild += UnicomPayAgent_OnUnicomFaild;
						UnicomPayAgent.OnUnicomSuccess += UnicomPayAgent_OnUnicomSuccess;
				} else if(GlobalPlayerInfo.Instance.payChannel==IAPPlugin.Unicom3Pay){
						Unicom3PayAgent.OnUnicomCancel+=Unicom3PayAgent_OnUnicomCancel;
						Unicom3PayAgent.OnUnicomFaild+=Unicom3PayAgent_OnUnicomFaild;
						Unicom3PayAgent.OnUnicomSuccess+=Unicom3PayAgent_OnUnicomSuccess;
				}else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.JalvoliaPay) {
						JalvoliaPayAgent.OnJalvoliaCancel += JalvoliaPayAgent_OnJalvoliaCancel;
						JalvoliaPayAgent.OnJalvoliaFaild += JalvoliaPayAgent_OnJalvoliaFaild;
						JalvoliaPayAgent.OnJalvoliaSuccess += JalvoliaPayAgent_OnJalvoliaSuccess;
				}else if(GlobalPlayerInfo.Instance.payChannel==IAPPlugin.Jalvolia3Pay){
						Jalvolia3PayAgent.OnJalvoliaCancel+=Jalvolia3PayAgent_OnJalvoliaCancel;
						Jalvolia3PayAgent.OnJalvoliaFaild+=Jalvolia3PayAgent_OnJalvoliaFaild;
						Jalvolia3PayAgent.OnJalvoliaSuccess+=Jalvolia3PayAgent_OnJalvoliaSuccess;
				}else if(GlobalPlayerInfo.Instance.payChannel==IAPPlugin.AndriodAppPay){
						MmSdkAgent.onMmFailure+=MmSdkAgent_onMmFailure;
						MmSdkAgent.onMmSuccess+=MmSdkAgent_onMmSuccess;
									MmSdkAgent.onMmPayCancel+=MmSdkAgent_onMmPayCancel;
				}else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.ThreehundredAndSixty) {
						ThreeSixZeroAgent.OnTSZPaySuccess += ThreeSixZeroAgent_OnTSZPaySuccess;
						ThreeSixZeroAgent.OnTSZPayFaild += ThreeSixZeroAgent_OnTSZPayFaild;
						ThreeSixZeroAgent.OnTSZPayCancel += ThreeSixZeroAgent_OnTSZPayCancel;
				}

				// Assigning onClick replaces any earlier click handler on these buttons instead of
				// adding another one.
				UIEventListener.Get (CloseButton).onClick = CloseThisPanel;
				UIEventListener.Get (ClickStrShowAdd).onClick = ShowAddUpPanelEvent;

				addupstr.text = StaticGameScripts.GetSceneScript ("SignPanel").GetScript ("CheckAddUpGidt");
		
			Lab_Title.text = StaticGameScripts.GetSceneScript ("SelectCharacter").GetScript ("Supply");
			
			// The prefab has to be loaded before InitConversionPanel, because that method
			// instantiates it once per item.
			ConverItem = Resources.Load("FunctionPanel/ConversionItem") as GameObject;
				InitConversionPanel ();
		}
	
		void OnDestroy()
		{
				if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.NbPay) {
						NbSdkPayAgent.OnNbPaySuccess -= NbSdkPayAgent_OnNbPaySuccess;
						NbSdkPayAgent.OnNbPayFaild -= NbSdkPayAgent_OnNbPayFaild;
						NbSdkPayAgent.OnNbPayCancel -= NbSdkPayAgent_OnNbPayCancel;
				} else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.xiaomiPay) {
						XiaoMiPayAgent.OnXMPaySuccess -= XiaoMiPayAgent_OnXMPaySuccess;
						XiaoMiPayAgent.OnXMPayFaild -= XiaoMiPayAgent_OnXMPayFaild;
						XiaoMiPayAgent.OnXMPayCancel -= XiaoMiPayAgent_OnXMPayCancel;	
				} else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.UnicomPay) {
						UnicomPayAgent.OnUnicomCancel -= UnicomPayAgent_OnUnicomCancel;
						UnicomPayAgent.OnUnicomFaild -= UnicomPayAgent_OnUnicomFaild;
						UnicomPayAgent.OnUnicomSuccess -= UnicomPayAgent_OnUnicomSuccess;
				} else if(GlobalPlayerInfo.Instance.payChannel==IAPPlugin.Unicom3Pay){
						Unicom3PayAgent.OnUnicomCancel-=Unicom3PayAgent_OnUnicomCancel;
						Unicom3PayAgent.OnUnicomFaild-=Unicom3PayAgent_OnUnicomFaild;
						Unicom3PayAgent.OnUnicomSuccess-=Unicom3PayAgent_OnUnicomSuccess;
				}else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.JalvoliaPay) {
						JalvoliaPayAgent.OnJalvoliaCancel -= JalvoliaPayAgent_OnJalvoliaCancel;
						JalvoliaPayAgent.OnJalvoliaFaild -= JalvoliaPayAgent_OnJalvoliaFaild;
						JalvoliaPayAgent.OnJalvoliaSuccess -= JalvoliaPayAgent_OnJalvoliaSuccess;
				}else if(GlobalPlayerInfo.Instance.payChannel==IAPPlugin.Jalvolia3Pay){
						Jalvolia3PayAgent.OnJalvoliaCancel-=Jalvolia3PayAgent_OnJalvoliaCancel;
						Jalvolia3PayAgent.OnJalvoliaFaild-=Jalvolia3PayAgent_OnJalvoliaFaild;
						Jalvolia3PayAgent.OnJalvoliaSuccess-=Jalvolia3PayAgent_OnJalvoliaSuccess;
				}else if(GlobalPlayerInfo.Instance.payChannel==IAPPlugin.AndriodAppPay){
						MmSdkAgent.onMmFailure-=MmSdkAgent_onMmFailure;
						MmSdkAgent.onMmSuccess-=MmSdkAgent_onMmSuccess;
						MmSdkAgent.onMmPayCancel-=MmSdkAgent_onMmPayCancel;
				}else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.ThreehundredAndSixty) {
						ThreeSixZeroAgent.OnTSZPaySuccess -= ThreeSixZeroAgent_OnTSZPaySuccess;
						ThreeSixZeroAgent.OnTSZPayFaild -= ThreeSixZeroAgent_OnTSZPayFaild;
						ThreeSixZeroAgent.OnTSZPayCancel -= ThreeSixZeroAgent_OnTSZPayCancel;
				}
				
				// Re-enables the RotateHero component on the main camera and calls its addEvent,
				// but only when both the camera and the component exist.
				if(Camera.main!=null){
						RotateHero rotatehero = Camera.main.transform.GetComponent<RotateHero> ();
							if (rotatehero != null) {
									rotatehero.enabled = true;
									rotatehero.addEvent (); 
							}
				}		
				
				// Destroy is deferred, so this runs after CloseThisPanel and clears the LocateItem
				// chosen there; -1 means CreateConversionItemInfo selects no item.
				PlayerStoreData.Instance.LocateItem = -1;
		}
		
		public void InitConversionPanel ()
		{
				int diamondIndex = 0;
				AllBuyTokenItems=new List<GameObject>();
				// Example: with 4 diamond and 3 gold commodities this builds 7 items, named
				// ConverItem0 to ConverItem6.
				int maxConversionItem = CsConst.CommodityDiamondNum.Length +
						CsConst.CommodityGoldNum.Length;
				int diamondCell=CsConst.CommodityDiamondNum.Length;
				// itemDeploy starts at -1 and is incremented before use, so it always equals i.
				// diamondId and goldId count separately, so each type indexes its own CsConst
				// arrays starting at 0.
				int itemDeploy=-1;
				int diamondId=-1;
				int goldId=-1;
				for (int i = 0; i < maxConversionItem; i++) {
						itemDeploy++;
						GameObject item = Instantiate (ConverItem)as GameObject;
						item.name="ConverItem"+itemDeploy;
						item.transform.parent = GameObject.Find ("PayItemUIGrid_1").transform;
						// Position and scale are set after parenting, so they are local to the
						// PayItemUIGrid_1 object.
						item.transform.localPosition = new Vector3 (100, 500, -5);
						item.transform.localScale = new Vector3(1,1,1);
						ConversionItemInfo conversioninfo=new ConversionItemInfo ();
						// The first diamondCell slots are diamond items. In the example, i = 0..3
						// get diamondId 0..3 and i = 4..6 get goldId 0..2.
						if (i < diamondCell) {//diamond
								diamondId++;
								conversioninfo=CreateConversionItemInfo(itemDeploy,diamondId,i,ConversionItemType.BUY_DIAMOND);
						} else {//gold
								goldId++;
								conversioninfo=CreateConversionItemInfo(itemDeploy,goldId,i,ConversionItemType.BUY_GOLD);
						}
            ALLConversionItem.Add(conversioninfo);
						// The same info object is stored in ALLConversionItem and passed to the
						// item's script.
						item.GetComponent<ConversionItemScript> ().SettingItemInfo (conversioninfo);
						AllBuyTokenItems.Add(item);
				}
				// Scrolls the drag panel to 1.0 after all items are added.
				PayView.GetComponent<UIDraggablePanel> ().Scroll (1.0f);
		}
		/// <summary>
		/// DiamondIndex is the position within the type's own arrays: a diamond index for
		/// BUY_DIAMOND and a gold index for BUY_GOLD. i is the overall slot in the grid.
		/// </summary>
		private ConversionItemInfo CreateConversionItemInfo (int ItemId,int DiamondIndex, int i,ConversionItemType itemType)
		{
				ConversionItemInfo info = new ConversionItemInfo ();
				info.ItemId = ItemId;
				info.ArrayId=DiamondIndex;
				info.ItemType = itemType; 
				// This switch runs before the type branch, so the gold index also has to be in
				// range of CommodityMoneyCh or CommodityMoneyEn. For any other language, diamond
				// items keep PayTokenCount unset.
				switch (GlobalPlayerInfo.Instance.Language) {
				case ScriptLanguage.Chinese:
						info.PayTokenCount = CsConst.CommodityMoneyCh [DiamondIndex].ToString ();
						break;
				case ScriptLanguage.English:
						info.PayTokenCount = CsConst.CommodityMoneyEn [DiamondIndex].ToString ();
						break;
				}

				if (itemType == ConversionItemType.BUY_DIAMOND) {
						info.SellTokenIcon = GoldPicType [0];
						info.MainTokenIcon = AllDiamondPics [DiamondIndex];
						info.SellTokenCount =CsConst.CommodityDiamondNum [DiamondIndex].ToString();
						info.SpecialValue = CsConst.CommodityPreferential [DiamondIndex];
						// i is the overall slot, and it equals the diamond index because diamonds
						// fill the first slots. An item is preselected only when it matches a
						// LocateItem other than -1.
						if (i == PlayerStoreData.Instance.LocateItem && PlayerStoreData.Instance.LocateItem != -1) {	
								info.SelectState = true;	
						} else {	
								info.SelectState = false;	
						}
				} else if (itemType == ConversionItemType.BUY_GOLD) {
						// Gold items overwrite the language price with their diamond cost from
						// PayDiamondForGold, get no special value, and leave SelectState at its
						// default.
						info.SellTokenIcon = GoldPicType [1];
						info.MainTokenIcon = AllGoldPics [DiamondIndex];
						info.SellTokenCount = CsConst.CommodityGoldNum [DiamondIndex].ToString();
						info.PayTokenCount=CsConst.PayDiamondForGold[DiamondIndex].ToString();
						info.SpecialValue = 0;
				}
			return info;
		}

		/// <summary>
		/// The index is stored before dispatch so that callbacks can read it. IAppPay, StoreKit and
		/// None credit diamonds inside this call via GainDiamondByPay. The other channels only call
		/// an SDK agent and credit later in a success callback. A channel not listed here leaves
		/// the waiting panel shown with no purchase started.
		/// </summary>
		public void AttemptBuyDiamond (int commodityIndex)
		{
        this.commodityIndex = commodityIndex;
				WaittingPanel.SetActive (true);
				
				switch (GlobalPlayerInfo.Instance.payChannel) {
				case IAPPlugin.IAppPay:
						GainDiamondByPay (commodityIndex);
						break;
				case IAPPlugin.StoreKit:
						GainDiamondByPay (commodityIndex);
						break;
				case IAPPlugin.None:
						GainDiamondByPay (commodityIndex);
						break;
				case IAPPlugin.AndriodAppPay:
						MmPayForDFI (commodityIndex);
						break;
				case IAPPlugin.NbPay:
						NbMobileMmPay (commodityIndex);
						break;
				case IAPPlugin.UnicomPay:
						UnicomPayForDfi (commodityIndex);
						break;
				case IAPPlugin.Unicom3Pay:
						Unicom3PayForDfi (commodityIndex);
						break;
				case IAPPlugin.JalvoliaPay:
						JalvoliaPayForDfi (commodityIndex);
						break;
				case IAPPlugin.Jalvolia3Pay:
						Jalvolia3PayForDfi (commodityIndex);
						break;
				case IAPPlugin.xiaomiPay:
						XiaoMiPayForDFI (commodityIndex);
						break;
				case IAPPlugin.ThreehundredAndSixty:
						ThreeSixZeroPayForDfi (commodityIndex);
						break;
				}
		}
		
		private void NbMobileMmPay (int commodityIndex)
		{
		// The prompt joins localized fragments with the price and the diamond count. Every SDK
		// method in this class takes its price from CommodityMoneyCh, whatever the language.
		string buyStr= StaticGameScripts.GetSceneScript ("Shop").GetScript ("YouWillPay")+ CsConst.CommodityMoneyCh[commodityIndex]+StaticGameScripts.GetSceneScript ("Shop").GetScript ("ToBuyDFI") +CsConst.CommodityDiamondNum[commodityIndex]+StaticGameScripts.GetSceneScript ("SignPanel").GetScript ("Diamonds");
              // IsBuyToken is set on the agent before the pay call.
              GameObject.Find ("I91MobileAgent").GetComponent<NbSdkPayAgent> ().IsBuyToken = true;
				GameObject.Find ("I91MobileAgent").GetComponent<NbSdkPayAgent> ().PayMoneyBy91Sdk (CsConst.CommodityMoneyCh [commodityIndex].ToString (), buyStr);
		}
		private void MmPayForDFI (int commodityIndex)
		{
			 string buyStr= StaticGameScripts.GetSceneScript ("Shop").GetScript ("YouWillPay")+ CsConst.CommodityMoneyCh[commodityIndex]+StaticGameScripts.GetSceneScript ("Shop").GetScript ("ToBuyDFI") +CsConst.CommodityDiamondNum[commodityIndex]+StaticGameScripts.GetSceneScript ("SignPanel").GetScript ("Diamonds");
				GameObject immAppPay=GameObject.Find ("IMmAppPayAgent");
				// If the agent object is not found, no payment starts and the waiting panel stays
				// visible.
				if(immAppPay!=null)
				{
					Debug.Log("immAppPay !=null");
					immAppPay.GetComponent<MmSdkAgent> ().PayMoneyByMMSdk (CsConst.CommodityMoneyCh [commodityIndex].ToString (), buyStr);

				}
			
		}
		private void UnicomPayForDfi (int commodityIndex)
		{
		 // The Unicom and Jalvolia variants use a shorter buy-N-diamonds text and find their agent
		 // by object name.
		 string buyStr=StaticGameScripts.GetSceneScript("Shop").GetScript("Buy")+CsConst.CommodityDiamondNum[commodityIndex]+StaticGameScripts.GetSceneScript("SignPanel").GetScript("Diamonds");
				GameObject.Find ("UnicomPayAgent").GetComponent<UnicomPayAgent> ().PayMoneyByUnicomSdk (CsConst.CommodityMoneyCh [commodityIndex].ToString (), buyStr);
		}
		
		private void Unicom3PayForDfi (int commodityIndex)
		{
		 string buyStr=StaticGameScripts.GetSceneScript("Shop").GetScript("Buy")+CsConst.CommodityDiamondNum[commodityIndex]+StaticGameScripts.GetSceneScript("SignPanel").GetScript("Diamonds");
				GameObject.Find ("Unicom3PayAgent").GetComponent<Unicom3PayAgent> ().PayMoneyByUnicomSdk (CsConst.CommodityMoneyCh [commodityIndex].ToString (), buyStr);
		}
		
		private void JalvoliaPayForDfi (int commodityIndex)
		{
				 string buyStr=StaticGameScripts.GetSceneScript("Shop").GetScript("Buy")+CsConst.CommodityDiamondNum[commodityIndex]+StaticGameScripts.GetSceneScript("SignPanel").GetScript("Diamonds");
				GameObject.Find ("JalvoliaPayAgent").GetComponent<JalvoliaPayAgent> ().PayMoneyByJalvoliaSdk (CsConst.CommodityMoneyCh [commodityIndex].ToString (), buyStr);
		}
		private void Jalvolia3PayForDfi (int commodityIndex)
		{
				 string buyStr=StaticGameScripts.GetSceneScript("Shop").GetScript("Buy")+CsConst.CommodityDiamondNum[commodityIndex]+StaticGameScripts.GetSceneScript("SignPanel").GetScript("Diamonds");
				GameObject.Find ("Jalvolia3PayAgent").GetComponent<Jalvolia3PayAgent> ().PayMoneyByJalvoliaSdk (CsConst.CommodityMoneyCh [commodityIndex].ToString (), buyStr);
		}
		private  void XiaoMiPayForDFI(int commodityIndex){
				// The XiaoMi and 360 agents receive only the price string, with no prompt text.
				GameObject.Find("XiaoMiSDK").GetComponent<XiaoMiPayAgent>().PayMoneyByXiaoMiSDK(CsConst.CommodityMoneyCh[commodityIndex].ToString());
		}
		
		private void ThreeSixZeroPayForDfi (int commodityIndex)
			{
		GameObject.Find ("IThreeSixZeroAgent").GetComponent<ThreeSixZeroAgent> ().ThreeSixZeroPay (CsConst.CommodityMoneyCh [commodityIndex].ToString ());
			}
		
		public void ShowDiamondNotEnought (NotEnoughtInfo enoughtInfo)
		{
      // Hands the shortage details to the NotEnoughWarn component on DiamondNotEnought.
      DiamondNotEnought.GetComponent<NotEnoughWarn>().ShowSelf(enoughtInfo);
		}

    /// <summary>
    /// item indexes CsConst.CommodityGoldNum, and dfiCount is the diamond cost supplied by the
    /// caller. The game point is recorded before the balances change.
    /// </summary>
    public void AttemptBuyGold(int item, int dfiCount)
    {
		    Debug.Log("AttemptBuyGold.item:"+item + "   dfiCount:" + dfiCount);
		    CommonFunction.gamePointHandle(VelteLix.GamePointState.BUY_GOLD_COUNT_LIST,dfiCount.ToString());
        DepositGoldByPayDfi (item, dfiCount);
    }

    private void GainDiamondByPay (int commodityInde)
    {
	    // Maps the commodity index to its diamond count, then credits through the in-token path.
	    GainDiamondAfterPaidInToken(CsConst.CommodityDiamondNum[commodityInde], commodityInde);
    }

    private void DepositGoldByPayDfi (int commodityIndex, int DfiCount)
    {
		    // Adds CommodityGoldNum[commodityIndex] gold and subtracts DfiCount diamonds.
		    GainGoldAfterPaidInToken(CsConst.CommodityGoldNum [commodityIndex],DfiCount);
    }

    /// <summary>
    /// Used by the direct channels (IAppPay, StoreKit, None) and by the MM and 360 success
    /// callbacks.
    /// </summary>
    private void GainDiamondAfterPaidInToken (int dfi, int commodity)
    {
      PlayerStoreData.Instance.Diamond += dfi;
      MobclickAgent.OnPayDiamond(dfi);
      UpdateTokenInfoInMaster();
      
      // CumulaRecharge is assigned this purchase's diamond count; it is not added to here.
      PlayerStoreData.Instance.CumulaRecharge = dfi;
     
      // The TEN gift needs commodity 1, a diamond count above commodity 0's count, and an
      // unclaimed add-up prize for commodity 1. Example: if commodity 0 gives 60 and commodity 1
      // gives 100, buying commodity 1 passes the first and third tests.
      if (dfi > CsConst.CommodityDiamondNum[(int)CommodityType.SIX] && !PlayerStoreData.Instance.AddUpGetPrizeStates[commodity] && (int)CommodityType.TEN == commodity) { 
          CommonFunction.getChongZhiGift((int)CommodityType.TEN);
      }

      // The SIX gift is granted on any purchase while prize 0 is neither held nor claimed.
      if (!PlayerStoreData.Instance.PrizeHaveOrNo[(int)CommodityType.SIX] && !PlayerStoreData.Instance.AddUpGetPrizeStates[(int)CommodityType.SIX])
      {
          CommonFunction.getChongZhiGift((int)CommodityType.SIX);
      }
      // Only IAppPay hides the waiting panel here; the MM and 360 callbacks hide it before calling
      // in.
      if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.IAppPay)
            WaittingPanel.SetActive (false);
      // Saves after the diamond and recharge updates and the gift checks.
      PlayerStoreData.Instance.SaveData();
    }

    private void GainGoldAfterPaidInToken (int gold,int DfiCount)
    {
        Debug.Log("GainGoldAfterPaidInToken");
        PlayerStoreData.Instance.Gold += gold;
        PlayerStoreData.Instance.Diamond -= DfiCount;
        UpdateTokenInfoInMaster();
    }
	

    private void UpdateTokenInfoInMaster ()
    {
        // Refreshes the header labels from the stored balances. It also sets HasFirstCharge, so a
        // gold purchase sets it too.
        GoldPanel.text = PlayerStoreData.Instance.Gold.ToString ();
        DiamondPanel.text =PlayerStoreData.Instance.Diamond.ToString ();
        PlayerStoreData.Instance.HasFirstCharge = true;
    }

		#region onBillingNotSupported
		/// <summary>
		/// Failure and cancel only log and dismiss the waiting panel; no balance changes.
		/// </summary>
		private void purchaseFailed (string error)
		{
				OnTransactionComplete ();
				Debug.Log ("purchase failed with error: " + error); 
				WaittingPanel.SetActive (false);//dismiss the wait panel
		}

		private void purchaseCancelled (string error)
		{
				OnTransactionComplete ();
				Debug.Log ("purchase canceled with error: " + error); 
				WaittingPanel.SetActive (false);//dismiss the wait panel
		}

		/// <summary>
		/// Credits the stored commodityIndex. productIdentifier, receipt and quantity play no part
		/// in what is credited.
		/// </summary>
		private void purchaseSuccessful (string productIdentifier, string receipt, int quantity)
		{
				DepositDiamond (commodityIndex);
				PlayerStoreData.Instance.HasFirstCharge = true;
				WaittingPanel.SetActive (false);//dismiss the wait panel
		}
		#endregion

		/// <summary>
		/// Dismisses the panel first, then credits through DepositDiamond and marks the first
		/// charge.
		/// </summary>
		private void OnIAppPaySuccess()
		{
				OnTransactionComplete();
				DepositDiamond(commodityIndex);
				PlayerStoreData.Instance.HasFirstCharge = true;
		}

		/// <summary>
		/// Failure, cancel and verify failure only dismiss the waiting panel.
		/// </summary>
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

		#region onUnicomSuccessfull
		/// <summary>
		/// Success hides the panel, then credits the stored index; the Unicom failure and cancel
		/// handlers only hide the panel.
		/// </summary>
		void UnicomPayAgent_OnUnicomSuccess ()
		{
				WaittingPanel.SetActive (false);
				DepositDiamond (commodityIndex);
		}
		
		
		void UnicomPayAgent_OnUnicomFaild ()
		{
				WaittingPanel.SetActive (false);

		}
		
		void UnicomPayAgent_OnUnicomCancel ()
		{
				WaittingPanel.SetActive (false);
		}

		/// <summary>
		/// Mirrors the Unicom handlers for the Unicom3 agent.
		/// </summary>
		void Unicom3PayAgent_OnUnicomSuccess ()
		{
				WaittingPanel.SetActive (false);
				DepositDiamond (commodityIndex);
		}


		void Unicom3PayAgent_OnUnicomFaild ()
		{
				
				WaittingPanel.SetActive (false);
		
		}

		void Unicom3PayAgent_OnUnicomCancel ()
		{
				WaittingPanel.SetActive (false);
		}
#endregion
		#region onJalvoliaSuccessfull
		/// <summary>
		/// Success credits via DepositDiamond; the failure and cancel handlers below only hide the
		/// panel.
		/// </summary>
		void JalvoliaPayAgent_OnJalvoliaSuccess ()
		{
				WaittingPanel.SetActive (false);
				DepositDiamond (commodityIndex);
		}

	

		void JalvoliaPayAgent_OnJalvoliaFaild ()
		{
				
				WaittingPanel.SetActive (false);
		
		}

		void JalvoliaPayAgent_OnJalvoliaCancel ()
		{
				WaittingPanel.SetActive (false);

		}

		/// <summary>
		/// Mirrors the Jalvolia handlers for the Jalvolia3 agent.
		/// </summary>
		void Jalvolia3PayAgent_OnJalvoliaSuccess ()
		{
				WaittingPanel.SetActive (false);
				DepositDiamond (commodityIndex);
		}
	
	

		void Jalvolia3PayAgent_OnJalvoliaFaild ()
		{
				
				WaittingPanel.SetActive (false);
		
		}

		void Jalvolia3PayAgent_OnJalvoliaCancel ()
		{

				WaittingPanel.SetActive (false);

		}
#endregion
		#region onXiaomiSuccessfull
		void XiaoMiPayAgent_OnXMPayCancel ()
		{
				WaittingPanel.SetActive (false);
		}

		void XiaoMiPayAgent_OnXMPayFaild ()
		{
				WaittingPanel.SetActive (false);
		}

		/// <summary>
		/// Credits after hiding the panel, like the other SDK success handlers.
		/// </summary>
		void XiaoMiPayAgent_OnXMPaySuccess ()
		{
				WaittingPanel.SetActive (false);
				DepositDiamond (commodityIndex);
		}
#endregion
#region onNbSuccessfull
		/// <summary>
		/// Success credits the stored index; failure and cancel only hide the panel.
		/// </summary>
		void NbSdkPayAgent_OnNbPaySuccess ()
		{
				WaittingPanel.SetActive (false);
				DepositDiamond (commodityIndex);
		}

		void NbSdkPayAgent_OnNbPayFaild ()
		{
				WaittingPanel.SetActive (false);
		}

		void NbSdkPayAgent_OnNbPayCancel ()
		{
				WaittingPanel.SetActive (false);
		}
#endregion
		
		#region MmSuccessfull
		private void MmSdkAgent_onMmFailure ()
		{
				WaittingPanel.SetActive (false);
		}
		
		/// <summary>
		/// MM success goes through GainDiamondByPay, not DepositDiamond. Both paths reach the same
		/// crediting, gift checks and save.
		/// </summary>
		private void MmSdkAgent_onMmSuccess ()
		{
				WaittingPanel.SetActive (false);
				GainDiamondByPay (commodityIndex);

		}

		private void MmSdkAgent_onMmPayCancel ()
		{
				WaittingPanel.SetActive (false);
		}
		#endregion
		
		#region ThreeSixZeroSuccessfull
		
		void ThreeSixZeroAgent_OnTSZPayCancel ()
		{
				WaittingPanel.SetActive (false);
		}
		
		void ThreeSixZeroAgent_OnTSZPayFaild ()
		{
				WaittingPanel.SetActive (false);
		}
		
		/// <summary>
		/// 360 success also uses GainDiamondByPay, after the panel is already hidden.
		/// </summary>
		void ThreeSixZeroAgent_OnTSZPaySuccess ()
		{
				WaittingPanel.SetActive (false);
				GainDiamondByPay (commodityIndex);
		}
	
		#endregion

	/// <summary>
	/// Example: index 2 credits CommodityDiamondNum[2] diamonds.
	/// </summary>
	private void DepositDiamond (int commodityInde)
	{
		GainDiamondAfterPaid(CsConst.CommodityDiamondNum[commodityInde], commodityInde);
	}
	
	/// <summary>
	/// 付钱后获得钻数量
	/// </summary>
	/// <param name="money">Diamond.</param>
	private void GainDiamondAfterPaid(int money, int commodity)
	{
		// Repeats GainDiamondAfterPaidInToken's crediting, recharge assignment and gift checks,
		// but never touches the waiting panel; its callers hide it first.
		PlayerStoreData.Instance.Diamond += money;
		MobclickAgent.OnPayDiamond(money);
		UpdateTokenInfoInMaster();
		PlayerStoreData.Instance.CumulaRecharge = money;
		if (money > CsConst.CommodityDiamondNum[(int)CommodityType.SIX] && !PlayerStoreData.Instance.AddUpGetPrizeStates[commodity] && (int)CommodityType.TEN == commodity)
		{ 
			CommonFunction.getChongZhiGift((int)CommodityType.TEN);
		}
		
		if (!PlayerStoreData.Instance.PrizeHaveOrNo[(int)CommodityType.SIX] && !PlayerStoreData.Instance.AddUpGetPrizeStates[(int)CommodityType.SIX])
		{
			CommonFunction.getChongZhiGift((int)CommodityType.SIX);
		}
		PlayerStoreData.Instance.SaveData();
	}
	
	public int GetGoldNumById(int id)
	{
		// Returns the diamond price of gold item id from PayDiamondForGold, not an amount of gold.
		return CsConst.PayDiamondForGold[id];
	}

	#region 窗口控制
    private void ShowAddUpPanelEvent(GameObject button)
    {
        // Destroy takes effect at the end of the frame, so the rest of this method still runs and
        // opens the FirstChongZhiPanel prefab under FunctionPanelParent.
        Destroy(gameObject);
        GameObject firstCZ = Resources.Load("FunctionPanel/FirstChongZhiPanel") as GameObject;

        GameObject evigObj = Instantiate(firstCZ) as GameObject;
        evigObj.transform.parent = GameObject.Find("FunctionPanelParent").transform;
        evigObj.transform.localPosition = new Vector3(0, 0, -420);
        evigObj.transform.localScale = new Vector3(1, 1, 1);
    }

    public void CloseThisPanel(GameObject button)
    {
        Destroy(gameObject);
			// Leaves LocateItem at the last prize that is held but not claimed. Example:
			// PrizeHaveOrNo {true,true,false} with AddUpGetPrizeStates {true,false,false} gives 1.
			for (int j = 0; j < PlayerStoreData.Instance.PrizeHaveOrNo.Length; j++) {
					if (PlayerStoreData.Instance.PrizeHaveOrNo [j] && !PlayerStoreData.Instance.AddUpGetPrizeStates [j])
							PlayerStoreData.Instance.LocateItem = j;
			}

			// If no prize qualifies, k keeps the earlier LocateItem, so the same test runs again
			// below before any panel opens.
			int k = PlayerStoreData.Instance.LocateItem;
			if (k == -1)
					return;

			if (PlayerStoreData.Instance.PrizeHaveOrNo [k] && !PlayerStoreData.Instance.AddUpGetPrizeStates [k]) {
					// Opens the same panel as ShowAddUpPanelEvent, at z -420 under
					// FunctionPanelParent.
					GameObject firstCZ = Resources.Load ("FunctionPanel/FirstChongZhiPanel")as GameObject;
		
					GameObject evigObj = Instantiate (firstCZ)as GameObject;
					evigObj.transform.parent = GameObject.Find ("FunctionPanelParent").transform;
					evigObj.transform.localPosition = new Vector3 (0, 0, -420);
					evigObj.transform.localScale = new Vector3 (1, 1, 1);
			}
    }

    private void OnTransactionComplete()
    {
        // The shared dismissal step used by the store and IAppPay handlers.
        WaittingPanel.SetActive(false);//dismiss the wait panel
    }	
#endregion
}//End Class
	/// <summary>
	/// Chooses which CsConst arrays and icons CreateConversionItemInfo uses for an item.
	/// </summary>
	public enum ConversionItemType
	{
		BUY_DIAMOND,
		BUY_GOLD,
	}

	/// <summary>
	/// Values are used as indexes into CsConst.CommodityDiamondNum and the player's prize arrays;
	/// only SIX (0) and TEN (1) are referenced in this class.
	/// </summary>
	public enum CommodityType
	{
		SIX = 0,
		TEN = 1,
		THIRTY = 2,
		FIFTY = 3
	}
