/*
 * Declares the widgets of the TowerLevelUpView window as an NUIInterface: level-up and speed-up
 * buttons, stat labels and tower and skill sprites. The constructor names the same fields, in
 * declaration order, in _nodeNames.
 */
using UnityEngine;
using VelteLix;

namespace VelteLix  {
public class TowerLevelUpView:NUIInterface 
{

	public UIPanel FillContainer;

	public UIImageButton CloseButton;

	public UIImageButton SpeedUpButton;

	public UIImageButton LevelUpButton;

	public UILabel TimeUpLabel;

	public UISprite ViewBG;

	public UIPanel SkillPanel;

	public UILabel DescInfoLabel;

	/// <summary>
	/// Stats come as value and label pairs: Hp/HpLabel, Hurt/HurtLabel, Rang/RangLabel,
	/// Speed/SpeedLabel, Timer/TimeLabel and Money/MoneyLabel.
	/// </summary>
	public UILabel Hp;

	public UILabel HurtLabel;

	public UILabel Rang;

	public UILabel Speed;

	public UILabel Timer;

	public UILabel TimeLabel;

	public UILabel SpeedLabel;

	public UILabel Hurt;

	public UILabel RangLabel;

	public UILabel HpLabel;

	public UISprite JianTaBG;

	public UILabel Money;

	public UILabel MoneyLabel;

	public UILabel TitleLabel;

	public UISprite PaoTaBG;

	public UISprite LuZhangBG;

	public UISprite MoFaTaBG;

	public UISprite SkillThreeBG;

	public UISprite SkillOneBG;

	public UISprite SkillTwoBG;

	public TowerLevelUpView()
	{
		// Assigned before init() runs, so init sees this window's values.
		_nodeNames = "FillContainer&CloseButton&SpeedUpButton&LevelUpButton&TimeUpLabel&ViewBG&SkillPanel&DescInfoLabel&Hp&HurtLabel&Rang&Speed&Timer&TimeLabel&SpeedLabel&Hurt&RangLabel&HpLabel&JianTaBG&Money&MoneyLabel&TitleLabel&PaoTaBG&LuZhangBG&MoFaTaBG&SkillThreeBG&SkillOneBG&SkillTwoBG";
		_windowName = "TowerLevelUpView";		
		init();
	}

}

} 
