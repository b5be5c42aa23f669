using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Uses the same names and types as LoginView's first six fields and WindowBG, but has no input
	/// fields.
	/// </summary>
	public class LoginNoIDView : NUIInterface // Widget - 1
	{
		public UIPanel FillContainer;	// Anchor - 1 Widget - 2 Panel - 2
		public UILabel AlertLabel;	// Anchor - 2 UILabel - 1 Widget - 3
		public UISprite LoadingBG;	// Anchor - 3 UISprite - 1 Widget - 4
		public UILabel LogoLabel;	// Anchor - 4 UILabel - 2 Widget - 5
		public UIImageButton LoginButton;	// Anchor - 5 UIImageButton - 1 UIButton - 1 Widget - 6
		public UIImageButton LogOutButton;	// Anchor - 6 UIImageButton - 2 UIButton - 2 Widget - 7
		public UISprite WindowBG;	// Anchor - 7 UISprite - 2 Widget - 8

		public LoginNoIDView ( )
		{
			_nodeNames = "FillContainer" + "&" + "AlertLabel" + "&" + "LoadingBG" + "&" + "LogoLabel" + "&" + "LoginButton" + "&" + "LogOutButton" + "&" + "WindowBG";
			_windowName = "LoginNoIDView";
			init ();
		}
	}
}
