/*
 * Runs a timed survival mission drawn with immediate-mode GUI. OnGUI takes played seconds from
 * BattleSceneManager and shows a countdown to timeInSec. At madTimeInSec it makes every zombie mad
 * once and shows a red banner. When time runs out it stops the continuous spawner and plays the
 * win sequence. It also grants an experience weapon once on the designated map and removes
 * WeaponInBox at 100 seconds.
 */
using System.Collections;
using UnityEngine;

public class SurvivalModeController : MonoBehaviour
{
	[HideInInspector]
	public bool AllZombie;
	
	bool destroyBox;
	// Use this for initialization
	void Start ()
	{
		AllZombie = true;
		destroyBox = true;
		
		script = StaticGameScripts.GetSceneScript ("BattleScene");
		
		infoMsgStyle = new GUIStyle ();
		infoMsgStyle.font = font;
		infoMsgStyle.fontStyle = FontStyle.Bold;
		infoMsgStyle.fontSize = (int)CsGUI.CY (30);
		infoMsgStyle.alignment = TextAnchor.MiddleCenter;
		infoMsgStyle.normal.textColor = Color.white;
		
		madInfoStyle = new GUIStyle (infoMsgStyle);
		madInfoStyle.normal.textColor = Color.red;
		madInfoStyle.fontSize = (int)CsGUI.CY (50);
		
		sceneManager = GetComponent<BattleSceneManager> ();
		GameObject spawnerObj = FindTag.instance.find("ZombieSpawner");
		spawner = spawnerObj.GetComponent<ZombieContinuousSpawn> ();
		spawnManager = spawnerObj.GetComponent<ZombieSpawnManager> ();

		// A 1×1 black pixel at 30% alpha, stretched by DrawTexture into the dim band behind the
		// mad banner.
		texMaskBg = new Texture2D(1, 1);
		texMaskBg.SetPixel(0, 0, new Color(0, 0, 0, 0.3f));
		texMaskBg.Apply();

		clicktex = GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>().clicktextrue;
	}
	
	void OnGUI ()
	{
		// OnGUI can run several times per frame, so each one-shot action below is guarded by a
		// flag.
		if (spawner) {
			playSec = sceneManager.PlayedTimeInSec;			

			if (playSec < timeInSec) {
                GUI.DrawTexture(CsGUI.CRect(410 + 20,  67f, clicktex.height, clicktex.width, UIRelative.AllRelative), clicktex, ScaleMode.StretchToFill);
                GUI.Label(CsGUI.CRect(455f + 0,  78f, 165f, 30f, UIRelative.AllRelative),  "   " +
                    CsUtil.GetFullStrBySeconds(timeInSec - playSec), infoMsgStyle);
				// Setting spawnMadZombie makes this run only once, on the first GUI pass at or
				// after madTimeInSec, and only before timeInSec.
				if (!spawnManager.spawnMadZombie && playSec >= madTimeInSec) {
					StartCoroutine (ShowTemporaryMadInfo ());
					spawnManager.MadAllZombies (madExtraSpeedPer);
					spawnManager.spawnMadZombie = true;
					spawnManager.madZombieExtraSpeedPer = madExtraSpeedPer;
				}
			} else if (spawner.startSpawn) {
				spawner.StopSpawner ();
				StartCoroutine (WaitForFinishScene ());
			}
		}
		
		if (showMadInfo) {
			GUI.DrawTexture (CsGUI.CRect (0, 275, 1024, 260, UIRelative.AllRelative), texMaskBg);
			GUI.Label (CsGUI.CRect (0, 330, 1024, 140, UIRelative.AllRelative), script.GetScript ("MadZombie"), madInfoStyle);
		}
		
		
		// Clearing AllZombie afterwards limits the weapon grant to one time per scene, from the
		// tenth played second on.
		if (PlayerStoreData.Instance.CanCreateBoxWeapon && GlobalPlayerInfo.Instance.currentMapID == CsConst.ProperMapId && playSec >= 10 && AllZombie) {
			Debug.Log("create boxweapon");
			CheckBoxWeaponWhetherHas ();
			PlayerStoreData.Instance.CanCreateBoxWeapon = false;
			CreateDropBoxWeapon ();
			AllZombie = false;
		}
		
		// destroyBox limits this lookup and Destroy call to the first pass at or after 100
		// seconds.
		if (playSec >= 100 && destroyBox) {
			Destroy (GameObject.Find ("WeaponInBox"));
			destroyBox = false;
		}
		
		
	}
	
	
	
	public float madExtraSpeedPer = 0.5f;
	
	private TextScript script;
	
	public int timeInSec;
	
	public int madTimeInSec;
	
	ZombieContinuousSpawn spawner;
	ZombieSpawnManager spawnManager;
	BattleSceneManager sceneManager;
	
	public Font font;
	
	GUIStyle infoMsgStyle;
	GUIStyle madInfoStyle;
	
	Texture2D texMaskBg;
	
	bool showMadInfo;
	
	Texture clicktex;
	
	int playSec;
	
	int playSecs;
	
	IEnumerator WaitForFinishScene ()
	{
		sceneManager.GameCompleteDisabledEvent ();
		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI> ();
		// Pauses briefly after disabling events, then kills every remaining zombie before the win
		// talk, whose length sets the next wait.
		yield return new WaitForSeconds (0.1f);
		spawnManager.KillAllZombies ();
		yield return new WaitForSeconds (sceneManager.PlayWinTalk ());
		nguiScript.ShowSceneInfo (StaticGameScripts.GetSceneScript ("Balance").GetScript ("Complete"), Color.yellow, false);
		sceneManager.CollectAllGold ();
		yield return new WaitForSeconds (2);
		nguiScript.DisableSceneInfo ();
		sceneManager.OnFinishBattleScene ();
	}
	
	IEnumerator ShowTemporaryMadInfo ()
	{
		// Shows the banner for 1.5 seconds; OnGUI draws it while the flag is set.
		showMadInfo = true;
		yield return new WaitForSeconds (1.5f);
		showMadInfo = false;
	}
	
	void CreateDropBoxWeapon ()
	{


        PlayerStoreData.Instance.CanCreateBoxWeapon = false;
		
		Debug.Log("创建箱子");
	}
	
	void CheckBoxWeaponWhetherHas ()
	{
		// Buys the experience weapon and sets RemoveExperienceWeapon only when the player lacks
		// it, so an owned copy is left untouched.
		if (!PlayerStoreData.Instance.HasGun(CsConst.ExperienceWeaponId)) { 
			GlobalPlayerInfo.Instance.RemoveExperienceWeapon = true;
			PlayerStoreData.Instance.BuyGun (CsConst.ExperienceWeaponId);   
		}
	}
	
}
