/*
 * Keeps one component on the object named "GlobalData" alive across scene loads; it holds shared
 * state such as scene-to-scene info, the current map and mode, and the pay channel, and passes
 * volume and selected-character values through to PlayerStoreData. Awake sets up the global
 * boards, loads script text for the chosen language, starts the network check and builds the
 * message style that the board drawing callbacks use. After each scene load, CheckUnlockState may
 * unlock one character and show a board. In OnGUI, the Escape key pauses a battle, hands off to a
 * channel SDK or asks to quit.
 */
using UnityEngine;
using System.Collections.Generic;
using VelteLix;

public enum ScriptLanguage{
    None,
    Chinese,
    English
}

/// <summary>
/// Only NbPay, ThreehundredAndSixty and MobileJDPay have their own branches in Awake, OnGUI or
/// OnApplicationPause; every other value takes the default path.
/// </summary>
public enum IAPPlugin
{
    None,
    IAppPay,
    AndriodAppPay,
    NbPay,
    xiaomiPay,
    UnicomPay,
    Unicom3Pay,
    ThreehundredAndSixty,
    JalvoliaPay,
    Jalvolia3Pay,
    MobileMMPay,
    MobileJDPay,
    StoreKit
}

public class GlobalPlayerInfo : MonoBehaviour{

    //Shop Scene: shop to local scene info
    public ShopSceneInfo shopSceneInfo = new ShopSceneInfo();
    //Select Char Scene: select chapter to char scene info
    public SelectCharSceneInfo selectCharSceneInfo = new SelectCharSceneInfo();
    //Select Level Scene: select level info
    public SelectLevelSceneInfo selectSceneInfo = new SelectLevelSceneInfo();
    //Level Scene: level to level info
    [HideInInspector]
    public string nextLevelName;
    [HideInInspector]
    public string lastLevelName;
    //Current map id
    [HideInInspector]
    public int currentMapID;
    //Current game type
    [HideInInspector]
    public GameMode currentGameMode;
    //游戏语言
    private ScriptLanguage language;

    /// <summary>
    /// 渠道中是否移除功勋卡
    /// </summary>
    [HideInInspector]
    public bool RemoveExperienceWeapon = false;

    /// <summary>
    /// Awake and OnApplicationPause read this through Instance, so it must be set on the component
    /// attached to the GlobalData object.
    /// </summary>
    public IAPPlugin payChannel = IAPPlugin.None;   
    public Font font; // 游戏统一字体
    public int playedSceneCountSinceLastAlert = 3;
    public int playedSceneCountSinceLastPromote = 2;
    public int playTimeInSec = 6 * 60;
    /// <summary>
    /// Zero means no character has been unlocked in this session, and OnInfoBoardYes then keeps the
    /// current selection; otherwise it holds the 1-based character ID from UnlockCharacter.
    /// </summary>
    private int unlockCharID = 0;

    public bool lastMissionSuccess = false;

    /// <summary>
    /// Built in Awake; the quit and unlock labels draw with it, so it is null before Awake runs.
    /// </summary>
    private GUIStyle infoMessageStyle;

    /// <summary>
    /// 读取游戏语言
    /// </summary>
    public ScriptLanguage Language {
        get {
            // None marks the language as not yet resolved: the first read maps a Chinese system
            // language to Chinese and any other to English, then caches the result.
            if (language == ScriptLanguage.None) {
                if (Application.systemLanguage == SystemLanguage.Chinese)
                    language = ScriptLanguage.Chinese;
                else
                    language = ScriptLanguage.English;
            }
            return language;
        }
    }

    public float SoundVol {
        get {
            return PlayerStoreData.Instance.settings.sound;
        }

        set {
            PlayerStoreData.Instance.settings.sound = value;
        }
    }

    public float MusicVol {
        get {
            return PlayerStoreData.Instance.settings.music;
        }

        set {
            PlayerStoreData.Instance.settings.music = value;
            // GetComponent here requires a SoundFXController on this object, while the main
            // camera's controller is optional and only updated when present.
            GetComponent<SoundFXController>().Volume = value;
            SoundFXController sound = Camera.mainCamera.GetComponent<SoundFXController>();
            if (sound)
                sound.Volume = value;
        }
    }

