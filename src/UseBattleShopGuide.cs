/*
 * Teaches buying from the in-battle shop over four phases. Phase 0 turns off all BattleSceneNGUI
 * events, pauses the battle and opens the GuideTip5 board. Phase 1 turns on only one interactive
 * element, points at it, grants five adrenaline items and clears item slots. Phase 2 locks the
 * shop showcase slide and points at one entry. Phase 3 restores events and sliding, closes the
 * shop and points at a final target.
 */
using UnityEngine;

public class UseBattleShopGuide: GuideProcessBase {
	public UseBattleShopGuide(GuideManager manager): base(manager, GuideIdentifier.UseBattleShop, 4) {
	}
	
	protected override void OnBeginPhase(int phase){
		Debug.Log("UseBattleShopGuide Begin : "+phase);
		if(phase == 0){
			Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableEvent = false;
			// stop game
			GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>().PauseGame(true, 0);
			Camera.mainCamera.GetComponent<GuideUI>().ShowGuideInfoBroad(ShowShopTip, OnOperationComplete, 1f);
		}
		if(phase == 1){
			// Index 3 is the only element turned back on, while EnableEvent stays false from phase
			// 0 until phase 3.
			Camera.mainCamera.GetComponent<BattleSceneNGUI>().UIInteractive[3].enabled = true;
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(new Rect(430,720,160,48), FingerShowType.PointDown, StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip5"), true, false);
			// add tutorial item
			PlayerStoreData.Instance.BuyItem(PlayerItemSkill.AdrenalineID,5);
			// unload item
			int item = PlayerStoreData.Instance.itemPackage[0];
			if(item != -1){
				PlayerStoreData.Instance.itemPackage[0] = -1;
				CommonFunction.getMainPlayer(false).GetComponent<SpecialSkillGUI>().UnloadItemSkill(0, item);
			}
			item = PlayerStoreData.Instance.itemPackage[1];
			if(item == PlayerItemSkill.AdrenalineID){
				PlayerStoreData.Instance.itemPackage[1] = -1;
				CommonFunction.getMainPlayer(false).GetComponent<SpecialSkillGUI>().UnloadItemSkill(1, item);
			}
		}
		else if(phase == 2){
			Camera.mainCamera.GetComponent<OverlayPanelGUI>().shopShowCase.EnableSlide = false;
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(new Rect(190,575,120, 55), FingerShowType.PointLeft, StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip5-1"), true, false);
		}
		else if(phase == 3){
			Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableEvent = true;
			Camera.mainCamera.GetComponent<OverlayPanelGUI>().shopShowCase.EnableSlide = true;
			Camera.mainCamera.GetComponent<BattleGUIEventHandler>().OnCloseShop();
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(new Rect(903,350,120, 120), FingerShowType.PointRight, StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip5-2"), false, false);
		}
	}
	
	private void ShowShopTip(){
		GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("Guide").GetScript("GuideTip5"), Camera.mainCamera.GetComponent<GuideUI>().infoStyle);
	}
}
