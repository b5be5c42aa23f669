using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// FightDataTitle has the same name as a MailView label. Each class lists its own names.
	/// </summary>
	public class PhotoView : NUIInterface // Widget - 1
	{
		public UIPanel FillContainer;	// Anchor - 1 Widget - 2 Panel - 2
		public UILabel FightDataTitle;	// Anchor - 2 UILabel - 1 Widget - 3
		public UIPanel GridList;	// Anchor - 3 Widget - 4 Panel - 3
		public UIGrid Grid;	// Anchor - 4 UIGrid - 1
		public UIScrollBar GridListScrollBar;	// Anchor - 5 UIScrollBar - 1 Widget - 5
		public UIImageButton CloseButton;	// Anchor - 6 UIImageButton - 1 UIButton - 1 Widget - 6
		public UISprite ViewBG;	// Anchor - 7 UISprite - 1 Widget - 7

		public PhotoView ( )
		{
			_nodeNames = "FillContainer" + "&" + "FightDataTitle" + "&" + "GridList" + "&" + "Grid" + "&" + "GridListScrollBar" + "&" + "CloseButton" + "&" + "ViewBG";
			_windowName = "PhotoView";
			init ();
		}
	}
}
