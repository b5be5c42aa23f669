/*
 * Runs a timed escape. OnGUI draws a countdown from timeInSec and turns it red with a NoTime alert
 * in the last 30 seconds. Reaching the destination wins, and running out of time fails the scene.
 * haveResult lets only the first of these two outcomes run. OnEnable sets up the destination's
 * waypoint instructors.
 */
using UnityEngine;
using System.Collections;

public class EscapeModeController : MonoBehaviour {	
	
	public int timeInSec;
	
	// init
	private BattleSceneManager sceneManager;
	
	public Font font;	
	private GUIStyle infoMsgStyle;
	private bool showEmergency;
	private bool haveResult;
	private Texture clicktex;
	
	// Use this for initialization
	void Start () 
	{
		haveResult = false;
		
		infoMsgStyle = new GUIStyle();
		infoMsgStyle.font = font;
		infoMsgStyle.fontStyle = FontStyle.Bold;
		infoMsgStyle.fontSize = (int)CsGUI.CY(30f);
		infoMsgStyle.alignment = TextAnchor.MiddleCenter;
		infoMsgStyle.normal.textColor = Color.white;
		
		sceneManager = GetComponent<BattleSceneManager>();
		clicktex = GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>().clicktextrue;
	}
	
	void OnEnable()
	{
		GameObject.Find("Destination").GetComponent<DestinationTrigger>().InitInstructor();
	}
	
	void OnGUI()
	{
		int playTime = sceneManager.PlayedTimeInSec;
		
		if(playTime < timeInSec)
		{
			GUI.DrawTexture(CsGUI.CRect(430f, 67f, clicktex.height, clicktex.width, UIRelative.AllRelative),clicktex,ScaleMode.ScaleAndCrop);
			GUI.Label(CsGUI.CRect(455,78,165,30, UIRelative.AllRelative),"   " + CsUtil.GetFullStrBySeconds(timeInSec - playTime),infoMsgStyle);
			
			// Fires once: with timeInSec 180, the alert starts when 150 seconds have been played.
			if(showEmergency == false && timeInSec - playTime <= 30)
			{
				showEmergency = true;
				infoMsgStyle.normal.textColor = Color.red;
				
				StartCoroutine(WaitForEndTimeAlert());
			}			
		}
		else if(sceneManager.continuousSpawner.startSpawn && haveResult == false)
		{
			haveResult = true;
			StartCoroutine(WaitForExitScene());
		}	
	}
	
	//emit by DestinationTrigger
	public void OnReachDestination()
	{
		Debug.Log("OnReachDestination");
		
		if(haveResult == false)
		{		
			haveResult = true;
			sceneManager.continuousSpawner.StopSpawner();
			StartCoroutine(WaitForFinishScene());
		}
	}
	
	IEnumerator WaitForFinishScene()
	{
		sceneManager.GameCompleteDisabledEvent();
		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		yield return new WaitForSeconds(0.1f);
		sceneManager.spawnManager.KillAllZombies();
		yield return new WaitForSeconds(sceneManager.PlayWinTalk());
		nguiScript.ShowSceneInfo(StaticGameScripts.GetSceneScript("Balance").GetScript("Complete"),Color.yellow,false);
		// The 2-second hold is split so that gold is collected while the Complete text is showing.
		yield return new WaitForSeconds(1f);
		sceneManager.CollectAllGold();
		yield return new WaitForSeconds(1f);
		nguiScript.DisableSceneInfo();
		sceneManager.OnFinishBattleScene();
	}
	
	//time is up
	IEnumerator WaitForExitScene()
	{
		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		sceneManager.continuousSpawner.StopSpawner();
		nguiScript.ShowSceneInfo(StaticGameScripts.GetSceneScript("Balance").GetScript("Failed"),Color.red,false);
		yield return new WaitForSeconds(2f);
		sceneManager.OnFailedBattleScene();
	}
	
	/// <summary>
	/// Shows the NoTime text for 2 seconds; the countdown label stays red afterwards.
	/// </summary>
	IEnumerator WaitForEndTimeAlert()
	{
		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		nguiScript.ShowSceneInfo(StaticGameScripts.GetSceneScript("BattleScene").GetScript("NoTime"),Color.red,false);
		yield return new WaitForSeconds(2f);
		nguiScript.DisableSceneInfo();
	}
}
