/*
 * Runs a one-phase battle guide. Phase 0 pauses the battle, opens an info board with the GuideTip3
 * text and OnOperationComplete as its callback, and turns off main panel input.
 */
using UnityEngine;

public class DamageItemGuide: GuideProcessBase {
	public DamageItemGuide(GuideManager manager): base(manager, GuideIdentifier.DamageItem, 1) {
	}
	
	/// <summary>
	/// Undoes both changes made in phase 0, the pause and the disabled main panel input, before the
	/// base completion runs.
	/// </summary>
	public override void OnGuideComplete(){
		GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>().PauseGame(false, 0);
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableMainPanelEvent = true;
		base.OnGuideComplete();
	}
	
	protected override void OnBeginPhase(int phase){
		Debug.Log("DamageItemGuide Begin : " + phase);
		if(phase == 0){
			GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>().PauseGame(true, 1);
			Camera.mainCamera.GetComponent<GuideUI>().ShowGuideInfoBroad(ShowDamageTip, OnOperationComplete, 1f);
			Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableMainPanelEvent = false;
		}	
	}
	
	private void ShowDamageTip(){
		GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("Guide").GetScript("GuideTip3"), Camera.mainCamera.GetComponent<GuideUI>().infoStyle);
	}
}
