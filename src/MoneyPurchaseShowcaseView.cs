/*
 * Draws one currency pack card for a touch slide panel: a frame, the pack image, the amount
 * gained, the price and a buy button. The constructor looks up the amount from CsConst's diamond
 * or gold table by commodityIndex. OnDrawView draws the card at a horizontal offset, and a click
 * records a game-point event and passes the purchase to the owning MoneyPurchasePanel. Textures,
 * styles and the price culture come from that panel.
 */
using UnityEngine;

public class MoneyPurchaseShowcaseView : ITouchSlidePanelView
{
	public MoneyPurchasePanel commonData;
	public Texture2D texView;
	public float gainedMoney;
	public float paidMoney;

	private bool buyDiamond;
	private int commodityIndex;
	
	/// <summary>
	/// commodityIndex must be a valid index into CsConst.CommodityDiamondNum or
	/// CsConst.CommodityGoldNum, whichever buyDiamond selects.
	/// </summary>
	public MoneyPurchaseShowcaseView(MoneyPurchasePanel panel, Texture2D texView, float paid, int commodityIndex, bool buyDiamond)
	{
		commonData = panel;
		this.texView = texView;
		paidMoney = paid;
		if (buyDiamond)
            gainedMoney = CsConst.CommodityDiamondNum[commodityIndex];
		else {
			gainedMoney = CsConst.CommodityGoldNum[commodityIndex];
		}
		this.buyDiamond = buyDiamond;
		this.commodityIndex = commodityIndex;
	}

	/// <summary>
	/// A fixed card size, scaled through CsGUI, that the slide panel can use for layout.
	/// </summary>
	public float Width {
		get { return CsGUI.CX(165); }
	}

	public float Height {
		get { return CsGUI.CY(280); }
	}

	public void OnDrawView(float startX, float startY, bool buttonActive = true)
	{
		// startX arrives in scaled units. Dividing by XRate turns it back into the reference units
		// CRect takes.
		float x = startX / CsGUI.XRate;
		// Draws the pack image at 70% size, centred on (x + 88, 150). A 200-pixel-wide texture
		// becomes 140 wide, starting at x + 18.
		Rect rectView = CsGUI.CRect(x + 88 - texView.width * 0.35f, 150 - texView.height * 0.35f,
		                            texView.width * 0.7f, texView.height * 0.7f, UIRelative.AllRelative);
		GUI.DrawTexture(CsGUI.CRect(x, 0f, 175f, 298f, UIRelative.AllRelative), commonData.texPurchaseFrame);
		// GUI.Button runs before buttonActive is checked, so the button is drawn and takes clicks
		// even when inactive; only the purchase is skipped.
		if (GUI.Button(CsGUI.CRect(x + 42f, 220f, 90f, 65f, UIRelative.AllRelative), "购 买", commonData.buyButtonStyle) && buttonActive) {
			Debug.Log("当前购买是否钻石：" + buyDiamond);
			if (buyDiamond){
                CommonFunction.gamePointHandle(VelteLix.GamePointState.BUY_DIAMOND_COUNT_LIST, commodityIndex.ToString());
			} else {
                CommonFunction.gamePointHandle(VelteLix.GamePointState.BUY_GOLD_COUNT_LIST, commodityIndex.ToString());
			}
			// The owning panel carries out the purchase for this index and currency.
			commonData.OnAttemptBuyDiamond(commodityIndex,buyDiamond);
		}
		GUI.DrawTexture(rectView, texView);
		//###商品内容###
		if (buyDiamond) {
			GUI.DrawTexture(CsGUI.CRect(x + 35f, 15f, 50f, 55f, UIRelative.AllRelative), commonData.texDiamondIcon);
			// N0 shows the amount with no decimals and with group separators, for example 1,200 in
			// en-US.
			GUI.Label(CsGUI.CRect(x + 85f, 20f, 70f, 45f, UIRelative.AllRelative), string.Format("{0:N0}", gainedMoney), commonData.gainStyle);
			GUI.Label(CsGUI.CRect(x + 26f, 190f, 120f, 45f, UIRelative.AllRelative),
                paidMoney.ToString("c", commonData.country), commonData.paidStyle);
		} else {
			GUI.DrawTexture(CsGUI.CRect(x + 35f, 15f, 50f, 55f, UIRelative.AllRelative), commonData.texGoldIcon);
			GUI.Label(CsGUI.CRect(x + 85f, 20f, 100f, 45f, UIRelative.AllRelative), string.Format("{0:N0}", gainedMoney), commonData.gainStyle);
			GUI.Label(CsGUI.CRect(x + 26f, 190f, 125f, 45f, UIRelative.AllRelative),
                paidMoney.ToString("c", commonData.country), commonData.paidStyle);
		}
	}
}
