/*
 * Handles battle UI events for a single-player battle. Opening the gold, diamond, pause or shop
 * view pauses the game, shows a panel and turns off main-panel input. Closing the shop or a
 * purchase panel resumes play. On the NbPay channel, pausing also hands off to the pay agent's
 * pause page. Giving up or resurrecting after death is passed to the BattleSceneManager object.
 */
using UnityEngine;
using VelteLix;
public class SingleBattleNGUIEventHandler : BattleGUIEventHandler {
	
	protected override void OnBuyGold()
	{
		SceneManager.PauseGame(true);
		GetComponent<MoneyPurchasePanel>().ShowBuyGold();
		nguiScript.EnableMainPanelEvent = false;
	}
	
	protected override void OnBuyDiamond()
	{
		SceneManager.PauseGame(true);
		GetComponent<MoneyPurchasePanel>().ShowBuyDiamond();
		nguiScript.EnableMainPanelEvent = false;
	}
	
	public void Pause()
	{
		OnPause();
	}
	
	protected override void OnPause()
	{
		// After the battle has finished, pausing returns at once and does not show the pause
		// panel.
		if (SceneTalkManager.instance.isBattleFinished)
		{
			Debug.Log("BattleFinished OnPause return");
			
			return;
		}
		
		
		SceneManager.PauseGame(true);
		panelGUI.ShowPanel(PanelType.Pause);
		nguiScript.EnableMainPanelEvent = false;

		if(GlobalPlayerInfo.Instance.payChannel == IAPPlugin.NbPay)
		{
			// Portrait autorotation is turned on only when both StartBattleGame and firstPlayGame
			// are false.
			if(!(GameObject.Find("I91MobileAgent").GetComponent<NbSdkPayAgent>().StartBattleGame || PlayerStoreData.Instance.firstPlayGame))
			{
				Screen.autorotateToPortrait = true;
			}
			GameObject.Find("I91MobileAgent").GetComponent<NbSdkPayAgent>().UIPause91UIPage();
		}
		
    }
	
	protected override void OnOpenShop()
	{
		SceneManager.PauseGame(true);
		GuideManager.Instance.OnEnterBattleShop();
		panelGUI.ShowPanel(PanelType.Shop);
		nguiScript.EnableMainPanelEvent = false;
	}

    public override void OnCloseShop()
    {
        base.OnCloseShop();
        SceneManager.PauseGame(false);
    }
	
	protected override void OnPurchasePanelClose()
	{
        // Play resumes only when panelGUI is disabled; otherwise the game stays paused and
        // main-panel input stays off.
        if (!panelGUI.enabled)
        {
            nguiScript.EnableMainPanelEvent = true;
            SceneManager.PauseGame(false);
        }
	}
	
	// 放弃战斗
	public override void OnGiveupAfterDeath()
	{
		GameObject sceneManager = GameObject.Find("BattleSceneManager");
		// If no BattleSceneManager object is found, the exit step is skipped but SelectLevel still
		// loads.
		if (sceneManager) {
			sceneManager.GetComponent<BattleSceneManager>().OnExitBattleScene(false);
		}
		
		SceneTools.LoadLevel("SelectLevel");
	}
	
	public override void OnManualResurrectionAfterDeath()
	{
		GameObject sceneManager = GameObject.Find("BattleSceneManager");
		if (sceneManager) {
			sceneManager.GetComponent<BattleSceneManager>().OnPlayerRebirth();
		}
	}
}
