/*
 * Runs a gather mission. When enabled, it adds a counter widget to the battle HUD and refreshes it
 * every second from the gather area's collected and needed totals. It also points the instructor
 * at the spawned collect box. Calling OnFinishCollection stops spawning and runs a coroutine that
 * plays the win sequence and ends the scene. The spawner components are looked up lazily on the
 * object tagged ZombieSpawner.
 */
using UnityEngine;
using System.Collections;

public class GatherModeController : MonoBehaviour
{
	public GatherAreaTrigger gatherArea;
	public GameObject infoUIPrefab;
	private int collectModeNUM;
	GameObject pre;
	IconSceneInfo infoUI;
	BattleSceneManager sceneManager;
	ZombieSpawnManager spawnManager;
	ZombieContinuousSpawn spawner;
	
	public ZombieSpawnManager SpawnManager {
		get {
			// Unity's bool test also treats a destroyed component as missing, so the lookup runs
			// again after destruction.
			if (!spawnManager) {
				spawnManager = FindTag.instance.find("ZombieSpawner").GetComponent<ZombieSpawnManager>();
			}
			return spawnManager;
		}
	}
	
	public ZombieContinuousSpawn Spawner {
		get {
			if (!spawner) {
				spawner = FindTag.instance.find("ZombieSpawner").GetComponent<ZombieContinuousSpawn>();
			}
			return spawner;			
		}
	}
	
	void Start ()
	{
		sceneManager = GetComponent<BattleSceneManager> ();
	}
	
	void OnEnable ()
	{
		GameObject infoUIObj = NGUITools.AddChild (Camera.mainCamera.GetComponent<BattleSceneNGUI> ().mainPanel.gameObject, infoUIPrefab);
		infoUIObj.transform.localPosition = new Vector3 (460, -85, 0);
		infoUI = infoUIObj.GetComponent<IconSceneInfo> ();
		infoUI.Sprite = "bg_mission_18";
		
		// Starts at once and then repeats every second, so the counter is filled on the first
		// frame.
		InvokeRepeating ("CheckCollectNum", 0, 1);
		
		// Needs an object named collectBox to exist already, as
		// GatherPointTrigger.ActivateCollectPoint names its box.
		Transform collectBoxTrans = GameObject.Find ("collectBox").transform;
		CheckCollectModeTrans (collectBoxTrans);
		gatherArea.CurrentCollectPoint.Activate = true;
	}
	
	public void OnFinishCollection ()
	{
		Debug.Log ("OnFinishCollection");
		Spawner.StopSpawner ();
		StartCoroutine (WaitForFinishScene ());
		
	}
	
	IEnumerator WaitForFinishScene ()
	{
		sceneManager.GameCompleteDisabledEvent ();
		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI> ();
		yield return new WaitForSeconds (0.1f);
		SpawnManager.KillAllZombies ();
		yield return new WaitForSeconds (sceneManager.PlayWinTalk ());
		nguiScript.ShowSceneInfo (StaticGameScripts.GetSceneScript ("Balance").GetScript ("Complete"), Color.yellow, false);
		sceneManager.CollectAllGold ();
		yield return new WaitForSeconds (2);
		sceneManager.OnFinishBattleScene ();
	}
	
	void CheckCollectNum ()
	{
		if (gatherArea) {
			infoUI.TextInfo = gatherArea.CurrentCollectNum + " / " + gatherArea.TotalNeedCollectNum;
		}
	}
	
	public void CheckCollectModeTrans (Transform trans)
	{
		Camera.mainCamera.GetComponent<BattleSceneNGUI> ().AddInstructor (trans, "bg_Zombie_instructions_targ");
	}
}