    public int UnlockNextMission()
    {
        // The index is the map ID minus scene*100, with an extra 2 subtracted for scene 11; for
        // example, if GetSceneID(305) returns 3, the index is 5, and for 1107 in scene 11 it is 5.
        int scene = MapData.GetSceneID(currentMapID);
        Debug.Log(" currentMapID =" + currentMapID);
        int mapIndex = 0;
        if(scene == 11)
        {
            mapIndex = currentMapID - scene * 100 - 2;
        }else{
            mapIndex = currentMapID - scene * 100;
        }
        Debug.Log("UnlockNextMission  mapIndex=" + mapIndex);
        // SceneDatas is indexed from zero, hence scene - 1; an index equal to the scene's map
        // count means the last map, so -1 is returned, otherwise the result of UnlockMap for the
        // next map ID.
        if( StaticGameData.SceneDatas[scene - 1].maps.Count != mapIndex)
        {       
            return PlayerStoreData.Instance.UnlockMap(currentMapID + 1);
        }
        return -1;
    }

    public int SelectedCharID {
        get {
            return PlayerStoreData.Instance.selectedCharID;
        }

        set {
            PlayerStoreData.Instance.selectedCharID = value;
        }
    }

    #region Select Character
    [System.ObsoleteAttribute("Using LocalStoredData.Instance Instead", false)]
    public CharacterStoreData SelectedCharData {
        get {
            // Character IDs are 1-based here, so an ID of 0 or one above the count would index
            // outside charData.
            return PlayerStoreData.Instance.charData[PlayerStoreData.Instance.selectedCharID - 1];
        }
    }
    #endregion

    #region Select Level

    private Dictionary<int, List<MapStoreData>> MapAccess {
        get {
            if (mapAccess == null) {
                mapAccess = new Dictionary<int, List<MapStoreData>>();
                foreach (MapStoreData mapdata in PlayerStoreData.Instance.mapData) {
                    int scene = MapData.GetSceneID(mapdata.mapID);
                    if (!mapAccess.ContainsKey(scene)) {
                        mapAccess.Add(scene, new List<MapStoreData>());
                    }
                    mapAccess[scene].Add(mapdata);
                }
            }
            return mapAccess;
        }
    }
    private Dictionary<int, List<MapStoreData>> mapAccess = null;
    #endregion
    private static GlobalPlayerInfo playerInfo = null;

    /// <summary>
    /// Looks up GlobalData by name until it is found, then caches the component; it returns null as
    /// long as no such object exists.
    /// </summary>
    public static GlobalPlayerInfo Instance {
        get {
            if (playerInfo == null) {
                GameObject global = GameObject.Find("GlobalData");
                if (global != null) {
                    playerInfo = global.GetComponent<GlobalPlayerInfo>();
                }
            }
            return playerInfo;
        }
    }

