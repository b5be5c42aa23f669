using UnityEngine;

namespace VelteLix
{
	public class RankView : NUIInterface // Widget - 1
	{
		public UIPanel FillContainer;	// Anchor - 1 Widget - 2 Panel - 2
		public UIImageButton CloseButton;	// Anchor - 2 UIImageButton - 1 UIButton - 1 Widget - 3
		public UIPanel RankListPanel;	// Anchor - 3 Widget - 4 Panel - 3
		public UIPanel GridList;	// Anchor - 4 Widget - 5 Panel - 4
		public UIGrid Grid;	// Anchor - 5 UIGrid - 1
		public UIImageButton CheckButton;	// Anchor - 6 UIImageButton - 2 UIButton - 2 Widget - 6
		public UIScrollBar GridListScrollBar;	// Anchor - 7 UIScrollBar - 1 Widget - 7
		public UIPanel RankMenuPanel;	// Anchor - 8 Widget - 8 Panel - 5
		public UIImageButton FightPowerButton;	// Anchor - 9 UIImageButton - 3 UIButton - 3 Widget - 9
		/// <summary>
		/// Has no counter note like the other fields, but it is still bound: its name is the last
		/// entry in the list.
		/// </summary>
		public UISprite WinBG;

		public RankView ( )
		{
			_nodeNames = "FillContainer" + "&" + "CloseButton" + "&" + "RankListPanel" + "&" + "GridList" + "&" + "Grid" + "&" + "CheckButton" + "&" + "GridListScrollBar" + "&" + "RankMenuPanel" + "&" + "FightPowerButton" + "&" + "WinBG";
			_windowName = "RankView";
			init ();
		}
	}
}
