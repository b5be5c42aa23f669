using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Binds the gem composing screen. Each public field has a matching name in the constructor's
	/// list.
	/// </summary>
	public class ComposeGemView : NUIInterface // Widget - 1
	{
		public UIPanel FillContainer;	// Anchor - 1 Widget - 2 Panel - 2
		public UIImageButton CloseButton;	// Anchor - 2 UIImageButton - 1 UIButton - 1 Widget - 3
		public UIImageButton ComposeButton;	// Anchor - 3 UIImageButton - 2 UIButton - 2 Widget - 4
		public UIImageButton CancelButton;	// Anchor - 4 UIImageButton - 3 UIButton - 3 Widget - 5
		public UISprite ViewBG;	// Anchor - 5 UISprite - 1 Widget - 6
		public UIPanel DefenseStrePanel;	// Anchor - 6 Widget - 7 Panel - 3
		public UIInput InputTitle;	// Anchor - 7 UILabel - 1 UIInput - 1 Widget - 8
		public UILabel FuseExpend;	// Anchor - 8 UILabel - 2 Widget - 9
		public UIPanel LayUpOnePanel;	// Anchor - 9 Widget - 10 Panel - 4
		public UISprite OneBG;	// Anchor - 10 UISprite - 2 Widget - 11
		public UISprite FrameOneBG;	// Anchor - 11 UISprite - 3 Widget - 12
		public UILabel ValueLabel;	// Anchor - 12 UILabel - 3 Widget - 13
		/// <summary>
		/// The panels run One, Six, Five, Thour, Three, Two, which is not numeric order. The name
		/// list copies this order exactly.
		/// </summary>
		public UIPanel ComposeSixPanel;	// Anchor - 13 Widget - 14 Panel - 5
		public UISprite FrameSixBG;	// Anchor - 14 UISprite - 4 Widget - 15
		public UISprite SixBG;	// Anchor - 15 UISprite - 5 Widget - 16
		public UIPanel LayUpFivePanel;	// Anchor - 16 Widget - 17 Panel - 6
		public UISprite FiveBG;	// Anchor - 17 UISprite - 6 Widget - 18
		public UISprite FrameFiveBG;	// Anchor - 18 UISprite - 7 Widget - 19
		public UIPanel LayUpThourPanel;	// Anchor - 19 Widget - 20 Panel - 7
		public UISprite FrameThourBG;	// Anchor - 20 UISprite - 8 Widget - 21
		public UISprite ThourBG;	// Anchor - 21 UISprite - 9 Widget - 22
		public UIPanel LayUpThreePanel;	// Anchor - 22 Widget - 23 Panel - 8
		public UISprite FrameThreeBG;	// Anchor - 23 UISprite - 10 Widget - 24
		public UISprite ThreeBG;	// Anchor - 24 UISprite - 11 Widget - 25
		public UIPanel LayUpTwoPanel;	// Anchor - 25 Widget - 26 Panel - 9
		public UISprite FrameTwoBG;	// Anchor - 26 UISprite - 12 Widget - 27
		public UISprite TwoBG;	// Anchor - 27 UISprite - 13 Widget - 28

		public ComposeGemView ( )
		{
			// 27 names, "&"-separated, in field order. "Thour" is spelled here as in the field
			// names.
			_nodeNames = "FillContainer" + "&" + "CloseButton" + "&" + "ComposeButton" + "&" + "CancelButton" + "&" + "ViewBG" + "&" + "DefenseStrePanel" + "&" + "InputTitle" + "&" + "FuseExpend" + "&" + "LayUpOnePanel" + "&" + "OneBG" + "&" + "FrameOneBG" + "&" + "ValueLabel" + "&" + "ComposeSixPanel" + "&" + "FrameSixBG" + "&" + "SixBG" + "&" + "LayUpFivePanel" + "&" + "FiveBG" + "&" + "FrameFiveBG" + "&" + "LayUpThourPanel" + "&" + "FrameThourBG" + "&" + "ThourBG" + "&" + "LayUpThreePanel" + "&" + "FrameThreeBG" + "&" + "ThreeBG" + "&" + "LayUpTwoPanel" + "&" + "FrameTwoBG" + "&" + "TwoBG";
			_windowName = "ComposeGemView";
			init ();
		}
	}
}
