/*
 * Declares the widgets of the TaskView window as an NUIInterface: three prize groups, task text
 * labels and a scrollable grid list. The constructor names the same fields, in declaration order,
 * in _nodeNames.
 */
using UnityEngine;
using VelteLix;

namespace VelteLix  {
public class TaskView:NUIInterface 
{

	public UIPanel FillContainer;

	public UIImageButton CloseButton;

	public UIPanel NPCTaskPanel;

	public UIImageButton ConfirmButton;

	/// <summary>
	/// Each prize group has a panel, a frame sprite, a second sprite and a count label; group One
	/// declares its count before OneBG, groups Two and Three after.
	/// </summary>
	public UIPanel PrizeOnePanel;

	public UISprite FrameOneBG;

	public UILabel PrizeOneCount;

	public UISprite OneBG;

	public UIPanel PrizeTwoPanel;

	public UISprite FrameTwoBG;

	public UISprite TwoBG;

	public UILabel PrizeTwoCount;

	public UIPanel PrizeThreePanel;

	public UISprite FrameThreeBG;

	public UISprite ThreeBG;

	public UILabel PrizeThreeCount;

	public UILabel TaskTarget;

	public UILabel TaskTargetLabel;

	public UILabel TargetCount;

	public UILabel TaskPrizeLabel;

	public UILabel TextLabelOne;

	public UILabel NickName;

	public UILabel TaskInfo;

	public UIPanel PursuelListPanel;

	public UIPanel GridList;

	public UIGrid Grid;

	public UIScrollBar GridListScrollBar;

	public UISprite WinBG;

	public TaskView()
	{
		// Assigned before init() runs, so init sees this window's values.
		_nodeNames = "FillContainer&CloseButton&NPCTaskPanel&ConfirmButton&PrizeOnePanel&FrameOneBG&PrizeOneCount&OneBG&PrizeTwoPanel&FrameTwoBG&TwoBG&PrizeTwoCount&PrizeThreePanel&FrameThreeBG&ThreeBG&PrizeThreeCount&TaskTarget&TaskTargetLabel&TargetCount&TaskPrizeLabel&TextLabelOne&NickName&TaskInfo&PursuelListPanel&GridList&Grid&GridListScrollBar&WinBG";
		_windowName = "TaskView";		
		init();
	}

}

} 
