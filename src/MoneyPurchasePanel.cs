/*
 * Runs an in-game shop popup, drawn with immediate-mode GUI, where the player picks a diamond or
 * gold pack. It sends the purchase to the payment channel named by
 * GlobalPlayerInfo.Instance.payChannel and credits the reward when that channel reports success.
 * Awake builds ten showcase views inside a horizontal slide panel. checkInitPayMethod subscribes
 * this instance to the static success, failure and cancel delegates of the active channel's agent,
 * and OnDestroy removes them again. A purchase sets GameData.payFlag, disables the slide panel and
 * calls a channel-specific pay method. Every callback re-enables the panel through
 * OnTransactionComplete, and success callbacks then call DepositDiamond, which clears payFlag so a
 * repeated report cannot credit twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using VelteLix;
using UnityEngine;

/// <summary>
/// Stays disabled while hidden. ShowBuyDiamond, ShowBuyGold and selectHeroBuyGold enable it, and
/// ShrenkIn disables it again, so OnGUI only draws while the popup is up.
/// </summary>
public class MoneyPurchasePanel : MonoBehaviour
{
	public GUISkin panelSkin;

	public Texture2D texPanelBg;

	public Texture2D texArrow;

	public Texture2D texBackIcon;

	public Texture2D texDiamondIcon;

	public Texture2D texGoldIcon;

	public Texture2D texPurchaseFrame;

	public Texture2D texPurchaseActiveFrame;

	/// <summary>
	/// Awake reads indexes 0 to 4 of this array and of texGoldPack, so each needs at least five
	/// textures or Awake throws IndexOutOfRangeException.
	/// </summary>
	public Texture2D[] texDiamondPack;

	public Texture2D[] texGoldPack;

	/// <summary>
	/// Awake replaces gainStyle, paidStyle and purchaseButtonStyle with new objects, so Inspector
	/// values for them are lost; buyButtonStyle is rebuilt from the skin's "btnBuyItemOrange"
	/// style.
	/// </summary>
	public GUIStyle gainStyle;

	public GUIStyle paidStyle;

	public GUIStyle purchaseButtonStyle;

	public GUIStyle buyButtonStyle;

	/// <summary>
	/// Awake sets this only for English or Chinese; any other language leaves it null.
	/// </summary>
	public CultureInfo country;

	/// <summary>
	/// Set when a Show method enables the panel and cleared when Popup ends. While it is set, OnGUI
	/// draws only the background plus a click-swallowing button, and a running ShrenkIn aborts.
	/// </summary>
	private bool playPopupAnimation;

	/// <summary>
	/// Set while ShrenkIn shrinks the board; Popup clears it when the panel reopens mid-close.
	/// </summary>
	private bool playShrenkinAnimation;

	/// <summary>
	/// Written by getDesc and read straight afterwards by the two Jalvolia pay methods, so it holds
	/// the last item looked up.
	/// </summary>
	private string itemDesc = string.Empty;

	private Rect targetBoardRect;

	/// <summary>
	/// Board background rectangle animated by Popup and ShrenkIn. It is a zero rectangle until the
	/// first Popup step runs.
	/// </summary>
	private Rect boardRect;

	private HorizontalTouchSlidePanel purchasePanel;

	/// <summary>
	/// Pack index 0 to 4 from the last OnAttemptBuyDiamond. The description builders index CsConst
	/// tables with it, and OnAttemptBuyOther leaves it unchanged, so those purchases see the
	/// previous value (0 before any diamond or gold purchase).
	/// </summary>
	private int commodityIndex;

	/// <summary>
	/// Full-screen collider object created once in Awake; OnEnable and OnDisable switch its
	/// collider so it exists behind the panel only while this component is enabled.
	/// </summary>
	private GameObject _moneyBGGo;

	private bool buyDiamond;

	/// <summary>
	/// Guards checkInitPayMethod so Start and any outside caller together add each handler only
	/// once.
	/// </summary>
	private bool _initPayMethod;

	protected BattleSceneManager sceneManager;

	/// <summary>
	/// Lazily caches the BattleSceneManager component and returns null when no object with that
	/// name exists.
	/// </summary>
	protected BattleSceneManager SceneManager
	{
		get
		{
			// The name lookup runs on every access, so the property returns null once the object
			// is gone, even with a cached component still held.
			if (GameObject.Find("BattleSceneManager") == null)
			{
				return null;
			}
			// Unity's bool conversion is false for a destroyed component as well as null, so a
			// destroyed cache is fetched again.
			if (!this.sceneManager)
			{
				this.sceneManager = GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>();
			}
			return this.sceneManager;
		}
	}

	private void Awake()
	{
		// Only the first instance registers itself globally; OnEnable repeats this check in case
		// the slot was cleared in between.
		if (GameData.moneyPurchasePanel == null)
		{
			GameData.moneyPurchasePanel = this;
		}
		if (GlobalPlayerInfo.Instance.Language == ScriptLanguage.English)
		{
			this.country = new CultureInfo("en-US");
		}
		else if (GlobalPlayerInfo.Instance.Language == ScriptLanguage.Chinese)
		{
			this.country = new CultureInfo("zh-CN");
		}
		// Font sizes pass through CsGUI.CY so they scale with the screen the same way the CRect
		// layout does.
		this.gainStyle = new GUIStyle();
		this.gainStyle.normal.textColor = Color.white;
		this.gainStyle.fontSize = (int)CsGUI.CY(25f);
		this.gainStyle.fontStyle = FontStyle.Bold;
		this.gainStyle.alignment = TextAnchor.MiddleLeft;
		this.paidStyle = new GUIStyle();
		this.paidStyle.normal.textColor = Color.white;
		this.paidStyle.fontSize = (int)CsGUI.CY(30f);
		this.paidStyle.fontStyle = FontStyle.Bold;
		this.paidStyle.alignment = TextAnchor.MiddleCenter;
		this.paidStyle.normal.textColor = Color.green;
		this.purchaseButtonStyle = new GUIStyle();
		this.purchaseButtonStyle.normal.background = this.texPurchaseFrame;
		this.purchaseButtonStyle.active.background = this.texPurchaseActiveFrame;
		this.purchaseButtonStyle.padding = new RectOffset(0, 0, 0, 0);
		// Copies the skin style rather than sharing it, so scaling the top padding here does not
		// alter the skin's own style.
		this.buyButtonStyle = new GUIStyle(this.panelSkin.GetStyle("btnBuyItemOrange"));
		this.buyButtonStyle.padding.top = (int)CsGUI.CY((float)this.buyButtonStyle.padding.top);
		this.buyButtonStyle.fontSize = (int)CsGUI.CY(25f);
		this.buyButtonStyle.alignment = TextAnchor.MiddleCenter;
		// Stays all zeros when the language is neither Chinese nor English, and every showcase
		// then receives 0 as its amount.
		float[] commodityMoneyByLanguage = new float[5];
		if (GlobalPlayerInfo.Instance.Language == ScriptLanguage.Chinese)
		{
			commodityMoneyByLanguage[0] = CsConst.CommodityMoneyCh[0];
			commodityMoneyByLanguage[1] = CsConst.CommodityMoneyCh[1];
			commodityMoneyByLanguage[2] = CsConst.CommodityMoneyCh[2];
			commodityMoneyByLanguage[3] = CsConst.CommodityMoneyCh[3];
			commodityMoneyByLanguage[4] = CsConst.CommodityMoneyCh[4];
		}
		else if (GlobalPlayerInfo.Instance.Language == ScriptLanguage.English)
		{
			commodityMoneyByLanguage[0] = CsConst.CommodityMoneyEn[0];
			commodityMoneyByLanguage[1] = CsConst.CommodityMoneyEn[1];
			commodityMoneyByLanguage[2] = CsConst.CommodityMoneyEn[2];
			commodityMoneyByLanguage[3] = CsConst.CommodityMoneyEn[3];
			commodityMoneyByLanguage[4] = CsConst.CommodityMoneyEn[4];
		}
		// Views 0 to 4 are diamond packs and 5 to 9 are gold packs. Diamond pack n and gold pack n
		// get the same entry n of the price array.
		List<ITouchSlidePanelView> list = new List<ITouchSlidePanelView>();
		list.Add(new MoneyPurchaseShowcaseView(this, this.texDiamondPack[0], commodityMoneyByLanguage[0], 0, true));
		list.Add(new MoneyPurchaseShowcaseView(this, this.texDiamondPack[1], commodityMoneyByLanguage[1], 1, true));
		list.Add(new MoneyPurchaseShowcaseView(this, this.texDiamondPack[2], commodityMoneyByLanguage[2], 2, true));
		list.Add(new MoneyPurchaseShowcaseView(this, this.texDiamondPack[3], commodityMoneyByLanguage[3], 3, true));
		list.Add(new MoneyPurchaseShowcaseView(this, this.texDiamondPack[4], commodityMoneyByLanguage[4], 4, true));
		list.Add(new MoneyPurchaseShowcaseView(this, this.texGoldPack[0], commodityMoneyByLanguage[0], 0, false));
		list.Add(new MoneyPurchaseShowcaseView(this, this.texGoldPack[1], commodityMoneyByLanguage[1], 1, false));
		list.Add(new MoneyPurchaseShowcaseView(this, this.texGoldPack[2], commodityMoneyByLanguage[2], 2, false));
		list.Add(new MoneyPurchaseShowcaseView(this, this.texGoldPack[3], commodityMoneyByLanguage[3], 3, false));
		list.Add(new MoneyPurchaseShowcaseView(this, this.texGoldPack[4], commodityMoneyByLanguage[4], 4, false));
		// Uses the same rectangle that OnGUI passes to GUILayout.BeginArea before drawing the
		// panel.
		this.purchasePanel = new HorizontalTouchSlidePanel(CsGUI.CRect(170f, 230f, 670f, 300f, UIRelative.AllRelative), list, 0f, 400f);
		if (this._moneyBGGo == null)
		{
			this._moneyBGGo = new GameObject();
			this._moneyBGGo.name = "MoneyColliderBG";
			this._moneyBGGo.AddComponent<BoxCollider>();
			this._moneyBGGo.layer = LayerMask.NameToLayer("NGUI");
			// Parented next to this object, scaled to 2048 by 2048 and placed at z -100 on the
			// NGUI layer, so it spans the screen area of the NGUI hierarchy. It starts disabled
			// until OnEnable turns it on.
			this._moneyBGGo.transform.parent = base.transform.parent;
			this._moneyBGGo.transform.localScale = new Vector3(2048f, 2048f, 1f);
			this._moneyBGGo.transform.localPosition = new Vector3(0f, 0f, -100f);
			this._moneyBGGo.collider.enabled = false;
		}
	}

	private void Start()
	{
		this.checkInitPayMethod();
	}

	/// <summary>
	/// Public and idempotent through _initPayMethod, so other code may call it before Start. Only
	/// the channel that matches payChannel gets handlers; None, StoreKit and IAppPay have no branch
	/// here.
	/// </summary>
	public void checkInitPayMethod()
	{
		if (this._initPayMethod)
		{
			return;
		}
		this._initPayMethod = true;
		Debug.Log("MoneyPurchasePanel checkInitPayMethod payChannel:" + GlobalPlayerInfo.Instance.payChannel);
		if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.NbPay)
		{
			// Delegate.Combine appends to the agent's static delegate, so a fresh instance adds
			// its own handlers next to any already there.
			NbSdkPayAgent.OnNbPaySuccess = (OnAppPaySuccess)Delegate.Combine(NbSdkPayAgent.OnNbPaySuccess, new OnAppPaySuccess(this.NbSdkPayAgent_OnNbPaySuccess));
			NbSdkPayAgent.OnNbPayFaild = (OnAppPayFaild)Delegate.Combine(NbSdkPayAgent.OnNbPayFaild, new OnAppPayFaild(this.NbSdkPayAgent_OnNbPayFaild));
			NbSdkPayAgent.OnNbPayCancel = (OnAppPayCanceled)Delegate.Combine(NbSdkPayAgent.OnNbPayCancel, new OnAppPayCanceled(this.NbSdkPayAgent_OnNbPayCancel));
		}
		else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.xiaomiPay)
		{
			XiaoMiPayAgent.OnXMPaySuccess = (OnAppPaySuccess)Delegate.Combine(XiaoMiPayAgent.OnXMPaySuccess, new OnAppPaySuccess(this.XiaoMiPayAgent_OnXMPaySuccess));
			XiaoMiPayAgent.OnXMPayFaild = (OnAppPayFaild)Delegate.Combine(XiaoMiPayAgent.OnXMPayFaild, new OnAppPayFaild(this.XiaoMiPayAgent_OnXMPayFaild));
			XiaoMiPayAgent.OnXMPayCancel = (OnAppPayCanceled)Delegate.Combine(XiaoMiPayAgent.OnXMPayCancel, new OnAppPayCanceled(this.XiaoMiPayAgent_OnXMPayCancel));
		}
		else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.UnicomPay)
		{
			UnicomPayAgent.OnUnicomCancel = (OnAppPayCanceled)Delegate.Combine(UnicomPayAgent.OnUnicomCancel, new OnAppPayCanceled(this.UnicomPayAgent_OnUnicomCancel));
			UnicomPayAgent.OnUnicomFaild = (OnAppPayFaild)Delegate.Combine(UnicomPayAgent.OnUnicomFaild, new OnAppPayFaild(this.UnicomPayAgent_OnUnicomFaild));
			UnicomPayAgent.OnUnicomSuccess = (OnAppPaySuccess)Delegate.Combine(UnicomPayAgent.OnUnicomSuccess, new OnAppPaySuccess(this.UnicomPayAgent_OnUnicomSuccess));
		}
		else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.Unicom3Pay)
		{
			Unicom3PayAgent.OnUnicomCancel = (OnAppPayCanceled)Delegate.Combine(Unicom3PayAgent.OnUnicomCancel, new OnAppPayCanceled(this.Unicom3PayAgent_OnUnicomCancel));
			Unicom3PayAgent.OnUnicomFaild = (OnAppPayFaild)Delegate.Combine(Unicom3PayAgent.OnUnicomFaild, new OnAppPayFaild(this.Unicom3PayAgent_OnUnicomFaild));
			Unicom3PayAgent.OnUnicomSuccess = (OnAppPaySuccess)Delegate.Combine(Unicom3PayAgent.OnUnicomSuccess, new OnAppPaySuccess(this.Unicom3PayAgent_OnUnicomSuccess));
		}
		else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.JalvoliaPay)
		{
			Debug.Log("Init JalvoliaPayAgent method!");
			JalvoliaPayAgent.OnJalvoliaCancel = (OnAppPayCanceled)Delegate.Combine(JalvoliaPayAgent.OnJalvoliaCancel, new OnAppPayCanceled(this.JalvoliaPayAgent_OnJalvoliaCancel));
			JalvoliaPayAgent.OnJalvoliaFaild = (OnAppPayFaild)Delegate.Combine(JalvoliaPayAgent.OnJalvoliaFaild, new OnAppPayFaild(this.JalvoliaPayAgent_OnJalvoliaFaild));
			JalvoliaPayAgent.OnJalvoliaSuccess = (OnAppPaySuccess)Delegate.Combine(JalvoliaPayAgent.OnJalvoliaSuccess, new OnAppPaySuccess(this.JalvoliaPayAgent_OnJalvoliaSuccess));
		}
		else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.Jalvolia3Pay)
		{
			Debug.Log("Init Jalvolia3PayAgent method!");
			Jalvolia3PayAgent.OnJalvoliaCancel = (OnAppPayCanceled)Delegate.Combine(Jalvolia3PayAgent.OnJalvoliaCancel, new OnAppPayCanceled(this.Jalvolia3PayAgent_OnJalvoliaCancel));
			Jalvolia3PayAgent.OnJalvoliaFaild = (OnAppPayFaild)Delegate.Combine(Jalvolia3PayAgent.OnJalvoliaFaild, new OnAppPayFaild(this.Jalvolia3PayAgent_OnJalvoliaFaild));
			Jalvolia3PayAgent.OnJalvoliaSuccess = (OnAppPaySuccess)Delegate.Combine(Jalvolia3PayAgent.OnJalvoliaSuccess, new OnAppPaySuccess(this.Jalvolia3PayAgent_OnJalvoliaSuccess));
		}
		else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.MobileMMPay)
		{
			MobileMMPayAgent.OnMobileMMCancel = (OnAppPayCanceled)Delegate.Combine(MobileMMPayAgent.OnMobileMMCancel, new OnAppPayCanceled(this.MobileMMPayAgent_OnMobileMMCancel));
			MobileMMPayAgent.OnMobileMMFaild = (OnAppPayFaild)Delegate.Combine(MobileMMPayAgent.OnMobileMMFaild, new OnAppPayFaild(this.MobileMMPayAgent_OnMobileMMFaild));
			MobileMMPayAgent.OnMobileMMSuccess = (OnAppPaySuccess)Delegate.Combine(MobileMMPayAgent.OnMobileMMSuccess, new OnAppPaySuccess(this.MobileMMPayAgent_OnMobileMMSuccess));
		}
		else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.MobileJDPay)
		{
			MobileJDPayAgent.OnMobileJDCancel = (OnAppPayCanceled)Delegate.Combine(MobileJDPayAgent.OnMobileJDCancel, new OnAppPayCanceled(this.MobileJDPayAgent_OnMobileJDCancel));
			MobileJDPayAgent.OnMobileJDFaild = (OnAppPayFaild)Delegate.Combine(MobileJDPayAgent.OnMobileJDFaild, new OnAppPayFaild(this.MobileJDPayAgent_OnMobileJDFaild));
			MobileJDPayAgent.OnMobileJDSuccess = (OnAppPaySuccess)Delegate.Combine(MobileJDPayAgent.OnMobileJDSuccess, new OnAppPaySuccess(this.MobileJDPayAgent_OnMobileJDSuccess));
		}
		else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.AndriodAppPay)
		{
			MmSdkAgent.onMmFailure = (OnAppPayFaild)Delegate.Combine(MmSdkAgent.onMmFailure, new OnAppPayFaild(this.MmSdkAgent_onMmFailure));
			MmSdkAgent.onMmSuccess = (OnAppPaySuccess)Delegate.Combine(MmSdkAgent.onMmSuccess, new OnAppPaySuccess(this.MmSdkAgent_onMmSuccess));
			MmSdkAgent.onMmPayCancel = (OnAppPayCanceled)Delegate.Combine(MmSdkAgent.onMmPayCancel, new OnAppPayCanceled(this.MmSdkAgent_onMmPayCancel));
		}
		else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.ThreehundredAndSixty)
		{
			ThreeSixZeroAgent.OnTSZPaySuccess = (OnAppPaySuccess)Delegate.Combine(ThreeSixZeroAgent.OnTSZPaySuccess, new OnAppPaySuccess(this.ThreeSixZeroAgent_OnTSZPaySuccess));
			ThreeSixZeroAgent.OnTSZPayFaild = (OnAppPayFaild)Delegate.Combine(ThreeSixZeroAgent.OnTSZPayFaild, new OnAppPayFaild(this.ThreeSixZeroAgent_OnTSZPayFaild));
			ThreeSixZeroAgent.OnTSZPayCancel = (OnAppPayCanceled)Delegate.Combine(ThreeSixZeroAgent.OnTSZPayCancel, new OnAppPayCanceled(this.ThreeSixZeroAgent_OnTSZPayCancel));
		}
	}

	private void OnEnable()
	{
		// Runs after Awake when the component starts enabled, so the collider is switched on from
		// the first frame the panel is shown.
		if (this._moneyBGGo != null && this._moneyBGGo.collider != null)
		{
			this._moneyBGGo.collider.enabled = true;
		}
		if (GameData.moneyPurchasePanel == null)
		{
			GameData.moneyPurchasePanel = this;
		}
		Debug.Log("MoneyPurchasePanel OnEnable, name:" + base.gameObject.name);
	}

	private void OnDisable()
	{
		if (this._moneyBGGo != null && this._moneyBGGo.collider != null)
		{
			this._moneyBGGo.collider.enabled = false;
		}
		Debug.Log("MoneyPurchasePanel OnDisable, name:" + base.gameObject.name);
	}

	/// <summary>
	/// Unsubscribes from the static agent delegates so they do not keep calling handlers on a
	/// destroyed panel.
	/// </summary>
	private void OnDestroy()
	{
		Debug.Log("MoneyPurchasePanel OnDestroy payChannel:" + GlobalPlayerInfo.Instance.payChannel);
		// Chooses the agent by reading payChannel again, so removal only matches registration
		// while payChannel is unchanged. Delegate.Remove on a handler that was never added returns
		// the delegate unchanged.
		if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.NbPay)
		{
			NbSdkPayAgent.OnNbPaySuccess = (OnAppPaySuccess)Delegate.Remove(NbSdkPayAgent.OnNbPaySuccess, new OnAppPaySuccess(this.NbSdkPayAgent_OnNbPaySuccess));
			NbSdkPayAgent.OnNbPayFaild = (OnAppPayFaild)Delegate.Remove(NbSdkPayAgent.OnNbPayFaild, new OnAppPayFaild(this.NbSdkPayAgent_OnNbPayFaild));
			NbSdkPayAgent.OnNbPayCancel = (OnAppPayCanceled)Delegate.Remove(NbSdkPayAgent.OnNbPayCancel, new OnAppPayCanceled(this.NbSdkPayAgent_OnNbPayCancel));
		}
		else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.xiaomiPay)
		{
			XiaoMiPayAgent.OnXMPaySuccess = (OnAppPaySuccess)Delegate.Remove(XiaoMiPayAgent.OnXMPaySuccess, new OnAppPaySuccess(this.XiaoMiPayAgent_OnXMPaySuccess));
			XiaoMiPayAgent.OnXMPayFaild = (OnAppPayFaild)Delegate.Remove(XiaoMiPayAgent.OnXMPayFaild, new OnAppPayFaild(this.XiaoMiPayAgent_OnXMPayFaild));
			XiaoMiPayAgent.OnXMPayCancel = (OnAppPayCanceled)Delegate.Remove(XiaoMiPayAgent.OnXMPayCancel, new OnAppPayCanceled(this.XiaoMiPayAgent_OnXMPayCancel));
		}
		else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.UnicomPay)
		{
			UnicomPayAgent.OnUnicomCancel = (OnAppPayCanceled)Delegate.Remove(UnicomPayAgent.OnUnicomCancel, new OnAppPayCanceled(this.UnicomPayAgent_OnUnicomCancel));
			UnicomPayAgent.OnUnicomFaild = (OnAppPayFaild)Delegate.Remove(UnicomPayAgent.OnUnicomFaild, new OnAppPayFaild(this.UnicomPayAgent_OnUnicomFaild));
			UnicomPayAgent.OnUnicomSuccess = (OnAppPaySuccess)Delegate.Remove(UnicomPayAgent.OnUnicomSuccess, new OnAppPaySuccess(this.UnicomPayAgent_OnUnicomSuccess));
		}
		else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.Unicom3Pay)
		{
			Unicom3PayAgent.OnUnicomCancel = (OnAppPayCanceled)Delegate.Remove(Unicom3PayAgent.OnUnicomCancel, new OnAppPayCanceled(this.Unicom3PayAgent_OnUnicomCancel));
			Unicom3PayAgent.OnUnicomFaild = (OnAppPayFaild)Delegate.Remove(Unicom3PayAgent.OnUnicomFaild, new OnAppPayFaild(this.Unicom3PayAgent_OnUnicomFaild));
			Unicom3PayAgent.OnUnicomSuccess = (OnAppPaySuccess)Delegate.Remove(Unicom3PayAgent.OnUnicomSuccess, new OnAppPaySuccess(this.Unicom3PayAgent_OnUnicomSuccess));
		}
		else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.JalvoliaPay)
		{
			JalvoliaPayAgent.OnJalvoliaCancel = (OnAppPayCanceled)Delegate.Remove(JalvoliaPayAgent.OnJalvoliaCancel, new OnAppPayCanceled(this.JalvoliaPayAgent_OnJalvoliaCancel));
			JalvoliaPayAgent.OnJalvoliaFaild = (OnAppPayFaild)Delegate.Remove(JalvoliaPayAgent.OnJalvoliaFaild, new OnAppPayFaild(this.JalvoliaPayAgent_OnJalvoliaFaild));
			JalvoliaPayAgent.OnJalvoliaSuccess = (OnAppPaySuccess)Delegate.Remove(JalvoliaPayAgent.OnJalvoliaSuccess, new OnAppPaySuccess(this.JalvoliaPayAgent_OnJalvoliaSuccess));
		}
		else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.Jalvolia3Pay)
		{
			Jalvolia3PayAgent.OnJalvoliaCancel = (OnAppPayCanceled)Delegate.Remove(Jalvolia3PayAgent.OnJalvoliaCancel, new OnAppPayCanceled(this.Jalvolia3PayAgent_OnJalvoliaCancel));
			Jalvolia3PayAgent.OnJalvoliaFaild = (OnAppPayFaild)Delegate.Remove(Jalvolia3PayAgent.OnJalvoliaFaild, new OnAppPayFaild(this.Jalvolia3PayAgent_OnJalvoliaFaild));
			Jalvolia3PayAgent.OnJalvoliaSuccess = (OnAppPaySuccess)Delegate.Remove(Jalvolia3PayAgent.OnJalvoliaSuccess, new OnAppPaySuccess(this.Jalvolia3PayAgent_OnJalvoliaSuccess));
		}
		else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.MobileMMPay)
		{
			MobileMMPayAgent.OnMobileMMCancel = (OnAppPayCanceled)Delegate.Remove(MobileMMPayAgent.OnMobileMMCancel, new OnAppPayCanceled(this.MobileMMPayAgent_OnMobileMMCancel));
			MobileMMPayAgent.OnMobileMMFaild = (OnAppPayFaild)Delegate.Remove(MobileMMPayAgent.OnMobileMMFaild, new OnAppPayFaild(this.MobileMMPayAgent_OnMobileMMFaild));
			MobileMMPayAgent.OnMobileMMSuccess = (OnAppPaySuccess)Delegate.Remove(MobileMMPayAgent.OnMobileMMSuccess, new OnAppPaySuccess(this.MobileMMPayAgent_OnMobileMMSuccess));
		}
		else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.MobileJDPay)
		{
			MobileJDPayAgent.OnMobileJDCancel = (OnAppPayCanceled)Delegate.Remove(MobileJDPayAgent.OnMobileJDCancel, new OnAppPayCanceled(this.MobileJDPayAgent_OnMobileJDCancel));
			MobileJDPayAgent.OnMobileJDFaild = (OnAppPayFaild)Delegate.Remove(MobileJDPayAgent.OnMobileJDFaild, new OnAppPayFaild(this.MobileJDPayAgent_OnMobileJDFaild));
			MobileJDPayAgent.OnMobileJDSuccess = (OnAppPaySuccess)Delegate.Remove(MobileJDPayAgent.OnMobileJDSuccess, new OnAppPaySuccess(this.MobileJDPayAgent_OnMobileJDSuccess));
		}
		else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.AndriodAppPay)
		{
			MmSdkAgent.onMmFailure = (OnAppPayFaild)Delegate.Remove(MmSdkAgent.onMmFailure, new OnAppPayFaild(this.MmSdkAgent_onMmFailure));
			MmSdkAgent.onMmSuccess = (OnAppPaySuccess)Delegate.Remove(MmSdkAgent.onMmSuccess, new OnAppPaySuccess(this.MmSdkAgent_onMmSuccess));
			MmSdkAgent.onMmPayCancel = (OnAppPayCanceled)Delegate.Remove(MmSdkAgent.onMmPayCancel, new OnAppPayCanceled(this.MmSdkAgent_onMmPayCancel));
		}
		else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.ThreehundredAndSixty)
		{
			ThreeSixZeroAgent.OnTSZPaySuccess = (OnAppPaySuccess)Delegate.Remove(ThreeSixZeroAgent.OnTSZPaySuccess, new OnAppPaySuccess(this.ThreeSixZeroAgent_OnTSZPaySuccess));
			ThreeSixZeroAgent.OnTSZPayFaild = (OnAppPayFaild)Delegate.Remove(ThreeSixZeroAgent.OnTSZPayFaild, new OnAppPayFaild(this.ThreeSixZeroAgent_OnTSZPayFaild));
			ThreeSixZeroAgent.OnTSZPayCancel = (OnAppPayCanceled)Delegate.Remove(ThreeSixZeroAgent.OnTSZPayCancel, new OnAppPayCanceled(this.ThreeSixZeroAgent_OnTSZPayCancel));
		}
	}

	private void OnGUI()
	{
		// A lower depth draws this GUI above OnGUI scripts with a higher depth.
		GUI.depth = -10;
		GUI.skin = this.panelSkin;
		// Full-screen label in the skin's "btnMask" style drawn before the board, behind the rest
		// of the panel.
		GUI.Label(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), string.Empty, "btnMask");
		GUI.DrawTexture(this.boardRect, this.texPanelBg);
		// While either animation runs, the board is drawn at its animated size, and a transparent
		// full-screen button takes clicks so no control reacts mid-animation.
		if (this.playPopupAnimation || this.playShrenkinAnimation)
		{
			GUI.Button(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), string.Empty, "Label");
			return;
		}
		// The hit area (80 by 80) is slightly larger than the drawn icon (71 by 70) at the same
		// corner.
		GUI.DrawTexture(CsGUI.CRect(850f, 200f, 71f, 70f, UIRelative.AllRelative), this.texBackIcon);
		if (GUI.Button(CsGUI.CRect(850f, 200f, 80f, 80f, UIRelative.AllRelative), string.Empty, "Label"))
		{
			// Resumes the battle scene when there is one, and re-enables the camera's RotateHero
			// that the Show methods turned off.
			if (this.SceneManager != null)
			{
				this.SceneManager.PauseGame(false, 0f);
			}
			if (Camera.main != null && Camera.main.transform.GetComponent<RotateHero>() != null)
			{
				Camera.main.transform.GetComponent<RotateHero>().enabled = true;
			}
			// Closing is animated; ShrenkIn disables the component only when the shrink finishes.
			base.StartCoroutine(this.ShrenkIn());
			// The try covers a missing parent or grandparent, where the chained transform access
			// throws; the error is only logged.
			try
			{
				// Removes the grandparent only when it is an instantiated "NotEnoughTokenPanel"
				// prefab, which destroys this panel along with it.
				if (base.gameObject.transform.parent.parent.gameObject.name == "NotEnoughTokenPanel(Clone)")
				{
					UnityEngine.Object.Destroy(base.gameObject.transform.parent.parent.gameObject);
				}
			}
			catch
			{
				Debug.Log("Destroy gameObject parent error, name:" + base.gameObject.name);
			}
		}
		GUILayout.BeginArea(CsGUI.CRect(170f, 230f, 670f, 300f, UIRelative.AllRelative));
		this.purchasePanel.OnDraw();
		GUILayout.EndArea();
		// Greys out the left arrow on the first index and the right arrow once CurrentIndex
		// reaches 4, the index ShowBuyGold jumps to; the arrows are labels, so they are not
		// clickable.
		if (this.purchasePanel.CurrentIndex == 0)
		{
			GUI.enabled = false;
		}
		GUI.Label(CsGUI.CRect(115f, 355f, 65f, 40f, UIRelative.AllRelative), string.Empty, "labArrow");
		// GUI.enabled is global IMGUI state, so it is restored right after each arrow to keep
		// later controls active.
		GUI.enabled = true;
		if (this.purchasePanel.CurrentIndex >= 4)
		{
			GUI.enabled = false;
		}
		GUI.Label(CsGUI.CRect(885f, 355f, -65f, 40f, UIRelative.AllRelative), string.Empty, "labArrow");
		GUI.enabled = true;
		// IMGUI gives a click to the first control that uses it, so this transparent full-screen
		// button takes only clicks that the earlier controls left unused.
		GUI.Button(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), string.Empty, "Label");
	}

	/// <summary>
	/// Records the click, stops camera rotation, opens the popup if it is hidden and moves the
	/// slide panel to index 0. On an open panel it only changes the index.
	/// </summary>
	public void ShowBuyDiamond()
	{
		CommonFunction.gamePointHandle(GamePointState.CLICK_DIAMOND_COUNT);
		if (Camera.main != null && Camera.main.transform.GetComponent<RotateHero>() != null)
		{
			Camera.main.transform.GetComponent<RotateHero>().enabled = false;
		}
		// The Popup coroutine starts only on a hidden panel, so repeated calls do not stack
		// animations.
		if (!base.enabled)
		{
			base.enabled = true;
			this.playPopupAnimation = true;
			base.StartCoroutine(this.Popup());
		}
		this.purchasePanel.CurrentIndex = 0;
	}

	/// <summary>
	/// Same flow as ShowBuyDiamond with a different click record and slide index 4.
	/// </summary>
	public void ShowBuyGold()
	{
		CommonFunction.gamePointHandle(GamePointState.CLICK_GOLD_COUNT);
		if (Camera.main != null && Camera.main.transform.GetComponent<RotateHero>() != null)
		{
			Camera.main.transform.GetComponent<RotateHero>().enabled = false;
		}
		if (!base.enabled)
		{
			base.enabled = true;
			this.playPopupAnimation = true;
			base.StartCoroutine(this.Popup());
		}
		this.purchasePanel.CurrentIndex = 4;
	}

	/// <summary>
	/// Same as ShowBuyGold but records no click.
	/// </summary>
	private void selectHeroBuyGold(GameObject btn)
	{
		if (Camera.main != null && Camera.main.transform.GetComponent<RotateHero>() != null)
		{
			Camera.main.transform.GetComponent<RotateHero>().enabled = false;
		}
		if (!base.enabled)
		{
			base.enabled = true;
			this.playPopupAnimation = true;
			base.StartCoroutine(this.Popup());
		}
		this.purchasePanel.CurrentIndex = 4;
	}

	/// <summary>
	/// Locks or unlocks the slide panel around a transaction. On StoreKit it also shows a loading
	/// mask (text from the "MainMenu" script's "WaitOne" entry) while locked, and disables the mask
	/// on unlock.
	/// </summary>
	private void SetActiveOnTransaction(bool active)
	{
		this.SetActive(active);
		if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.StoreKit)
		{
			Debug.Log(active);
			if (!active)
			{
				base.GetComponent<UISceneLoadingMask>().Show(StaticGameScripts.GetSceneScript("MainMenu").GetScript("WaitOne"));
			}
			else
			{
				base.GetComponent<UISceneLoadingMask>().enabled = false;
			}
		}
	}

	public void SetActive(bool active)
	{
		this.purchasePanel.Active = active;
	}

	/// <summary>
	/// Called with a pack index 0 to 4 and whether diamonds or gold are bought. It stores the state
	/// the callbacks need, locks the panel and hands the charge ID from getPayID to the current
	/// channel.
	/// </summary>
	public void OnAttemptBuyDiamond(int commodityIndex, bool buyDiam)
	{
		// When isMZandUnicom blocks, nothing else runs: payFlag is not set and the panel stays
		// unlocked.
		if (this.isMZandUnicom())
		{
			Debug.Log("平台是拇指玩~");
			return;
		}
		Debug.Log("平台不是拇指玩~");
		// Arms DepositDiamond, which credits only while this flag is true and clears it on use.
		GameData.payFlag = true;
		this.buyDiamond = buyDiam;
		this.SetActiveOnTransaction(false);
		// Must be stored before the pay methods run, because their descriptions index CsConst
		// tables with this field.
		this.commodityIndex = commodityIndex;
		string payID = this.getPayID(commodityIndex, buyDiam);
		switch (GlobalPlayerInfo.Instance.payChannel)
		{
		// With no channel, the item is credited at once.
		case IAPPlugin.None:
			this.DepositDiamond(payID);
			break;
		// StoreKit calls purchaseSuccessful right away, which only unlocks the panel.
		// DepositDiamond is not called, so payFlag stays set.
		case IAPPlugin.StoreKit:
			this.commodityIndex = commodityIndex;
			this.purchaseSuccessful(string.Empty, string.Empty, 1);
			break;
		case IAPPlugin.IAppPay:
			this.DepositDiamond(payID);
			break;
		case IAPPlugin.AndriodAppPay:
			this.MmPayForDFI(payID);
			break;
		case IAPPlugin.NbPay:
			this.NbMobileMmPay(payID);
			break;
		case IAPPlugin.UnicomPay:
			this.UnicomPayForDfi(payID);
			break;
		case IAPPlugin.Unicom3Pay:
			this.Unicom3PayForDfi(payID);
			break;
		case IAPPlugin.JalvoliaPay:
			this.JalvoliaPayForDfi(payID);
			break;
		case IAPPlugin.Jalvolia3Pay:
			this.Jalvolia3PayForDfi(payID);
			break;
		case IAPPlugin.MobileMMPay:
			this.MobileMMPayForDfi(payID);
			break;
		case IAPPlugin.MobileJDPay:
			this.MobileJDPayForDfi(payID);
			break;
		case IAPPlugin.ThreehundredAndSixty:
			this.ThreeSixZeroPayForDfi(payID);
			break;
		case IAPPlugin.xiaomiPay:
			this.XiaoMiPayForDFI(payID);
			break;
		}
	}

	/// <summary>
	/// Builds a two-part key from the purchase type and the index and asks StaticGameData for this
	/// channel's charge ID. For example, index 3 with buyDiam true gives key "13", and with false
	/// gives "03".
	/// </summary>
	private string getPayID(int commodityIndex, bool buyDiam)
	{
		Debug.Log(string.Concat(new object[]
		{
			"commodityIndex：",
			commodityIndex,
			"         buyDiam:",
			buyDiam.ToString()
		}));
		string text = commodityIndex.ToString();
		string text2 = string.Empty;
		if (buyDiam)
		{
			text = "1" + text;
		}
		else
		{
			text = "0" + text;
		}
		// The channel enum's name selects which charge table is searched.
		text2 = StaticGameData.GetChargeID(GlobalPlayerInfo.Instance.payChannel.ToString(), text);
		Debug.Log("支付id：" + text2);
		return text2;
	}

	/// <summary>
	/// Same dispatch as OnAttemptBuyDiamond for an already known charge ID. It does not update
	/// commodityIndex or buyDiamond. Here None, StoreKit and IAppPay all credit directly through
	/// DepositDiamond.
	/// </summary>
	public void OnAttemptBuyOther(string payID)
	{
		if (this.isMZandUnicom())
		{
			Debug.Log("平台是拇指玩~");
			return;
		}
		Debug.Log("平台不是拇指玩~");
		GameData.payFlag = true;
		this.SetActiveOnTransaction(false);
		switch (GlobalPlayerInfo.Instance.payChannel)
		{
		case IAPPlugin.None:
		case IAPPlugin.StoreKit:
		case IAPPlugin.IAppPay:
			this.DepositDiamond(payID);
			break;
		case IAPPlugin.AndriodAppPay:
			this.MmPayForDFI(payID);
			break;
		case IAPPlugin.NbPay:
			this.NbMobileMmPay(payID);
			break;
		case IAPPlugin.UnicomPay:
			this.UnicomPayForDfi(payID);
			break;
		case IAPPlugin.Unicom3Pay:
			this.Unicom3PayForDfi(payID);
			break;
		case IAPPlugin.JalvoliaPay:
			this.JalvoliaPayForDfi(payID);
			break;
		case IAPPlugin.Jalvolia3Pay:
			this.Jalvolia3PayForDfi(payID);
			break;
		case IAPPlugin.MobileMMPay:
			this.MobileMMPayForDfi(payID);
			break;
		case IAPPlugin.MobileJDPay:
			this.MobileJDPayForDfi(payID);
			break;
		case IAPPlugin.ThreehundredAndSixty:
			this.ThreeSixZeroPayForDfi(payID);
			break;
		case IAPPlugin.xiaomiPay:
			this.XiaoMiPayForDFI(payID);
			break;
		}
	}

	/// <summary>
	/// Resolves the item code to its row in this channel's charge list, then builds itemDesc from a
	/// fixed prefix and the "ShopDesc" script entry keyed by that row number.
	/// </summary>
	private void getDesc(string item)
	{
		int chargeListIndex = StaticGameData.GetChargeListIndex(GlobalPlayerInfo.Instance.payChannel.ToString(), item);
		this.itemDesc = "立即购买" + StaticGameScripts.GetSceneScript("ShopDesc").GetScript(chargeListIndex.ToString());
		Debug.Log("getDesc:" + this.itemDesc);
	}

	/// <summary>
	/// The description combines script texts with the Chinese price table and the diamond count,
	/// both indexed by commodityIndex, and then goes to the agent with the charge code.
	/// </summary>
	private void NbMobileMmPay(string itemCode)
	{
		string desc = StaticGameScripts.GetSceneScript("Shop").GetScript("YouWillPay") + CsConst.CommodityMoneyCh[this.commodityIndex] + StaticGameScripts.GetSceneScript("Shop").GetScript("ToBuyDFI") + CsConst.CommodityDiamondNum[this.commodityIndex] + StaticGameScripts.GetSceneScript("SignPanel").GetScript("Diamonds");
		// GameObject.Find runs twice and throws NullReferenceException if the agent object or
		// component is missing.
		GameObject.Find("I91MobileAgent").GetComponent<NbSdkPayAgent>().IsBuyToken = true;
		GameObject.Find("I91MobileAgent").GetComponent<NbSdkPayAgent>().PayMoneyBy91Sdk(itemCode, desc);
	}

	/// <summary>
	/// Same description format as NbMobileMmPay, sent to the MmSdkAgent object.
	/// </summary>
	private void MmPayForDFI(string itemCode)
	{
		string itemDesc = StaticGameScripts.GetSceneScript("Shop").GetScript("YouWillPay") + CsConst.CommodityMoneyCh[this.commodityIndex] + StaticGameScripts.GetSceneScript("Shop").GetScript("ToBuyDFI") + CsConst.CommodityDiamondNum[this.commodityIndex] + StaticGameScripts.GetSceneScript("SignPanel").GetScript("Diamonds");
		GameObject.Find("IMmAppPayAgent").GetComponent<MmSdkAgent>().PayMoneyByMMSdk(itemCode, itemDesc);
	}

	/// <summary>
	/// The description uses the "Buy" text and the diamond count; this method and Unicom3PayForDfi
	/// differ only in the agent object they find.
	/// </summary>
	private void UnicomPayForDfi(string itemCode)
	{
		string text = StaticGameScripts.GetSceneScript("Shop").GetScript("Buy") + CsConst.CommodityDiamondNum[this.commodityIndex] + StaticGameScripts.GetSceneScript("SignPanel").GetScript("Diamonds");
		GameObject.Find("UnicomPayAgent").GetComponent<UnicomPayAgent>().PayMoneyByUnicomSdk(itemCode, text);
	}

	private void Unicom3PayForDfi(string itemCode)
	{
		string text = StaticGameScripts.GetSceneScript("Shop").GetScript("Buy") + CsConst.CommodityDiamondNum[this.commodityIndex] + StaticGameScripts.GetSceneScript("SignPanel").GetScript("Diamonds");
		GameObject.Find("Unicom3PayAgent").GetComponent<Unicom3PayAgent>().PayMoneyByUnicomSdk(itemCode, text);
	}

	/// <summary>
	/// getDesc must run first because it fills the itemDesc field read on the next line.
	/// </summary>
	private void JalvoliaPayForDfi(string itemCode)
	{
		this.getDesc(itemCode);
		GameObject.Find("JalvoliaPayAgent").GetComponent<JalvoliaPayAgent>().PayMoneyByJalvoliaSdk(itemCode, this.itemDesc);
	}

	private void Jalvolia3PayForDfi(string itemCode)
	{
		this.getDesc(itemCode);
		GameObject.Find("Jalvolia3PayAgent").GetComponent<Jalvolia3PayAgent>().PayMoneyByJalvoliaSdk(itemCode, this.itemDesc);
	}

	/// <summary>
	/// Builds the same "Buy" description as the Unicom methods and calls the agent's
	/// PayMoneyByJalvoliaSdk method.
	/// </summary>
	private void MobileMMPayForDfi(string itemCode)
	{
		string paygoodsDesc = StaticGameScripts.GetSceneScript("Shop").GetScript("Buy") + CsConst.CommodityDiamondNum[this.commodityIndex] + StaticGameScripts.GetSceneScript("SignPanel").GetScript("Diamonds");
		GameObject.Find("MobileMMPayAgent").GetComponent<MobileMMPayAgent>().PayMoneyByJalvoliaSdk(itemCode, paygoodsDesc);
	}

	private void MobileJDPayForDfi(string itemCode)
	{
		string paygoodsDesc = StaticGameScripts.GetSceneScript("Shop").GetScript("Buy") + CsConst.CommodityDiamondNum[this.commodityIndex] + StaticGameScripts.GetSceneScript("SignPanel").GetScript("Diamonds");
		GameObject.Find("MobileJDPayAgent").GetComponent<MobileJDPayAgent>().PayMoneyByJalvoliaSdk(itemCode, paygoodsDesc);
	}

	/// <summary>
	/// Sends only the code; no description is built for this channel.
	/// </summary>
	private void XiaoMiPayForDFI(string itemCode)
	{
		GameObject.Find("XiaoMiSDK").GetComponent<XiaoMiPayAgent>().PayMoneyByXiaoMiSDK(itemCode);
	}

	private void ThreeSixZeroPayForDfi(string itemCode)
	{
		GameObject.Find("IThreeSixZeroAgent").GetComponent<ThreeSixZeroAgent>().ThreeSixZeroPay(itemCode);
	}

	/// <summary>
	/// Success handlers unlock the panel first and then credit GameData.currentCode, which is read
	/// when the callback fires rather than taken from the pay call. The other channel success
	/// handlers below follow the same order.
	/// </summary>
	private void UnicomPayAgent_OnUnicomSuccess()
	{
		this.OnTransactionComplete();
		this.DepositDiamond(GameData.currentCode);
	}

	/// <summary>
	/// Failure and cancel handlers only unlock the panel. payFlag stays set, so a later success
	/// report can still credit.
	/// </summary>
	private void UnicomPayAgent_OnUnicomFaild()
	{
		this.OnTransactionComplete();
	}

	private void UnicomPayAgent_OnUnicomCancel()
	{
		this.OnTransactionComplete();
	}

	private void Unicom3PayAgent_OnUnicomSuccess()
	{
		this.OnTransactionComplete();
		this.DepositDiamond(GameData.currentCode);
	}

	private void Unicom3PayAgent_OnUnicomFaild()
	{
		this.OnTransactionComplete();
	}

	private void Unicom3PayAgent_OnUnicomCancel()
	{
		this.OnTransactionComplete();
	}

	private void JalvoliaPayAgent_OnJalvoliaSuccess()
	{
		Debug.Log("电信一键升级支付成功~");
		this.OnTransactionComplete();
		this.DepositDiamond(GameData.currentCode);
	}

	private void JalvoliaPayAgent_OnJalvoliaFaild()
	{
		this.OnTransactionComplete();
	}

	private void JalvoliaPayAgent_OnJalvoliaCancel()
	{
		this.OnTransactionComplete();
	}

	private void Jalvolia3PayAgent_OnJalvoliaSuccess()
	{
		Debug.Log("Jalvolia3PayAgent_OnJalvoliaSuccess~");
		this.OnTransactionComplete();
		this.DepositDiamond(GameData.currentCode);
	}

	private void Jalvolia3PayAgent_OnJalvoliaFaild()
	{
		this.OnTransactionComplete();
	}

	private void Jalvolia3PayAgent_OnJalvoliaCancel()
	{
		this.OnTransactionComplete();
	}

	private void MobileMMPayAgent_OnMobileMMSuccess()
	{
		this.OnTransactionComplete();
		this.DepositDiamond(GameData.currentCode);
	}

	private void MobileMMPayAgent_OnMobileMMFaild()
	{
		this.OnTransactionComplete();
	}

	private void MobileMMPayAgent_OnMobileMMCancel()
	{
		this.OnTransactionComplete();
	}

	private void MobileJDPayAgent_OnMobileJDSuccess()
	{
		this.OnTransactionComplete();
		this.DepositDiamond(GameData.currentCode);
	}

	private void MobileJDPayAgent_OnMobileJDFaild()
	{
		this.OnTransactionComplete();
	}

	private void MobileJDPayAgent_OnMobileJDCancel()
	{
		this.OnTransactionComplete();
	}

	private void ThreeSixZeroAgent_OnTSZPayCancel()
	{
		this.OnTransactionComplete();
	}

	private void ThreeSixZeroAgent_OnTSZPayFaild()
	{
		this.OnTransactionComplete();
	}

	private void ThreeSixZeroAgent_OnTSZPaySuccess()
	{
		this.OnTransactionComplete();
		this.DepositDiamond(GameData.currentCode);
	}

	private void XiaoMiPayAgent_OnXMPayCancel()
	{
		this.OnTransactionComplete();
	}

	private void XiaoMiPayAgent_OnXMPayFaild()
	{
		this.OnTransactionComplete();
	}

	private void XiaoMiPayAgent_OnXMPaySuccess()
	{
		this.OnTransactionComplete();
		this.DepositDiamond(GameData.currentCode);
	}

	private void NbSdkPayAgent_OnNbPaySuccess()
	{
		this.OnTransactionComplete();
		this.DepositDiamond(GameData.currentCode);
	}

	private void NbSdkPayAgent_OnNbPayFaild()
	{
		this.OnTransactionComplete();
	}

	private void NbSdkPayAgent_OnNbPayCancel()
	{
		this.OnTransactionComplete();
	}

	private void MmSdkAgent_onMmFailure()
	{
		this.OnTransactionComplete();
	}

	private void MmSdkAgent_onMmSuccess()
	{
		this.OnTransactionComplete();
		this.DepositDiamond(GameData.currentCode);
	}

	private void MmSdkAgent_onMmPayCancel()
	{
		this.OnTransactionComplete();
	}

	/// <summary>
	/// Grows the board from a zero-height strip to full size. timeCounter advances 0.015 per frame,
	/// so steps 1 to 6 interpolate at fractions 0.15 to 0.9. Step 7 reaches 0.105, fails the inner
	/// check and snaps to the final rectangle, so the animation lasts seven frames whatever the
	/// frame time.
	/// </summary>
	private IEnumerator Popup()
	{
		// Clearing this also ends a ShrenkIn still running, because ShrenkIn checks
		// playPopupAnimation and stops on its next step.
		this.playShrenkinAnimation = false;
		float timeCounter = 0f;
		while (timeCounter < 0.1f)
		{
			timeCounter += 0.015f;
			if (timeCounter < 0.1f)
			{
				this.boardRect = CsGUI.LerpRect(CsGUI.CRect(462f, 50f, 100f, 0f, UIRelative.AllRelative), CsGUI.CRect(45f, 155f, 934f, 458f, UIRelative.AllRelative), timeCounter / 0.1f);
			}
			else
			{
				this.boardRect = CsGUI.CRect(45f, 155f, 934f, 458f, UIRelative.AllRelative);
			}
			yield return new WaitForEndOfFrame();
		}
		this.playPopupAnimation = false;
		yield break;
	}

	/// <summary>
	/// Shrinks the board back toward the strip over the same seven steps. The last step
	/// interpolates at 0.105 / 0.1, a fraction just above 1.
	/// </summary>
	private IEnumerator ShrenkIn()
	{
		this.playShrenkinAnimation = true;
		float timeCounter = 0f;
		while (timeCounter < 0.1f)
		{
			// A Show call during the shrink sets playPopupAnimation, so closing stops here and the
			// component stays enabled.
			if (this.playPopupAnimation)
			{
				this.playShrenkinAnimation = false;
				yield break;
			}
			timeCounter += 0.015f;
			this.boardRect = CsGUI.LerpRect(CsGUI.CRect(45f, 155f, 934f, 458f, UIRelative.AllRelative), CsGUI.CRect(462f, 50f, 100f, 0f, UIRelative.AllRelative), timeCounter / 0.1f);
			yield return new WaitForEndOfFrame();
		}
		// SendMessage reaches components on this same GameObject, and DontRequireReceiver avoids
		// an error when none handles "OnPurchasePanelClose".
		base.SendMessage("OnPurchasePanelClose", SendMessageOptions.DontRequireReceiver);
		// Disabling the component stops OnGUI and calls OnDisable, which switches the background
		// collider off.
		base.enabled = false;
		yield break;
	}

	/// <summary>
	/// No delegate in this class points to this method or the next two. Like the channel handlers,
	/// each of them unlocks the panel.
	/// </summary>
	private void purchaseFailed(string error)
	{
		this.OnTransactionComplete();
		Debug.Log("purchase failed with error: " + error);
	}

	private void purchaseCancelled(string error)
	{
		this.OnTransactionComplete();
		Debug.Log("purchase canceled with error: " + error);
	}

	/// <summary>
	/// The product and receipt are only logged; nothing is credited here.
	/// </summary>
	private void purchaseSuccessful(string productIdentifier, string receipt, int quantity)
	{
		this.OnTransactionComplete();
		Debug.Log("purchaseSuccessful " + productIdentifier);
	}

	/// <summary>
	/// Unlike the channel handlers, this credits the item code it is given rather than
	/// GameData.currentCode.
	/// </summary>
	private void OnIAppPaySuccess(string itemCode)
	{
		this.OnTransactionComplete();
		this.DepositDiamond(itemCode);
	}

	private void OnIAppPayFailed()
	{
		this.OnTransactionComplete();
	}

	private void OnIAppPayCanceled()
	{
		this.OnTransactionComplete();
	}

	private void OnIAppPayVerifyFailed()
	{
		this.OnTransactionComplete();
	}

	/// <summary>
	/// Credits the diamond count of pack commodityInde through GainDiamondAfterPaidInToken.
	/// </summary>
	private void GainDiamondByPay(int commodityInde)
	{
		this.GainDiamondAfterPaidInToken(CsConst.CommodityDiamondNum[commodityInde], commodityInde);
	}

	/// <summary>
	/// Adds diamonds, reports them to the analytics agent and stores the amount in CumulaRecharge,
	/// which holds this purchase's amount after the call. This method does not call SaveData.
	/// </summary>
	private void GainDiamondAfterPaidInToken(int dfi, int commodity)
	{
		PlayerStoreData.Instance.Diamond += dfi;
		MobclickAgent.OnPayDiamond(dfi);
		PlayerStoreData.Instance.CumulaRecharge = dfi;
		// Gift 1 needs all three conditions: an amount larger than pack 0's diamonds, the prize
		// state for this commodity not yet set, and commodity exactly 1.
		if (dfi > CsConst.CommodityDiamondNum[0] && !PlayerStoreData.Instance.AddUpGetPrizeStates[commodity] && commodity == 1)
		{
			CommonFunction.getChongZhiGift(1);
		}
		// Gift 0 is granted while neither the first PrizeHaveOrNo entry nor the first
		// AddUpGetPrizeStates entry is set.
		if (!PlayerStoreData.Instance.PrizeHaveOrNo[0] && !PlayerStoreData.Instance.AddUpGetPrizeStates[0])
		{
			CommonFunction.getChongZhiGift(0);
		}
	}

	/// <summary>
	/// Credits one purchase by item code. The code's charge type picks the reward handler, and
	/// GameData.payFlag limits crediting to once per purchase attempt.
	/// </summary>
	private void DepositDiamond(string itemCode)
	{
		// A second success report for the same attempt, or a call without a prior attempt, arrives
		// with the flag already cleared and is only logged.
		if (!GameData.payFlag)
		{
			Debug.Log("已经支付过商品给玩家了~");
			return;
		}
		// The flag clears before dispatch, so a charge type outside 1 to 6 also uses up the
		// attempt without crediting anything.
		GameData.payFlag = false;
		Debug.Log("itemCode:" + itemCode);
		int chargeType = StaticGameData.GetChargeType(GlobalPlayerInfo.Instance.payChannel.ToString(), itemCode);
		switch (chargeType)
		{
		case 1:
			this.payHuobi(itemCode);
			break;
		case 2:
			this.newPlayerPackage(itemCode);
			break;
		case 3:
			this.bornAgainImp(itemCode);
			break;
		case 4:
			this.levelUpQuickly(itemCode);
			break;
		case 5:
			this.slayerGiftPackage(itemCode);
			break;
		case 6:
			this.payPackage(itemCode);
			break;
		}
	}

	private void bornAgainImp(string code)
	{
		Debug.Log("复活code:" + code);
		// The revive runs only when an overlay panel is registered; the revive price is reported
		// either way.
		if (GameData.overlayPanelGUI != null)
		{
			GameData.overlayPanelGUI.bornAgainHandle();
		}
		this.UMGamePoint(CsConst.bornAgainMoney);
	}

	private void slayerGiftPackage(string code)
	{
		Debug.Log("杀戮者礼包code:" + code);
		GameData.eventHandleFunction.giveSlayerGift();
		this.UMGamePoint(CsConst.slayerGiftMoney);
	}

	private void levelUpQuickly(string code)
	{
		Debug.Log("一键升级code:" + code);
		PlayerStoreData.Instance.fastLevel();
		this.UMGamePoint(CsConst.levelUpQuicklyMoney);
	}

	private void newPlayerPackage(string code)
	{
		Debug.Log("新手备战礼包code:" + code);
		GameData.yiJiaoRecharge.YiJiaoSyncItemData();
		this.UMGamePoint(CsConst.newGuideMoney);
	}

	/// <summary>
	/// The login gift manager grants the item and returns its price as text. double.Parse throws
	/// FormatException if that text is not numeric.
	/// </summary>
	private void payPackage(string code)
	{
		Debug.Log("code:" + code);
		string s = GameData.loginGiftManager.buyItemSuccess(code);
		this.UMGamePoint((double)double.Parse(s));
	}

	/// <summary>
	/// The charge level data encodes the purchase in its first two characters: the first is 1 for
	/// diamonds and anything else for gold, and the second is the pack index. For example "12"
	/// credits CommodityDiamondNum[2] diamonds. Data shorter than two characters or holding
	/// non-digits makes Substring or int.Parse throw.
	/// </summary>
	private void payHuobi(string code)
	{
		string chargeLevelData = StaticGameData.GetChargeLevelData(GlobalPlayerInfo.Instance.payChannel.ToString(), code);
		int num = int.Parse(chargeLevelData.Substring(0, 1));
		int num2 = int.Parse(chargeLevelData.Substring(1, 1));
		Debug.Log(string.Concat(new object[]
		{
			"payChannel:",
			GlobalPlayerInfo.Instance.payChannel.ToString(),
			"        packID: ",
			num2
		}));
		if (num == 1)
		{
			this.GainDiamondAfterPaid(CsConst.CommodityDiamondNum[num2], num);
		}
		else
		{
			this.GainDiamondAfterPaid(CsConst.CommodityGoldNum[num2], num);
		}
		// Reports PayDiamondForGold at the pack index as the price for both diamond and gold
		// packs.
		this.UMGamePoint((double)CsConst.PayDiamondForGold[num2]);
	}

	/// <summary>
	/// buyDiamondFlag 1 adds diamonds with the same analytics and CumulaRecharge update as
	/// GainDiamondAfterPaidInToken; any other value adds gold only.
	/// </summary>
	private void GainDiamondAfterPaid(int money, int buyDiamondFlag)
	{
		if (buyDiamondFlag == 1)
		{
			PlayerStoreData.Instance.Diamond += money;
			MobclickAgent.OnPayDiamond(money);
			PlayerStoreData.Instance.CumulaRecharge = money;
		}
		else
		{
			PlayerStoreData.Instance.Gold += money;
		}
		Debug.Log("commodityIndex=" + this.commodityIndex);
		// The check looks only at the amount, for either currency. When it equals pack 1's diamond
		// count and the first state is unset, it sets both prize states and grants gifts 1 and 0
		// together, once per save.
		if (money == CsConst.CommodityDiamondNum[1] && !PlayerStoreData.Instance.PrizeLingQuSixtyState)
		{
			Debug.Log("领取48充值礼包");
			PlayerStoreData.Instance.PrizeLingQuSixtyState = true;
			CommonFunction.getChongZhiGift(1);
			Debug.Log("领取首冲礼包");
			PlayerStoreData.Instance.PrizeLingQuState = true;
			CommonFunction.getChongZhiGift(0);
		}
		// Saves after every credit from this method, including gold.
		PlayerStoreData.Instance.SaveData();
	}

	/// <summary>
	/// Returns true and pushes the "UnicomPayLock" shop message when GameData.PTDesc matches a
	/// fixed platform text and GameData.simiYYS is 2. Both purchase entry points stop on true.
	/// </summary>
	private bool isMZandUnicom()
	{
		Debug.Log(GameData.PTDesc);
		if (GameData.PTDesc == "拇指玩" && GameData.simiYYS == 2)
		{
			CommonFunction.pushMessage(StaticGameScripts.GetSceneScript("Shop").GetScript("UnicomPayLock"));
			return true;
		}
		return false;
	}

	/// <summary>
	/// Calls the Java method "UMGamePayMethod" on the current Android activity with the price, the
	/// numeric current charge code and the operator value. AndroidJavaClass reaches Java only on
	/// Android.
	/// </summary>
	private void UMGamePoint(double money)
	{
		Debug.Log("调用友盟计费接口~~~");
		// The using blocks dispose the JNI references to the class and the activity once the call
		// returns.
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// double.Parse on GameData.currentCode throws FormatException if the current code
				// is not a number, after the reward has already been credited.
				object[] args = new object[]
				{
					money,
					double.Parse(GameData.currentCode),
					GameData.currentOperators
				};
				androidJavaObject.Call("UMGamePayMethod", args);
			}
		}
	}

	/// <summary>
	/// Shared end point of every callback; it unlocks the slide panel and, on StoreKit, removes the
	/// loading mask.
	/// </summary>
	private void OnTransactionComplete()
	{
		this.SetActiveOnTransaction(true);
	}
}
