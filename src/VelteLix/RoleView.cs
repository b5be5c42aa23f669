/*
 * Declares the widgets of the RoleView window as an NUIInterface: photo browsing and upload, role
 * info, skills and system photos. The constructor lists these same field names, in declaration
 * order and separated by &, in _nodeNames before calling init().
 */
using UnityEngine;
using VelteLix;

namespace VelteLix  {
public class RoleView:NUIInterface 
{

	public UIPanel FillContainer;

	public UIImageButton CloseButton;

	/// <summary>
	/// NormalPhotoPanel groups with ClosePhotoButton, NextButton, PrevButton, the NormalPhotoBG
	/// texture and PhotoCountLabel.
	/// </summary>
	public UIPanel NormalPhotoPanel;

	public UIImageButton ClosePhotoButton;

	public UIImageButton NextButton;

	public UITexture NormalPhotoBG;

	public UIImageButton PrevButton;

	public UILabel PhotoCountLabel;

	public UIPanel PhotoListPanel;

	public UILabel ProgressLabel;

	/// <summary>
	/// Four panel-and-texture pairs follow: SmallOne, SmallThour, SmallTwo and SmallThree, declared
	/// and listed in that order.
	/// </summary>
	public UIPanel SmallOnePanel;

	public UITexture SmallOneBG;

	public UIPanel SmallThourPanel;

	public UITexture SmallThourBG;

	public UIPanel SmallTwoPanel;

	public UITexture SmallTwoBG;

	public UIPanel SmallThreePanel;

	public UITexture SmallThreeBG;

	/// <summary>
	/// UploadSureButton, UploadAginButton and UploadPhotoButton keep these spellings in both the
	/// fields and the list.
	/// </summary>
	public UIImageButton UploadSureButton;

	public UIImageButton UploadAginButton;

	public UIImageButton UploadPhotoButton;

	public UIPanel RoleInfoPanel;

	public UIPanel PhotoPanel;

	public UITexture PhotoBG;

	public UIImageButton UpdateHeadPhoto;

	public UIImageButton SkillButton;

	public UIPanel PlayPanel;

	public UITexture PlayBG;

	public UIPanel SkillPanel;

	public UIPanel ClothDescPanel;

	/// <summary>
	/// IceButton, ThunderButton and FireButton sit among the skill, cloth and gun panels,
	/// interleaved with them in declaration order.
	/// </summary>
	public UIImageButton IceButton;

	public UIImageButton GunButton;

	public UIImageButton ClothButton;

	public UIPanel GunDescPanel;

	public UIImageButton ThunderButton;

	public UIPanel SkillDescPanel;

	public UIImageButton BackButton;

	public UIImageButton FireButton;

	public UIPanel HeadPhotoPanel;

	public UIPanel PlayPhotoPanel;

	public UITexture PlayPhotoBG;

	public UIImageButton SysPhotoButton;

	public UIImageButton BackRoleInfoButton;

	public UIPanel SystemPhotoPanel;

	public UISlicedSprite SysBottomBG;

	/// <summary>
	/// PhotoOne to PhotoFive are five sliced sprites declared in sequence.
	/// </summary>
	public UISlicedSprite PhotoOne;

	public UISlicedSprite PhotoTwo;

	public UISlicedSprite PhotoThree;

	public UISlicedSprite PhotoFour;

	public UISlicedSprite PhotoFive;

	public UIImageButton PreserveButton;

	public UIImageButton UploadHeadButton;

	public UISprite ViewBG;

	public RoleView()
	{
		// Assigned before init() runs, so init sees this window's values; keep the list and the
		// fields matching when editing either.
		_nodeNames = "FillContainer&CloseButton&NormalPhotoPanel&ClosePhotoButton&NextButton&NormalPhotoBG&PrevButton&PhotoCountLabel&PhotoListPanel&ProgressLabel&SmallOnePanel&SmallOneBG&SmallThourPanel&SmallThourBG&SmallTwoPanel&SmallTwoBG&SmallThreePanel&SmallThreeBG&UploadSureButton&UploadAginButton&UploadPhotoButton&RoleInfoPanel&PhotoPanel&PhotoBG&UpdateHeadPhoto&SkillButton&PlayPanel&PlayBG&SkillPanel&ClothDescPanel&IceButton&GunButton&ClothButton&GunDescPanel&ThunderButton&SkillDescPanel&BackButton&FireButton&HeadPhotoPanel&PlayPhotoPanel&PlayPhotoBG&SysPhotoButton&BackRoleInfoButton&SystemPhotoPanel&SysBottomBG&PhotoOne&PhotoTwo&PhotoThree&PhotoFour&PhotoFive&PreserveButton&UploadHeadButton&ViewBG";
		_windowName = "RoleView";		
		init();
	}

}

} 
