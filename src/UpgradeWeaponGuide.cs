/*
 * Guides a weapon upgrade over five phases, 0 to 4. Phase 0 shows the GuideTip6 info board. Phase
 * 1 ends the guide at once if the gun with ID 21 already has a grade; otherwise it points at a
 * button and presets the shop to open on the weapon category at item 21. Phases 2 to 4 lock the
 * weapon showcase slide and point at the upgrade and close targets.
 */
using UnityEngine;

public class UpgradeWeaponGuide: GuideProcessBase {
	public UpgradeWeaponGuide(GuideManager manager): base(manager, GuideIdentifier.UpgradeWeapon, 5) {		
	}
		
	protected override void OnBeginPhase(int phase){
		Debug.Log("UpgradeWeaponGuide Begin : "+phase);
		if(phase == 0){
			Camera.mainCamera.GetComponent<GuideUI>().ShowGuideInfoBroad(ShowBuySkillTip, OnOperationComplete, 0f);
		}
		if(phase == 1){
			// already upgrade? complete this guide
			GlobalPlayerInfo gpinfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
			// A grade above 0 ends the guide right away. Only a grade of 0 leads to the finger and
			// shop presets, and then to phases 2 to 4.
			if(PlayerStoreData.Instance.GetGun(21).grade > 0){
				OnGuideComplete();
			}
			else{
				Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(new Rect(390, 680, 206,89), FingerShowType.PointDown, StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip6-1"), true, false);
				gpinfo.shopSceneInfo.defaultCategory = ShopCategory.Weapon;
				gpinfo.shopSceneInfo.defaultItemID = 21;
			}
		}
		else if(phase == 2){
			Camera.mainCamera.GetComponent<ShopGUI>().weaponShowcasePanel.EnableSlide = false;
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(new Rect(510,625, 120, 55), new Rect(384,442,260,250), FingerShowType.PointLeft, StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip6-2"), true, false);
		}
		// upgrade
		else if(phase == 3){
			// Uses the same rectangles and text as phase 2, but does not set the slide lock again.
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(new Rect(510,625, 120, 55), new Rect(384,442,260,250), FingerShowType.PointLeft, StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip6-2"), true, false);
		}
		// close
		else if(phase == 4){
			Camera.mainCamera.GetComponent<ShopGUI>().weaponShowcasePanel.EnableSlide = false;
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(new Rect(5,5, 97, 97), FingerShowType.PointLeft, StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip6-3"), true, false);
		}
	}
	
	private void ShowBuySkillTip(){
		GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("Guide").GetScript("GuideTip6"), Camera.mainCamera.GetComponent<GuideUI>().infoStyle);
	}
}
