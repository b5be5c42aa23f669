/*
 * Runs a one-phase guide. It pauses the battle, points at a button on the left edge with the
 * GuideFingerTip9-1 text, grants one health potion, blocks main panel input, and then enables the
 * collider of item button 2 on the main player's SpecialSkillGUI. OnGuideComplete restores input
 * and unpauses before the base completion runs.
 */
using UnityEngine;

public class UseHealthBagGuide : GuideProcessBase {
	
	public UseHealthBagGuide(GuideManager manager): base(manager, GuideIdentifier.UseHealthBag, 1) {
	}
	
	protected override void OnBeginPhase(int phase){
		Debug.Log("UseHealthBagGuide Begin : " + phase);
		
		if(phase == 0){
			GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>().PauseGame(true, 0);
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(new Rect(0, 325, 125, 125), FingerShowType.PointLeft, StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip9-1"), true, false);		

			PlayerStoreData.Instance.BuyItem(PlayerItemSkill.HealthPotionID,1);
			Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableMainPanelEvent = false;
			
			// Each lookup below logs and returns if it finds nothing. By then the pause, the
			// potion and the input block are already in place, and only OnGuideComplete undoes
			// them.
			GameObject mainPlayer = CommonFunction.getMainPlayer(false);
		
			if(null == mainPlayer) {
				Debug.Log("player is null");
				return;
			}
		
			SpecialSkillGUI skillGUI = mainPlayer.GetComponent<SpecialSkillGUI>();
			if(null == skillGUI) {
				Debug.Log(mainPlayer.name + " skillGUI is null");
				return;
			}
		
			ItemButton itemButton = skillGUI.GetItemButtonUI(2);
			if(null == itemButton) {
				Debug.Log(mainPlayer.name + " itemButton is null");
				return;
			}
		
			Collider co = itemButton.collider;
			if(null == co) {
				Debug.Log(mainPlayer.name + " collider is null");
				return;
			}
		
			co.enabled = true;
		}
	}
	
	public override void OnGuideComplete(){
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableMainPanelEvent = true;
		GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>().PauseGame(false, 0);
		base.OnGuideComplete();
	}
}
