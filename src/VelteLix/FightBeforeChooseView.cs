using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Binds the pre-battle selection screen.
	/// </summary>
	public class FightBeforeChooseView : NUIInterface // Widget - 1
	{
		public UIPanel FillContainer;	// Anchor - 1 Widget - 2 Panel - 2
		public UIImageButton CloseButton;	// Anchor - 2 UIImageButton - 1 UIButton - 1 Widget - 3
		public UIImageButton FightingButton;	// Anchor - 3 UIImageButton - 2 UIButton - 2 Widget - 4
		public UIPanel MailMenuPanel;	// Anchor - 4 Widget - 5 Panel - 3
		public UISlicedSprite GridBG;	// Anchor - 5 UISlicedSprite - 1 Widget - 6
		public UIPanel GridList;	// Anchor - 6 Widget - 7 Panel - 4
		public UIGrid Grid;	// Anchor - 7 UIGrid - 1
		public UIScrollBar GridListScrollBar;	// Anchor - 8 UIScrollBar - 1 Widget - 8
		/// <summary>
		/// LockOneBG to LockFiveBG are five separate sprites, each with its own name entry.
		/// </summary>
		public UISprite LockOneBG;	// Anchor - 9 UISprite - 1 Widget - 9
		public UISprite LockTwoBG;	// Anchor - 10 UISprite - 2 Widget - 10
		public UISprite LockThreeBG;	// Anchor - 11 UISprite - 3 Widget - 11
		public UISprite LockFourBG;	// Anchor - 12 UISprite - 4 Widget - 12
		public UISprite LockFiveBG;	// Anchor - 13 UISprite - 5 Widget - 13
		/// <summary>
		/// TroughFrame and TroughOneFrame are two different fields. The numbered frames and
		/// backgrounds are declared out of numeric order, and the name list follows field order,
		/// not number.
		/// </summary>
		public UISlicedSprite TroughFrame;	// Anchor - 14 UISlicedSprite - 2 Widget - 14
		public UISlicedSprite TroughTwoFrame;	// Anchor - 15 UISlicedSprite - 3 Widget - 15
		public UIImageButton SoldierSheet;	// Anchor - 16 UIImageButton - 3 UIButton - 3 Widget - 18
		public UIImageButton SkillSheet;	// Anchor - 17 UIImageButton - 4 UIButton - 4 Widget - 19
		public UISprite TroughFiveBG;	// Anchor - 18 UISprite - 6 Widget - 23
		public UISprite TroughFourBG;	// Anchor - 19 UISprite - 7 Widget - 24
		public UISprite TroughOneBG;	// Anchor - 20 UISprite - 8 Widget - 25
		public UISlicedSprite TroughThreeFrame;	// Anchor - 21 UISlicedSprite - 4 Widget - 26
		public UISlicedSprite TroughFourFrame;	// Anchor - 22 UISlicedSprite - 5 Widget - 27
		public UISlicedSprite TroughFiveFrame;	// Anchor - 23 UISlicedSprite - 6 Widget - 28
		public UISlicedSprite TroughOneFrame;	// Anchor - 24 UISlicedSprite - 7 Widget - 29
		public UISprite TroughThreeBG;	// Anchor - 25 UISprite - 9 Widget - 30
		public UISprite TroughTwoBG;	// Anchor - 26 UISprite - 10 Widget - 31
		public UISprite WinBG;	// Anchor - 27 UISprite - 11 Widget - 32

		public FightBeforeChooseView ( )
		{
			// 27 names, "&"-separated, in field order.
			_nodeNames = "FillContainer" + "&" + "CloseButton" + "&" + "FightingButton" + "&" + "MailMenuPanel" + "&" + "GridBG" + "&" + "GridList" + "&" + "Grid" + "&" + "GridListScrollBar" + "&" + "LockOneBG" + "&" + "LockTwoBG" + "&" + "LockThreeBG" + "&" + "LockFourBG" + "&" + "LockFiveBG" + "&" + "TroughFrame" + "&" + "TroughTwoFrame" + "&" + "SoldierSheet" + "&" + "SkillSheet" + "&" + "TroughFiveBG" + "&" + "TroughFourBG" + "&" + "TroughOneBG" + "&" + "TroughThreeFrame" + "&" + "TroughFourFrame" + "&" + "TroughFiveFrame" + "&" + "TroughOneFrame" + "&" + "TroughThreeBG" + "&" + "TroughTwoBG" + "&" + "WinBG";
			_windowName = "FightBeforeChooseView";
			init ();
		}
	}
}
