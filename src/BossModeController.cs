/*
 * Runs a boss battle's setup and its win sequence. Start finds the ZombieSpawner object, adds a
 * hidden boss life bar under the NGUI main panel and hands it to ZombieBossSpawn. OnAllBossKilled
 * then starts the finish coroutine, which disables game events, kills the remaining zombies, plays
 * the win talk, collects gold and ends the scene.
 */
using UnityEngine;
using System.Collections;

public class BossModeController : MonoBehaviour {
		
	public GameObject BossLifeBarPrefab = null;	
	
	private ZombieBossSpawn spawner;
	private ZombieSpawnManager spawnManager;
	private BattleSceneManager sceneManager;
	
	// Use this for initialization
	void Start () {
		sceneManager = GetComponent<BattleSceneManager>();
		GameObject go = FindTag.instance.find("ZombieSpawner",false);
		spawner = go.GetComponent<ZombieBossSpawn>();
		spawnManager = go.GetComponent<ZombieSpawnManager>();
		
		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		GameObject aobj = NGUITools.AddChild(nguiScript.mainPanel.gameObject,BossLifeBarPrefab);
		aobj.transform.localPosition = new Vector3(500f,-110f,0f);
		
		spawner.bossLifeUI = aobj.GetComponent<BossLife>();
		// The bar stays hidden until something sets IsShow on the spawner's reference.
		spawner.bossLifeUI.IsShow = false;
	}
	
	public void OnAllBossKilled () {
		StartCoroutine(WaitForFinishScene());
	}
	
	IEnumerator WaitForFinishScene () {
		sceneManager.GameCompleteDisabledEvent();
		 BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		yield return new WaitForSeconds(0.1f);
		spawnManager.KillAllZombies();
		// PlayWinTalk returns a wait in seconds, so the Complete text appears only once the talk
		// has finished.
		yield return new WaitForSeconds(sceneManager.PlayWinTalk());
		
		nguiScript.ShowSceneInfo(StaticGameScripts.GetSceneScript("Balance").GetScript("Complete"),Color.yellow,false);
		sceneManager.CollectAllGold();
		yield return new WaitForSeconds(2f);
		nguiScript.DisableSceneInfo();
		sceneManager.OnFinishBattleScene();
	}
}
