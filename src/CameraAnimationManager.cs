/*
 * Plays a per-map intro camera clip at battle start, shows mission text while it runs, and offers
 * a skip button. startPlayAnimation must run first: it reads the map id, picks the language
 * texture, builds the button style and clears _isDone so OnGUI draws. PlayCameraAnimation then
 * starts the clip and the OnPlayDone coroutine. The skip button and OnPlayDone both hide the scene
 * info and send IsShowWarn to the main camera. Whichever runs first sets _isDone, and that flag
 * stops the other from repeating the steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CameraAnimationManager : MonoBehaviour
{
	
	public GUISkin mySkin ;
    public List<AnimationClip> cameraAn;
    private GlobalPlayerInfo globalPlayer;
    private int mapid;
    public float length;
	public string warnWords;
    public GamePlayMode mapType;
	private AnimationClip animationClip;
	/// <summary>
	/// True while no intro is running; OnGUI draws nothing and OnPlayDone returns early while it is
	/// set, so the finishing steps run once per clip.
	/// </summary>
	private bool _isDone = true;
	
    public Texture showbg_Chinese;
		
    public Texture showbg_English;
	
	private bool drawButton = false;
    public float timeInterval;
    public float x,y,z,w;
    private Rect Range;
	public float btnx;
	public float btny;
	
	private Texture showbg;
	
	private GUIStyle skipButtonStyle = null;
	
	public void startPlayAnimation()
	{
		_isDone = false;
		globalPlayer = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
		// PlayCameraAnimation builds the clip name from this id, so it relies on this method
		// having run.
		mapid = globalPlayer.currentMapID;
		warnWords = string.Empty;
		
		if (globalPlayer.Language == ScriptLanguage .Chinese){
			showbg = showbg_Chinese;
		}
		else{
			showbg = showbg_English;
		}
		btnx = 840.0f;
		btny = 625.0f;
		drawButton = false;
		
		timeInterval = 12;
		x = 845;
		y = 645;
		z = showbg.width;
		w = showbg.height;
		
		// The style is built once and reused by later calls; its font size is scaled through
		// CsGUI.CY.
		if (skipButtonStyle == null) {
			skipButtonStyle = new GUIStyle(mySkin.GetStyle("btnOperateItem"));
			skipButtonStyle.fontSize = (int)CsGUI.CY(skipButtonStyle.fontSize);
			skipButtonStyle.padding.top = 0;
			skipButtonStyle.alignment = TextAnchor.MiddleCenter;
		}
	}
	
	void OnGUI ()
	{			
		if (_isDone) return;
		if (drawButton && GUI.Button (CsGUI.CRect(845f, 670f, 120f, 55f, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("CollectWordClick"), skipButtonStyle))
		{
			//skip camera animation
			animation.Stop();
			DestroyButton();
			Camera.mainCamera.GetComponent<GameStartOnLoad>().DisplayShowWarn();
			Camera.mainCamera.SendMessage("IsShowWarn",SendMessageOptions.DontRequireReceiver);
			_isDone = true;
		}
	}
	
	
	
	/// <summary>
	/// Only the listed modes set warnWords; any other mode, Defend included, leaves it as it was,
	/// which is empty after startPlayAnimation.
	/// </summary>
	private void GetIsplayBySceneType(GamePlayMode maptype)
	{
		mapType = maptype;

		switch(maptype)
		{
        case GamePlayMode.DestroyObj:
            warnWords = StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("WarnKillZombie");
            break;
        case GamePlayMode.KillZombie:
            warnWords = StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("KillAllZombie");
            break;
		case GamePlayMode.Escape:
			warnWords = StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("WarnEscape");
			break ;
		case GamePlayMode.Escort:
			warnWords = StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("WarnEscort");
			break;	
		case GamePlayMode.Collect:
			warnWords = StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("ColletWord01");
			break;
		}

	}
	
	public void PlayCameraAnimation(GamePlayMode maptype)
	{
		Debug.Log("PlayCameraAnimation MapType:" + maptype + " MapID:" + mapid);
		GetIsplayBySceneType(maptype);
		// Clips are found by name, e.g. map 12 asks for "Camera Animation12"; with no such clip,
		// or when CommonFunction.IsMapFinished returns true, the intro is skipped and IsShowWarn
		// is sent at once.
		animationClip = animation.GetClip("Camera Animation" + mapid);
		if(animationClip != null && !CommonFunction.IsMapFinished())
		{
			if(warnWords != string.Empty){

				// Collect maps show two timed messages instead; other modes show warnWords for the
				// clip's length, except map 101, which shows nothing here.
				if(maptype == GamePlayMode.Collect){
					ShowFirstWarn();
				}
				else if(mapid != 101)
				{
						Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowMissionInfo(warnWords, animationClip.length);
				}

			}
			if(maptype == GamePlayMode.Defend)
			{
				Camera.mainCamera.GetComponent<DefendMapTypeCheck>().enabled=true;
				DefendTypeShowWordsFirst();
		    }
			animation.Play(animationClip.name);
			CreateButton();
	        StartCoroutine("OnPlayDone");
			Debug.Log("Play start CameraAnimation");
		}
		else//跳过摄像机动画，直接显示任务完成文字
		{
			Camera.mainCamera.SendMessage("IsShowWarn",SendMessageOptions.DontRequireReceiver);
			Debug.Log("CameraAnimation IsShowWarn");
		}
	}
	
	IEnumerator OnPlayDone()
	{
		yield return new WaitForSeconds(animationClip.length);
		// Set by the skip button before the wait ends, so the finishing steps below are not run
		// twice.
		if(_isDone) yield break;
		_isDone = true;
		
		Camera.mainCamera.GetComponent<GameStartOnLoad>().DisplayShowWarn();
		Camera.mainCamera.SendMessage("IsShowWarn",SendMessageOptions.DontRequireReceiver);
		Debug.Log("Player Camera Animation Is Done, ClipLen:" + animationClip.length);
	}

	void CreateButton()
	{
		drawButton = true;
	}
	
	void DestroyButton()
	{
		drawButton = false;
	}

	void ShowFirstWarn () {
		// With timeInterval 12, the first text shows for 11 seconds and the second starts at 12
		// seconds, so they don't overlap.
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowMissionInfo(warnWords, timeInterval - 1);
		Invoke("ShowTowWarn", timeInterval);
	}
	
	void ShowTowWarn()
	{
		string warnWordsTow = StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("ColletWord02");
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowMissionInfo(warnWordsTow, 2);
	}

	void DefendTypeShowWordsFirst()
	{
		string warnWords=StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("defendWord01");
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowMissionInfo(warnWords, 4f);
		// The first text lasts 4 seconds; the second starts 0.7 seconds later and lasts 8.
		Invoke("DefendTypeShowWordsTwo", 4.7f);
	}
	
	void DefendTypeShowWordsTwo()
	{
		string warnWords=StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("defendWord02");
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowMissionInfo(warnWords,8);
	}
}
