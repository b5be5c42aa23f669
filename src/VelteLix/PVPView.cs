using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Binds the PVP screen: the fighting, result, waiting and gun selection panels in one list.
	/// </summary>
	public class PVPView : NUIInterface // Widget - 1
	{
		public UIPanel FillContainer;	// Anchor - 1 Widget - 2 Panel - 2
		public UIPanel FightingPanel;	// Anchor - 2 Widget - 3 Panel - 3
		public UIImageButton UpDownButton;	// Anchor - 3 UIImageButton - 1 UIButton - 1 Widget - 5
		public UIImageButton ZoomButton;	// Anchor - 4 UIImageButton - 2 UIButton - 2 Widget - 6
		public UIPanel TopShotPanel;	// Anchor - 5 Widget - 7 Panel - 4
		public UILabel ShotCountLabel;	// Anchor - 6 UILabel - 1 Widget - 8
		/// <summary>
		/// Shot is a UISprite here, while InlayGemView binds a UILabel named Shot. Each class lists
		/// its own names.
		/// </summary>
		public UISprite Shot;	// Anchor - 7 UISprite - 1 Widget - 9
		public UIPanel TopFightingPanel;	// Anchor - 8 Widget - 10 Panel - 5
		public UIScrollBar HPProgressBar;	// Anchor - 9 UIScrollBar - 1 Widget - 11
		public UIImageButton FireButton;	// Anchor - 10 UIImageButton - 3 UIButton - 3 Widget - 14
		public UIImageButton ChangeGunButton;	// Anchor - 11 UIImageButton - 4 UIButton - 4 Widget - 15
		public UIImageButton GoCityButton;	// Anchor - 12 UIImageButton - 5 UIButton - 5 Widget - 16
		public UIPanel FightResultPanel;	// Anchor - 13 Widget - 17 Panel - 6
		public UIImageButton CloseResultButton;	// Anchor - 14 UIImageButton - 6 UIButton - 6 Widget - 18
		public UISprite ResultBG;	// Anchor - 15 UISprite - 1 Widget - 19
		public UILabel ResultAlert;	// Anchor - 16 UILabel - 2 Widget - 20
		public UIPanel WaitOtherUserPanel;	// Anchor - 17 Widget - 21 Panel - 7
		public UILabel WaitAlertLabel;	// Anchor - 18 UILabel - 3 Widget - 22
		public UISprite WaitingOtherUserBG;	// Anchor - 19 UISprite - 2 Widget - 23
		public UIPanel SelectFightGunPanel;	// Anchor - 20 Widget - 24 Panel - 8
		public UIPanel WaitGridPanel;	// Anchor - 21 Widget - 25 Panel - 9
		public UILabel SelectItemAlert;	// Anchor - 22 UILabel - 4 Widget - 26
		public UIPanel GridList;	// Anchor - 23 Widget - 27 Panel - 10
		public UIGrid Grid;	// Anchor - 24 UIGrid - 1
		public UIScrollBar GridListScrollBar;	// Anchor - 25 UIScrollBar - 2 Widget - 28
		public UISlicedSprite SelectBG;	// Anchor - 26 UISlicedSprite - 1 Widget - 29
		public UIPanel WaitTopPanel;	// Anchor - 27 Widget - 30 Panel - 11
		public UILabel FighterName;	// Anchor - 28 UILabel - 5 Widget - 31
		public UILabel FighterInfo;	// Anchor - 29 UILabel - 6 Widget - 32
		public UIPanel WaitBottomPanel;	// Anchor - 30 Widget - 33 Panel - 12
		public UISprite SelectGunIcon;	// Anchor - 31 UISprite - 3 Widget - 34
		public UISprite SelectItemIcon;	// Anchor - 32 UISprite - 4 Widget - 35
		public UIImageButton SelectUseItemButton;	// Anchor - 33 UIImageButton - 7 UIButton - 7 Widget - 36
		public UIImageButton ReadyButton;	// Anchor - 34 UIImageButton - 8 UIButton - 8 Widget - 37
		/// <summary>
		/// Bound as a UISlicedSprite, unlike HPProgressBar, which is a UIScrollBar.
		/// </summary>
		public UISlicedSprite ReadyProcessBar;	// Anchor - 35 UISlicedSprite - 2 Widget - 38
		public UIImageButton SelectGunButton;	// Anchor - 36 UIImageButton - 9 UIButton - 9 Widget - 39

		public PVPView ( )
		{
			// 36 names in field order.
			_nodeNames = "FillContainer" + "&" + "FightingPanel" + "&" + "UpDownButton" + "&" + "ZoomButton" + "&" + "TopShotPanel" + "&" + "ShotCountLabel" + "&" + "Shot" + "&" + "TopFightingPanel" + "&" + "HPProgressBar" + "&" + "FireButton" + "&" + "ChangeGunButton" + "&" + "GoCityButton" + "&" + "FightResultPanel" + "&" + "CloseResultButton" + "&" + "ResultBG" + "&" + "ResultAlert" + "&" + "WaitOtherUserPanel" + "&" + "WaitAlertLabel" + "&" + "WaitingOtherUserBG" + "&" + "SelectFightGunPanel" + "&" + "WaitGridPanel" + "&" + "SelectItemAlert" + "&" + "GridList" + "&" + "Grid" + "&" + "GridListScrollBar" + "&" + "SelectBG" + "&" + "WaitTopPanel" + "&" + "FighterName" + "&" + "FighterInfo" + "&" + "WaitBottomPanel" + "&" + "SelectGunIcon" + "&" + "SelectItemIcon" + "&" + "SelectUseItemButton" + "&" + "ReadyButton" + "&" + "ReadyProcessBar" + "&" + "SelectGunButton";
			_windowName = "PVPView";
			init ();
		}
	}
}
