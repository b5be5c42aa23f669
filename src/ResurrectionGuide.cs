/*
 * Runs a one-phase guide. When phase 0 begins, it points a finger at one button with the
 * GuideFingerTip8-1 text and adds 3 diamonds to the player's store data. Completion only runs the
 * base and logs.
 */
using UnityEngine;

public class ResurrectionGuide: GuideProcessBase {
	
	public ResurrectionGuide(GuideManager manager): base(manager, GuideIdentifier.UseResurrection, 1) {
	}
	
	protected override void OnBeginPhase(int phase){
		Debug.Log("ResurrectionGuide Begin : " + phase);
		
		if(phase == 0){
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(new Rect(608, 612, 120, 57), FingerShowType.PointLeft, StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip8-1"), true, false);
			PlayerStoreData.Instance.Diamond += 3;
		}
	}
	
	public override void OnGuideComplete(){
		base.OnGuideComplete();
		Debug.Log("ResurrectionGuide OnGuideComplete");
	}
}
