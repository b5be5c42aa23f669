/*
 * Draws one of three modal menu panels each frame from OnGUI: achievements, the daily sign-in
 * reward, or the current map's tasks. ShowPanel stores which panel to draw and enables the
 * component, and for the task panel it also picks a recommended gun. Each close path disables the
 * component and sends OnPanelClose to the other components on this GameObject. Awake builds the
 * styles, item textures and localized strings, and builds the scrolling achievement list once
 * through InitAchieveContents, which picks entries per achievement series. The task panel reads
 * maptaskData, playertaskData and missionData, which must be set before it is drawn.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class MenuLayoutPanel : MonoBehaviour {
    /// <summary>
    /// Awake builds its styles from menuSkin and taskSkin, so both must be assigned before the
    /// component wakes.
    /// </summary>
    public GUISkin menuSkin;
    public GUISkin taskSkin;
    /// <summary>
    /// OnGUI draws the panel this selects. It stays on the achievement panel until ShowPanel
    /// changes it.
    /// </summary>
    private MenuPanelID panelID = MenuPanelID.Achieve;

    public MapTaskData maptaskData;
    public List<TaskData> playertaskData;
    public List<MissionData> missionData;

    public Texture2D goldIcon;
    public Texture2D diamondIcon;
    public Texture2D gradeIcon;

    public Texture texSignBg;
    /// <summary>
    /// Filled in Awake with one texture per sign-in reward item, in the same order as
    /// StaticGameData.SignReward.DailyGain1.ItemList.
    /// </summary>
    Texture[] texItems;
    GUIStyle signStyle;
    GUIStyle signBtnStyle;

    Texture texAchiveBg;
    [HideInInspector]
    public Texture texSingleAchieve;
    [HideInInspector]
    public Texture texSingleAchieveOverlay;
    [HideInInspector]
    public Texture texProcessBar1;
    [HideInInspector]
    public Texture texProcessBar2;
    [HideInInspector]
    public Texture texStar;
    [HideInInspector]
    public Texture texBgX;
    /// <summary>
    /// Holds only textures that loaded. A failed load is not stored.
    /// </summary>
    Dictionary<int, Texture> achieveIconMap = new Dictionary<int, Texture>();
    public GUIStyle achieveStyle;

    /// <summary>
    /// Built once in InitAchieveContents and only drawn afterwards.
    /// </summary>
    VerticalTouchSlidePanel achievePanel;

    public Texture texTaskPanelBg;
    public Texture texTaskItemBg;
    public Texture texBackIcon;
    Texture rcmGunIcon;
    /// <summary>
    /// Set in ShowPanel. The change-gun button passes it to the shop as the item to open on.
    /// </summary>
    int recommendGunID;
    Dictionary<int, Texture> taskIconMap = new Dictionary<int, Texture>();
    /// <summary>
    /// Vertical step between task rows in reference pixels. Row i's background starts at 246 +
    /// 97·i, so the third row (i = 2) starts at 440.
    /// </summary>
    int taskInterval = 97;
    [HideInInspector]
    public GUIStyle shopButtonStyle;
    GUIStyle changeButtonStyle;
    /// <summary>
    /// One style is shared by every task label and the network message. Each draw step restyles it
    /// through AdjustGUIStyle before use, so moving a label before or after a restyle changes how
    /// it looks.
    /// </summary>
    GUIStyle textStyle;
    GUIStyle recommendStyle;

    string todayTask;
    string start;
    string change;
    string recommend;
    string gunPower;

    /// <summary>
    /// OnGUI draws nothing while the component is disabled, so enabling it here is what makes the
    /// chosen panel appear.
    /// </summary>
    public void ShowPanel(MenuPanelID panelID)
    {
        this.panelID = panelID;
        enabled = true;
        if (panelID == MenuPanelID.Task) {
            int[] gunIDs = StaticGameData.GetMapData(GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().currentMapID).Recommend;
            List<WeaponData> weaponData = new List<WeaponData>();
         
            foreach (int gunID in gunIDs) {
                if (PlayerStoreData.Instance.CanUseGun(gunID)) {
                    weaponData.Add(StaticGameData.GetWeaponData(gunID));    
                }
            }
            // Random.Range with ints excludes the upper bound, so any index of weaponData can be
            // picked. If the player can use none of the recommended guns, weapon 72 is recommended,
            // as AllLevelTaskPanelhandler does.
            WeaponData rcmGun = weaponData.Count > 0 ? weaponData[Random.Range(0, weaponData.Count)] : StaticGameData.GetWeaponData(72);
            recommendGunID = rcmGun.id;
            // If the icon is missing, the cast yields null and DrawTaskPanel skips both the icon
            // and the power label.
            rcmGunIcon = Resources.Load("Texture/Shop/bg_" + rcmGun.modelName) as Texture2D;
            gunPower = StaticGameScripts.GetSceneScript("Shop").GetScript("GunPower") + " " + rcmGun.power[0]; 
        }
        // Reaches every component on this GameObject that has OnShowPanel. DontRequireReceiver
        // keeps it silent when none does.
        SendMessage("OnShowPanel", SendMessageOptions.DontRequireReceiver);
    }

    void Awake()
    {
        signStyle = new GUIStyle();
        signStyle.font = menuSkin.font;
        signStyle.fontStyle = FontStyle.Bold;

        signBtnStyle = new GUIStyle(menuSkin.GetStyle("btnGame"));
        signBtnStyle.alignment = TextAnchor.MiddleCenter;
        // Negative top padding moves the sign button's caption upward.
        signBtnStyle.padding.top = (int)CsGUI.CY(-10);
        CsUtil.AdjustGUIStyle(ref signBtnStyle, 40);

        achieveStyle = new GUIStyle();
        achieveStyle.font = menuSkin.font;
        achieveStyle.fontStyle = FontStyle.Bold;
        achieveStyle.wordWrap = true;
        CsUtil.AdjustGUIStyle(ref achieveStyle, 40, Color.green, TextAnchor.MiddleCenter);

        List<DailyGain1.ItemUnit> itemLists = StaticGameData.SignReward.DailyGain1.ItemList;
        int len = itemLists.Count;
        // Sized from the reward list here. DrawSignPanel indexes texItems by that list, so the two
        // must keep the same length.
        texItems = new Texture[len];
        for (int i = 0; i < len; ++i)
            texItems[i] = Resources.Load("Texture/Item/bg_" + itemLists[i].ItemId) as Texture;

        texAchiveBg = Resources.Load("Texture/Achievement/bg.achievebox") as Texture;
        texSingleAchieve = Resources.Load("Texture/Achievement/bg.achievebox2") as Texture;
        texSingleAchieveOverlay = Resources.Load("Texture/Achievement/bg_greenline") as Texture;
        texProcessBar1 = Resources.Load("Texture/Achievement/bg_jindutiao1") as Texture;
        texProcessBar2 = Resources.Load("Texture/Achievement/bg_jindutiao2") as Texture;
        texStar = Resources.Load("Texture/Achievement/bg_star_1") as Texture;
        texBgX = Resources.Load("Texture/Achievement/bg_X") as Texture;
        // The achievement list is built only here, so it reflects progress as of when this
        // component wakes.
        InitAchieveContents();
        
        shopButtonStyle = new GUIStyle(taskSkin.GetStyle("btnSelectGame"));
		shopButtonStyle.fontSize = (int) CsGUI.CY(shopButtonStyle.fontSize);
		shopButtonStyle.padding.top = (int) CsGUI.CY(shopButtonStyle.padding.top);
		
		recommendStyle = new GUIStyle(taskSkin.GetStyle("labRecommend"));
		recommendStyle.fontSize = (int) CsGUI.CY(recommendStyle.fontSize);
		
        changeButtonStyle = new GUIStyle(taskSkin.GetStyle("btnChangeGun"));
        changeButtonStyle.fontSize = (int)CsGUI.CY(changeButtonStyle.fontSize);
     
        textStyle = new GUIStyle(taskSkin.GetStyle("label"));
        TextScript ts = StaticGameScripts.GetSceneScript("Task");
        todayTask = ts.GetScript("TodayTask");
        start = ts.GetScript("Start");
        change = ts.GetScript("ChangeWeapon");
        recommend = ts.GetScript("Recommend");
    }

    /// <summary>
    /// Builds the achievement rows from ids of the form ShowID·10 + level. Suppose the newest
    /// finished achievement of series 3 has level 2. That series then gets a row for 32, its last
    /// finished level, and a row for 33, the next one. A series with nothing finished gets only its
    /// level-1 entry, for example 51 for series 5. Hidden achievements are listed only when the
    /// player has finished them.
    /// </summary>
    void InitAchieveContents()
    {
        List<ITouchSlidePanelView> achieveView = new List<ITouchSlidePanelView>();
        Dictionary<int, int> acquiredVisibleAchieveIndex = new Dictionary<int, int>();
     
        List<AchieveData> finishedList = PlayerStoreData.Instance.achieveData.achieveData;
        // Keeps finished entries only, newest first, so the first entry met for a ShowID is the
        // latest one.
        var finishList = SortByTime(finishedList);
        for (int i = 0; i < finishList.Count; i++) {
            AchieveData achieveData = finishList[i];
            Achievement achieve = StaticGameData.GetAchievement(achieveData.AchieveId);
            // Only the first entry per ShowID is recorded, which is the most recently finished
            // one, and its Level is kept.
            if (achieve != null && !acquiredVisibleAchieveIndex.ContainsKey((int)achieve.ShowID))
                acquiredVisibleAchieveIndex.Add((int)achieve.ShowID, (int)achieve.Level);
        }
        
        List<int> allAchieves = new List<int>();
        List<int> shownMission = new List<int>();
        // Holds every level of every series, sorted by ShowID. shownMission lets only one upcoming
        // entry per series through.
        List<Achievement> visibleAchieve = SortByShowId();
        for (int i = 0; i < visibleAchieve.Count; i++)
        {
            Achievement achieveData = visibleAchieve[i];
            if (acquiredVisibleAchieveIndex.ContainsKey((int)achieveData.ShowID) && !shownMission.Contains((int)achieveData.ShowID))
            {
                // Looks up the level after the finished one. If that id is missing, as after a
                // series' last level, this loop adds nothing for the series.
                Achievement achieve = StaticGameData.GetAchievement(achieveData.ShowID * 10 + acquiredVisibleAchieveIndex[(int)achieveData.ShowID] + 1);

                if (achieve != null)
                {
                    allAchieves.Add((int)achieve.Index);
                    shownMission.Add((int)achieve.ShowID);
                }

            }
            else if (!shownMission.Contains((int)achieveData.ShowID))
            {
                Achievement achieve = StaticGameData.GetAchievement(achieveData.ShowID * 10 + 1);

                if (achieve != null)
                {
                    allAchieves.Add((int)achieve.Index);
                    shownMission.Add((int)achieve.ShowID);
                }
             }

        }

        // Rows for the latest finished level of each series are added before all upcoming-level
        // rows.
        foreach (int showId in acquiredVisibleAchieveIndex.Keys)
        {
            Achievement achieve = StaticGameData.GetAchievement(showId * 10 + acquiredVisibleAchieveIndex[showId]);

            AchieveData achieveData = PlayerStoreData.Instance.achieveData.TryGetAchieveData(showId * 10 + acquiredVisibleAchieveIndex[showId]);
            AchieveView view = new AchieveView(achieve, achieveData, this);
            if (!achieve.HideFlag)
                achieveView.Add(view);
            else if (achieveData != null && achieveData.State == TaskState.Finished)
                achieveView.Add(view);
        }
        // allAchieves holds the Index values collected above, and they are passed straight to the
        // lookups.
        foreach (int showId in allAchieves)
        {
            Achievement achieve = StaticGameData.GetAchievement(showId);

            AchieveData achieveData = PlayerStoreData.Instance.achieveData.TryGetAchieveData(showId);
            AchieveView view = new AchieveView(achieve, achieveData, this);
            if (!achieve.HideFlag)
                achieveView.Add(view);
            else if (achieveData != null && achieveData.State == TaskState.Finished)
                achieveView.Add(view);
        }

        // The list is given its screen rect, a row spacing scaled through CsGUI.CY, and a further
        // value of 200.
        achievePanel = new VerticalTouchSlidePanel(CsGUI.CRect(143, 165, 701, 444), achieveView, CsGUI.CY(10), 200);
    }

    void OnGUI()
    {
        GUI.skin = menuSkin;
        // A lower GUI.depth draws on top of GUI scripts with a higher depth.
        GUI.depth = -5;
        
        // Draws a full-screen label in the btnMask style before the panel, so it sits behind it.
        GUI.Label(new Rect(0f, 0f, Screen.width, Screen.height), string.Empty, "btnMask");
        
        switch (panelID) {
        case MenuPanelID.Achieve:
            DrawAchievePanel();
            break;
            
        case MenuPanelID.Sign:
            DrawSignPanel();
            break;
            
        case MenuPanelID.Task:
            // Switches skin so the task panel's named styles, such as labTaskFinished and
            // labGoldIcon, resolve against taskSkin.
            GUI.skin = taskSkin;
            DrawTaskPanel();
            break;
        }
    }

    void DrawTaskPanel()
    {
        GUI.DrawTexture(CsGUI.CRect(96, 17, 849, 696), texTaskPanelBg);
        GUI.Label(CsGUI.CRect(160f, 558f, 85f, 85f, UIRelative.AllRelative), recommend, recommendStyle);
        CsUtil.AdjustGUIStyle(ref textStyle, 20, Color.white, TextAnchor.UpperLeft);
        if (rcmGunIcon) {
            GUI.DrawTexture(CsGUI.CRect(285f, 550f, 166f, 120f, UIRelative.AllRelative), rcmGunIcon);
            GUI.Label(CsGUI.CRect(380f, 635f, 150f, 35f, UIRelative.AllRelative), gunPower, textStyle);
        }
        
        CsUtil.AdjustGUIStyle(ref textStyle, 35, Color.green, TextAnchor.MiddleCenter, true);
        GUI.Label(CsGUI.CRect(358, 30, 307, 50), maptaskData.MissionTitle, textStyle);
        
        CsUtil.AdjustGUIStyle(ref textStyle, 25, Color.white, TextAnchor.UpperLeft, true);
        GUI.Label(CsGUI.CRect(140, 90, 752, 90), maptaskData.MissionDescribe, textStyle);

        // The rows index missionData with the same i as playertaskData, so missionData needs at
        // least as many entries.
        if (playertaskData.Count != 0) {
            CsUtil.AdjustGUIStyle(ref textStyle, 35, Color.green, TextAnchor.MiddleCenter, true);
            GUI.Label(CsGUI.CRect(359, 170, 307, 50), todayTask, textStyle);
            
            CsUtil.AdjustGUIStyle(ref textStyle, 25, Color.white, TextAnchor.MiddleLeft, true);
            for (int i = 0; i < playertaskData.Count; i++) {
                GUI.DrawTexture(CsGUI.CRect(143, 246 + i * taskInterval, 748, 93), texTaskItemBg);
                GUI.DrawTexture(CsGUI.CRect(153, 251 + i * taskInterval, 82, 84), GetTaskIcon(missionData[i].Image));
                GUI.Label(CsGUI.CRect(257, 259 + i * taskInterval, 284, 64), missionData[i].Des, textStyle);

                if (playertaskData[i].State == TaskState.Finished) {
                    GUI.Label(CsGUI.CRect(602f, 240 + i * taskInterval, 168f, 89f, UIRelative.AllRelative), string.Empty, "labTaskFinished");
                } else {
                    // Centers the progress text. The alignment goes back to MiddleLeft below for
                    // the gold amount and the next row's description.
                    textStyle.alignment = TextAnchor.MiddleCenter;
                    // Progress reads as Arg over ObjValue2, for example "3/10".
                    GUI.Label(CsGUI.CRect(624f, 266 + i * taskInterval, 131f, 51f, UIRelative.AllRelative),
                              playertaskData[i].Arg + "/" + missionData[i].ObjValue2, textStyle);
                }
                
                GUI.Label(CsGUI.CRect(759f, 261 + i * taskInterval, 60f, 65f, UIRelative.AllRelative), string.Empty, "labGoldIcon");
                textStyle.alignment = TextAnchor.MiddleLeft;
                GUI.Label(CsGUI.CRect(820f, 261 + i * taskInterval, 136f, 54f, UIRelative.AllRelative), missionData[i].GainGold + "", textStyle);
            }
        }
        
        GUI.DrawTexture(CsGUI.CRect(875f, 34f, 39f, 38f, UIRelative.AllRelative), texBackIcon);
        // An invisible button laid over the back icon. Closing clears defaultMapID as well.
        if (GUI.Button(CsGUI.CRect(865f, 23f, 60f, 60f, UIRelative.AllRelative), string.Empty, "Label")) {
            enabled = false;
            GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().selectSceneInfo.defaultMapID = 0;
            SendMessage("OnPanelClose", SendMessageOptions.DontRequireReceiver);
        }

        if (GUI.Button(CsGUI.CRect(665, 560, 206, 89), start, shopButtonStyle)) {
            GlobalPlayerInfo globalInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
            globalInfo.selectSceneInfo.defaultMapID = 0; //保证从任务菜单进入游戏后，不会因残留之前选关设置地图信息时留下的影响;
            // When map 204 is open and more than one scene has been played since the last
            // promotion, the pre-battle sale runs instead. In that branch this method loads no
            // scene.
            if (PlayerStoreData.Instance.IsMapAccessable(204) && globalInfo.playedSceneCountSinceLastPromote > 1) {
                GetComponent<SalePromotion>().BeforeBattleSell();
                globalInfo.playedSceneCountSinceLastPromote = 0; //开始游戏时都将重置此局次数
            } else {
                globalInfo.lastLevelName = "BattleScene";
                SceneTools.LoadLevel("loadingPage"); //经加载页面再入关卡 避免资源的意外重复加载
            }
        }

        // Ignoring multi-touch stops a second finger from triggering the shop trip.
        if (GUI.Button(CsGUI.CRect(500, 560 + 10, 130, 80), change, changeButtonStyle)) {
            //检测触屏计数大于1时，不处理用户交易请求
            if (Input.touchCount > 1)
                return;

            GlobalPlayerInfo globalInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
            globalInfo.lastLevelName = "SelectLevel";
            // Opens the shop on the weapon category with the recommended gun, and remembers the
            // current map for returning to level select.
            globalInfo.shopSceneInfo.defaultCategory = ShopCategory.Weapon;
            globalInfo.shopSceneInfo.defaultItemID = recommendGunID;
            globalInfo.selectSceneInfo.defaultMapID = globalInfo.currentMapID;
            // Shows the loading mask before the asynchronous load of the shop scene.
            GetComponent<UISceneLoadingMask>().Show();
            SceneTools.LoadLevelAsync("Shop");
        }
    }

    void DrawSignPanel()
    {
        GUI.DrawTexture(CsGUI.CRect(294, 100, 462, 530), texSignBg);
        
        // The button is drawn before the X texture, so the texture shows on top of the invisible
        // button.
        if (GUI.Button(CsGUI.CRect(668f, 127f, 47f, 47f, UIRelative.AllRelative), string.Empty, "Label")) {
            enabled = false;
            SendMessage("OnPanelClose", SendMessageOptions.DontRequireReceiver);
        }
        GUI.DrawTexture(CsGUI.CRect(668, 127, 47, 47), texBgX);

        CsUtil.AdjustGUIStyle(ref signStyle, 35, Color.green, TextAnchor.MiddleCenter);
        GUI.Label(CsGUI.CRect(374, 130, 280, 42), StaticGameScripts.GetSceneScript("SignPanel").GetScript(0), signStyle);
        GUI.Label(CsGUI.CRect(374, 370, 280, 42), StaticGameScripts.GetSceneScript("SignPanel").GetScript(1), signStyle);
        CsUtil.AdjustGUIStyle(ref signStyle, 40, Color.white, TextAnchor.MiddleLeft);
        List<DailyGain1.ItemUnit> itemLists = StaticGameData.SignReward.DailyGain1.ItemList;
        for (int i = 0; i < itemLists.Count; ++i) {
            // Items are placed 150 pixels apart, so item 1 starts at x 516.
            GUI.DrawTexture(CsGUI.CRect(366 + 150 * i, 184, 90, 90), texItems[i]);
            GUI.Label(CsGUI.CRect(445 + 150 * i, 210, 100, 50), "x" + itemLists[i].ItemNum, signStyle);
        }

        GUI.DrawTexture(CsGUI.CRect(382, 292, 55, 58), goldIcon);
        GUI.Label(CsGUI.CRect(457, 290, 50, 50), "x" + StaticGameData.SignReward.DailyGain1.GainGold, signStyle);

        // The extra diamond reward is indexed by specSignCount and offered only for counts 0 to 6.
        if (PlayerStoreData.Instance.specSignCount < 7) {
            GUI.DrawTexture(CsGUI.CRect(382, 432, 55, 58), diamondIcon);
            GUI.Label(CsGUI.CRect(457, 430, 50, 50), "x" + StaticGameData.GetSignReward(PlayerStoreData.Instance.specSignCount).GainMoney, signStyle);
        }

        if (GUI.Button(CsGUI.CRect(423, 513, 206, 89), StaticGameScripts.GetSceneScript("SignPanel").GetScript(2), signBtnStyle)) {
            // Gold, diamonds and items are granted only when the network is available. Otherwise
            // an info board opens.
            if (CheckNetwork.Instance.Available) {
                CsConst.RefreshNotificationPush();
                PlayerStoreData.Instance.Gold += StaticGameData.SignReward.DailyGain1.GainGold;
                if (PlayerStoreData.Instance.specSignCount < 7) {
                    PlayerStoreData.Instance.Diamond += StaticGameData.GetSignReward(PlayerStoreData.Instance.specSignCount).GainMoney;
                }

                foreach (DailyGain1.ItemUnit unit in itemLists)
                    PlayerStoreData.Instance.BuyItem(unit.ItemId, unit.ItemNum);
               
                Debug.Log("specSignCount2:" + PlayerStoreData.Instance.specSignCount);
                PlayerStoreData.Instance.specSignCount++;
                // Stores the sign time as local time minus three hours, in DateTime's default
                // string format.
                PlayerStoreData.Instance.lastSignTime = System.DateTime.Now.AddHours(-3).ToString();

                enabled = false;
                SendMessage("OnPanelClose", SendMessageOptions.DontRequireReceiver);						
            } else {
                // ShowNetInavailable is passed as the callback that draws the board's message
                // text.
                GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.NET_INAVALIABLE, ShowNetInavailable,
                    StaticGameScripts.GetSceneScript("Setting").GetScript("Yes"), null, 0.1f);
            }
        }
    }

    /// <summary>
    /// Restyles the shared textStyle before drawing, so it never inherits a task-panel setting.
    /// </summary>
    void ShowNetInavailable()
    {
        CsUtil.AdjustGUIStyle(ref textStyle, 35, Color.white, TextAnchor.MiddleCenter, true);
        GUI.Label(CsGUI.CRect(245, 250, 525, 175), StaticGameScripts.GetSceneScript("Global").GetScript("NetInavailable"), textStyle);
    }

    void DrawAchievePanel()
    {
        GUI.DrawTexture(CsGUI.CRect(96, 56, 849, 646), texAchiveBg);
        
        CsUtil.AdjustGUIStyle(ref achieveStyle, 40, Color.green, TextAnchor.MiddleCenter);
        GUI.Label(CsGUI.CRect(357, 79, 305, 47), StaticGameScripts.GetSceneScript("AchievePanel").GetScript(0), achieveStyle);
        
        if (GUI.Button(CsGUI.CRect(845, 77, 77, 77), string.Empty, "Label")) {
            enabled = false;
            Debug.Log(enabled);
            SendMessage("OnPanelClose", SendMessageOptions.DontRequireReceiver);
        }
        
        GUI.DrawTexture(CsGUI.CRect(845, 77, 77, 77), texBgX);
        
        // Places the slide panel inside a GUILayout area, so it draws in that area's coordinates.
        GUILayout.BeginArea(CsGUI.CRect(143, 160, 701, 460));
        achievePanel.OnDraw();
        GUILayout.EndArea();
    }

    /// <summary>
    /// Uses the same texture folder as GetTaskIcon but a separate cache. A missing id returns null
    /// without caching, so it is loaded again on every call.
    /// </summary>
    public Texture GetAchieveIcon(int id)
    {
        if (!achieveIconMap.ContainsKey(id)) {
            Texture tex2d = Resources.Load("Texture/Task/bg_mission_" + id) as Texture;
            if (tex2d!=null) {
                achieveIconMap.Add(id, tex2d);
            } 
            else { //为防死机后期修改id取错后设定
                return null;
            }
        }
        return achieveIconMap[id];
    }

    private List<AchieveData> SortByTime(List<AchieveData> list)
    {
        // DateTime.Parse throws a FormatException if a finished entry's FinishTime cannot be
        // parsed in the current culture.
        var result = from m in list where m.State == TaskState.Finished orderby System.DateTime.Parse(m.FinishTime) descending select m;

        var resultToList = (from c in result select c).ToList<AchieveData>();
        return resultToList;
    }

    private List<Achievement> SortByShowId()
    {
        List<Achievement> achieveList = StaticGameData.AchievementList;
        // OrderBy is stable, so entries with the same ShowID keep their order from
        // AchievementList.
        var result = achieveList.OrderBy(m => m.ShowID);
        return result.ToList<Achievement>();
    }
    
    /// <summary>
    /// Caches each loaded icon by id. A missing texture returns null uncached and is loaded again
    /// on the next call.
    /// </summary>
    public Texture GetTaskIcon(int id)
    {
        if (!taskIconMap.ContainsKey(id)) {
            Texture tex2d = Resources.Load("Texture/Task/bg_mission_" + id) as Texture;
            if (tex2d!=null) {
                taskIconMap.Add(id, tex2d);
            }
            else { //为防死机后期修改id取错后设定
                return null;
            }
        }
        return taskIconMap[id];
    }
}
