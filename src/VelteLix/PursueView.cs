using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Binds the pursue screen.
	/// </summary>
	public class PursueView : NUIInterface // Widget - 1
	{
		public UIPanel FillContainer;	// Anchor - 1 Widget - 2 Panel - 2
		public UIImageButton CloseButton;	// Anchor - 2 UIImageButton - 1 UIButton - 1 Widget - 3
		/// <summary>
		/// One of five title labels. MyEntrustTitle, MyPursueTitle, OwnerPursueTitle and Title come
		/// further down.
		/// </summary>
		public UILabel OwnerEntrustTitle;	// Anchor - 3 UILabel - 1 Widget - 4
		/// <summary>
		/// A GameObject bound by name, with no widget type.
		/// </summary>
		public GameObject PursueBottomMenu;	// Anchor - 4 Widget - 5
		public UIImageButton MyEntrust;	// Anchor - 5 UIImageButton - 2 UIButton - 2 Widget - 6
		public UIImageButton OwnerEntrust;	// Anchor - 6 UIImageButton - 3 UIButton - 3 Widget - 7
		public UIImageButton PursueList;	// Anchor - 7 UIImageButton - 4 UIButton - 4 Widget - 8
		public UIImageButton PublishEntrust;	// Anchor - 8 UIImageButton - 5 UIButton - 5 Widget - 9
		public UIPanel PursuelListPanel;	// Anchor - 9 Widget - 10 Panel - 3
		public UIPanel GridList;	// Anchor - 10 Widget - 11 Panel - 4
		public UIGrid Grid;	// Anchor - 11 UIGrid - 1
		public UIScrollBar GridListScrollBar;	// Anchor - 12 UIScrollBar - 1 Widget - 12
		public UIPanel PursueMenuPanel;	// Anchor - 13 Widget - 13 Panel - 5
		public UILabel MyEntrustTitle;	// Anchor - 14 UILabel - 2 Widget - 14
		public UILabel MyPursueTitle;	// Anchor - 15 UILabel - 3 Widget - 15
		public UILabel OwnerPursueTitle;	// Anchor - 16 UILabel - 4 Widget - 16
		public UISprite WinBG;	// Anchor - 17 UISprite - 1 Widget - 17
		public UILabel Title;	// Anchor - 18 UILabel - 5 Widget - 18

		public PursueView ( )
		{
			// 18 names in field order. "PursuelListPanel" keeps the field's spelling.
			_nodeNames = "FillContainer" + "&" + "CloseButton" + "&" + "OwnerEntrustTitle" + "&" + "PursueBottomMenu" + "&" + "MyEntrust" + "&" + "OwnerEntrust" + "&" + "PursueList" + "&" + "PublishEntrust" + "&" + "PursuelListPanel" + "&" + "GridList" + "&" + "Grid" + "&" + "GridListScrollBar" + "&" + "PursueMenuPanel" + "&" + "MyEntrustTitle" + "&" + "MyPursueTitle" + "&" + "OwnerPursueTitle" + "&" + "WinBG" + "&" + "Title";
			_windowName = "PursueView";
			init ();
		}
	}
}
