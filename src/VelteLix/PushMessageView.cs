using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Binds the message pop-up. Its three panels come before the text label and the two window
	/// sprites.
	/// </summary>
	public class PushMessageView : NUIInterface // Widget - 1
	{
		public UIPanel FillContainer;	// Anchor - 1 Widget - 2 Panel - 2
		public UIPanel PopUpContainer;	// Anchor - 2 Widget - 3 Panel - 3
		public UIPanel WindowContainer;	// Anchor - 3 Widget - 4 Panel - 4
		public UILabel AlertText;	// Anchor - 4 UILabel - 1 Widget - 5
		public UISprite WindowBG;	// Anchor - 5 UISprite - 1 Widget - 6
		public UISprite WindowBGBottom;	// Anchor - 6 UISprite - 2 Widget - 7

		public PushMessageView ( )
		{
			_nodeNames = "FillContainer" + "&" + "PopUpContainer" + "&" + "WindowContainer" + "&" + "AlertText" + "&" + "WindowBG" + "&" + "WindowBGBottom";
			_windowName = "PushMessageView";
			init ();
		}
	}
}
