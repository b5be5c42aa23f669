/*
 * Declares the widgets of the ShopView window as an NUIInterface: kind selection, goods list, item
 * details and purchase controls. The constructor lists these same field names, in declaration
 * order and separated by &, in _nodeNames.
 */
using UnityEngine;
using VelteLix;

namespace VelteLix  {
public class ShopView:NUIInterface 
{

	public UIPanel FillContainer;

	public UIPanel AllKindPanel;

	/// <summary>
	/// Five kind items are plain GameObjects rather than widget types.
	/// </summary>
	public GameObject BaoShiKindItem;

	public GameObject LingJianKindItem;

	public GameObject FuZhuangKindItem;

	public GameObject WuQiKindItem;

	public GameObject DaoJuKindItem;

	public UISlicedSprite RightBG;

	public UIImageButton BackButton;

	public UIPanel GoodsListPanel;

	public UIPanel ItemInfoPanel;

	public UISprite GoodIcon;

	public UIImageButton InfoBackButton;

	public UISlicedSprite ItemInfoRightBG;

	/// <summary>
	/// ItemName, ItemInfo, ItemPrice and BuyFlagLabel are the item detail labels beside
	/// SilverBuyButton.
	/// </summary>
	public UILabel ItemName;

	public UIImageButton SilverBuyButton;

	public UILabel ItemInfo;

	public UILabel BuyFlagLabel;

	public UILabel ItemPrice;

	public UIPanel PlayPanel;

	public UIImageButton AddGoldButton;

	public UIImageButton SetToBodyButton;

	public UILabel SetToBodyLabel;

	public UILabel SilverCount;

	public UILabel GoldCount;

	public UILabel UserName;

	public UITexture PlayBG;

	public UISprite ViewBG;

	public UIPanel GoodsKindsListPanel;

	/// <summary>
	/// KindItem fields are declared in the order 1, 5, 2, 6, 3, 7, 4, 8, and _nodeNames repeats
	/// that order.
	/// </summary>
	public GameObject KindItem1;

	public GameObject KindItem5;

	public GameObject KindItem2;

	public GameObject KindItem6;

	public GameObject KindItem3;

	public GameObject KindItem7;

	public GameObject KindItem4;

	public GameObject KindItem8;

	public ShopView()
	{
		
		// Assigned before init() runs, so init sees this window's values.
		_nodeNames = "FillContainer&AllKindPanel&BaoShiKindItem&LingJianKindItem&FuZhuangKindItem&WuQiKindItem&DaoJuKindItem&RightBG&BackButton&GoodsListPanel&ItemInfoPanel&GoodIcon&InfoBackButton&ItemInfoRightBG&ItemName&SilverBuyButton&ItemInfo&BuyFlagLabel&ItemPrice&PlayPanel&AddGoldButton&SetToBodyButton&SetToBodyLabel&SilverCount&GoldCount&UserName&PlayBG&ViewBG&GoodsKindsListPanel&KindItem1&KindItem5&KindItem2&KindItem6&KindItem3&KindItem7&KindItem4&KindItem8";
		_windowName = "ShopView";		
		init();
	}

}

} 
