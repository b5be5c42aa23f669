/*
 * Runs a kill-all-zombies mission. On start it puts the wave spawner into kill mode and has
 * BattleSceneManager check for nearby zombies every two seconds. It also adds a HUD counter
 * refreshed five times a second from the scene kill count. OnKillAllZombie starts the win sequence
 * that ends the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KillZombieModeController : MonoBehaviour
{

	private ZombieWaveSpawn spawner;
	private BattleSceneManager sceneManager;
	public GameObject iconInfoUIPrefab;
	IconSceneInfo infoUI;
	
	void Start ()
	{
		sceneManager = GetComponent<BattleSceneManager> ();
		
		GameObject spawnerObj = FindTag.instance.find("ZombieSpawner");
		spawner = spawnerObj.GetComponent<ZombieWaveSpawn> ();
		spawner.isKillZombieMode = true;
		
		// Invoked on the BattleSceneManager component, so the method runs there, the first time
		// after 1.5 seconds.
		sceneManager.InvokeRepeating ("CheckIsZombieNearby", 1.5f, 2);
		
		
		GameObject infoUIObj = NGUITools.AddChild (Camera.mainCamera.GetComponent<BattleSceneNGUI> ().mainPanel.gameObject, iconInfoUIPrefab);
		infoUIObj.transform.localPosition = new Vector3 (460, -85, 0);
		infoUI = infoUIObj.GetComponent<IconSceneInfo> ();
		infoUI.Sprite = "bg_mission_1";
		InvokeRepeating ("CheckKillZombieNum", 0, 0.2f);
	}
	
	IEnumerator WaitForFinishScene ()
	{
		Debug.Log("KillZombieModeController WaitForFinishScene");
		sceneManager.GameCompleteDisabledEvent ();
		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI> ();
		yield return new WaitForSeconds (sceneManager.PlayWinTalk ());
		nguiScript.ShowSceneInfo (StaticGameScripts.GetSceneScript ("Balance").GetScript ("Complete"), Color.yellow, false);
		sceneManager.CollectAllGold ();
		yield return new WaitForSeconds (2);
		nguiScript.DisableSceneInfo ();
		sceneManager.OnFinishBattleScene ();
	}
	
	public void OnKillAllZombie ()
	{
		StartCoroutine (WaitForFinishScene ());
	}
	
	void CheckKillZombieNum ()
	{
		int sceneKills = TaskModule.Instance.SceneKills;
		// Clamps only the display, so 12 kills against a total of 10 reads 10 / 10.
		if (sceneKills > spawner.totalZombieNum)
			sceneKills = spawner.totalZombieNum;
		
		infoUI.TextInfo = sceneKills + " / " + spawner.totalZombieNum;
	}
}
