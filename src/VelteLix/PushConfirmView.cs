using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Binds the confirm pop-up. WindowBG and WindowBGBottom are separate sprites with separate
	/// names.
	/// </summary>
	public class PushConfirmView : NUIInterface // Widget - 1
	{
		public UIPanel FillContainer;	// Anchor - 1 Widget - 2 Panel - 2
		public UIPanel Container;	// Anchor - 2 Widget - 3 Panel - 3
		public UIImageButton CancelButton;	// Anchor - 3 UIImageButton - 1 UIButton - 1 Widget - 4
		public UILabel AlertLabel;	// Anchor - 4 UILabel - 1 Widget - 5
		public UIImageButton OkButton;	// Anchor - 5 UIImageButton - 2 UIButton - 2 Widget - 6
		public UISprite WindowBG;	// Anchor - 6 UISprite - 1 Widget - 7
		public UISprite WindowBGBottom;	// Anchor - 7 UISprite - 2 Widget - 8

		public PushConfirmView ( )
		{
			_nodeNames = "FillContainer" + "&" + "Container" + "&" + "CancelButton" + "&" + "AlertLabel" + "&" + "OkButton" + "&" + "WindowBG" + "&" + "WindowBGBottom";
			_windowName = "PushConfirmView";
			init ();
		}
	}
}
