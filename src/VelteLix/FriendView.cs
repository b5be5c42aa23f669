using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Binds the friend screen. Four button panels give their buttons a prefix (HMD_, HY_, LXR_,
	/// QQ_), so repeated buttons get distinct names in one flat list.
	/// </summary>
	public class FriendView : NUIInterface // Widget - 1
	{
		public UIPanel FillContainer;	// Anchor - 1 Widget - 2 Panel - 2
		public UIImageButton CloseButton;	// Anchor - 2 UIImageButton - 1 UIButton - 1 Widget - 3
		public UIPanel GridPanel;	// Anchor - 3 Widget - 4 Panel - 3
		public UIPanel GridList;	// Anchor - 4 Widget - 5 Panel - 4
		public UIGrid Grid;	// Anchor - 5 UIGrid - 1
		public UIScrollBar GridListScrollBar;	// Anchor - 6 UIScrollBar - 1 Widget - 6
		/// <summary>
		/// Holds the HMD_ buttons that follow.
		/// </summary>
		public UIPanel LookButtonHMDPanel;	// Anchor - 7 Widget - 7 Panel - 5
		/// <summary>
		/// Without the prefix, the back and info buttons would clash with the same buttons of the
		/// other panels. That would be a clash both as C# fields and as list entries.
		/// </summary>
		public UIImageButton HMD_BackButton;	// Anchor - 8 UIImageButton - 2 UIButton - 2 Widget - 8
		public UIImageButton HMD_ChaKanChengBaoButton;	// Anchor - 9 UIImageButton - 3 UIButton - 3 Widget - 9
		public UIImageButton HMD_ChaKanXinXiButton;	// Anchor - 10 UIImageButton - 4 UIButton - 4 Widget - 10
		public UIImageButton HMD_ShanChuButton;	// Anchor - 11 UIImageButton - 5 UIButton - 5 Widget - 11
		/// <summary>
		/// Holds the HY_ buttons that follow.
		/// </summary>
		public UIPanel LookButtonHYPanel;	// Anchor - 12 Widget - 12 Panel - 6
		public UIImageButton HY_BackButton;	// Anchor - 13 UIImageButton - 6 UIButton - 6 Widget - 13
		public UIImageButton HY_ChaKanChengBaoButton;	// Anchor - 14 UIImageButton - 7 UIButton - 7 Widget - 14
		public UIImageButton HY_ChaKanXinXiButton;	// Anchor - 15 UIImageButton - 8 UIButton - 8 Widget - 15
		public UIImageButton HY_FaSongYouJianButton;	// Anchor - 16 UIImageButton - 9 UIButton - 9 Widget - 16
		public UIImageButton HY_HeiMingDanButton;	// Anchor - 17 UIImageButton - 10 UIButton - 10 Widget - 17
		public UIImageButton HY_ShanChuHaoYouButton;	// Anchor - 18 UIImageButton - 11 UIButton - 11 Widget - 18
		/// <summary>
		/// Holds the LXR_ buttons that follow.
		/// </summary>
		public UIPanel LookButtonLXRPanel;	// Anchor - 19 Widget - 19 Panel - 7
		public UIImageButton LXR_BackButton;	// Anchor - 20 UIImageButton - 12 UIButton - 12 Widget - 20
		public UIImageButton LXR_ChaKanChengBaoButton;	// Anchor - 21 UIImageButton - 13 UIButton - 13 Widget - 21
		public UIImageButton LXR_ChaKanXinXiButton;	// Anchor - 22 UIImageButton - 14 UIButton - 14 Widget - 22
		public UIImageButton LXR_FaSongYouJianButton;	// Anchor - 23 UIImageButton - 15 UIButton - 15 Widget - 23
		public UIImageButton LXR_HeiMingDanButton;	// Anchor - 24 UIImageButton - 16 UIButton - 16 Widget - 24
		public UIImageButton LXR_ShanChuButton;	// Anchor - 25 UIImageButton - 17 UIButton - 17 Widget - 25
		public UIImageButton LXR_TianJiaHaoYouButton;	// Anchor - 26 UIImageButton - 18 UIButton - 18 Widget - 26
		/// <summary>
		/// Holds the QQ_ buttons that follow.
		/// </summary>
		public UIPanel LookButtonQQPanel;	// Anchor - 27 Widget - 27 Panel - 8
		public UIImageButton QQ_BackButton;	// Anchor - 28 UIImageButton - 19 UIButton - 19 Widget - 28
		public UIImageButton QQ_ChaKanChengBaoButton;	// Anchor - 29 UIImageButton - 20 UIButton - 20 Widget - 29
		public UIImageButton QQ_ChaKanXinXiButton;	// Anchor - 30 UIImageButton - 21 UIButton - 21 Widget - 30
		public UIImageButton QQ_JuJueButton;	// Anchor - 31 UIImageButton - 22 UIButton - 22 Widget - 31
		public UIImageButton QQ_TongYiButton;	// Anchor - 32 UIImageButton - 23 UIButton - 23 Widget - 32
		/// <summary>
		/// HaoYouButton, HaoYouQingQiuButton, HeiMingDanButton, EnemyButton and RefreshButton sit
		/// outside the prefixed panels, so they carry no prefix.
		/// </summary>
		public UIImageButton HaoYouButton;	// Anchor - 33 UIImageButton - 24 UIButton - 24 Widget - 33
		public UIImageButton HaoYouQingQiuButton;	// Anchor - 34 UIImageButton - 25 UIButton - 25 Widget - 34
		public UIImageButton HeiMingDanButton;	// Anchor - 35 UIImageButton - 26 UIButton - 26 Widget - 35
		public UIImageButton EnemyButton;	// Anchor - 36 UIImageButton - 27 UIButton - 27 Widget - 36
		public UIImageButton RefreshButton;	// Anchor - 37 UIImageButton - 28 UIButton - 28 Widget - 37
		public UIPanel TopPanel;	// Anchor - 38 Widget - 38 Panel - 9
		public UISprite HeadImg;	// Anchor - 39 UISprite - 1 Widget - 39
		public UILabel UserLevel;	// Anchor - 40 UILabel - 1 Widget - 40
		public UILabel UserName;	// Anchor - 41 UILabel - 2 Widget - 41
		public UILabel UserQianMing;	// Anchor - 42 UILabel - 3 Widget - 42
		public UISprite ViewBG;	// Anchor - 43 UISprite - 2 Widget - 43

		public FriendView ( )
		{
			// 43 names in field order. The underscores in the prefixed names are part of each name
			// and must match the fields exactly.
			_nodeNames = "FillContainer" + "&" + "CloseButton" + "&" + "GridPanel" + "&" + "GridList" + "&" + "Grid" + "&" + "GridListScrollBar" + "&" + "LookButtonHMDPanel" + "&" + "HMD_BackButton" + "&" + "HMD_ChaKanChengBaoButton" + "&" + "HMD_ChaKanXinXiButton" + "&" + "HMD_ShanChuButton" + "&" + "LookButtonHYPanel" + "&" + "HY_BackButton" + "&" + "HY_ChaKanChengBaoButton" + "&" + "HY_ChaKanXinXiButton" + "&" + "HY_FaSongYouJianButton" + "&" + "HY_HeiMingDanButton" + "&" + "HY_ShanChuHaoYouButton" + "&" + "LookButtonLXRPanel" + "&" + "LXR_BackButton" + "&" + "LXR_ChaKanChengBaoButton" + "&" + "LXR_ChaKanXinXiButton" + "&" + "LXR_FaSongYouJianButton" + "&" + "LXR_HeiMingDanButton" + "&" + "LXR_ShanChuButton" + "&" + "LXR_TianJiaHaoYouButton" + "&" + "LookButtonQQPanel" + "&" + "QQ_BackButton" + "&" + "QQ_ChaKanChengBaoButton" + "&" + "QQ_ChaKanXinXiButton" + "&" + "QQ_JuJueButton" + "&" + "QQ_TongYiButton" + "&" + "HaoYouButton" + "&" + "HaoYouQingQiuButton" + "&" + "HeiMingDanButton" + "&" + "EnemyButton" + "&" + "RefreshButton" + "&" + "TopPanel" + "&" + "HeadImg" + "&" + "UserLevel" + "&" + "UserName" + "&" + "UserQianMing" + "&" + "ViewBG";
			_windowName = "FriendView";
			init ();
		}
	}
}
