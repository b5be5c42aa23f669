using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Binds the screen that lists the player's own entrusts.
	/// </summary>
	public class MyEntrustView : NUIInterface // Widget - 1
	{
		public UIPanel FillContainer;	// Anchor - 1 Widget - 2 Panel - 2
		public UIImageButton CloseButton;	// Anchor - 2 UIImageButton - 1 UIButton - 1 Widget - 3
		/// <summary>
		/// The spelling "PursuelListPanel" matches its entry in the name list.
		/// </summary>
		public UIPanel PursuelListPanel;	// Anchor - 3 Widget - 4 Panel - 3
		public UIPanel GridList;	// Anchor - 4 Widget - 5 Panel - 4
		public UIGrid Grid;	// Anchor - 5 UIGrid - 1
		/// <summary>
		/// A GameObject bound by name, with no widget type.
		/// </summary>
		public GameObject PursueListItem;	// Anchor - 6 Widget - 6
		public UIImageButton RecvButton;	// Anchor - 7 UIImageButton - 2 UIButton - 2 Widget - 7
		public UIImageButton CancleButton;	// Anchor - 8 UIImageButton - 3 UIButton - 3 Widget - 8
		public UIImageButton RecvMoneyButton;	// Anchor - 9 UIImageButton - 4 UIButton - 4 Widget - 9
		public UIScrollBar GridListScrollBar;	// Anchor - 10 UIScrollBar - 1 Widget - 10
		public UIPanel PursueMenuPanel;	// Anchor - 11 Widget - 11 Panel - 5
		public UISprite WinBG;	// Anchor - 12 UISprite - 1 Widget - 12

		public MyEntrustView ( )
		{
			_nodeNames = "FillContainer" + "&" + "CloseButton" + "&" + "PursuelListPanel" + "&" + "GridList" + "&" + "Grid" + "&" + "PursueListItem" + "&" + "RecvButton" + "&" + "CancleButton" + "&" + "RecvMoneyButton" + "&" + "GridListScrollBar" + "&" + "PursueMenuPanel" + "&" + "WinBG";
			_windowName = "MyEntrustView";
			init ();
		}
	}
}
