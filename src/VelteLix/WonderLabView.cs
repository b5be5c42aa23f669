/*
 * Declares the widgets of the WonderLabView window as an NUIInterface: a scrollable bottom list,
 * gun display, upgrade, defense and strengthening panels, three part slots and a menu. The
 * constructor lists these same field names, in declaration order and separated by &, in _nodeNames
 * before calling init().
 */
using UnityEngine;
using VelteLix;

namespace VelteLix  {
public class WonderLabView:NUIInterface 
{

	public UIPanel FillContainer;

	public UIImageButton CloseButton;

	public UIPanel BottomPanel;

	public UISlicedSprite BottomBG;

	public UIPanel GridList;

	public UIGrid Grid;

	public UIScrollBar GridListScrollBar;

	public UIPanel GunPanel;

	public UIImageButton EvolutionButton;

	public UIImageButton StrengthenButton;

	public UIImageButton NormalButton;

	public UIPanel GunShowPanel;

	public UITexture GunShowBG;

	public UIImageButton InlayButton;

	/// <summary>
	/// Five gun stat labels: Accurate, Attack, Effect, Speed and Volume.
	/// </summary>
	public UILabel Accurate;

	public UILabel Attack;

	public UILabel Effect;

	public UILabel Speed;

	public UILabel Volume;

	public UIPanel GunUpGridPanel;

	public UIImageButton UpGridGoBackButton;

	public UIImageButton UpEvolutionButton;

	public UIPanel UpGunShowPanel;

	public UITexture UpGunShowBG;

	/// <summary>
	/// UpAccurate to UpVolume mirror the five gun stat labels, in the same order, for the upgrade
	/// panel.
	/// </summary>
	public UILabel UpAccurate;

	public UILabel UpAttack;

	public UILabel UpEffect;

	public UILabel UpSpeed;

	public UILabel UpVolume;

	/// <summary>
	/// The defense panel pairs a button with a show panel, its texture and three labels.
	/// </summary>
	public UIPanel DefensePanel;

	public UIImageButton DefenseButton;

	public UIPanel DefenseShowPanel;

	public UITexture DefenseShowBG;

	public UILabel DefenseEffect;

	public UILabel Defense;

	public UILabel DefenseLabel;

	/// <summary>
	/// Gun strengthening uses GoBackButton, a show panel with the GunStrtnBG texture and labels for
	/// experience, gain, next gain and level.
	/// </summary>
	public UIPanel GunStrengthenPanel;

	public UIImageButton GoBackButton;

	public UIPanel GunSpecialShowPanel;

	public UITexture GunStrtnBG;

	public UIImageButton PartStrengthenButton;

	public UILabel ExperiencePart;

	public UILabel Gain;

	public UILabel NextGain;

	public UILabel PartLevel;

	public UIPanel PartPanel;

	/// <summary>
	/// Each of the three part slots has a panel, count and level labels, a button and a GouXuan
	/// sprite, though the declaration order inside slot One differs from Two and Three.
	/// </summary>
	public UIPanel PartOnePanel;

	public UILabel PartOneCount;

	public UILabel PartOneLevel;

	public UIImageButton PartOneButton;

	public UISprite PartOneGouXuan;

	public UIPanel PartTwoPanel;

	public UIImageButton PartTwoButton;

	public UISprite PartTwoGouXuan;

	public UILabel PartTwoCount;

	public UILabel PartTwoLevel;

	public UIPanel PartThreePanel;

	public UIImageButton PartThreeButton;

	public UISprite PartThreeGouXuan;

	public UILabel PartThreeCount;

	public UILabel PartThreeLevel;

	/// <summary>
	/// LabMenuPanel holds three buttons: GunButton, GemButton and DefenseTagButton.
	/// </summary>
	public UIPanel LabMenuPanel;

	public UIImageButton GunButton;

	public UIImageButton GemButton;

	public UIImageButton DefenseTagButton;

	public UISprite ViewBG;

	/// <summary>
	/// Defense strengthening mirrors the gun strengthening group with Def-prefixed fields.
	/// </summary>
	public UIPanel DefenseStrePanel;

	public UIImageButton DefGoBackButton;

	public UIPanel DefStrShowPanel;

	public UITexture DefStrBG;

	public UIImageButton DefStrButton;

	public UILabel DefExp;

	public UILabel DefGain;

	public UILabel DefGainLabel;

	public UILabel NextDefGain;

	public UILabel DefLevel;

	public WonderLabView()
	{
		// Assigned before init() runs; keep this list and the fields matching when editing either.
		_nodeNames = "FillContainer&CloseButton&BottomPanel&BottomBG&GridList&Grid&GridListScrollBar&GunPanel&EvolutionButton&StrengthenButton&NormalButton&GunShowPanel&GunShowBG&InlayButton&Accurate&Attack&Effect&Speed&Volume&GunUpGridPanel&UpGridGoBackButton&UpEvolutionButton&UpGunShowPanel&UpGunShowBG&UpAccurate&UpAttack&UpEffect&UpSpeed&UpVolume&DefensePanel&DefenseButton&DefenseShowPanel&DefenseShowBG&DefenseEffect&Defense&DefenseLabel&GunStrengthenPanel&GoBackButton&GunSpecialShowPanel&GunStrtnBG&PartStrengthenButton&ExperiencePart&Gain&NextGain&PartLevel&PartPanel&PartOnePanel&PartOneCount&PartOneLevel&PartOneButton&PartOneGouXuan&PartTwoPanel&PartTwoButton&PartTwoGouXuan&PartTwoCount&PartTwoLevel&PartThreePanel&PartThreeButton&PartThreeGouXuan&PartThreeCount&PartThreeLevel&LabMenuPanel&GunButton&GemButton&DefenseTagButton&ViewBG&DefenseStrePanel&DefGoBackButton&DefStrShowPanel&DefStrBG&DefStrButton&DefExp&DefGain&DefGainLabel&NextDefGain&DefLevel";
		_windowName = "WonderLabView";		
		init();
	}

}

} 
