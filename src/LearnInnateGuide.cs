/*
 * Walks the player through learning an innate skill in six phases, 0 to 5, which matches the count
 * passed to the base constructor. Phase 0 shows an info board with the GuideTip7 text and gives it
 * OnOperationComplete as its callback. Phases 1 to 5 each point a finger at one screen rectangle
 * with their own tip text. Phase 3 also locks sliding of the shop's innate showcase panel.
 */
using UnityEngine;

public class LearnInnateGuide: GuideProcessBase {
	public LearnInnateGuide(GuideManager manager): base(manager, GuideIdentifier.LearnInnate, 6) {		
	}
	
	protected override void OnBeginPhase(int phase){
		Debug.Log("LearnInnateGuide Begin : "+phase);
		if(phase == 0){
			Camera.mainCamera.GetComponent<GuideUI>().ShowGuideInfoBroad(ShowLearnInnateTip, OnOperationComplete, 0f);
		}
		if(phase == 1){
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(new Rect(390, 680, 206,89), FingerShowType.PointDown, StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip6-1"), true, false);
		}
		else if(phase == 2){
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(new Rect(871, 84, 130, 70), FingerShowType.PointRight, StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip7-1"), true, true);
		}
		else if(phase == 3){
			// The lock is set before the finger appears, so the showcase cannot scroll while the
			// fixed rectangles below are being pointed at.
			Camera.mainCamera.GetComponent<ShopGUI>().innateShowcasePanel.EnableSlide = false;
			// This overload takes a second Rect along with the finger target. Phases 3 and 4 pass
			// the same pair of rectangles, and only the tip text differs.
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(new Rect(415, 380, 200, 55), new Rect(384,190,260,250), FingerShowType.PointLeft, StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip7-2"), true, false);
		}
		else if(phase == 4){
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(new Rect(415, 380, 200, 55), new Rect(384,190,260,250), FingerShowType.PointLeft, StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip7-5"), true, false);
		}
		// close
		else if(phase == 5){
			// Points at the top-left corner rectangle. The tip key is also used by the close step
			// of the weapon upgrade guide.
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(new Rect(5,5, 97, 97), FingerShowType.PointLeft, StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip6-3"), true, false);
		}
	}
	
	private void ShowLearnInnateTip(){
		GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("Guide").GetScript("GuideTip7"), Camera.mainCamera.GetComponent<GuideUI>().infoStyle);
	}
	
	private void ShowCancelInnateCDTip(){
		GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("Guide").GetScript("GuideTip7-1"), Camera.mainCamera.GetComponent<GuideUI>().infoStyle);
	}
	
}
