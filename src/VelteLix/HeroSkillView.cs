using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Binds the hero skill screen.
	/// </summary>
	public class HeroSkillView : NUIInterface // Widget - 1
	{
		public UIPanel FillContainer;	// Anchor - 1 Widget - 2 Panel - 2
		public UIImageButton CloseButton;	// Anchor - 2 UIImageButton - 1 UIButton - 1 Widget - 3
		public UIPanel ItemInfoPanel;	// Anchor - 3 Widget - 4 Panel - 3
		/// <summary>
		/// The BasePro values and their ...Label captions are declared out of numeric order (Four,
		/// Three, FourLabel, Five...). The name list keeps this exact order, so pair them by name,
		/// not by position.
		/// </summary>
		public UILabel BaseProFour;	// Anchor - 4 UILabel - 1 Widget - 5
		public UILabel BaseProThree;	// Anchor - 5 UILabel - 2 Widget - 6
		public UILabel BaseProFourLabel;	// Anchor - 6 UILabel - 3 Widget - 7
		public UILabel BaseProFive;	// Anchor - 7 UILabel - 4 Widget - 8
		public UILabel BaseProThreeLabel;	// Anchor - 8 UILabel - 5 Widget - 9
		public UILabel BaseProTwo;	// Anchor - 9 UILabel - 6 Widget - 10
		public UILabel BaseProTwoLabel;	// Anchor - 10 UILabel - 7 Widget - 11
		public UILabel BaseProFiveLabel;	// Anchor - 11 UILabel - 8 Widget - 12
		public UIImageButton NextStageButton;	// Anchor - 12 UIImageButton - 2 UIButton - 2 Widget - 13
		public UIImageButton OpenButton;	// Anchor - 13 UIImageButton - 3 UIButton - 3 Widget - 14
		public UIImageButton LevelUpButton;	// Anchor - 14 UIImageButton - 4 UIButton - 4 Widget - 15
		public UILabel BaseProOne;	// Anchor - 15 UILabel - 9 Widget - 16
		public UILabel BaseProOneLabel;	// Anchor - 16 UILabel - 10 Widget - 17
		public UILabel SkillDesc;	// Anchor - 17 UILabel - 11 Widget - 18
		/// <summary>
		/// The ProAdd values and captions are mixed the same way.
		/// </summary>
		public UILabel ProAddOne;	// Anchor - 18 UILabel - 12 Widget - 19
		public UILabel ProAddThree;	// Anchor - 19 UILabel - 13 Widget - 20
		public UILabel ProAddFive;	// Anchor - 20 UILabel - 14 Widget - 21
		public UILabel ProAddThreeLabel;	// Anchor - 21 UILabel - 15 Widget - 22
		public UILabel ProAddOneLabel;	// Anchor - 22 UILabel - 16 Widget - 23
		public UILabel ProAddFour;	// Anchor - 23 UILabel - 17 Widget - 24
		public UILabel ProAddTwo;	// Anchor - 24 UILabel - 18 Widget - 25
		public UILabel ProAddTwoLabel;	// Anchor - 25 UILabel - 19 Widget - 26
		public UILabel ProAddFourLabel;	// Anchor - 26 UILabel - 20 Widget - 27
		public UILabel ProAddFiveLabel;	// Anchor - 27 UILabel - 21 Widget - 28
		public UISlicedSprite GridBG;	// Anchor - 28 UISlicedSprite - 1 Widget - 29
		public UIPanel GridList;	// Anchor - 29 Widget - 30 Panel - 4
		public UIGrid Grid;	// Anchor - 30 UIGrid - 1
		public UIScrollBar GridListScrollBar;	// Anchor - 31 UIScrollBar - 1 Widget - 31
		/// <summary>
		/// Holds four labels: Diamond, Honour, Gold and FightValue.
		/// </summary>
		public UIPanel MoneyInfoPanel;	// Anchor - 32 Widget - 32 Panel - 5
		public UILabel Diamond;	// Anchor - 33 UILabel - 22 Widget - 33
		public UILabel Honour;	// Anchor - 34 UILabel - 23 Widget - 34
		public UILabel Gold;	// Anchor - 35 UILabel - 24 Widget - 35
		public UILabel FightValue;	// Anchor - 36 UILabel - 25 Widget - 36
		public UIPanel PlayPanel;	// Anchor - 37 Widget - 37 Panel - 6
		public UITexture PlayBG;	// Anchor - 38 UITexture - 1 Widget - 38
		public UISprite ViewBG;	// Anchor - 39 UISprite - 1 Widget - 39

		public HeroSkillView ( )
		{
			// 39 names in field order.
			_nodeNames = "FillContainer" + "&" + "CloseButton" + "&" + "ItemInfoPanel" + "&" + "BaseProFour" + "&" + "BaseProThree" + "&" + "BaseProFourLabel" + "&" + "BaseProFive" + "&" + "BaseProThreeLabel" + "&" + "BaseProTwo" + "&" + "BaseProTwoLabel" + "&" + "BaseProFiveLabel" + "&" + "NextStageButton" + "&" + "OpenButton" + "&" + "LevelUpButton" + "&" + "BaseProOne" + "&" + "BaseProOneLabel" + "&" + "SkillDesc" + "&" + "ProAddOne" + "&" + "ProAddThree" + "&" + "ProAddFive" + "&" + "ProAddThreeLabel" + "&" + "ProAddOneLabel" + "&" + "ProAddFour" + "&" + "ProAddTwo" + "&" + "ProAddTwoLabel" + "&" + "ProAddFourLabel" + "&" + "ProAddFiveLabel" + "&" + "GridBG" + "&" + "GridList" + "&" + "Grid" + "&" + "GridListScrollBar" + "&" + "MoneyInfoPanel" + "&" + "Diamond" + "&" + "Honour" + "&" + "Gold" + "&" + "FightValue" + "&" + "PlayPanel" + "&" + "PlayBG" + "&" + "ViewBG";
			_windowName = "HeroSkillView";
			init ();
		}
	}
}
