using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Binds the level-up pop-up. DeleteButton, MoreInfoButton and LevelUpButton are three separate
	/// entries, and MoreInfoLabel sits between the last two.
	/// </summary>
	public class PushLevelUpView : NUIInterface // Widget - 1
	{
		public UIPanel FillContainer;	// Anchor - 1 Widget - 2 Panel - 2
		public UIPanel Container;	// Anchor - 2 Widget - 3 Panel - 3
		public UILabel AlertLabel;	// Anchor - 3 UILabel - 1 Widget - 4
		public UIImageButton DeleteButton;	// Anchor - 4 UIImageButton - 1 UIButton - 1 Widget - 5
		public UIImageButton MoreInfoButton;	// Anchor - 5 UIImageButton - 2 UIButton - 2 Widget - 6
		public UILabel MoreInfoLabel;	// Anchor - 6 UILabel - 2 Widget - 7
		public UIImageButton LevelUpButton;	// Anchor - 7 UIImageButton - 3 UIButton - 3 Widget - 8
		public UISprite WindowBG;	// Anchor - 8 UISprite - 1 Widget - 9
		public UISprite WindowBGBottom;	// Anchor - 9 UISprite - 2 Widget - 10

		public PushLevelUpView ( )
		{
			_nodeNames = "FillContainer" + "&" + "Container" + "&" + "AlertLabel" + "&" + "DeleteButton" + "&" + "MoreInfoButton" + "&" + "MoreInfoLabel" + "&" + "LevelUpButton" + "&" + "WindowBG" + "&" + "WindowBGBottom";
			_windowName = "PushLevelUpView";
			init ();
		}
	}
}
