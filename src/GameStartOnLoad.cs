/*
 * Shows the opening text sequence after the intro camera clip. IsShowWarn is sent from
 * CameraAnimationManager; it sets the delay and starts ShowWarnWords. That coroutine shows the
 * head text, then the map tip one delay later, hides both after another delay, and then calls
 * OnCameraAnimationEnd on the BattleSceneManager. On Collect maps it also starts a later
 * found-item message.
 */
using UnityEngine;
using System.Collections;

public class GameStartOnLoad : MonoBehaviour {

    private BattleSceneManager battleScene;
    private GlobalPlayerInfo playerData;
	float delay = 1.0f;

    void Start()
    {
        battleScene = GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>();
		var descript = CommonFunction.getMainPlayer(false);
		if(descript != null) {
			var parameter = descript.GetComponent<CharacterStatus>();
			if(parameter != null){
				parameter.refreshScale();
			}
		}
    }

	//预制体显示任务完成文字
	public void OnShowWarnTex(SceneInfoParams sceneInfo, bool setSize)
	{
		// Only the text and color of sceneInfo are passed on.
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowSceneInfo(sceneInfo.Manager, sceneInfo.Color, setSize);
	}
	
	public void ShowHeadWord()
	{
		string warnWords = string.Empty;
		bool setSize = false;
		// How long the head text stays up, in seconds: 3 for a first endless-challenge run,
		// otherwise 2.
		int timeOut = 0;
		if(CommonFunction.CheckFirstTimeInCareer() 
			&& GlobalPlayerInfo.Instance.currentGameMode == GameMode.EndlessChallenge) {
			setSize = true;
			timeOut = 3;
			warnWords = StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("EndlessTarget");
		}
		else {
			timeOut = 2;
			warnWords = StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("CurrTarget");
		}
		OnShowWarnTex(new SceneInfoParams(warnWords, Color.yellow, timeOut), setSize);

		// This runs apart from ShowWarnWords' own waits. With a delay of 1, that coroutine hides
		// the info at 2 seconds, and this call hides whatever is showing again at 2 or 3 seconds.
		Invoke("DisplayShowWarn", timeOut);
	}
	
    //预制体不显示任务完成文字
    public void DisplayShowWarn()
    {
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().DisableSceneInfo();
    }
	
	public void OnShowWarnTexTwo()
	{
		battleScene = GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>();
		
		int mapId=battleScene.playerData.currentMapID;
		// The tip key follows the map id, e.g. map 7 reads "Tips7".
		string warnWords = StaticGameScripts.GetSceneScript("Task").GetScript("Tips"+mapId);
        Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowSceneInfo(warnWords, Color.yellow, false);
	}
	
	
    
	public IEnumerator ShowWarnWords()
    {
        // Clears a board and its text left from an earlier display before the new text is shown.
        if (GameObject.Find("boardSprite") != null)
        {
            Destroy(GameObject.Find("boardSprite"));

            GameObject obj = GameObject.Find("labSceneInfo");

            if (obj != null)
            {
                obj.GetComponentInChildren<TextMesh>().text = string.Empty;
            }
        }
		
		playerData = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();

			ShowHeadWord();
			yield return new WaitForSeconds(delay);
			OnShowWarnTexTwo();
		yield return new WaitForSeconds(delay);
		DisplayShowWarn();
		// Collect maps get an extra message one delay after the text is hidden.
		if (StaticGameData.GetMapData(playerData.currentMapID).MapType == GamePlayMode.Collect)
		{

			StartCoroutine("isEscortType");
		}

        GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>().OnCameraAnimationEnd();
    }

	public void IsShowWarn()
	{
		Debug.Log ("IsShowWarn");
		// Finished maps use a slightly shorter delay, 0.9 seconds instead of 1.
		if(CommonFunction.IsMapFinished()){
			delay = 0.9f;
		}
		else {
			delay = 1f;
		}
		
		if(battleScene != null) {
			battleScene.refreshCameraRotation();
		}


		StartCoroutine("ShowWarnWords");

	}
	IEnumerator isEscortType()
	{
		yield return new WaitForSeconds(delay);
		string warnEscortStr = StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("CollectWordFound");
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowMissionInfo(warnEscortStr, 2);
	}

}

/// <summary>
/// Carries the text, color and timeout for one scene info display.
/// </summary>
public class SceneInfoParams {
	private string manager;
	private Color color;
	private int timeOut;
	public SceneInfoParams(string manager, Color color, int timeOut) {
		this.manager = manager;
		this.color = color;
		this.timeOut = timeOut;
	}
	public string Manager {
		get { return manager; }
		set { manager = value; }
	}
	public Color Color {
		get { return color; }
		set { color = value; }
	}
	public int TimeOut {
		get { return timeOut; }
		set { timeOut = value; }
	}
}
