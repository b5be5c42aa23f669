using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Binds the gem inlay screen.
	/// </summary>
	public class InlayGemView : NUIInterface // Widget - 1
	{
		public UIPanel FillContainer;	// Anchor - 1 Widget - 2 Panel - 2
		public UIImageButton CloseButton;	// Anchor - 2 UIImageButton - 1 UIButton - 1 Widget - 3
		public UIImageButton InlayButton;	// Anchor - 3 UIImageButton - 2 UIButton - 2 Widget - 4
		public UIImageButton OpenButton;	// Anchor - 4 UIImageButton - 3 UIButton - 3 Widget - 5
		/// <summary>
		/// "CancleButton" is spelled the same way in this class's name list. ComposeGemView uses
		/// "CancelButton" for its own node, so the two names are not interchangeable.
		/// </summary>
		public UIImageButton CancleButton;	// Anchor - 5 UIImageButton - 4 UIButton - 4 Widget - 6
		public UISprite ViewBG;	// Anchor - 6 UISprite - 1 Widget - 7
		public UIPanel DefenseStrePanel;	// Anchor - 7 Widget - 8 Panel - 3
		public UIInput InputTitle;	// Anchor - 8 UILabel - 1 UIInput - 1 Widget - 9
		public UILabel FuseExpend;	// Anchor - 9 UILabel - 2 Widget - 10
		/// <summary>
		/// Each LayUp panel has a frame sprite, a value label, a ...Label caption and a background.
		/// The order of these inside a panel differs from panel to panel.
		/// </summary>
		public UIPanel LayUpOnePanel;	// Anchor - 10 Widget - 11 Panel - 4
		public UISprite FrameOneBG;	// Anchor - 11 UISprite - 2 Widget - 12
		public UILabel LayUpOneLabel;	// Anchor - 12 UILabel - 3 Widget - 13
		public UILabel LayUpOne;	// Anchor - 13 UILabel - 4 Widget - 14
		public UISprite OneBG;	// Anchor - 14 UISprite - 3 Widget - 15
		public UILabel FightPowerLabel;	// Anchor - 15 UILabel - 5 Widget - 16
		public UIPanel ComposeSixPanel;	// Anchor - 16 Widget - 17 Panel - 5
		public UISprite FrameSixBG;	// Anchor - 17 UISprite - 4 Widget - 18
		/// <summary>
		/// SixBG is a UITexture here but a UISprite in ComposeGemView. Each class binds its own
		/// type under the same node name.
		/// </summary>
		public UITexture SixBG;	// Anchor - 18 UITexture - 1 Widget - 19
		public UIPanel LayUpFivePanel;	// Anchor - 19 Widget - 20 Panel - 6
		public UISprite FrameFiveBG;	// Anchor - 20 UISprite - 5 Widget - 21
		public UILabel LayUpFive;	// Anchor - 21 UILabel - 6 Widget - 22
		public UILabel LayUpFiveLabel;	// Anchor - 22 UILabel - 7 Widget - 23
		public UISprite FiveBG;	// Anchor - 23 UISprite - 6 Widget - 24
		public UIPanel LayUpThourPanel;	// Anchor - 24 Widget - 25 Panel - 7
		public UISprite FrameThourBG;	// Anchor - 25 UISprite - 7 Widget - 26
		public UILabel LayUpThour;	// Anchor - 26 UILabel - 8 Widget - 27
		public UILabel LayUpThourLabel;	// Anchor - 27 UILabel - 9 Widget - 28
		public UISprite ThourBG;	// Anchor - 28 UISprite - 8 Widget - 29
		public UIPanel LayUpThreePanel;	// Anchor - 29 Widget - 30 Panel - 8
		public UISprite FrameThreeBG;	// Anchor - 30 UISprite - 9 Widget - 31
		public UILabel LayUpThree;	// Anchor - 31 UILabel - 10 Widget - 32
		public UILabel LayUpThreeLabel;	// Anchor - 32 UILabel - 11 Widget - 33
		public UISprite ThreeBG;	// Anchor - 33 UISprite - 10 Widget - 34
		public UIPanel LayUpTwoPanel;	// Anchor - 34 Widget - 35 Panel - 9
		public UISprite FrameTwoBG;	// Anchor - 35 UISprite - 11 Widget - 36
		public UILabel LayUpTwo;	// Anchor - 36 UILabel - 12 Widget - 37
		public UILabel LayUpTwoLabel;	// Anchor - 37 UILabel - 13 Widget - 38
		public UISprite TwoBG;	// Anchor - 38 UISprite - 12 Widget - 39
		/// <summary>
		/// Cartridge, Fire, Pipe, Shot and FightPower each have a value label and a ...Label
		/// caption, declared in mixed order.
		/// </summary>
		public UILabel Cartridge;	// Anchor - 39 UILabel - 14 Widget - 40
		public UILabel FightPower;	// Anchor - 40 UILabel - 15 Widget - 41
		public UILabel FireLabel;	// Anchor - 41 UILabel - 16 Widget - 42
		public UILabel Fire;	// Anchor - 42 UILabel - 17 Widget - 43
		public UILabel CartridgeLabel;	// Anchor - 43 UILabel - 18 Widget - 44
		public UILabel PipeLabel;	// Anchor - 44 UILabel - 19 Widget - 45
		public UILabel Pipe;	// Anchor - 45 UILabel - 20 Widget - 46
		public UILabel ShotLabel;	// Anchor - 46 UILabel - 21 Widget - 47
		public UILabel Shot;	// Anchor - 47 UILabel - 22 Widget - 48

		public InlayGemView ( )
		{
			// 47 names in field order.
			_nodeNames = "FillContainer" + "&" + "CloseButton" + "&" + "InlayButton" + "&" + "OpenButton" + "&" + "CancleButton" + "&" + "ViewBG" + "&" + "DefenseStrePanel" + "&" + "InputTitle" + "&" + "FuseExpend" + "&" + "LayUpOnePanel" + "&" + "FrameOneBG" + "&" + "LayUpOneLabel" + "&" + "LayUpOne" + "&" + "OneBG" + "&" + "FightPowerLabel" + "&" + "ComposeSixPanel" + "&" + "FrameSixBG" + "&" + "SixBG" + "&" + "LayUpFivePanel" + "&" + "FrameFiveBG" + "&" + "LayUpFive" + "&" + "LayUpFiveLabel" + "&" + "FiveBG" + "&" + "LayUpThourPanel" + "&" + "FrameThourBG" + "&" + "LayUpThour" + "&" + "LayUpThourLabel" + "&" + "ThourBG" + "&" + "LayUpThreePanel" + "&" + "FrameThreeBG" + "&" + "LayUpThree" + "&" + "LayUpThreeLabel" + "&" + "ThreeBG" + "&" + "LayUpTwoPanel" + "&" + "FrameTwoBG" + "&" + "LayUpTwo" + "&" + "LayUpTwoLabel" + "&" + "TwoBG" + "&" + "Cartridge" + "&" + "FightPower" + "&" + "FireLabel" + "&" + "Fire" + "&" + "CartridgeLabel" + "&" + "PipeLabel" + "&" + "Pipe" + "&" + "ShotLabel" + "&" + "Shot";
			_windowName = "InlayGemView";
			init ();
		}
	}
}
