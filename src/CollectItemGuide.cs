/*
 * Runs a one-phase battle guide. Phase 0 pauses the battle, blocks main panel input and opens an
 * info board showing the GuideTip4 text, with OnOperationComplete as the board's callback.
 * OnGuideComplete undoes the pause and the input block before the base completion runs.
 */
using UnityEngine;

public class CollectItemGuide: GuideProcessBase {
	public CollectItemGuide(GuideManager manager): base(manager, GuideIdentifier.CollectItem, 1) {
	}
	
	public override void OnGuideComplete(){
		GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>().PauseGame(false, 0);
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableMainPanelEvent = true;
		base.OnGuideComplete();
	}
	
	protected override void OnBeginPhase(int phase){
		Debug.Log("CollectItemGuide Begin : " + phase);
		if(phase == 0){
			GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>().PauseGame(true, 1);
			Camera.mainCamera.GetComponent<GuideUI>().ShowGuideInfoBroad(ShowDamageTip, OnOperationComplete, 1f);
			Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableMainPanelEvent = false;
		}	
	}
	
	/// <summary>
	/// GUI.Label draws only during the GUI pass it is called in, so the text stays visible only
	/// while GuideUI keeps invoking this delegate.
	/// </summary>
	private void ShowDamageTip(){
		GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("Guide").GetScript("GuideTip4"), Camera.mainCamera.GetComponent<GuideUI>().infoStyle);
	}
}
