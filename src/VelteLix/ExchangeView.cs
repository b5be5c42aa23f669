using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Binds the exchange screen. All 19 fields have a matching name in the constructor's list, in
	/// declaration order.
	/// </summary>
	public class ExchangeView : NUIInterface // Widget - 1
	{
		public UIPanel FillContainer;	// Anchor - 1 Widget - 2 Panel - 2
		public UIImageButton PaiMaiShowOtherButton;	// Anchor - 2 UIImageButton - 1 UIButton - 1 Widget - 3
		public UIPanel PlayPanel;	// Anchor - 3 Widget - 4 Panel - 3
		public UITexture PlayBG;	// Anchor - 4 UITexture - 1 Widget - 5
		public UIImageButton PagePreButton;	// Anchor - 5 UIImageButton - 2 UIButton - 2 Widget - 6
		/// <summary>
		/// The Goods...Button fields are scattered through the declarations rather than grouped.
		/// The name list keeps the same scattered order.
		/// </summary>
		public UIImageButton GoodsNiuPiButton;	// Anchor - 6 UIImageButton - 3 UIButton - 3 Widget - 7
		public UIImageButton GouMaiButton;	// Anchor - 7 UIImageButton - 4 UIButton - 4 Widget - 8
		public UIImageButton CloseButton;	// Anchor - 8 UIImageButton - 5 UIButton - 5 Widget - 9
		public UIImageButton GoodsXiaoMaiButton;	// Anchor - 9 UIImageButton - 6 UIButton - 6 Widget - 10
		public UIImageButton GoodsMuCaiButton;	// Anchor - 10 UIImageButton - 7 UIButton - 7 Widget - 11
		public UIImageButton GoodsTieButton;	// Anchor - 11 UIImageButton - 8 UIButton - 8 Widget - 12
		/// <summary>
		/// PaiMaiShowAll, PaiMaiShowOther and PaiMaiShowSelf are three separate buttons, each with
		/// its own entry.
		/// </summary>
		public UIImageButton PaiMaiShowAllButton;	// Anchor - 12 UIImageButton - 9 UIButton - 9 Widget - 13
		public UIImageButton ChuShouButton;	// Anchor - 13 UIImageButton - 10 UIButton - 10 Widget - 14
		public UIImageButton PageNextButton;	// Anchor - 14 UIImageButton - 11 UIButton - 11 Widget - 15
		public UISprite ViewBG;	// Anchor - 15 UISprite - 1 Widget - 16
		public UIPanel GridList;	// Anchor - 16 Widget - 17 Panel - 4
		public UIGrid Grid;	// Anchor - 17 UIGrid - 1
		public UIImageButton GoodsMianBaoButton;	// Anchor - 18 UIImageButton - 12 UIButton - 12 Widget - 19
		public UIImageButton PaiMaiShowSelfButton;	// Anchor - 19 UIImageButton - 13 UIButton - 13 Widget - 20

		public ExchangeView ( )
		{
			// 19 names in field order. Editing a field here means editing its entry too.
			_nodeNames = "FillContainer" + "&" + "PaiMaiShowOtherButton" + "&" + "PlayPanel" + "&" + "PlayBG" + "&" + "PagePreButton" + "&" + "GoodsNiuPiButton" + "&" + "GouMaiButton" + "&" + "CloseButton" + "&" + "GoodsXiaoMaiButton" + "&" + "GoodsMuCaiButton" + "&" + "GoodsTieButton" + "&" + "PaiMaiShowAllButton" + "&" + "ChuShouButton" + "&" + "PageNextButton" + "&" + "ViewBG" + "&" + "GridList" + "&" + "Grid" + "&" + "GoodsMianBaoButton" + "&" + "PaiMaiShowSelfButton";
			_windowName = "ExchangeView";
			init ();
		}
	}
}
