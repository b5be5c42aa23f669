using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Binds the city screen's widgets. Each public field has one entry in the name list the
	/// constructor builds, and both the home-city and other-city layouts live in this one class.
	/// </summary>
	public class CityView : NUIInterface // Widget - 1
	{
		public UIPanel FillContainer;	// Anchor - 1 Widget - 2 Panel - 2
		/// <summary>
		/// Bound as a bare GameObject rather than a widget type. OtherCityContainer further down is
		/// bound the same way.
		/// </summary>
		public GameObject HomeCityContainer;	// Anchor - 2 Widget - 3
		public UIPanel BuildingPanel;	// Anchor - 3 Widget - 4 Panel - 4
		public UILabel HappyBuildingLeave;	// Anchor - 4 UILabel - 1 Widget - 5
		public UISprite HappyBuildingLeaveIcon;	// Anchor - 5 UISprite - 1 Widget - 6
		public UILabel BuildingGoldMoney;	// Anchor - 6 UILabel - 2 Widget - 7
		public UISprite BuildingGoldMoneyIcon;	// Anchor - 7 UISprite - 2 Widget - 8
		public UIPanel GridListPanel;	// Anchor - 8 Widget - 9 Panel - 7
		public UIImageButton GoBackButton;	// Anchor - 9 UIImageButton - 1 UIButton - 1 Widget - 10
		public UISlicedSprite GridBG;	// Anchor - 10 UISlicedSprite - 1 Widget - 11
		public UIPanel GridList;	// Anchor - 11 Widget - 12 Panel - 8
		public UIGrid Grid;	// Anchor - 12 UIGrid - 1
		public UIScrollBar GridListScrollBar;	// Anchor - 13 UIScrollBar - 1 Widget - 13
		public UIPanel BuildingInfoPanel;	// Anchor - 14 Widget - 14 Panel - 9
		public UILabel ItemInfo1;	// Anchor - 15 UILabel - 3 Widget - 15
		public UISprite ItemInfoIcon1;	// Anchor - 16 UISprite - 3 Widget - 16
		public UIPanel SystemMenuPanel;	// Anchor - 17 Widget - 17 Panel - 10
		public UIImageButton FindFightButton;	// Anchor - 18 UIImageButton - 2 UIButton - 2 Widget - 18
		public UIPanel RightContainer;	// Anchor - 19 Widget - 19 Panel - 11
		public UIImageButton GoFriendButton;	// Anchor - 20 UIImageButton - 3 UIButton - 3 Widget - 20
		public UILabel FriendRequireCount;	// Anchor - 21 UILabel - 4 Widget - 21
		public UIImageButton GoMailButton;	// Anchor - 22 UIImageButton - 4 UIButton - 4 Widget - 22
		public UILabel MailNoReadCount;	// Anchor - 23 UILabel - 5 Widget - 23
		public UIImageButton GoShopButton;	// Anchor - 24 UIImageButton - 5 UIButton - 5 Widget - 24
		public UIImageButton GoWorldMapButton;	// Anchor - 25 UIImageButton - 6 UIButton - 6 Widget - 25
		public UIImageButton HeroTrainButton;	// Anchor - 26 UIImageButton - 7 UIButton - 7 Widget - 26
		public UIImageButton RankOneButton;	// Anchor - 27 UIImageButton - 8 UIButton - 8 Widget - 27
		public UIImageButton SkillTrainButton;	// Anchor - 28 UIImageButton - 9 UIButton - 9 Widget - 28
		public UIImageButton TaxButton;	// Anchor - 29 UIImageButton - 10 UIButton - 10 Widget - 29
		public UIImageButton TaskButton;	// Anchor - 30 UIImageButton - 11 UIButton - 11 Widget - 30
		/// <summary>
		/// The spelling "ChatConatiner" is repeated exactly in the name list. Rename both together
		/// or the field and its entry stop matching.
		/// </summary>
		public UIPanel ChatConatiner;	// Anchor - 31 Widget - 31 Panel - 12
		public UISprite ChatBG;	// Anchor - 32 UISprite - 4 Widget - 32
		public UIImageButton ChatButton;	// Anchor - 33 UIImageButton - 12 UIButton - 12 Widget - 33
		public UIPanel MessageContainerPanel;	// Anchor - 34 Widget - 34 Panel - 13
		public UIImageButton CityBuildingButton;	// Anchor - 35 UIImageButton - 13 UIButton - 13 Widget - 35
		public UIPanel TopContainer;	// Anchor - 36 Widget - 36 Panel - 14
		public UILabel CityDiamondMoney;	// Anchor - 37 UILabel - 6 Widget - 37
		public UISprite CityDiamondMoneyIcon;	// Anchor - 38 UISprite - 5 Widget - 38
		public UILabel CityGoldMoney;	// Anchor - 39 UILabel - 7 Widget - 39
		public UILabel CityMilitaryMoney;	// Anchor - 40 UILabel - 8 Widget - 40
		public UISprite CityGoldMoneyIcon;	// Anchor - 41 UISprite - 6 Widget - 41
		public UISprite CityMilitaryMoneyIcon;	// Anchor - 42 UISprite - 7 Widget - 42
		public UISprite GameUserBG;	// Anchor - 43 UISprite - 8 Widget - 43
		public UITexture HeadContainer;	// Anchor - 44 UITexture - 1 Widget - 44
		public UILabel Level;	// Anchor - 45 UILabel - 9 Widget - 45
		public UIScrollBar LevelProgressBar;	// Anchor - 46 UIScrollBar - 2 Widget - 46
		public UIPanel SpeedUpPanel;	// Anchor - 47 Widget - 47 Panel - 15
		public UILabel LeaveTime;	// Anchor - 48 UILabel - 10 Widget - 48
		public UISprite LeaveTimeIcon;	// Anchor - 49 UISprite - 9 Widget - 49
		public UIImageButton SpeedUpButton;	// Anchor - 50 UIImageButton - 14 UIButton - 14 Widget - 50
		public GameObject OtherCityContainer;	// Anchor - 51 Widget - 51
		public UIPanel FightingPanel;	// Anchor - 52 Widget - 52 Panel - 17
		/// <summary>
		/// ArmyKindButtonN goes with ArmyKindCountN for N = 1 to 4. Keep the suffixes paired when
		/// adding or removing a kind.
		/// </summary>
		public UIImageButton ArmyKindButton1;	// Anchor - 53 UIImageButton - 15 UIButton - 15 Widget - 53
		public UILabel ArmyKindCount1;	// Anchor - 54 UILabel - 11 Widget - 54
		public UIImageButton ArmyKindButton2;	// Anchor - 55 UIImageButton - 16 UIButton - 16 Widget - 55
		public UILabel ArmyKindCount2;	// Anchor - 56 UILabel - 12 Widget - 56
		public UIImageButton ArmyKindButton3;	// Anchor - 57 UIImageButton - 17 UIButton - 17 Widget - 57
		public UILabel ArmyKindCount3;	// Anchor - 58 UILabel - 13 Widget - 58
		public UIImageButton ArmyKindButton4;	// Anchor - 59 UIImageButton - 18 UIButton - 18 Widget - 59
		public UILabel ArmyKindCount4;	// Anchor - 60 UILabel - 14 Widget - 60
		/// <summary>
		/// SkillButtonN goes with SkillTimerN for N = 1 to 3.
		/// </summary>
		public UIImageButton SkillButton1;	// Anchor - 61 UIImageButton - 19 UIButton - 19 Widget - 62
		public UILabel SkillTimer1;	// Anchor - 62 UILabel - 15 Widget - 63
		public UIImageButton SkillButton2;	// Anchor - 63 UIImageButton - 20 UIButton - 20 Widget - 64
		public UILabel SkillTimer2;	// Anchor - 64 UILabel - 16 Widget - 65
		public UIImageButton SkillButton3;	// Anchor - 65 UIImageButton - 21 UIButton - 21 Widget - 66
		public UILabel SkillTimer3;	// Anchor - 66 UILabel - 17 Widget - 67
		public UIPanel SoliderWalkProcessPanel;	// Anchor - 67 Widget - 68 Panel - 18
		public UILabel OtherCityLeaveTime;	// Anchor - 68 UILabel - 18 Widget - 69
		public UISprite SoliderWalkProcessBG;	// Anchor - 69 UISprite - 10 Widget - 70
		public UIScrollBar SoliderCountBar;	// Anchor - 70 UIScrollBar - 3 Widget - 71
		public UIPanel TopFightingPanel;	// Anchor - 71 Widget - 72 Panel - 21
		public UIScrollBar HPProgressBar;	// Anchor - 72 UIScrollBar - 4 Widget - 73
		public UIImageButton GoBackComeInButton;	// Anchor - 73 UIImageButton - 22 UIButton - 22 Widget - 75
		public UIPanel WaitPanel;	// Anchor - 74 Widget - 76 Panel - 26
		public UISprite WaitAlertSprite;	// Anchor - 75 UISprite - 16 Widget - 77
		public UISlicedSprite TextBG;	// Anchor - 76 UISlicedSprite - 11 Widget - 78

		/// <summary>
		/// Sets the node list and the window name first, then calls init() last, so both hold these
		/// values when it runs.
		/// </summary>
		public CityView ( )
		{
			// 76 names joined by "&", one per public field, in declaration order. A field added,
			// removed or renamed above needs the same change here with the exact same spelling. A
			// name that itself contained "&" could not be told apart from two names.
			_nodeNames = "FillContainer" + "&" + "HomeCityContainer" + "&" + "BuildingPanel" + "&" + "HappyBuildingLeave" + "&" + "HappyBuildingLeaveIcon" + "&" + "BuildingGoldMoney" + "&" + "BuildingGoldMoneyIcon" + "&" + "GridListPanel" + "&" + "GoBackButton" + "&" + "GridBG" + "&" + "GridList" + "&" + "Grid" + "&" + "GridListScrollBar" + "&" + "BuildingInfoPanel" + "&" + "ItemInfo1" + "&" + "ItemInfoIcon1" + "&" + "SystemMenuPanel" + "&" + "FindFightButton" + "&" + "RightContainer" + "&" + "GoFriendButton" + "&" + "FriendRequireCount" + "&" + "GoMailButton" + "&" + "MailNoReadCount" + "&" + "GoShopButton" + "&" + "GoWorldMapButton" + "&" + "HeroTrainButton" + "&" + "RankOneButton" + "&" + "SkillTrainButton" + "&" + "TaxButton" + "&" + "TaskButton" + "&" + "ChatConatiner" + "&" + "ChatBG" + "&" + "ChatButton" + "&" + "MessageContainerPanel" + "&" + "CityBuildingButton" + "&" + "TopContainer" + "&" + "CityDiamondMoney" + "&" + "CityDiamondMoneyIcon" + "&" + "CityGoldMoney" + "&" + "CityMilitaryMoney" + "&" + "CityGoldMoneyIcon" + "&" + "CityMilitaryMoneyIcon" + "&" + "GameUserBG" + "&" + "HeadContainer" + "&" + "Level" + "&" + "LevelProgressBar" + "&" + "SpeedUpPanel" + "&" + "LeaveTime" + "&" + "LeaveTimeIcon" + "&" + "SpeedUpButton" + "&" + "OtherCityContainer" + "&" + "FightingPanel" + "&" + "ArmyKindButton1" + "&" + "ArmyKindCount1" + "&" + "ArmyKindButton2" + "&" + "ArmyKindCount2" + "&" + "ArmyKindButton3" + "&" + "ArmyKindCount3" + "&" + "ArmyKindButton4" + "&" + "ArmyKindCount4" + "&" + "SkillButton1" + "&" + "SkillTimer1" + "&" + "SkillButton2" + "&" + "SkillTimer2" + "&" + "SkillButton3" + "&" + "SkillTimer3" + "&" + "SoliderWalkProcessPanel" + "&" + "OtherCityLeaveTime" + "&" + "SoliderWalkProcessBG" + "&" + "SoliderCountBar" + "&" + "TopFightingPanel" + "&" + "HPProgressBar" + "&" + "GoBackComeInButton" + "&" + "WaitPanel" + "&" + "WaitAlertSprite" + "&" + "TextBG";
			// Same text as the class name.
			_windowName = "CityView";
			init ();
		}
	}
}
