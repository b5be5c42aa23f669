/*
 * Draws an immediate-mode overlay on top of the battle scene: a pause and task panel, a settings
 * panel, a death and resurrection panel, an in-battle item shop, and a two-stage end-of-level
 * balance screen. ShowPanel or OnNofityBalance enable the component and set currentPanel, and
 * OnGUI then sends every GUI event to the matching Draw method. Closing paths set enabled to
 * false, which runs OnDisable and its close notification. On the balance screen, coroutines step
 * shared position fields (awardCountingItemY, taskCountingItemY, starRect, finishMarkRect) that
 * the draw methods read on each pass, and playAwardItemUIAnim keeps the buttons disabled until the
 * animations end. Task rows pair playertaskData[i] with missionData[i] by index.
 */
using System.Collections;
using System.Collections.Generic;
using VelteLix;
using UnityEngine;
using System;

/// <summary>
/// The first instance to wake registers itself in GameData.overlayPanelGUI, and later instances
/// leave that reference pointing at the first. While the component is enabled, OnGUI runs and the
/// overlay covers the screen.
/// </summary>
public class OverlayPanelGUI : MonoBehaviour
{
    //技能、道具信息
    #region skill and item data
    /// <summary>
    /// 技能、道具管理类
    /// </summary>
    private PlayerController _characterController;
    /// <summary>
    /// Must be assigned before the death panel or the shop is used, because both call GetComponent
    /// on it without a null check.
    /// </summary>
    public PlayerController characterController
    {
        get { return _characterController; }
        set { _characterController = value; }
    }
    public SpecialSkillGUI characterSkillGUI;
    #endregion
    //游戏
    #region game data
    //场景管理类
    private BattleSceneManager sceneManager;
    //玩家属性
    private GlobalPlayerInfo playerInfo;

    //场景管理类属性
    private BattleSceneManager SceneManager
    {
        get
        {
            // UnityEngine.Object's bool conversion is also false for a destroyed object, so a
            // destroyed manager gets looked up again by name instead of being reused.
            if (!sceneManager)
            {
                // Looked up once by GameObject name and cached. If no object with that name
                // exists, Find returns null and the GetComponent call throws.
                sceneManager = GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>();
            }
            return sceneManager;
        }
    }
    #endregion

    //UI
    #region ui data
    public GUISkin panelSkin;
    /// <summary>
    /// Shown as the best-score row on the endless-mode balance screen. Other code sets it through
    /// HighestScore.
    /// </summary>
    private string _highestScore;
    private bool _isRecord;
    public Texture2D settingPanelBg;
    public HorizontalSlider musicSlider;
    public HorizontalSlider soundSlider;
    private GUIStyle settingStyle;

    private GUIStyle taskBtnStyle;
    //显示道具
    [HideInInspector]
    public HorizontalTouchSlidePanel shopShowCase;
    public Texture2D texShopBg;
    public Texture2D texShopItemBg;
    public Texture2D texShopNextBtn;

    [HideInInspector]
    public GUIStyle labItemNumStyle;
    [HideInInspector]
    public GUIStyle buyItemBtnStyle;
    [HideInInspector]
    public GUIStyle equipItemBtnStyle;
    [HideInInspector]
    public GUIStyle unequipItemBtnStyle;

    [HideInInspector]
    public TextScript uiText;
    public Texture texTaskPanelBg;
    public Texture texTaskTitleBg;
    public Texture texTaskInfoBg;
    public Texture texTaskItemBg;
    private GUIStyle waveStyle;
    private string passCondition;
    private string todayTask;
    //今日任务Data

    public MapTaskData maptaskData;
    //每日任务数据
    public List<TaskData> playertaskData;

    public List<MissionData> missionData;

    public Texture texDiamond;

    public GUISkin mainMenuSkin;
    private GUIStyle textStyle;

    private GUIStyle giveupStyle;

    private GUIStyle againStyle;

    //死亡或失败后选择
    private TextScript deathScripts;
    #endregion

    //背景为止
    #region texture
    public Texture texBalanceBg;
    public Texture2D texAwardCountingBg;
    public Texture2D texTaskCountingBg;
    public Texture2D texStarCountingBg;
    public Texture2D texTimeIcon;
    public Texture2D texRecordIcon;
    public Texture2D texKillIcon;
    public Texture2D texHurtIcon;
    public Texture2D texAwardExpIcon;
    public Texture2D texAwardGoldIcon;
    public Texture2D texAwardDiamondIcon;
    public Texture2D texPointIcon;
    public Texture2D texBestPointIcon;
    public Texture2D texTaskIcon;
    public Texture2D texSinaShareIcon;
    public Texture2D texTencentShareIcon;
    public Texture2D texFinishedMark;
    public Texture texStar1;
    public Texture texStar2;
    public Texture texStar3;
    public Texture texGold;
    public Texture texExp;
    public Texture duigouBg;
    #endregion

    #region texture map
    /// <summary>
    /// Lazy cache of task icons keyed by image id, filled by GetTaskIcon. Ids whose texture fails
    /// to load are not stored, so every request for them calls Resources.Load again.
    /// </summary>
    private Dictionary<int, Texture> taskIconMap = new Dictionary<int, Texture>();
    #endregion

    /// <summary>
    /// Vertical spacing between pause-panel task rows, in the layout units CsGUI.CRect takes. Row
    /// i's background sits at 275 + i * 90, so row 2 is at y 455.
    /// </summary>
    private int taskInterval = 90;

    #region balance panel ui data
    /// <summary>
    /// Play time in seconds from OnNofityBalance. It drives the cost-time row and, on common maps,
    /// the green or red comparison with mapData.MaxTime.
    /// </summary>
    private int finishTime;
    private int finishDisplayTime;
    private int displayStar;
    private int monsterKills;
    private MapData mapData;
    private bool sharing;
    private bool playAwardItemUIAnim;
    private bool showAwardCountPanel;
    private bool showTaskCountPanel;
    private bool endMission;

    private Rect starRect;
    /// <summary>
    /// Readonly area that holds the five award rows. Each row's BeginArea rect is relative to its
    /// top-left corner.
    /// </summary>
    private readonly Rect allAwardCountingArea = CsGUI.CRect(173, 170, 408, 425.0f, UIRelative.AllRelative);

    /// <summary>
    /// Current y offsets of the five award rows. Awake sets each to -104, one row height above the
    /// area, and SingeAwardItemSlideIn moves row i down to 5 + 83 * i, so index 0 ends at the top
    /// and index 4 at y 337.
    /// </summary>
    private float[] awardCountingItemY;
    /// <summary>
    /// Three y offsets for the task rows on the second balance stage. Each starts at -140 and
    /// slides to 140 * index.
    /// </summary>
    private float[] taskCountingItemY;
    /// <summary>
    /// One finished-stamp rect per task, sized to playertaskData in Awake. Entries stay as zero
    /// rects, drawing nothing visible, until SingleFinishMarkSmash writes them.
    /// </summary>
    private Rect[] finishMarkRect;
    #endregion
    //当前面板
    public PanelType currentPanel;
    public PanelType CurrentPanel
    {
        get
        {
            return currentPanel;
        }
        set
        {
            // Only assignments made through this property are logged. ShowPanel writes the field
            // directly and is not logged.
            currentPanel = value;
            Debug.Log("currentPanel:" + currentPanel);
        }
    }
    public string HighestScore { get => _highestScore; set => _highestScore = value; }
    public bool IsRecord { get => _isRecord; set => _isRecord = value; }

