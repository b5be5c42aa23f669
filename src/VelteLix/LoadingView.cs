using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// TopContainer and BottomContainer are bound as GameObject, not as panels. Each has its own
	/// background sprite.
	/// </summary>
	public class LoadingView : NUIInterface // Widget - 1
	{
		public UIPanel FillContainer;	// Anchor - 1 Widget - 2 Panel - 2
		public GameObject TopContainer;	// Anchor - 2 Widget - 3
		public UISprite TopWindowBG;	// Anchor - 3 UISprite - 1 Widget - 4
		public GameObject BottomContainer;	// Anchor - 4 Widget - 5
		public UISprite BottomWindowBG;	// Anchor - 5 UISprite - 2 Widget - 6

		public LoadingView ( )
		{
			_nodeNames = "FillContainer" + "&" + "TopContainer" + "&" + "TopWindowBG" + "&" + "BottomContainer" + "&" + "BottomWindowBG";
			_windowName = "LoadingView";
			init ();
		}
	}
}
