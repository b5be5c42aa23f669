using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Binds the item list: five fields and five names, in the same order.
	/// </summary>
	public class ItemListView : NUIInterface // Widget - 1
	{
		public UIPanel FillContainer;	// Anchor - 1 Widget - 2 Panel - 2
		public UIImageButton CloseButton;	// Anchor - 2 UIImageButton - 1 UIButton - 1 Widget - 3
		public UIPanel GridList;	// Anchor - 3 Widget - 4 Panel - 3
		public UIGrid Grid;	// Anchor - 4 UIGrid - 1
		public UISprite ViewBG;	// Anchor - 5 UISprite - 1 Widget - 5

		public ItemListView ( )
		{
			_nodeNames = "FillContainer" + "&" + "CloseButton" + "&" + "GridList" + "&" + "Grid" + "&" + "ViewBG";
			_windowName = "ItemListView";
			init ();
		}
	}
}
