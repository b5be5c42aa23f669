/*
 * Tracks a destroy-the-targets battle. OnEnable puts a destroyed/total counter on the NGUI panel
 * and, one frame later, gives every DestroyTargetObj under DynamicSceneRoot an instructor. Each
 * target reports its destruction through OnTargetDestroyed, which updates the counter and plays
 * the instructors' special effect. It then either shows how many targets remain or, at the total,
 * stops the continuous spawner and runs the win sequence.
 */
using UnityEngine;
using System.Collections;

public class DestroyModeController : MonoBehaviour 
{
	private BattleSceneManager sceneManager;
	public int totalDestroyTargetNum = 1;
	private int destroyedTargetNum = 0;
	
	public GameObject infoUIPrefab;
	private IconSceneInfo infoUI;
	private BattleSceneNGUI battleSceneNGUI;
	
	// Use this for initialization 
	void Start ()
	{
		sceneManager = GetComponent<BattleSceneManager>();
		battleSceneNGUI = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
	}
	
	void OnEnable ()
	{
		// Fetched again here because OnEnable runs before Start on the first enable.
		sceneManager = GetComponent<BattleSceneManager>();
		battleSceneNGUI = Camera.mainCamera.GetComponent<BattleSceneNGUI>();		
		destroyedTargetNum = 0;
		GameObject aobj = NGUITools.AddChild(battleSceneNGUI.mainPanel.gameObject,infoUIPrefab);
		aobj.transform.localPosition = new Vector3(460f,-85f,0f);
		infoUI = aobj.GetComponent<IconSceneInfo>();
		infoUI.Sprite = "bg_mission_32";
		infoUI.TextInfo = destroyedTargetNum + " / " + totalDestroyTargetNum;
		
		StartCoroutine(InitTargetInstructors());
	}
	
	// Waits one frame so the targets' Start has run before their instructors are set up.
	private IEnumerator InitTargetInstructors()
	{
		yield return null;
		GameObject sceneRoot = FindTag.instance.find("DynamicSceneRoot",false);
		DestroyTargetObj[] targetArray = sceneRoot.GetComponentsInChildren<DestroyTargetObj>();
		
		foreach(DestroyTargetObj targetObj in targetArray)
			targetObj.InitInstructor();		
	}
	
	public void OnTargetDestroyed()
	{	
		destroyedTargetNum++;	
		infoUI.TextInfo = destroyedTargetNum + " / " + totalDestroyTargetNum;
		ImmPlaySce();
		// With 3 targets, the third report ends the scene.
		if(destroyedTargetNum == totalDestroyTargetNum)
		{
			sceneManager.continuousSpawner.StopSpawner();
			StartCoroutine(WaitForFinishScene());
		}
		else
		{	
			// The LeftBurrow text receives the remaining count through string.Format; with 3 in
			// total and 1 destroyed, it gets 2.
			Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowMissionInfo(string.Format(StaticGameScripts.GetSceneScript("BattleScene").GetScript("LeftBurrow") ,totalDestroyTargetNum - destroyedTargetNum),3f);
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
		sceneManager.CollectAllGold();
		yield return new WaitForSeconds(2f);
		nguiScript.DisableSceneInfo();
		sceneManager.OnFinishBattleScene();
	}
	
	
	/// <summary>
	/// Plays the special effect on every TimeIntervalForInstructor under the main panel.
	/// </summary>
	void ImmPlaySce()
	{
		TimeIntervalForInstructor[] instructors = battleSceneNGUI.mainPanel.GetComponentsInChildren<TimeIntervalForInstructor>();
		
		foreach (TimeIntervalForInstructor instructor in instructors)
		{
			instructor.PlaySpecial();
		}
	}
}
