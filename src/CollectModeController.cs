/*
 * Controls a collect-mode battle. It keeps a delivered/needed counter on screen, refreshed once a
 * second from the registered CollectAreaTrigger, and points the player at the current box when
 * enabled. Once the area reports the last delivery, it stops the continuous spawner and plays the
 * win sequence. Both spawner references are looked up lazily from the ZombieSpawner object on
 * first use.
 */
using UnityEngine;
using System.Collections;

public class CollectModeController : MonoBehaviour {
	public CollectAreaTrigger gatherArea;
	
	// for initialization
	private BattleSceneManager sceneManager;
	private ZombieSpawnManager spawnManager;
	private ZombieContinuousSpawn spawner;
	public ZombieSpawnManager SpawnManager
	{
		get
		{
			if (!spawnManager)
				spawnManager = FindTag.instance.find("ZombieSpawner",false).GetComponent<ZombieSpawnManager>();
			return spawnManager;
		}
	}
	public ZombieContinuousSpawn Spawner
	{
		get
		{
			if (!spawner)
				spawner = FindTag.instance.find("ZombieSpawner",false).GetComponent<ZombieContinuousSpawn>();
			return spawner;
		}
		
	}
	
	// NGUI control
	public GameObject infoUIPrefab;
	private IconSceneInfo infoUI;
	private int collectModeNUM;
	private GameObject pre;
	
	
	// Use this for initialization
	void Start () 
	{
		sceneManager = GetComponent<BattleSceneManager>();	
		
								
	}
	
	/// <summary>
	/// Expects gatherArea to have registered itself and chosen a point already, since this needs
	/// both the spawned box named collectBox and CurrentCollectPoint.
	/// </summary>
	void OnEnable()
	{
		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		GameObject aobj = NGUITools.AddChild(nguiScript.mainPanel.gameObject,infoUIPrefab);
		aobj.transform.localPosition = new Vector3(460f,-85f,0f);
		infoUI = aobj.GetComponent<IconSceneInfo>();
		infoUI.Sprite = "bg_mission_18";
		// Starts immediately and repeats CheckCollectNum every second from then on.
		InvokeRepeating("CheckCollectNum",0f,1f);
		
		
		Transform trans = GameObject.Find("collectBox").transform;
		
		
		CheckCollectModeTrans(trans);
		gatherArea.CurrentCollectPoint.Activate = true;
		
	}
	
	
	public void OnFinishCollection()
	{
		Debug.Log("OnFinishCollection");
		Spawner.StopSpawner();
		StartCoroutine(WaitForFinishScene());
		
	}	
	
	IEnumerator WaitForFinishScene()
	{
		sceneManager.GameCompleteDisabledEvent();
		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		yield return new WaitForSeconds(0.1f);
		SpawnManager.KillAllZombies();
		yield return new WaitForSeconds(sceneManager.PlayWinTalk());
		nguiScript.ShowSceneInfo(StaticGameScripts.GetSceneScript("Balance").GetScript("Complete"),Color.yellow,false);
		sceneManager.CollectAllGold();
		yield return new WaitForSeconds(2f);
		sceneManager.OnFinishBattleScene();		
	}

	void CheckCollectNum()
	{			
		// Shows, for example, 1 / 3 after one of three deliveries; nothing is written while no
		// area is registered.
		if(gatherArea) infoUI.TextInfo = gatherArea.CurrentCollectNum + " / " + gatherArea.TotalNeedCollectNum;
	}
	public void CheckCollectModeTrans(Transform trans)
	{
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().AddInstructor(trans,"bg_Zombie_instructions_targ");
	}
}
