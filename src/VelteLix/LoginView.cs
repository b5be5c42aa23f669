using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Binds the login screen. LoginNoIDView shares these names except UserNameInput and
	/// PassWordInput.
	/// </summary>
	public class LoginView : NUIInterface // Widget - 1
	{
		public UIPanel FillContainer;	// Anchor - 1 Widget - 2 Panel - 2
		public UILabel AlertLabel;	// Anchor - 2 UILabel - 1 Widget - 3
		public UISprite LoadingBG;	// Anchor - 3 UISprite - 1 Widget - 4
		public UILabel LogoLabel;	// Anchor - 4 UILabel - 2 Widget - 5
		public UIImageButton LoginButton;	// Anchor - 5 UIImageButton - 1 UIButton - 1 Widget - 6
		public UIImageButton LogOutButton;	// Anchor - 6 UIImageButton - 2 UIButton - 2 Widget - 7
		/// <summary>
		/// Bound as UIInput. The node's note also lists a UIButton, as it does for PassWordInput.
		/// </summary>
		public UIInput UserNameInput;	// Anchor - 7 UILabel - 3 UIInput - 1 UIButton - 3 Widget - 8
		public UIInput PassWordInput;	// Anchor - 8 UILabel - 4 UIInput - 2 UIButton - 4 Widget - 9
		public UISprite WindowBG;	// Anchor - 9 UISprite - 2 Widget - 10

		public LoginView ( )
		{
			_nodeNames = "FillContainer" + "&" + "AlertLabel" + "&" + "LoadingBG" + "&" + "LogoLabel" + "&" + "LoginButton" + "&" + "LogOutButton" + "&" + "UserNameInput" + "&" + "PassWordInput" + "&" + "WindowBG";
			_windowName = "LoginView";
			init ();
		}
	}
}