    /// <summary>
    /// Refuses to reopen the pause panel once the battle is over. Setting enabled is what makes
    /// OnGUI run. For Balance it selects the award stage first, but unlike OnNofityBalance it
    /// starts no slide-in coroutine, so the award rows keep whatever offsets they already have.
    /// </summary>
    public void ShowPanel(PanelType type)
    {
        //如果关卡已经结束就不再弹出游戏内界面
        if (SceneTalkManager.instance.isBattleFinished && type == PanelType.Pause)
        {
            Debug.Log("BattleFinished ShowPanel return");
            return;
        }

        enabled = true;
        currentPanel = type;
        if (type == PanelType.Balance)
        {
            showAwardCountPanel = true;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        // Only the first instance to wake is registered. A later one still initializes itself but
        // is not reachable through GameData.
        if (GameData.overlayPanelGUI == null)
        {
            GameData.overlayPanelGUI = this;
        }
        // Styles are copied from the skins so that the font and padding changes below, and later
        // changes to textStyle, do not alter the shared skin styles.
        waveStyle = new GUIStyle(panelSkin.GetStyle("labZombieWave"));
        settingStyle = new GUIStyle(panelSkin.GetStyle("labSettingItem"));

        textStyle = new GUIStyle(panelSkin.GetStyle("label"));

        taskBtnStyle = new GUIStyle(mainMenuSkin.GetStyle("btnSelectGame"));

        buyItemBtnStyle = new GUIStyle(panelSkin.GetStyle("btnBuyItem"));
        equipItemBtnStyle = new GUIStyle(panelSkin.GetStyle("btnEquipItem"));
        unequipItemBtnStyle = new GUIStyle(panelSkin.GetStyle("btnUnequip"));

        // Font sizes are scaled by CsGUI.YRate and truncated to int. For example, size 40 at a
        // rate of 1.5 becomes 60, and size 25 at a rate of 0.75 becomes 18.
        waveStyle.fontSize = (int)(waveStyle.fontSize * CsGUI.YRate);
        settingStyle.fontSize = (int)(settingStyle.fontSize * CsGUI.YRate);

        // Padding goes through CsGUI.CY instead of a multiplication by YRate. Both scalings are
        // used side by side in this method.
        taskBtnStyle.padding.top = (int)CsGUI.CY(taskBtnStyle.padding.top);
        taskBtnStyle.fontSize = (int)(taskBtnStyle.fontSize * CsGUI.YRate);

        buyItemBtnStyle.fontSize = (int)(buyItemBtnStyle.fontSize * CsGUI.YRate);
        equipItemBtnStyle.fontSize = (int)(equipItemBtnStyle.fontSize * CsGUI.YRate);
        unequipItemBtnStyle.fontSize = (int)(unequipItemBtnStyle.fontSize * CsGUI.YRate);

        // Built from scratch with a fixed, unscaled size of 30. It is public so that the showcase
        // views, which receive this component as commonData, can reach it along with the button
        // styles.
        labItemNumStyle = new GUIStyle();
        labItemNumStyle.font = panelSkin.font;
        labItemNumStyle.alignment = TextAnchor.UpperLeft;
        labItemNumStyle.fontSize = 30;
        labItemNumStyle.fontStyle = FontStyle.Bold;
        labItemNumStyle.normal.textColor = Color.white;

        // The text tables are fetched by scene key. The Task table's pass-condition and today-task
        // strings are read once here and cached for the pause panel.
        uiText = StaticGameScripts.GetSceneScript("BattleScene"); ;

        TextScript ts = StaticGameScripts.GetSceneScript("Task");
        passCondition = ts.GetScript("PassCondition");
        todayTask = ts.GetScript("TodayTask");
        deathScripts = StaticGameScripts.GetSceneScript("Balance");

        giveupStyle = new GUIStyle(mainMenuSkin.GetStyle("btnBuyItemOrange"));
        againStyle = new GUIStyle(mainMenuSkin.GetStyle("btnBuyItemBlue"));
        giveupStyle.fontSize = (int)CsGUI.CY(giveupStyle.fontSize);
        giveupStyle.padding.top = (int)CsGUI.CY(giveupStyle.padding.top);
        againStyle.fontSize = (int)CsGUI.CY(againStyle.fontSize);
        againStyle.padding.top = (int)CsGUI.CY(againStyle.padding.top);
        againStyle.alignment = TextAnchor.MiddleCenter;
        giveupStyle.alignment = TextAnchor.MiddleCenter;

        // playerInfo is filled only when a GlobalData object exists, and the next statement
        // dereferences it.
        if (GameObject.Find("GlobalData"))
        {
            playerInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
        }

        // Task data is fetched only for map ids below 10000. For other maps the three task lists
        // keep whatever values they already hold, and the code below still reads
        // playertaskData.Count.
        if (playerInfo.currentMapID < 10000) //小于10000时出战斗界面才会显示任务面板
        {
            TaskModule.Instance.GetDataByScene(playerInfo.currentMapID, out maptaskData, out playertaskData, out missionData);
        }
        //初始化展览道具数组
        List<ITouchSlidePanelView> showCaseViewList = new List<ITouchSlidePanelView>();
        // One showcase view is built per entry in StaticGameData.ItemList. Each view gets a
        // back-reference to this component and loads its texture before it is added to the slide
        // panel.
        var itemData = StaticGameData.ItemList;
        foreach (var item in itemData)
        {
            var view = new BattleShopShowcaseView(item);
            view.commonData = this;
            view.LoadTexture();
            showCaseViewList.Add(view);
        }

        //初始化道具展览列表
        shopShowCase = new HorizontalTouchSlidePanel(CsGUI.CRect(60, 400, 900, 240), showCaseViewList, 10.0f, 400.0f);

        playerInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();

        // Start the award rows one row height (104) above their area so that they slide in from
        // the top.
        awardCountingItemY = new float[5];
        for (int i = 0; i < 5; i++)
        {
            awardCountingItemY[i] = -104;
        }
        // Sized from the task list fetched above, so this line has to come after the TaskModule
        // call.
        finishMarkRect = new Rect[playertaskData.Count];

        taskCountingItemY = new float[3];
        for (int i = 0; i < 3; i++)
        {
            taskCountingItemY[i] = -140;
        }
    }

    private void OnDisable()
    {
        // Runs whenever the component is disabled, including every panel-closing path that sets
        // enabled to false. SendMessage reaches components on the same GameObject, and
        // DontRequireReceiver keeps it from logging when none handles the message.
        SendMessage("OnOverlayPanelGUIClose", SendMessageOptions.DontRequireReceiver);
    }

    private void OnGUI()
    {
        GUI.skin = panelSkin;
        // A lower depth places this GUI in front of OnGUI output from scripts with a higher depth.
        // The full-screen mask label drawn next shows behind the panel.
        GUI.depth = -5;
        //半透明的mask，防止点击屏幕其他区域
        GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, "btnMask");
        // Values not listed here fall to the default case, which draws only the mask and the
        // focus-clearing button, so input stays blocked.
        switch (currentPanel)
        {
            case PanelType.Balance:
                DrawBalancePanel();
                break;
            case PanelType.Dead:
                DrawDeathPanel();
                break;
            case PanelType.Pause:
                DrawTaskPanel();
                break;
            case PanelType.Setting:
                DrawSettingPanel();
                break;
            case PanelType.Shop:
                DrawShopGUI();
                break;
            default:
                break;
        }

        //一个放在最上层的透明按钮，用于点击取消按钮焦点
        GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty, "Label");
    }

    #region task panel

    //绘制任务面板
    void DrawTaskPanel()
    {
        // Every rect here is in CsGUI reference units, which CRect converts to screen pixels.
        GUI.DrawTexture(CsGUI.CRect(340, 24, 370, 80), texTaskTitleBg);
        GUI.DrawTexture(CsGUI.CRect(76, 58, 903, 682), texTaskPanelBg);

        GUI.DrawTexture(CsGUI.CRect(300, 100, 450, 70), texTaskInfoBg);

        // textStyle is one shared instance that every draw method mutates. Each block therefore
        // sets size, alignment and colour before drawing, and anything it leaves unset carries
        // over from the block drawn before it.
        textStyle.fontSize = (int)CsGUI.CY(45.0f);
        textStyle.fontStyle = FontStyle.Bold;

        textStyle.alignment = TextAnchor.MiddleCenter;
        textStyle.normal.textColor = Color.yellow;
        GUI.Label(CsGUI.CRect(370, 31, 307, 60), passCondition, textStyle);

        textStyle.fontSize = (int)CsGUI.CY(25.0f);
        textStyle.alignment = TextAnchor.UpperLeft;
        textStyle.normal.textColor = new Color(104.0f / 255.0f, 223.0f / 255.0f, 1, 1);
        GUI.Label(CsGUI.CRect(335, 112, 500, 50), maptaskData.MissionDescribe, textStyle);

        // The today-task header and rows appear only when the map has daily tasks. The map's
        // mission description above is always drawn.
        if (playertaskData.Count != 0)
        {
            textStyle.fontSize = (int)CsGUI.CY(35.0f);
            textStyle.alignment = TextAnchor.MiddleCenter;
            textStyle.normal.textColor = new Color(104.0f / 255.0f, 223.0f / 255.0f, 1, 1);
            GUI.Label(CsGUI.CRect(380, 205, 307, 60), todayTask, textStyle);

            textStyle.fontSize = (int)CsGUI.CY(25.0f);
            textStyle.alignment = TextAnchor.MiddleLeft;
            textStyle.normal.textColor = Color.white;

            // missionData is indexed with the same i as playertaskData, so it must have at least
            // as many entries.
            for (int i = 0; i < playertaskData.Count; i++)
            {
                //背景框
                GUI.DrawTexture(CsGUI.CRect(153, 275 + i * taskInterval, 748, 93), texTaskItemBg);
                //完成条件Icon
                GUI.DrawTexture(CsGUI.CRect(163, 280 + i * taskInterval, 82, 84), GetTaskIcon(missionData[i].Image));

                //完成条件
                GUI.Label(CsGUI.CRect(267, 288 + i * taskInterval, 284, 64), missionData[i].Des, textStyle);

                //已完成，显示已完成标识；未完成，显示任务完成度
                if (playertaskData[i].State == TaskState.Finished)
                {
                    // A finished task shows the finished-stamp style in place of its progress
                    // text.
                    GUI.Label(CsGUI.CRect(612, 269 + i * taskInterval, 168, 89), string.Empty, mainMenuSkin.GetStyle("labTaskFinished"));
                }
                else
                {
                    textStyle.alignment = TextAnchor.MiddleCenter;
                    // Progress reads as current argument over target. For example, Arg 3 with
                    // ObjValue2 10 shows "3/10".
                    string progress = playertaskData[i].Arg + "/" + missionData[i].ObjValue2;
                    GUI.Label(CsGUI.CRect(634, 295 + i * taskInterval, 131, 51), progress, textStyle);
                }

                //金币加成
                GUI.Label(CsGUI.CRect(769, 290 + i * taskInterval, 60, 65), string.Empty, mainMenuSkin.GetStyle("labGoldIcon"));
                // Restores left alignment after the centred progress text, which also puts the
                // next row's description back to left alignment.
                textStyle.alignment = TextAnchor.MiddleLeft;
                GUI.Label(CsGUI.CRect(830, 290 + i * taskInterval, 136, 54), missionData[i].GainGold + string.Empty, textStyle);
            }
        }

        if (GUI.Button(CsGUI.CRect(215, 620, 200, 86), StaticGameScripts.GetSceneScript("Task").GetScript("Exit"), taskBtnStyle))
        {
            // Time.timeScale is reset to 1 before leaving, in both branches.
            Time.timeScale = 1;
            // Single missions leave the battle right away and load the level-select scene. Other
            // modes end the endless challenge and switch this component to the balance award stage
            // without starting the slide-in coroutine.
            if (playerInfo.currentGameMode == GameMode.SingleMission)
            {
                SceneManager.OnExitBattleScene(false);
                SceneTools.LoadLevel("SelectLevel");
            }
            else
            {
                SceneManager.OnEndEndlessChallenge();
                showAwardCountPanel = true;

                CurrentPanel = PanelType.Balance;
            }
        }

        // Toggles PlayerStoreData's AutoFire flag on each click. The check mark below is drawn
        // from the stored value, so it reflects the change on the next pass.
        if (GUI.Button(CsGUI.CRect(470, 635, 45, 45), string.Empty, mainMenuSkin.GetStyle("btnOptions")))
        {
            if (PlayerStoreData.Instance.AutoFire)
            {
                PlayerStoreData.Instance.AutoFire = false;
            }
            else
            {
                PlayerStoreData.Instance.AutoFire = true;
            }
        }
        if (PlayerStoreData.Instance.AutoFire)
        {
            GUI.DrawTexture(CsGUI.CRect(470, 625, 58, 64), duigouBg);
        }
        textStyle.normal.textColor = new Color(104.0f / 255.0f, 223.0f / 255.0f, 1, 1);
        textStyle.fontSize = (int)CsGUI.CY(35.0f);
        // The label text is hard-coded here rather than read from a text table.
        GUI.Label(CsGUI.CRect(525, 615, 500, 80), "自动瞄准", textStyle);
        if (GUI.Button(CsGUI.CRect(680, 620, 200, 86), StaticGameScripts.GetSceneScript("Task").GetScript("Continue"), taskBtnStyle))
        {
            // Disabling the component closes the overlay and runs OnDisable before the game is
            // unpaused.
            enabled = false;
            SceneManager.PauseGame(false, 0f);
        }

        // This is a second full-screen focus button. OnGUI draws another one after this method
        // returns.
        GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty, "Label");
    }
    /// <summary>
    /// Returns the cached texture for an image id, loading "Texture/Task/bg_mission_" + id from
    /// Resources on first use (id 3 loads Texture/Task/bg_mission_3). Returns null when nothing
    /// loads, and that failure is not cached.
    /// </summary>
    public Texture GetTaskIcon(int id)
    {
        if (!taskIconMap.ContainsKey(id))
        {
            Texture icon = Resources.Load("Texture/Task/bg_mission_" + id) as Texture;
            if (icon != null)
            {
                taskIconMap.Add(id, icon);
            }
            else
            {
                return null;
            }
        }
        return taskIconMap[id];
    }
    #endregion
    /// <summary>
    /// 绘制设置界面
    /// </summary>
    void DrawSettingPanel()
    {
        //ui绘制
        //半透明设置背景
        GUI.DrawTexture(CsGUI.CRect(263, 130.0f, 495, 394), settingPanelBg);
        //左下锁定位组
        GUILayout.BeginArea(CsGUI.CRect(263, 130, 495, 394));

        //标题
        GUI.contentColor = new Color(105 / 255.0f, 200 / 255.0f, 255 / 255.0f, 1);
        // Inside the GUILayout area these GUI rects are relative to the area's corner at (263,
        // 130), not to the screen.
        GUI.Label(CsGUI.CRect(152, 80, 190, 60), StaticGameScripts.GetSceneScript("Setting").GetScript("Setting"), waveStyle);

        //标签
        GUI.Label(CsGUI.CRect(115, 160, 120, 60), StaticGameScripts.GetSceneScript("Setting").GetScript("Music"), settingStyle);
        // GUI.contentColor is global, so the colour switch applies to the sound label, and it is
        // reset to white afterwards so the sliders and later GUIs are not tinted.
        GUI.contentColor = new Color(80 / 255.0f, 1, 103 / 255.0f, 1);
        GUI.Label(CsGUI.CRect(115, 215, 120, 60), StaticGameScripts.GetSceneScript("Setting").GetScript("Sound"), settingStyle);
        GUI.contentColor = Color.white;
        //slider
        playerInfo.MusicVol = musicSlider.Draw(
            CsGUI.CRect(215, 180, 181, 13), 0f, 1f, playerInfo.MusicVol, new Vector2(CsGUI.CX(37), CsGUI.CX(37)));
        // Each slider returns its value clamped to 0–1, and the result is written straight back to
        // playerInfo on every GUI pass. Knob height also uses CX(37), so the knob is square in
        // screen pixels.
        playerInfo.SoundVol = soundSlider.Draw(
                CsGUI.CRect(215, 240, 181, 13), 0f, 1f, playerInfo.SoundVol, new Vector2(CsGUI.CX(37), CsGUI.CX(37)));

        GUILayout.EndArea();
        //继续游戏按钮
        if (GUI.Button(CsGUI.CRect(450, 510, 131, 140), string.Empty, "btnContinue"))
        {
            // Same close-and-unpause path as the task panel's Continue button.
            enabled = false;
            SceneManager.PauseGame(false, 0f);
        }
    }

    //绘制死亡界面
    void DrawDeathPanel()
    {
        // Font sizes here are multiplied by YRate directly instead of going through CY.
        textStyle.fontSize = (int)(50.0f * CsGUI.YRate);
        textStyle.alignment = TextAnchor.MiddleCenter;
        textStyle.normal.textColor = Color.red;
        GUI.Label(CsGUI.CRect(392, 419, 300, 90), deathScripts.GetScript("Text1"), textStyle);

        textStyle.fontSize = (int)(40.0f * CsGUI.YRate);
        textStyle.normal.textColor = Color.green;
        GUI.Label(CsGUI.CRect(240, 480, 535, 60), deathScripts.GetScript("Text2"), textStyle);

        //绘制钻石图
        GUI.DrawTexture(CsGUI.CRect(608, 550, 60, 60), texDiamond);
        textStyle.fontSize = (int)(45.0f * CsGUI.YRate);
        textStyle.normal.textColor = Color.white;

        // Fetched on every GUI pass from characterController, so the controller must be set
        // whenever the death panel is shown.
        PlayerBattleStatistics playerStat = characterController.GetComponent<PlayerBattleStatistics>();

        // The displayed price is PlayerBattleStatistics.ResurrectionDiamond.
        GUI.Label(CsGUI.CRect(630, 555, 120, 55), "X" + playerStat.ResurrectionDiamond, textStyle);
        //显示消耗钻石，重生按钮
        if (GUI.Button(CsGUI.CRect(608, 612, 120, 70), deathScripts.GetScript("Again"), giveupStyle))
        {
            Debug.Log("开始复活");
            //若消耗的钻石大于用户当前的数量了，那么查看联网api支付是否完成
            if (playerStat.ResurrectionDiamond > PlayerStoreData.Instance.Diamond)
            {
                //若没有完成跳转到支付界面
                GuideManager.Instance.OnResurrection();
                // When the displayed cost exceeds the diamond balance, nothing is deducted. The
                // guide is notified, and a message is sent to components on this GameObject
                // without requiring a receiver.
                SendMessage("OnToZhiFuSDK", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                // Deducts the larger of CsConst.BASE_RESURRECTION_COST and the displayed cost,
                // then resurrects.
                PlayerStoreData.Instance.Diamond -= Mathf.Max(CsConst.BASE_RESURRECTION_COST, playerStat.ResurrectionDiamond);
                bornAgainHandle();
            }
            // Player data is saved after either branch, even when nothing changed.
            PlayerStoreData.Instance.SaveData();
        }

        if (GUI.Button(CsGUI.CRect(300, 612, 120, 70), deathScripts.GetScript("Giveup"), againStyle))
        {
            // The recommended-gun popup flag is raised only when the player neither owns nor has
            // equipped the recommended gun.
            if (PlayerStoreData.Instance.GetGun(GameData.tuijianGunId) == null && PlayerStoreData.Instance.SelectedChar.outfit.currentGunID != GameData.tuijianGunId)
            {
                //弹出推荐枪支的对话框
                GameData.recommendGunPop = true;
            }
            enabled = false;
            GetComponent<BattleGUIEventHandler>().OnGiveupAfterDeath();
        }

        //一个放在最下层的透明按钮，用于点击取消按钮焦点
        GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty, "Label");
    }
    /// <summary>
    /// Closes the overlay, then lets the event handler perform the manual resurrection. Afterwards
    /// it calls OnTryResurrection on every non-null dead player whose isMain flag is set; other
    /// entries, and a null or empty list, are skipped.
    /// </summary>
    public void bornAgainHandle()
    {
        enabled = false;
        GetComponent<BattleGUIEventHandler>().OnManualResurrectionAfterDeath();
        //空中复活这块功能开启，玩家死亡时，是否有僚机，僚机复活
        List<PlayerController> deathPlayer = CommonFunction.getDeadPlayer();
        if (deathPlayer != null && deathPlayer.Count > 0)
        {
            for (int i = 0; i < deathPlayer.Count; i++)
            {
                PlayerController pc = deathPlayer[i];
                if (pc == null) continue;
                if (!pc.isMain) continue;
                Debug.Log("deathPlayer reBirth : " + pc.name);
                pc.OnTryResurrection();
            }
        }
    }

    #region 关卡结算

    //收到完成了关卡
    public void OnNofityBalance(int playTime, int playTimeRecord, int kills, int starNum, MapData mapdata, bool success = true)
    {
        // Entry point for the end of a level. It enables the overlay, stores the results the award
        // rows display, starts on the award stage, and sets playAwardItemUIAnim so the Continue
        // button stays disabled until AwardItemSlideIn clears it.
        enabled = true;

        // Stored before the coroutine starts, because AwardItemSlideIn reads it to decide whether
        // the star animation runs.
        this.success = success;

        CurrentPanel = PanelType.Balance;
        finishTime = playTime;
        mapData = mapdata;
        monsterKills = kills;
        displayStar = starNum;
        showAwardCountPanel = true;
        sharing = false;
        //点击继续时，不显示分享条功能
        playAwardItemUIAnim = true;
        showTaskCountPanel = false;

        // The coroutine runs on this component, so disabling the component does not stop it but
        // destroying it does.
        StartCoroutine(AwardItemSlideIn());
    }
    /// <summary>
    /// Picks the title text and colour, and whether gold and experience show the map's rewards or
    /// "0". It defaults to true.
    /// </summary>
    private bool success = true;

    /// <summary>
    /// Exactly one stage draws at a time, the award stage first. When both flags are false, only
    /// OnGUI's mask and focus button remain.
    /// </summary>
    void DrawBalancePanel()
    {
        if (showAwardCountPanel)
        {
            DrawAwardCountingPanel();
        }
        else if (showTaskCountPanel)
        {
            DrawTaskCountingPanel();
        }
    }

    /// <summary>
    /// Starts all five row slides in parallel, waits 20 frames, then runs the star animation only
    /// on success, and finally re-enables the buttons. The lowest row travels from -104 to 337,
    /// which takes 18 steps of 25, so the slides finish within the 20-frame wait.
    /// </summary>
    IEnumerator AwardItemSlideIn()
    {
        StartCoroutine(SingeAwardItemSlideIn(0));
        StartCoroutine(SingeAwardItemSlideIn(1));
        StartCoroutine(SingeAwardItemSlideIn(2));
        StartCoroutine(SingeAwardItemSlideIn(3));
        StartCoroutine(SingeAwardItemSlideIn(4));

        int frameCount = 0;
        while (frameCount < 20)
        {
            frameCount++;
            yield return new WaitForEndOfFrame();
        }
        // On failure starRect is never animated and keeps its previous value, zero-sized on first
        // use.
        if (success)
        {
            StartCoroutine(StarSmash());
        }

        playAwardItemUIAnim = false;
    }

    /// <summary>
    /// Moves one award row down 25 units per frame, stops once it reaches or passes 5 + 83 * index,
    /// and snaps it exactly there. For index 0 starting at -104, five steps give 21, the loop
    /// breaks before a fifth yield, and the row is clamped to 5. A row already at its target just
    /// snaps.
    /// </summary>
    IEnumerator SingeAwardItemSlideIn(int index)
    {
        int targetY = 5 + 83 * index;
        while (awardCountingItemY[index] < targetY)
        {
            awardCountingItemY[index] += 25;
            if (awardCountingItemY[index] >= targetY)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        awardCountingItemY[index] = targetY;
    }

    /// <summary>
    /// Shrinks the star rect from the large rect toward the small one over five frames. The
    /// fraction passed to LerpRect steps through 0.2, 0.4, 0.6, 0.8 and 1.0.
    /// </summary>
    IEnumerator StarSmash()
    {
        int frameCounter = 0;
        while (frameCounter < 5)
        {
            frameCounter++;
            starRect = CsGUI.LerpRect(CsGUI.CRect(530, 150, 358, 378), CsGUI.CRect(630, 250, 158, 178), frameCounter * 0.2f);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Stamps finished tasks one after another, about 30 frames apart. The wait runs until
    /// frameCount reaches 30 * (stamps so far + 1). When the finished task is the last index, the
    /// loop breaks without waiting.
    /// </summary>
    IEnumerator FinishMarkSmash()
    {
        int frameCount = 0;
        int smashCount = 0;
        for (int i = 0; i < playertaskData.Count; i++)
        {
            if (playertaskData[i].State == TaskState.Finished)
            {
                StartCoroutine(SingleFinishMarkSmash(i));
                // Example: with tasks 0 and 2 finished out of three, task 0 stamps at once, frames
                // count to 30, task 1 is skipped, and task 2 stamps and ends the loop. If only
                // task 0 of three is finished, the 30-frame wait still runs before the loop ends.
                if ((i + 1) == playertaskData.Count)
                {

                    break;
                }
                while (frameCount < (smashCount + 1) * 30)
                {
                    frameCount++;
                    yield return new WaitForEndOfFrame();
                }
                smashCount++;
            }
        }

        // Re-enables the task stage's OK button once the stamps have been started.
        playAwardItemUIAnim = false;
    }

    IEnumerator SingleFinishMarkSmash(int index)
    {
        int frameCount = 0;
        while (frameCount < 5)
        {
            frameCount++;
            // Same five-step pattern as StarSmash, shrinking the stamp from a large rect above the
            // row to its resting rect (210, 10, 211, 111) inside the row.
            finishMarkRect[index] = CsGUI.LerpRect(CsGUI.CRect(110, -90, 411, 311), CsGUI.CRect(210, 10, 211, 111), frameCount * 0.2f);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Starts every task-row slide at once, waits five frames per task (15 frames for three tasks),
    /// then starts the finished-stamp sequence.
    /// </summary>
    IEnumerator TaskItemSlideIn()
    {
        int frameCount = 0;
        for (int i = 0; i < playertaskData.Count; i++)
        {
            StartCoroutine(SingleTaskItemSlideIn(i));
        }
        while (frameCount < 5 * playertaskData.Count)
        {
            frameCount++;
            yield return new WaitForEndOfFrame();
        }
        StartCoroutine(FinishMarkSmash());
    }

    IEnumerator SingleTaskItemSlideIn(int index)
    {
        // Row i comes to rest at 140 * i. Row 1 starting at -140 needs 12 steps of 25 to reach
        // 160, which is then clamped to 140.
        int targetY = 140 * index;
        while (taskCountingItemY[index] < targetY)
        {
            taskCountingItemY[index] += 25;
            if (taskCountingItemY[index] >= targetY)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        taskCountingItemY[index] = targetY;
    }

    /// <summary>
    /// Draws the first balance stage: title, five sliding reward rows chosen by game mode and map
    /// type, the star rating, and a Continue button that leads either to the task stage or straight
    /// out of the battle.
    /// </summary>
    void DrawAwardCountingPanel()
    {
        //ui绘制
        //背景
        GUI.DrawTexture(CsGUI.CRect(137, 10, 741, 704), texBalanceBg);

        //标题
        textStyle.fontSize = (int)CsGUI.CY(40);
        textStyle.fontStyle = FontStyle.Bold;
        // The title colour follows success: green for complete, red for failed.
        textStyle.normal.textColor = success ? Color.green : Color.red;
        textStyle.alignment = TextAnchor.MiddleCenter;
        GUI.Label(CsGUI.CRect(410, 30, 195, 60), success ? deathScripts.GetScript("Complete") : deathScripts.GetScript("Failed"), textStyle);

        //Print balance items
        textStyle.fontSize = (int)CsGUI.CY(30);
        textStyle.fontStyle = FontStyle.Bold;
        textStyle.normal.textColor = Color.white;
        GUILayout.BeginArea(allAwardCountingArea);
        // Single missions choose a layout by map type, with Survival and Defend using the kill
        // layout. Other modes first upload the score, once per arming of isRequest, and then draw
        // the endless layout.
        if (playerInfo.currentGameMode == GameMode.SingleMission)
        {
            if (SceneManager.mapType == GamePlayMode.Survival || SceneManager.mapType == GamePlayMode.Defend)
            {
                DrawKillAwardPanel();
            }
            else
            {
                DrawCommonAwardPanel();
            }
        }
        else
        {
            DrawEndlessAward();
            DrawEndlessAwardPanel();
        }
        GUILayout.EndArea();

        //显示星星
        GUI.DrawTexture(CsGUI.CRect(590, 185, 239, 402), texStarCountingBg);
        // Only star counts 1 to 3 draw a star texture. Any other value leaves just the star
        // background.
        if (displayStar == 1)
        {
            GUI.DrawTexture(starRect, texStar1);
        }
        if (displayStar == 2)
        {
            GUI.DrawTexture(starRect, texStar2);
        }
        if (displayStar == 3)
        {
            GUI.DrawTexture(starRect, texStar3);
        }

        //继续按钮
        GUI.enabled = !(sharing || playAwardItemUIAnim);

        // Disabled while sharing or while an animation runs. The label reads OK when there are no
        // daily tasks, because the click then leaves the battle directly.
        if (GUI.Button(CsGUI.CRect(408, 605, 196, 89), playertaskData.Count == 0 ? deathScripts.GetScript("OK") : deathScripts.GetScript("Continue"), taskBtnStyle))
        {
            // The daily endless diamond bonus is granted on click under the same condition that
            // made DrawEndlessAwardPanel show the diamond row.
            if (CommonFunction.CheckFirstTimeToday() && GlobalPlayerInfo.Instance.currentGameMode == GameMode.EndlessChallenge)
            {
                PlayerStoreData.Instance.Diamond += EndlessModeAward.AwardDiamond;
                EndlessModeAward.OnReset();
            }
            // Each Continue click in endless mode increments both challenge counters and saves.
            if (GlobalPlayerInfo.Instance.currentGameMode == GameMode.EndlessChallenge)
            {
                PlayerStoreData.Instance.EndlessTimesToday++;
                PlayerStoreData.Instance.ChallengeEndlessTimes++;
                PlayerStoreData.Instance.SaveData();
            }

            // With no daily tasks the battle is exited at once. Otherwise the task stage starts
            // with its buttons disabled until TaskItemSlideIn and FinishMarkSmash finish.
            if (playertaskData.Count == 0)
            {
                Time.timeScale = 1;
                SceneManager.OnExitBattleScene(success);
            }
            else
            {
                showAwardCountPanel = false;
                showTaskCountPanel = true;
                playAwardItemUIAnim = true;
                StartCoroutine(TaskItemSlideIn());
            }

            // Re-arms the score upload so the next endless balance screen sends its score again.
            this.isRequest = true;
        }
        GUI.enabled = true;
    }
    /// <summary>
    /// OnGUI runs several times per frame, once per GUI event, so this flag keeps DrawEndlessAward
    /// from uploading more than once per arming.
    /// </summary>
    private bool isRequest = true;
    private void DrawEndlessAward()
    {

        // The rank manager gets this component as its view along with the scene score and nickname
        // before the upload call.
        if (isRequest)
        {
            RankListManager.instance.setView(this);
            RankListManager.instance.score = TaskModule.Instance.ScenePoints;
            RankListManager.instance.playerName = PlayerStoreData.Instance.nickName;
            RankListManager.instance.uploadScoreToServer();
            isRequest = false;
        }

    }

    /// <summary>
    /// Endless layout: row 4 shows the diamond bonus when it is the first play today and the mode
    /// is EndlessChallenge, otherwise scene gold; rows 3 to 0 show kills, time, best score and
    /// score. Index 0 slides to the top, so the score is shown first and the reward last. These
    /// rects use UIRelative.AllRelative, unlike the other layouts.
    /// </summary>
    public void DrawEndlessAwardPanel()
    {
        float itemHeight = 104;
        float itemWidth = 416;
        //奖励金币
        GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[4], itemWidth, itemHeight, UIRelative.AllRelative));
        if (CommonFunction.CheckFirstTimeToday() && GlobalPlayerInfo.Instance.currentGameMode == GameMode.EndlessChallenge)
        {
            //绘制钻石
            DrawAwardCountingItem(texAwardDiamondIcon, deathScripts.GetScript("DiamondCollect"), EndlessModeAward.AwardDiamond + string.Empty);
        }
        else
        {
            DrawAwardCountingItem(texAwardGoldIcon, deathScripts.GetScript("GoldCollect"), TaskModule.Instance.SceneGolds + string.Empty);
        }
        GUILayout.EndArea();

        //击杀
        GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[3], itemWidth, itemHeight, UIRelative.AllRelative));
        DrawAwardCountingItem(texKillIcon, deathScripts.GetScript("Kill"), monsterKills + string.Empty);
        GUILayout.EndArea();

        //通关时间
        GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[2], itemWidth, itemHeight, UIRelative.AllRelative));
        DrawAwardCountingItem(texTimeIcon, deathScripts.GetScript("CostTime"), CsUtil.GetStrBySeconds(finishTime));
        GUILayout.EndArea();

        //最好记录
        GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[1], itemWidth, itemHeight, UIRelative.AllRelative));
        DrawAwardCountingItem(texBestPointIcon, deathScripts.GetScript("BestScore"), HighestScore);
        GUILayout.EndArea();

        //本局得分
        GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[0], itemWidth, itemHeight, UIRelative.AllRelative));
        DrawAwardCountingItem(texPointIcon, deathScripts.GetScript("Score"), string.Empty + TaskModule.Instance.ScenePoints);
        GUILayout.EndArea();

    }
    /// <summary>
    /// Common layout. On failure gold and experience read "0". The task row turns green only when
    /// every scene task is finished (2 / 3 is red, 3 / 3 green), and the time row turns green when
    /// finishTime is at most mapData.MaxTime.
    /// </summary>
    private void DrawCommonAwardPanel()
    {
        //奖励金币
        GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[4], 416, 104));
        DrawAwardCountingItem(texAwardGoldIcon, deathScripts.GetScript("GoldBonus"), success ? mapData.GainMoney + string.Empty : "0");
        GUILayout.EndArea();

        //奖励经验
        GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[3], 416, 104));
        DrawAwardCountingItem(texAwardExpIcon, deathScripts.GetScript("ExpBonus"), success ? mapData.GainExp + string.Empty : "0");
        GUILayout.EndArea();

        //击杀
        GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[2], 416, 104));
        DrawAwardCountingItem(texKillIcon, deathScripts.GetScript("Kill"), monsterKills + string.Empty);
        GUILayout.EndArea();

        //完成任务
        GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[1], 416, 104));
        int finishTask = TaskModule.Instance.GetFinishedTaskNum(playerInfo.currentMapID);
        int allTask = TaskModule.Instance.GetSceneTaskNum(playerInfo.currentMapID);
        DrawAwardCountingItem(texTaskIcon, deathScripts.GetScript("TaskGoal"), finishTask + " / " + allTask, (finishTask == allTask));
        GUILayout.EndArea();

        //通关时间
        GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[0], 416, 104));
        DrawAwardCountingItem(texTimeIcon, deathScripts.GetScript("CostTime"), CsUtil.GetStrBySeconds(finishTime), (finishTime <= mapData.MaxTime));
        GUILayout.EndArea();
    }

    /// <summary>
    /// Layout for Survival and Defend maps. Damage uses the "N0" format, so 1234567 becomes
    /// "1,234,567" in a culture that uses commas.
    /// </summary>
    private void DrawKillAwardPanel()
    {
        //奖励金币
        GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[4], 416, 104));
        DrawAwardCountingItem(texAwardGoldIcon, deathScripts.GetScript("GoldBonus"), success ? mapData.GainMoney + string.Empty : "0");
        GUILayout.EndArea();

        //奖励经验
        GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[3], 416, 104));
        DrawAwardCountingItem(texAwardExpIcon, deathScripts.GetScript("ExpBonus"), success ? mapData.GainExp + string.Empty : "0");
        GUILayout.EndArea();

        //造成伤害
        GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[2], 416, 104));
        DrawAwardCountingItem(texHurtIcon, deathScripts.GetScript("Hurt"), TaskModule.Instance.SceneHurtDmg.ToString("N0"));
        GUILayout.EndArea();

        //完成任务
        GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[1], 416, 104));
        int finishTask = TaskModule.Instance.GetFinishedTaskNum(playerInfo.currentMapID);
        int allTask = TaskModule.Instance.GetSceneTaskNum(playerInfo.currentMapID);
        DrawAwardCountingItem(texTaskIcon, deathScripts.GetScript("TaskGoal"), finishTask + " / " + allTask, (finishTask == allTask));
        GUILayout.EndArea();

        //击杀
        GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[0], 416, 104));
        // The kill count turns green when monsterKills is at least mapData.MaxTime.
        DrawAwardCountingItem(texKillIcon, deathScripts.GetScript("Kill"), monsterKills + string.Empty, (monsterKills >= mapData.MaxTime));
        GUILayout.EndArea();
    }

    /// <summary>
    /// Like the kill layout, but the rows show time, damage and kills with no green or red goal
    /// colouring.
    /// </summary>
    private void DrawSurvivalAwardPanel()
    {
        //奖励金币
        GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[4], 416, 104));
        DrawAwardCountingItem(texAwardGoldIcon, deathScripts.GetScript("GoldBonus"), success ? mapData.GainMoney + string.Empty : "0");
        GUILayout.EndArea();

        //奖励经验
        GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[3], 416, 104));
        DrawAwardCountingItem(texAwardExpIcon, deathScripts.GetScript("ExpBonus"), success ? mapData.GainExp + string.Empty : "0");
        GUILayout.EndArea();

        //通关时间
        GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[2], 416, 104));
        DrawAwardCountingItem(texTimeIcon, deathScripts.GetScript("CostTime"), CsUtil.GetStrBySeconds(finishTime));
        GUILayout.EndArea();

        //造成伤害
        GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[1], 416, 104));
        DrawAwardCountingItem(texHurtIcon, deathScripts.GetScript("Hurt"), TaskModule.Instance.SceneHurtDmg.ToString("N0"));
        GUILayout.EndArea();

        //击杀
        GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[0], 416, 104));
        DrawAwardCountingItem(texKillIcon, deathScripts.GetScript("Kill"), monsterKills + string.Empty);
        GUILayout.EndArea();
    }

    /// <summary>
    /// Second balance stage: one sliding row per daily task, then an OK button that exits the
    /// battle.
    /// </summary>
    void DrawTaskCountingPanel()
    {
        //ui绘制
        //背景
        GUI.DrawTexture(CsGUI.CRect(137, 10, 741, 704), texBalanceBg);

        //标题
        textStyle.fontSize = (int)CsGUI.CY(40);
        textStyle.fontStyle = FontStyle.Bold;
        textStyle.normal.textColor = Color.green;
        textStyle.alignment = TextAnchor.MiddleCenter;
        GUI.Label(CsGUI.CRect(410, 30, 195, 60), deathScripts.GetScript("ShowTask"), textStyle);

        //任务完成情况
        GUILayout.BeginArea(CsGUI.CRect(173, 175, 650, 415));
        for (int i = 0; i < playertaskData.Count; i++)
        {
            GUILayout.BeginArea(CsGUI.CRect(0, taskCountingItemY[i], 655, 140));
            DrawTaskCountingItem(missionData[i], playertaskData[i], i);
            GUILayout.EndArea();
        }
        GUILayout.EndArea();

        // endMission is private and only ever set to true, so after one click the OK button stays
        // disabled and the exit call cannot repeat.
        GUI.enabled = !(sharing || playAwardItemUIAnim || endMission);

        if (GUI.Button(CsGUI.CRect(408, 605, 196, 89), deathScripts.GetScript("OK"), taskBtnStyle))
        {
            Time.timeScale = 1;
            endMission = true;
            SceneManager.OnExitBattleScene(success);
        }
        GUI.enabled = true;

    }

    /// <summary>
    /// Draws one award row: background, icon, left-aligned caption and centred value. The value
    /// uses whatever text colour the caller left on textStyle, which is white in the award panels.
    /// </summary>
    void DrawAwardCountingItem(Texture2D icon, string item, string number)
    {
        GUI.DrawTexture(CsGUI.CRect(0, 10, 400, 70), texAwardCountingBg);
        GUI.DrawTexture(CsGUI.CRect(15, 15, 60, 60), icon);

        textStyle.alignment = TextAnchor.MiddleLeft;
        GUI.Label(CsGUI.CRect(120, 20, 150, 50), item, textStyle);

        textStyle.alignment = TextAnchor.MiddleCenter;
        GUI.Label(CsGUI.CRect(260, 25, 120, 50), number, textStyle);
    }

    /// <summary>
    /// Same row, but the value is green when the goal is reached and red otherwise. The colour is
    /// then reset to white so the rows that follow are not tinted.
    /// </summary>
    void DrawAwardCountingItem(Texture2D icon, string item, string number, bool isReachGoal)
    {
        GUI.DrawTexture(CsGUI.CRect(0, 10, 400, 70), texAwardCountingBg);
        GUI.DrawTexture(CsGUI.CRect(15, 15, 60, 60), icon);

        textStyle.alignment = TextAnchor.MiddleLeft;
        GUI.Label(CsGUI.CRect(120, 20, 150, 50), item, textStyle);

        textStyle.alignment = TextAnchor.MiddleCenter;
        textStyle.normal.textColor = isReachGoal ? Color.green : Color.red;
        GUI.Label(CsGUI.CRect(260, 25, 120, 50), number, textStyle);
        textStyle.normal.textColor = Color.white;
    }

    /// <summary>
    /// Draws one task row relative to its sliding area. It sets word wrap on the shared textStyle
    /// and leaves it on for whatever draws with that style next.
    /// </summary>
    void DrawTaskCountingItem(MissionData mission, TaskData task, int index)
    {
        textStyle.fontSize = (int)CsGUI.CY(30);
        textStyle.fontStyle = FontStyle.Bold;
        textStyle.normal.textColor = Color.white;
        GUI.DrawTexture(CsGUI.CRect(0, 0, 650, 150), texTaskCountingBg);
        GUI.DrawTexture(CsGUI.CRect(40, 25, 82, 84), GetTaskIcon(mission.Image));
        textStyle.alignment = TextAnchor.UpperLeft;
        textStyle.wordWrap = true;
        GUI.Label(CsGUI.CRect(150, 17, 270, 90), mission.Des, textStyle);

        GUI.DrawTexture(CsGUI.CRect(445, 40, 60, 65), texAwardGoldIcon);
        textStyle.alignment = TextAnchor.MiddleCenter;
        GUI.Label(CsGUI.CRect(510, 50, 100, 40), string.Empty + mission.GainGold, textStyle);

        textStyle.fontSize = (int)CsGUI.CY(25);
        textStyle.alignment = TextAnchor.UpperCenter;
        textStyle.normal.textColor = Color.green;
        // Progress uses the same "Arg/ObjValue2" format as the pause panel, for example "3/10".
        GUI.Label(CsGUI.CRect(180, 90, 280, 40), task.Arg + "/" + mission.ObjValue2, textStyle);

        if (task.State == TaskState.Finished)
        {
            // RotateAroundPivot changes the global GUI.matrix, so the matrix is saved here and
            // restored after the stamp. Otherwise every later control would be drawn rotated.
            Matrix4x4 backuup = GUI.matrix;
            // Tilts the stamp by -20 degrees around the point (315, 66), scaled to screen units by
            // CX and CY.
            GUIUtility.RotateAroundPivot(-20, new Vector2(CsGUI.CX(315), CsGUI.CY(66)));
            GUI.DrawTexture(finishMarkRect[index], texFinishedMark);
            GUI.matrix = backuup;
        }
    }
    #endregion



    #region Shop

    //绘制商店界面
    void DrawShopGUI()
    {
        //背景图片
        GUI.DrawTexture(CsGUI.CRect(0, 380, 1024, 265), texShopBg);
        // The left button uses a skin style, while the right arrow below is drawn by hand with a
        // transparent button placed over it.
        if (GUI.Button(CsGUI.CRect(0, 445, 73, 103), string.Empty, "btnShopNextPage"))
        {
            shopShowCase.SlidePrevious();
        }
        // A negative width mirrors the texture horizontally. The rect spans x 951 to 1024,
        // matching the transparent button that follows.
        GUI.DrawTexture(CsGUI.CRect(1024, 445, -73, 103), texShopNextBtn);
        if (GUI.Button(CsGUI.CRect(951, 445, 73, 103), string.Empty, "Label"))
        {
            shopShowCase.SlideNext();
        }

        //商品展览面板
        GUILayout.BeginArea(CsGUI.CRect(60, 400, 900, 240));
        // The showcase draws inside an area equal to the rect it was built with in Awake.
        shopShowCase.OnDraw();
        GUILayout.EndArea();

        //这个按钮是为了让点击购物面板时不至于跳到下一个界面
        GUI.Button(CsGUI.CRect(0, 380, 1024, 265), string.Empty, "Label");

        //若点击游戏界面其他区域，则关闭购物面板
        if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty, "Label"))
        {
            // Clicks inside the shop strip are taken by the strip-sized button drawn just before,
            // so only clicks outside the strip close the shop.
            GetComponent<BattleGUIEventHandler>().OnCloseShop();
        }
    }

    //购买道具
    public void BuyItem(ItemData item)
    {
        // Buys one unit of an item. A BuyType of 0 pays in gold and 1 in diamonds, each checked
        // against Price but charged at least 1, so a price of 0 still costs 1. On success the
        // stock is increased and the skill GUI's count refreshed; otherwise a not-enough message
        // is sent for the currency, and any BuyType other than 0 gets the diamond message.
        bool isSucceed = false;
        if (item.BuyType == 0 && PlayerStoreData.Instance.Gold >= item.Price)
        {
            PlayerStoreData.Instance.Gold -= Mathf.Max(1, item.Price);
            isSucceed = true;
        }

        if (item.BuyType == 1 && PlayerStoreData.Instance.Diamond >= item.Price)
        {
            PlayerStoreData.Instance.Diamond -= Mathf.Max(1, item.Price);
            isSucceed = true;
        }

        // isSucceed can only be set in one branch, because BuyType cannot be both 0 and 1.
        if (isSucceed)
        {
            PlayerStoreData.Instance.BuyItem(item.ItemID, 1);
            characterController.GetComponent<SpecialSkillGUI>().ResetItemNum(item.ItemID);
        }
        else
        {
            if (item.BuyType == 0)
            {
                SendMessage("OnNotEnoughGold", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                SendMessage("OnNotEnoughDiamond", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    //装备道具
    public void EquipItem(ItemData item)
    {
        // Chooses the first of the two package slots whose id is below 1000, and falls back to
        // slot 0 when both are 1000 or above. For example, [1002, 5] picks slot 1 and [1002, 1003]
        // picks slot 0.
        int emptyIndex = 0;
        //优先替换大招
        for (; emptyIndex < 2; emptyIndex++)
        {
            if (PlayerStoreData.Instance.itemPackage[emptyIndex] < 1000)
            {
                break;
            }
        }

        if (emptyIndex == 2)
        {
            emptyIndex = 0;
        }

        // The displaced id is read before the overwrite so that its stock entry can be checked
        // afterwards.
        int unEquippingItemID = PlayerStoreData.Instance.itemPackage[emptyIndex];
        //交换准备装备的道具与当前指定栏位的道具
        PlayerStoreData.Instance.itemPackage[emptyIndex] = item.ItemID;
        Debug.Log("EquipItem:RoleName:" + characterController.gameObject.name);
        // The skill GUI is reloaded for the chosen slot so the battle UI matches the new package
        // contents.
        characterController.GetComponent<SpecialSkillGUI>().ReloadItemSkill(emptyIndex, item.ItemID);

        //卸下的道具数量为0时从仓库移除
        CharacterItemData itemData = PlayerStoreData.Instance.GetItem(unEquippingItemID);
        // A displaced item with a stock of zero is dropped from the inventory list. GetItem
        // returning null skips this.
        if (itemData != null && itemData.number == 0)
        {
            PlayerStoreData.Instance.itemsList.Remove(itemData);
        }
    }

    //卸下道具
    public void UnloadItem(ItemData item)
    {
        // Searches both slots for the item's id and returns without changes when it is in neither.
        int unequipIndex = 0;
        //查找对应道具ID的装备位置，卸下指定栏位的道具
        for (; unequipIndex < 2; unequipIndex++)
        {
            if (PlayerStoreData.Instance.itemPackage[unequipIndex] == item.ItemID)
            {
                break;
            }
        }

        if (unequipIndex == 2)
        {
            return;
        }

        Debug.Log("UnloadItem: RoleName:" + characterController.name);
        characterController.GetComponent<SpecialSkillGUI>().UnloadItemSkill(unequipIndex, item.ItemID);
        // Slot value 0 marks the slot as empty, and the skill GUI was unloaded just before so both
        // stay in step.
        PlayerStoreData.Instance.itemPackage[unequipIndex] = 0;

        //卸下的道具数量为0时从仓库移除
        CharacterItemData itemData = PlayerStoreData.Instance.GetItem(item.ItemID);
        // As in EquipItem, an unequipped item with no remaining stock is removed from the
        // inventory list.
        if (itemData != null && itemData.number == 0)
        {
            PlayerStoreData.Instance.itemsList.Remove(itemData);
        }
    }

    #endregion
}
