/*
 * Declares the widgets of the RoleHeroView window as an NUIInterface; the constructor lists these
 * same field names, in declaration order and separated by &, in _nodeNames.
 */
using UnityEngine;
using VelteLix;

namespace VelteLix  {
public class RoleHeroView:NUIInterface 
{

	public UIPanel FillContainer;

	public UIImageButton CloseButton;

	public UIPanel ItemInfoPanel;

	public UILabel GunName;

	public UILabel TotalHeroCount;

	public UILabel HeroHP;

	public UILabel HeroLevel;

	public UILabel GunInfo;

	public UISlicedSprite GridBG;

	public UIPanel GridList;

	public UIGrid Grid;

	/// <summary>
	/// HeroGunItem is a plain GameObject, not a widget type like its neighbours.
	/// </summary>
	public GameObject HeroGunItem;

	public UISlicedSprite BG;

	public UILabel ListCount;

	public UILabel CountDown;

	public UILabel Name;

	public UISprite Icon;

	public UILabel Count;

	public UISprite LockIcon;

	public UIScrollBar GridListScrollBar;

	public UIImageButton RequestHeroButton;

	public UIImageButton LevelUpButton;

	public UILabel Price;

	public UIPanel PlayPanel;

	public UITexture PlayBG;

	public UISprite ViewBG;

	public RoleHeroView()
	{
		// Both names are assigned before init() runs, so init sees this window's values; keep the
		// list and the fields matching when editing either.
		_nodeNames = "FillContainer&CloseButton&ItemInfoPanel&GunName&TotalHeroCount&HeroHP&HeroLevel&GunInfo&GridBG&GridList&Grid&HeroGunItem&BG&ListCount&CountDown&Name&Icon&Count&LockIcon&GridListScrollBar&RequestHeroButton&LevelUpButton&Price&PlayPanel&PlayBG&ViewBG";
		_windowName = "RoleHeroView";		
		init();
	}

}

} 
