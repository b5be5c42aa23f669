using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Binds the screen for publishing an entrust.
	/// </summary>
	public class PursueEntrustView : NUIInterface // Widget - 1
	{
		public UIPanel FillContainer;	// Anchor - 1 Widget - 2 Panel - 2
		public UIImageButton CloseButton;	// Anchor - 2 UIImageButton - 1 UIButton - 1 Widget - 3
		public UIPanel EntrustPanel;	// Anchor - 3 Widget - 4 Panel - 3
		/// <summary>
		/// AllottedTime, AwardMoney and InputTitle are all bound as UIInput.
		/// </summary>
		public UIInput AllottedTime;	// Anchor - 4 UILabel - 1 UIInput - 1 Widget - 6
		public UIInput AwardMoney;	// Anchor - 5 UILabel - 2 UIInput - 2 Widget - 7
		public UIInput InputTitle;	// Anchor - 6 UILabel - 3 UIInput - 3 Widget - 8
		public UILabel PursueName;	// Anchor - 7 UILabel - 4 Widget - 9
		/// <summary>
		/// The lowercase "chanceButton" is matched exactly in the name list. The node's note also
		/// lists a UICheckbox.
		/// </summary>
		public UIImageButton chanceButton;	// Anchor - 8 UIImageButton - 1 UIButton - 1 UICheckbox - 1 Widget - 10
		public GameObject PursueBottomMenu;	// Anchor - 9 Widget - 11
		public UIImageButton PublishEntrust;	// Anchor - 10 UIImageButton - 2 UIButton - 2 Widget - 12
		public UIPanel PursueMenuPanel;	// Anchor - 11 Widget - 13 Panel - 5
		public UISprite WinBG;	// Anchor - 12 UISprite - 1 Widget - 14

		public PursueEntrustView ( )
		{
			// 12 names in field order.
			_nodeNames = "FillContainer" + "&" + "CloseButton" + "&" + "EntrustPanel" + "&" + "AllottedTime" + "&" + "AwardMoney" + "&" + "InputTitle" + "&" + "PursueName" + "&" + "chanceButton" + "&" + "PursueBottomMenu" + "&" + "PublishEntrust" + "&" + "PursueMenuPanel" + "&" + "WinBG";
			_windowName = "PursueEntrustView";
			init ();
		}
	}
}