    void Awake() {
        Debug.Log("GlobalPlayerInfo Awake");
        CommonFunction.getMobilePhoneType();
        // Screen sleep is re-enabled in OnApplicationQuit and when the app is paused.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;     // 禁止手机待机
        
        GameObject obj = GameObject.Find("GlobalData");
        if (obj != null) {
            // Stored in static GameData fields so other code can reach the boards without
            // searching.
            GameData.commonInfoBroad = obj.GetComponent<CommonInfoBroad>();
            GameData.alertGUIBroad = obj.GetComponent<AlertGUIBroad>();
        } else {
            Debug.Log("no find CommonInfoBroad");
        }
        // The script text must be loaded before any GetSceneScript lookup, such as the quit and
        // unlock messages and the Yes/No labels.
        StaticGameScripts.LoadScriptResource(GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().Language);
        StartCoroutine(CheckNetwork.Instance.Check());
        // Keeps this object, the cached Instance and all fields alive across scene loads.
        DontDestroyOnLoad(gameObject);
        InitModule();
        CommonFunction.InitAchieveInfoItem();

        infoMessageStyle = new GUIStyle();
        infoMessageStyle.font = font;
        infoMessageStyle.fontSize = (int)CsGUI.CY(30);
        infoMessageStyle.normal.textColor = Color.white;
        infoMessageStyle.alignment = TextAnchor.MiddleCenter;
        infoMessageStyle.fontStyle = FontStyle.Bold;
        infoMessageStyle.richText = true;
        infoMessageStyle.wordWrap = true;

        CsConst.RefreshNotificationPush();
       
        // For this channel, a "false" answer from the host activity's getMusicEnabled zeroes the
        // volumes; any other answer replaces settings with a new GameSetting when both music and
        // sound are 0, which undoes an earlier zeroing.
        if(Instance.payChannel == IAPPlugin.MobileJDPay)
        {
            string musicstatus = string.Empty;
            using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                musicstatus = jo.Call<string>("getMusicEnabled");
                Debug.Log("音效开关："+musicstatus);
                if(musicstatus == "false")
                {
                    if(PlayerStoreData.Instance.settings != null)
                    {
                    	PlayerStoreData.Instance.settings.setVoiceZero();
                    }                    
                }
                else
                {
                    if(PlayerStoreData.Instance.settings != null
                        && PlayerStoreData.Instance.settings.music ==0 && PlayerStoreData.Instance.settings.sound == 0)
                    {
                        PlayerStoreData.Instance.settings = new GameSetting();    
                    }
                }
            }
        }
        // Applied after the channel's music switch may have changed the settings.
        GetComponent<SoundFXController>().Volume = MusicVol;
    }

    void OnEnable() {
        Debug.Log("OnEnable :" + gameObject.name);
    }

    void OnDisable() {
        Debug.Log("OnDisable :" + gameObject.name);
    }

    void OnDestroy() {
        Debug.Log("OnDestroy :" + gameObject.name);
    }
    /// <summary>
    /// Time of the last Escape press that was handled; presses less than 1 second later are
    /// ignored.
    /// </summary>
    private float _lastQuitApplicationTime = 0;
    void OnGUI() {
        // OnGUI can run several times in one frame while GetKeyDown stays true for that frame, so
        // the 1-second guard also stops repeated handling of one press.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Escape does nothing while a board is showing, which keeps a second press from
            // opening another dialog over it.
            if (!GetComponent<CommonInfoBroad>().enabled) {
                if ((Time.time - _lastQuitApplicationTime) < 1f) {
                    return;
                }               
                _lastQuitApplicationTime = Time.time;
                Debug.Log("GlobalPlayerInfo quit application");
                // In a battle with BattleSceneNGUI on the main camera, Escape pauses the game and
                // ends here instead of starting an exit.
                GameObject battleSceneManager = GameObject.Find("BattleSceneManager");
                if (battleSceneManager != null) {
                    BattleSceneManager manager = battleSceneManager.GetComponent<BattleSceneManager>();
                    if (manager != null) {
                        Debug.Log("in battle scene");
                        BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
                        if (nguiScript != null) {
                            nguiScript.GetComponent<SingleBattleNGUIEventHandler>().Pause();
                            return;
                        }
                    }
                }
                switch (payChannel) {
                    case IAPPlugin.NbPay:
                        GameObject.Find("I91MobileAgent").GetComponent<NbSdkPayAgent>().ShowExitZHGame();
                        break;
                    case IAPPlugin.ThreehundredAndSixty:
                        GameObject.Find("IThreeSixZeroAgent").GetComponent<ThreeSixZeroAgent>().QuitSdk();
                        break;
                    case IAPPlugin.MobileJDPay:
                        using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
	                    using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
	                    {
	                        jo.Call<string>("exitGame");
	                    }
                        // exitGame is called on every press; the first press sets the flag, and
                        // later presses return early after the call.
                        if(GameData.exitGameFlag == true)
                        {
                            return ;
                        }
                        GameData.exitGameFlag = true;
                        break;    
					
                    default:
                        // Shows the exit confirmation; ShowQuitGameInfo draws its text, and the
                        // Yes/No labels come from the Setting script.
                        GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.EXIT_GAME, ShowQuitGameInfo, StaticGameScripts.GetSceneScript("Setting").GetScript("Yes"), StaticGameScripts.GetSceneScript("Setting").GetScript("No"));
                        break;
                }
            }
        }
    }

    void OnApplicationQuit() {
        NetworkManager.Instance.Close();     // Close network
        Screen.sleepTimeout = SleepTimeout.SystemSetting;          // Reset sleep mode
    }

    void OnLevelWasLoaded() {
        // Portrait rotation is turned off again after every scene load.
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        // Hides any board left open from the previous scene before a new unlock board can be
        // shown.
        GetComponent<CommonInfoBroad>().enabled = false;
        // The unlock check does not run on the SelectCharacter and loadingPage scenes.
        if (Application.loadedLevelName != "SelectCharacter" && Application.loadedLevelName != "loadingPage") {
            CheckUnlockState();
        }
    }

    void OnApplicationPause(bool bPause){
        // Notifications are refreshed both when the app pauses and when it resumes.
        CsConst.RefreshNotificationPush();
        if(!bPause)
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;// 禁止手机待机
            CsConst.AdaptScreenOrientation();
            TaskModule.Instance.Init();
            DailyTaskModule.Instance.DailyTaskInit();
            StartCoroutine(CheckNetwork.Instance.Check());
        }
        else
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            if(Instance.payChannel == IAPPlugin.NbPay)
            {
                GameObject.Find("I91MobileAgent").GetComponent<NbSdkPayAgent>().UIPause91UIPage();
            }
        }
    }

    /// <summary>
    /// 初始化保存的数据状态
    /// </summary>
    private void InitModule(){
        TaskModule.Instance.Init();
        DailyTaskModule.Instance.DailyTaskInit();
    }

    private void OnInfoBoardYes(Board boardID) {
        if (boardID == Board.EXIT_GAME) {
            Application.Quit();
        }
        else if (boardID == Board.UNLOCK_CHARACTER) {
            // For example, after UnlockCharacter(2) has run, unlockCharID is 3, so character 3 is
            // selected before SelectHero loads.
            PlayerStoreData.Instance.selectedCharID = (unlockCharID == 0) ? (PlayerStoreData.Instance.selectedCharID) : (unlockCharID);
            SceneTools.LoadLevel("SelectHero");
        }
    }

    private void OnInfoBoardBack(Board boardID) {
        Debug.Log("返回游戏~");
        // Going back clears the default character ID that was passed to the select-character
        // scene.
        selectCharSceneInfo.defaultCharID = 0;
    }

    private void ShowQuitGameInfo() {
        // The rectangle is given in CsGUI layout units with UIRelative.AllRelative.
        GUI.Label(CsGUI.CRect(245f, 250f, 525f, 175f, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("Setting").GetScript("QuitGame"), infoMessageStyle);
    }

    private void ShowUnlockCharacterInfo() {
        GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("Global").GetScript("UnlockInfo"), infoMessageStyle);
    }
    
    
    private void CheckUnlockState() {
        // The checks run in order of index 1, 2, 3, and else-if stops at the first locked
        // character; if index 1 is locked and map 304 is not accessible, indices 2 and 3 are not
        // checked even when their star counts are met, so each call unlocks at most one character.
        if (PlayerStoreData.Instance.charData[1].isLocked) {
            if (PlayerStoreData.Instance.IsMapAccessable(304)) {
                UnlockCharacter(1);
            }
        }
        else if (PlayerStoreData.Instance.charData[2].isLocked) {
            // Only maps with exactly 3 stars count toward the threshold.
            int starCount = 0;
            foreach (MapStoreData mapdata in PlayerStoreData.Instance.mapData) {
                if (mapdata.star == 3) {
                    starCount++;
                }
            }
            if (starCount >= CsConst.UnLockBernardStars) {
                UnlockCharacter(2);
            }
        }
        else if(PlayerStoreData.Instance.charData[3].isLocked){
            int starCount = 0;
            foreach(MapStoreData mapdata in PlayerStoreData.Instance.mapData){
                if(mapdata.star == 3){
                    starCount ++ ;
                }
            }
            if(starCount >= CsConst.UnLockRubyStars){
                UnlockCharacter(3);
            }
        }
    }

    /// <summary>
    /// id is a zero-based index into charData, while Counter and unlockCharID get the 1-based ID;
    /// for example, UnlockCharacter(3) reports character 4 and also grants gun 51 if the player
    /// does not have it yet.
    /// </summary>
    private void UnlockCharacter(int id) {
        PlayerStoreData.Instance.charData[id].isLocked = false;          // Unlock Character
        Counter.OnUnlockChar(id+1);
        GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.UNLOCK_CHARACTER, ShowUnlockCharacterInfo, StaticGameScripts.GetSceneScript("Global").GetScript("Check"));
        if(id+1== 4 && !PlayerStoreData.Instance.HasGun(51))
        {
               PlayerStoreData.Instance.BuyGun(51);
        }
        unlockCharID = id + 1;
        MobclickAgent.OnUnlockChar(PlayerStoreData.Instance.charData[id].charName, PlayerStoreData.Instance.Level, false);
        // Saves after the unlock flag and any gun purchase, so both persist.
        PlayerStoreData.Instance.SaveData();
    }

    /// <summary>
    /// Static, so the value does not depend on any instance; this class only stores and returns it.
    /// </summary>
    static bool _reBackNeedRestorePanel = false;
    public static bool ReBackNeedRestorePanel {
        get { return _reBackNeedRestorePanel; }
        set { _reBackNeedRestorePanel = value; }
    }

}
