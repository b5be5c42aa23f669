/*
 * Runs a timed defence of a turret: surviving until PlayedTimeInSec reaches defendTime wins, and
 * losing the turret fails. OnEnable highlights ZombieTarget objects and starts collecting gold
 * every 2 seconds. Start builds the IMGUI styles, finds the spawner and the turret, and sets this
 * object as the turret's observer. OnGUI draws the countdown each frame and starts the win
 * sequence once time runs out.
 */
using UnityEngine;
using System.Collections;

public class DefendModeController : MonoBehaviour
{
	
	// initialization
	private BattleSceneManager sceneManager;
	public DamagableObject turret;
	
	// spawn zombie
	private ZombieAttackSpawn spawner;	
	private ZombieSpawnManager spawnManager;

	public int defendTime = 120;
 
	// GUI Style
	public Font font;
	private GUIStyle infoMsgStyle;
	private GUIStyle madInfoStyle;	
	
	// GUI BTN
	private Texture2D texMaskBg;
	private Texture clicktex;

	/// <summary>
	/// sceneManager is fetched in Awake because OnEnable runs before Start and immediately starts
	/// AutoCollectGold, which uses it.
	/// </summary>
	void Awake () 
	{		
		sceneManager = GetComponent<BattleSceneManager>();		
	}

	// Use this for initialization
	void Start () 
	{	
		//init gui btn style
		
		infoMsgStyle = new GUIStyle();
		infoMsgStyle.font = font;
		infoMsgStyle.fontStyle = FontStyle.Bold;
		infoMsgStyle.fontSize = (int)CsGUI.CY(30f);
		infoMsgStyle.alignment = TextAnchor.MiddleCenter;
		infoMsgStyle.normal.textColor = Color.white;
		
		madInfoStyle = new GUIStyle(infoMsgStyle);
		madInfoStyle.normal.textColor = Color.red;
		madInfoStyle.fontSize = (int)CsGUI.CY(50f);

		//init ZombieSpawnManager
		spawnManager = sceneManager.spawnManager;
		spawner = spawnManager.GetComponent<ZombieAttackSpawn>();
		
		// mask bg for final
		texMaskBg = new Texture2D(1,1);		
		texMaskBg.SetPixel(0, 0, new Color(0, 0, 0, 0.3f));
		texMaskBg.Apply();
		
		GameObject turretObj = GameObject.Find("DefendTurret");
		turret = turretObj.GetComponent<DamagableObject>();
		turretObj.GetComponent<DefendTurret>().observer = gameObject;
		clicktex = GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>().clicktextrue;
	}
	
	
	void OnEnable()
	{
		// highlight all targets to attack 
		GameObject[] targets =	FindTag.instance.finds("ZombieTarget",false);
		foreach(GameObject target in targets)
			target.SendMessage("OnInitializeInstructor",SendMessageOptions.DontRequireReceiver);
			
		StartCoroutine(AutoCollectGold());
	}
	
	//GUI
	void OnGUI()
	{
		// Nothing is drawn or checked until Start has found the ZombieAttackSpawn component.
		if(spawner)
		{
			int playTime = sceneManager.PlayedTimeInSec;
			
			if(playTime < defendTime)
			{
				GUI.DrawTexture(CsGUI.CRect(430f, 67f, clicktex.height, clicktex.width, UIRelative.AllRelative),clicktex,ScaleMode.ScaleAndCrop);
				// Shows the remaining time; with defendTime 120 and 45 seconds played, it formats
				// 75 seconds.
				GUI.Label(CsGUI.CRect(455,78,165,30, UIRelative.AllRelative),"   " + CsUtil.GetFullStrBySeconds(defendTime - playTime),infoMsgStyle);
			}			
			else if(spawner.startSpawn)
			{
				spawner.StopSpawner();
				StartCoroutine(WaitForFinishScene());
			}
		}
	}
	
	/// <summary>
	/// Failure path: stops spawning, shows the Failed text for 2 seconds, then reports a failed
	/// scene.
	/// </summary>
	void OnDefendObjectDestroyed()
	{
		StartCoroutine(WaitForExitScene());
	}
	
	IEnumerator WaitForFinishScene()
	{
		sceneManager.GameCompleteDisabledEvent();
		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		yield return new WaitForSeconds(0.1f);
		spawnManager.KillAllZombies();
		yield return new WaitForSeconds(sceneManager.PlayWinTalk());
		nguiScript.ShowSceneInfo(StaticGameScripts.GetSceneScript("Balance").GetScript("Complete"),Color.yellow,false);
		sceneManager.CollectAllGold();
		yield return new WaitForSeconds(2f);
		nguiScript.DisableSceneInfo();
		sceneManager.OnFinishBattleScene();
	}
	
	//defend object destroyed
	IEnumerator WaitForExitScene()
	{		
		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		
		spawner.StopSpawner();
		nguiScript.ShowSceneInfo(StaticGameScripts.GetSceneScript("Balance").GetScript("Failed"),Color.red,false);
		yield return new WaitForSeconds(2f);
		sceneManager.OnFailedBattleScene();
	}
	
	IEnumerator AutoCollectGold()
	{
		// Collects gold every 2 seconds until this component is disabled.
		while(enabled)
		{
			sceneManager.CollectAllGold();
			yield return new WaitForSeconds(2f);
		}
	}
}
