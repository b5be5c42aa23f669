/*
 * Drives the hero-selection and menu screens. UI buttons call these handlers, which open NGUI
 * panels from Resources under FunctionPanelParent, switch scenes asynchronously, update the shared
 * PlayerStoreData and report counters through CommonFunction.gamePointHandle. Start registers the
 * instance in GameData.eventHandleFunction, which lets the static login-gift check and the about
 * panel reach it, and it loads the textures and prefabs that later handlers need. Scene changes
 * follow one pattern: keep GlobalData or the selected hero alive with DontDestroyOnLoad, show the
 * loading prefab, record last and next level names in GlobalPlayerInfo, then load asynchronously.
 * Many handlers act only when exactly one touch is down.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using VelteLix;

public class EventHandleFunction : MonoBehaviour {
    /// <summary>
    /// Loading prefab set in Start; InstansLoadingPreFab clones it, so the scene-switch handlers
    /// need Start to have run first.
    /// </summary>
    GameObject load;
    GameObject BuyToken;
    /// <summary>
    /// While true, Update keeps scheduling FlashInterval so the gift button texture alternates. It
    /// is set only in Start from CheckTimeForReward, and nothing here clears it.
    /// </summary>
    bool isFlash;
    /// <summary>
    /// Gift button textures loaded in Start; FlashInterval picks between Normal and press.
    /// </summary>
    Texture Normal;
    Texture press;
    GameObject Giftbtn;
    string CurrName;
    GlobalPlayerInfo globalPlayer;
    /// <summary>
    /// Cached BattleSceneManager, read only through the SceneManager property.
    /// </summary>
    protected BattleSceneManager sceneManager;
    GameObject PlayerNamePanelClone;
    /// <summary>
    /// Call counter for FlashInterval; its parity picks the texture.
    /// </summary>
    int n;
    //获取战场管理器
    protected BattleSceneManager SceneManager {
        // Finds the object on every access and returns null when it is absent, even if a component
        // was cached earlier. Otherwise it fetches the component once and then reuses it.
        get {
            if (GameObject.Find("BattleSceneManager") == null) {
                return null;
            }

            if (!sceneManager) {
                sceneManager = GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>();
            }
            return sceneManager;
        }
    }
    // Use this for initialization
    void Start() {
        // Needs a GlobalData object with GlobalPlayerInfo in the scene. Each start of this screen
        // resets the mode to single mission, and GoEndLess switches it later.
        globalPlayer = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
        globalPlayer.currentGameMode = GameMode.SingleMission;

        // Publishes this instance so ShowLoginGiftMethod and ShowAboutUsPanel can call back into
        // it.
        VelteLix.GameData.eventHandleFunction = this;
        CurrName = string.Empty;
        Giftbtn = GameObject.Find("GiftBack");
        Normal = Resources.Load("Texture/Achievement/bg_sign") as Texture;
        press = Resources.Load("Texture/Achievement/bg_sign_2") as Texture;

        isFlash = false;
        load = Resources.Load("FunctionPanel/Loading") as GameObject;
        BuyToken = Resources.Load("FunctionPanel/BuyTokenItemPanel") as GameObject;
        //每隔一天并且过了3小时的情况下可以获取礼包
        if (CheckTimeForReward()) {
            isFlash = true;
        }
        //每次进入主界面判断今日签到是否获取，若未获取则自行弹出
        BatchManager.instance.addTask(null, ShowLoginGiftMethod, 1,true);
    }

    void Update() {
        // Runs every frame. The IsInvoking check keeps at most one pending call, which gives one
        // texture swap each half second.
        if (isFlash && !IsInvoking("FlashInterval")) {
            // While isFlash stays true this is scheduled again once the previous call has run.
            Invoke("FlashInterval", 0.5f);
        }
    }

    /// <summary>
    /// Static callback queued in Start through BatchManager. It reaches the screen through GameData
    /// and does nothing if no instance is registered. GameData.recvGiftWin is set after the first
    /// pop-up and is not cleared here, so the sign-in panel opens by itself at most once while that
    /// flag stays set.
    /// </summary>
    static void ShowLoginGiftMethod(VelteLix.Events evt) {
        if (PlayerStoreData.Instance.checkGetGift()) {
            //弹出礼包界面
            if (VelteLix.GameData.eventHandleFunction != null) {
                if (!VelteLix.GameData.recvGiftWin) {
                    VelteLix.GameData.eventHandleFunction.GiftBagClick();
                    VelteLix.GameData.recvGiftWin = true;
                }
            }
        }
    }

    IEnumerator FlashInterval() {
        // On the first call n becomes 1, which is odd, so Normal is shown. On the second call n
        // becomes 2 and press is shown.
        n++;
        if (n % 2 == 0) {
            Giftbtn.GetComponentInChildren<UITexture>().mainTexture = press;
        } else {
            Giftbtn.GetComponentInChildren<UITexture>().mainTexture = Normal;
        }
        yield return null;
    }

    // A hero button names its hero.
    void SelectHero(GameObject button) {
        // The button's object name must match a case in SelectHero(string), such as "Roy2".
        SelectHero(button.name);
    }

    /// <summary>
    /// Each case copies that hero's level, experience and innate list into the shared current-hero
    /// fields, so later code that reads Level, Exp or innateList sees the chosen hero. An unknown
    /// name falls to default: the selection stays as it was, but the label, stars and attributes
    /// are still refreshed.
    /// </summary>
    public void SelectHero(string name) {
        EnableSelectHero enableSelectHero = GameObject.Find("InPanel").GetComponent<EnableSelectHero>();
        // Remembered so the selection voice line plays only when the hero actually changes.
        int currentSelectHeroID = PlayerStoreData.Instance.selectedCharID;

        switch (name) {
            case "Coken1":
                PlayerStoreData.Instance.heroNickName = "比尔";
                PlayerStoreData.Instance.selectedCharID = 1;
                enableSelectHero.HeroBtnOnClick(1);
                setLevelAndExp(PlayerStoreData.Instance.CokenLevel, PlayerStoreData.Instance.CokenExp, PlayerStoreData.Instance.cokenInnateList);
                break;
            case "Roy2":
                PlayerStoreData.Instance.heroNickName = "露丝";
                PlayerStoreData.Instance.selectedCharID = 2;
                enableSelectHero.HeroBtnOnClick(2);
                setLevelAndExp(PlayerStoreData.Instance.RoyLevel, PlayerStoreData.Instance.RoyExp, PlayerStoreData.Instance.royInnateList);
                break;
            case "Bernard3":
                PlayerStoreData.Instance.heroNickName = "尼禄";
                PlayerStoreData.Instance.selectedCharID = 3;
                enableSelectHero.HeroBtnOnClick(3);
                setLevelAndExp(PlayerStoreData.Instance.BernardLevel, PlayerStoreData.Instance.BernardExp, PlayerStoreData.Instance.bernardInnateList);
                break;
            case "Ruby4":
                PlayerStoreData.Instance.heroNickName = "温妮";
                PlayerStoreData.Instance.selectedCharID = 4;
                enableSelectHero.HeroBtnOnClick(4);
                setLevelAndExp(PlayerStoreData.Instance.RubyLevel, PlayerStoreData.Instance.RubyExp, PlayerStoreData.Instance.rubyInnateList);
                break;

            default:
                break;
        }

        enableSelectHero.heroName.text = "Lv" + PlayerStoreData.Instance.Level + " " + PlayerStoreData.Instance.heroNickName;
        // The stars show the hero ID. For ID 2, the first loop turns off the stars at indexes 3
        // and 2, and the second loop turns on 0 and 1. For ID 4 the first loop is skipped and all
        // four stars light. StarShowHero must hold at least four entries.
        if (PlayerStoreData.Instance.selectedCharID < 4) {
            for (int j = 4; j > PlayerStoreData.Instance.selectedCharID; j--) {
                enableSelectHero.StarShowHero[j - 1].enabled = false;
            }
        }

        for (int i = 0; i < PlayerStoreData.Instance.selectedCharID; i++) {
            enableSelectHero.StarShowHero[i].enabled = true;
        }

        enableSelectHero.setHeroAttribute();
        if (currentSelectHeroID != PlayerStoreData.Instance.selectedCharID) {
            RoleTalkManager.instance.play(RoleTalkKind.SelectRole);
        }
    }

    /// <summary>
    /// Assigns the list reference itself, so changes made through innateList reach that hero's own
    /// list.
    /// </summary>
    private void setLevelAndExp(int selectLevel, int selectExp, List<CharacterInnateData> selectInnateList) {
        PlayerStoreData.Instance.Level = selectLevel;
        PlayerStoreData.Instance.Exp = selectExp;
        PlayerStoreData.Instance.innateList = selectInnateList;
    }

    void SettingPanelClick() {
        InstantiateFunctionPanel("SettingPanel");
    }
    #region 功能面板初始化

    //礼包按钮
    public void GiftBagClick() {
        // Records the counter before opening the sign-in panel. ShowLoginGiftMethod also calls
        // this, so automatic pop-ups are counted too.
        CommonFunction.gamePointHandle(VelteLix.GamePointState.GIFT_COUNT);
        InstantiateFunctionPanel("MasterSignPanel");
    }

    //成就按钮
    void AchieveClick() {
        CommonFunction.gamePointHandle(VelteLix.GamePointState.ACHIEVEMENT_COUNT);
        // Clears the new-achievement flag and hides its badge once the panel is opened.
        if (PlayerStoreData.Instance.isNewAchieve) {
            PlayerStoreData.Instance.isNewAchieve = false;
            GameData.enableSelectHero.achievePointOutIcon.gameObject.SetActive(false);
        }
        InstantiateFunctionPanel("AchievementPanel");
    }

    //幸运轮盘Click
    void SelectHeroWheelClick() {
        CommonFunction.gamePointHandle(VelteLix.GamePointState.LUCKY_CHEEL_COUNT);
        // The loading overlay goes up before the async load, and GlobalData survives the switch.
        // lastLevelName lets WheelGoBack return to this screen.
        InstansLoadingPreFab();
        GlobalPlayerInfo.Instance.lastLevelName = "SelectHero";
        DontDestroyOnLoad(GameObject.Find("GlobalData"));
        Application.LoadLevelAsync("LuckyWheel");
    }

    //从选关界面进入幸运轮盘
    void SelectLevelWheelClick() {
        // Works like SelectHeroWheelClick, but it frees unused assets first, returns to level
        // selection and records no counter.
        Resources.UnloadUnusedAssets();
        InstansLoadingPreFab();
        GlobalPlayerInfo.Instance.lastLevelName = "SelectLevel";
        DontDestroyOnLoad(GameObject.Find("GlobalData"));
        Application.LoadLevelAsync("LuckyWheel");
    }
    //排行榜
    public void RankingList() {
        // Both online branches open the ranking panel, but the server is queried only when a
        // nickname exists. When offline, the network warning is shown instead.
        if (Application.internetReachability != NetworkReachability.NotReachable) {			
			Debug.Log("联网+玩家昵称：" + PlayerStoreData.Instance.nickName);
            if (PlayerStoreData.Instance.nickName != string.Empty) {
				Debug.Log("开始查询服务器排行榜！！");
                RankListManager.instance.QureyRankToServer();
                ShowRankingList();
            } else {
                ShowRankingList();
            }
        } else {
            Debug.Log("没联网");
            TiShiWarn();
        }
    }

    //日常任务
    void dailyTaskClick() {
        CommonFunction.gamePointHandle(VelteLix.GamePointState.DAILY_TASK_COUNT);
        // Clears the new-task flag and its badge, as AchieveClick does for achievements.
        if (PlayerStoreData.Instance.isNewTask){
            PlayerStoreData.Instance.isNewTask=false;
            GameData.enableSelectHero.pointOutIcon.gameObject.SetActive(false); 
        }          
        InstantiateFunctionPanel("DailyTaskPanel");
    }

    public void ShowPlayerName() {
        // Keeps a single name panel by destroying the previous clone before creating a new one.
        if (PlayerNamePanelClone != null) {
            UnityEngine.Object.Destroy(PlayerNamePanelClone);
        }
        GameObject PlayerNamePanel = Resources.Load("FunctionPanel/PlayerNamePanel") as GameObject;
        PlayerNamePanelClone = Instantiate(PlayerNamePanel) as GameObject;
        PlayerNamePanelClone.transform.parent = GameObject.Find("FunctionPanelParent").transform;
        PlayerNamePanelClone.transform.localPosition = new Vector3(0, 0, -1000);
        PlayerNamePanelClone.transform.localScale = new Vector3(1, 1, 1);
    }
    //没联网提示
    void TiShiWarn() {
        // Each call adds another warning panel; nothing here removes older ones.
        GameObject NetTishiPanel = Resources.Load("FunctionPanel/NetTishiPanel") as GameObject;
        GameObject NetTishiPanelClone = (GameObject)Instantiate(NetTishiPanel);
        NetTishiPanelClone.transform.parent = GameObject.Find("FunctionPanelParent").transform;
        NetTishiPanelClone.transform.localPosition = new Vector3(0, 0, -1000);
        NetTishiPanelClone.transform.localScale = new Vector3(1, 1, 1);
    }
    //无尽挑战
    public void GoEndLess() {
        CommonFunction.gamePointHandle(VelteLix.GamePointState.ENDLESS_MODUL_COUNT);
        // When offline, only the network warning appears and the mode stays single mission.
        if (Application.internetReachability != NetworkReachability.NotReachable) {
            if (PlayerStoreData.Instance.nickName == string.Empty) {
                Debug.Log("昵称为空调用服务器根据设备id查询昵称");
                CommonFunction.getUserNickName();
            }
            //当从服务器获取不到昵称，比如网络故障，会弹出一个输入昵称的框
            if (PlayerStoreData.Instance.nickName != string.Empty)
            {
                // StartClick reads this mode to choose its endless branch.
                globalPlayer.currentGameMode = GameMode.EndlessChallenge;
                DontDestroyOnLoad(GameObject.Find("GlobalData"));
                StartClick();
            } else {
                ShowPlayerName();
            }
        } else {
            TiShiWarn();
        }
    }

    public void ShowLoadingState() {
        // Needs a Loading object that has both UIPanel and LoadingAnimation.
        GameObject loading = GameObject.Find("Loading");
        loading.GetComponent<UIPanel>().enabled = true;
        loading.GetComponent<LoadingAnimation>().enabled = true;
    }

    void selectLevelGoBack() {
        // Saves player data before leaving. Unlike SelectLevelGoBack, it has no touch check.
        PlayerStoreData.Instance.SaveData();
        DontDestroyOnLoad(GameObject.Find("GlobalData"));
        InstansLoadingPreFab();
        Application.LoadLevelAsync("SelectHero");
    }
    #endregion


    #region 实例化预设体Panel
    //实例化FunctionPanel
    void InstantiateFunctionPanel(string panelName) {
        // Loads FunctionPanel/<panelName>, parents it under FunctionPanelParent and places it at z
        // -800; the gift-pack panel is moved to -1000. Other panels in this class use -400, -390,
        // -1000 or -1400. Hero rotation is turned off first and stays off until a handler such as
        // CloseBtnClick or NotEnoughCloseClick turns it back on.
        Debug.Log("panelName :" + panelName);
        SetActiveRotate();
        GameObject panel = Resources.Load("FunctionPanel/" + panelName) as GameObject;
        GameObject panelClone = Instantiate(panel) as GameObject;
        panelClone.transform.parent = GameObject.Find("FunctionPanelParent").transform;
        panelClone.transform.localPosition = new Vector3(0, 0, -800);
        panelClone.transform.localScale = new Vector3(1, 1, 1);

		//如果是礼包页面重置z轴
        if (panelName == "OneJiaoGiftPack") {
            panelClone.transform.localPosition = new Vector3(0, 0, -1000);
        }
    }
    #endregion

    #region 选择角色面板和商城

    void SelectHeroGoBack() {
        DontDestroyOnLoad(GameObject.Find("GlobalData"));
        InstansLoadingPreFab();
        Application.LoadLevelAsync("MainMenu");
    }

    void OnDestroy() {
        Debug.Log("OnDestroy EventHandleFunction:" + gameObject.name);
		//销毁其余角色
        if (gameObject.name.IndexOf("EventHandle") >= 0) {
            destoryOtherHero();
        }
    }

    void ShopNGUIClick() {
        Debug.Log("ShopNGUIClick");
    }

    void ShopClick() {
        // Keeps a category already set by heroGunClick, heroAttributeClick or heroSkillClick. With
        // none chosen, the shop opens on packages.
        if (VelteLix.GameData.categoryGlobal == ShopCategory.Null) {
            VelteLix.GameData.categoryGlobal = ShopCategory.Package;
        }
        CommonFunction.gamePointHandle(VelteLix.GamePointState.ENTER_SHOP_COUNT);
        GlobalPlayerInfo.Instance.lastLevelName = "SelectHero";
        GlobalPlayerInfo.Instance.nextLevelName = Application.loadedLevelName;
        // The selected hero is unparented because Unity's DontDestroyOnLoad applies only to root
        // objects; it is then carried into the shop scene.
        GameObject mainPlayer = findSelectPlayer();
        mainPlayer.transform.parent = null;
        InstansLoadingPreFab();
        DontDestroyOnLoad(mainPlayer);
        // Unused assets are released and a garbage collection is forced before the async shop
        // load.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        mainPlayer = CommonFunction.getMainPlayer(false);
        Application.LoadLevelAsync("Shop");
    }

    /// <summary>
    /// Maps the selected ID to a name fragment, then destroys every Player-tagged object whose name
    /// lacks it, leaving only the chosen hero.
    /// </summary>
    void destoryOtherHero() {
        string currSelectHero = string.Empty;
        switch (PlayerStoreData.Instance.selectedCharID) {
            case 1:
                currSelectHero = "Cohen";
                break;
            case 2:
                currSelectHero = "Roy";
                break;
            case 3:
                currSelectHero = "Bernard";
                break;
            case 4:
                currSelectHero = "Ruby";
                break;
        }

        GameObject[] players = FindTag.instance.finds("Player",true);
        for (int i = 0; i < players.Length; i++) {
            string name = players[i].name;
            if (name.Contains(currSelectHero)) {
                continue;
            }
            Destroy(players[i]);
        }
    }

    /// <summary>
    /// Uses the same ID-to-fragment mapping as destoryOtherHero. It returns the first Player-tagged
    /// object whose name contains the fragment, or null when none matches.
    /// </summary>
    GameObject findSelectPlayer() {
        string currSelectHero = string.Empty;
        switch (PlayerStoreData.Instance.selectedCharID) {
            case 1:
                currSelectHero = "Cohen";
                break;
            case 2:
                currSelectHero = "Roy";
                break;
            case 3:
                currSelectHero = "Bernard";
                break;
            case 4:
                currSelectHero = "Ruby";
                break;
        }

        GameObject[] players = FindTag.instance.finds("Player",true);
        for (int i = 0; i < players.Length; i++) {
            string name = players[i].name;
            if (name.Contains(currSelectHero)) {
                return players[i];
            }
        }
        return null;
    }

    void heroGunClick() {
        Debug.Log("首页武器按钮点击");
        CommonFunction.gamePointHandle(VelteLix.GamePointState.INITIAL_WEAPON_COUNT);
        // The category is set before ShopClick runs, so its Null check keeps it;
        // heroAttributeClick and heroSkillClick do the same.
        VelteLix.GameData.categoryGlobal = ShopCategory.Weapon;
        ShopClick();
    }

    void heroAttributeClick() {
        Debug.Log("首页属性按钮点击");
        CommonFunction.gamePointHandle(VelteLix.GamePointState.INITIAL_PROP_COUNT);
        VelteLix.GameData.categoryGlobal = ShopCategory.Innate;
        ShopClick();
    }

    public void OneJiaoPanelClick() {
        InstantiateFunctionPanel("OneJiaoGiftPack");
    }

    void heroSkillClick() {
        Debug.Log("首页技能按钮点击");
        CommonFunction.gamePointHandle(VelteLix.GamePointState.INITIAL_SKILL_COUNT);
        VelteLix.GameData.categoryGlobal = ShopCategory.Skill;
        ShopClick();
    }

    void RankClick() {
        // Unlike RankingList, this queries the server whether or not a nickname is set.
        if (Application.internetReachability != NetworkReachability.NotReachable) {
            RankListManager.instance.QureyRankToServer();
            ShowRankingList();
        } else {
            TiShiWarn();
        }
    }

    public void ShowRankingList() {
        InstantiateFunctionPanel("RankingListPanel");
    }

    /// <summary>
    /// 从选关界面进入商城
    /// </summary>
    void selectLevelShopClick() {
        GlobalPlayerInfo.Instance.lastLevelName = "SelectLevel";
        GlobalPlayerInfo.Instance.nextLevelName = Application.loadedLevelName;
        // Takes the hero from CommonFunction.getMainPlayer(false) rather than findSelectPlayer,
        // and does not unparent it first.
        GameObject mainPlayer = CommonFunction.getMainPlayer(false);
        InstansLoadingPreFab();
        DontDestroyOnLoad(mainPlayer);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        Application.LoadLevelAsync("Shop");
    }
    #endregion


    #region PaneleShop点击处理数据
    void UnLockClick() {
        // Handlers guarded this way run only with exactly one touch; with no touch, as with a
        // mouse click, they return at once.
        if (Input.touchCount != 1) {
            return;
        }
        SetActiveRotate();

        //获取解锁角色ID
        int currentHeroID = PlayerStoreData.Instance.selectedCharID;
        // UnLockWho takes a zero-based index, so hero ID 1 becomes 0.
        GameObject.Find("WarnPanel").GetComponent<WarnPanleCenter>().UnLockWho(currentHeroID - 1);
    }

    void StartClick() {
        // Also called by GoEndLess. The hero is kept across the load, and the mode picks the next
        // scene. Single mission stores this scene as nextLevelName and goes to level selection.
        // Endless stores the endless level and map, sets the return flag, resets today's endless
        // count on the first play of the day and loads through LoadingPage. LAN and internet games
        // load the lobby through SceneTools.
        GameObject mainPlayer = findSelectPlayer();
        mainPlayer.transform.parent = null;
        InstansLoadingPreFab();
        DontDestroyOnLoad(mainPlayer);
        GlobalPlayerInfo.Instance.lastLevelName = "SelectHero";
        if (GlobalPlayerInfo.Instance.currentGameMode == GameMode.SingleMission) {
            //下一个选关界面加载
            GlobalPlayerInfo.Instance.nextLevelName = Application.loadedLevelName;
            Application.LoadLevelAsync("SelectLevel");
        } else if (GlobalPlayerInfo.Instance.currentGameMode == GameMode.EndlessChallenge) {
            //下一个无尽挑战界面加载
            GlobalPlayerInfo.Instance.nextLevelName = CsConst.EndlessModeLevel;
            GlobalPlayerInfo.Instance.currentMapID = CsConst.EndlessModeMapiD;
            VelteLix.GameData.isEndLessBack = true;
            if (CommonFunction.CheckFirstTimeToday()) {
                PlayerStoreData.Instance.EndlessTimesToday = 0;
            }
            Application.LoadLevelAsync("LoadingPage");
        }
        else if (GlobalPlayerInfo.Instance.currentGameMode == GameMode.LANGame || GlobalPlayerInfo.Instance.currentGameMode == GameMode.InterGame) {
            SceneTools.LoadLevel("Lobby");
        }
    }

    /// <summary>
    /// Hides the warn panel and hero rotation before opening the conversion panel. BuyMoneyClick
    /// differs only in its counter and in the flag it passes.
    /// </summary>
    public void BuyDFIClick() {
        if (Input.touchCount != 1) {
            return;
        }
        CommonFunction.gamePointHandle(VelteLix.GamePointState.CLICK_DIAMOND_COUNT);
        HideFirstWindow();
        SetActiveRotate();
        ResourcesTokenPreFab(false);

    }
    void BuyLevelExpClick() {
        if (Input.touchCount != 1) {
            return;
        }
    }
    /// <summary>
    /// 购买金币按钮
    /// </summary>
    public void BuyMoneyClick() {
        if (Input.touchCount != 1) {
            return;
        }
        CommonFunction.gamePointHandle(VelteLix.GamePointState.CLICK_GOLD_COUNT);
        HideFirstWindow();
        SetActiveRotate();
        ResourcesTokenPreFab(true);

    }

    /// <summary>
    /// 过早购买钻石或金币,isGold是否为金币
    /// </summary>
    /// <param name="isGold"></param>
    void ResourcesTokenPreFab(bool isGold) {
        // Only one conversion panel exists at a time. The old one is destroyed immediately so it
        // is gone before the new clone is made. The clone is renamed because Instantiate appends
        // "(Clone)", which would stop GameObject.Find from matching it on the next call.
        GameObject panelClonePaPa = GameObject.Find("ConversionPanel");
        if (panelClonePaPa != null) {
            GameObject.DestroyImmediate(panelClonePaPa);
        }
        GameObject prefab = Resources.Load("FunctionPanel/ConversionPanel") as GameObject;
        GameObject panelClone = (GameObject)Instantiate(prefab);
        panelClone.name = "ConversionPanel";
        panelClone.transform.parent = GameObject.Find("FunctionPanelParent").transform;
        panelClone.transform.localPosition = new Vector3(0, 0, -400);
        panelClone.transform.localScale = new Vector3(1, 1, 1);

    }
    void SureBtnClick(GameObject obj){

        if (Input.touchCount != 1) {
            return;
        }
        GameObject go = GameObject.Find("WarnPanel");
        // Moves the warn panel out of view to y 1500 and refreshes its hire state for the selected
        // hero. It then turns off the panel's collider and UIPanel so it stops taking input.
        go.transform.localPosition = new Vector3(0, 1500, -400);

        //刷新租用按钮
        go.GetComponent<WarnPanleCenter>().GetHeroModelByPay(PlayerStoreData.Instance.selectedCharID);
        go.GetComponent<BoxCollider>().enabled = false;
        go.GetComponent<UIPanel>().enabled = false;
    }
    //点击购买取消时
    void CloseBtnClick() {
        if (Input.touchCount != 1) {
            return;
        }

        // Hides the warn panel without moving it and turns hero rotation back on.
        GameObject go = GameObject.Find("WarnPanel");
        go.GetComponent<BoxCollider>().enabled = false;
        go.GetComponent<UIPanel>().enabled = false;
        SetActiveRotate(true);
    }
    //金币不够时，弹出购买画面
    void NoGoldToPay() {
        // Order matters: the purchase panel opens first and the closing step runs last, so hero
        // rotation ends up enabled. Each inner call applies its own touch check.
        BuyMoneyClick();
        CloseBtnClick();
    }
    //可抽奖但钻石不够
    void NoDFIToPay() {
        BuyDFIClick();
        CloseBtnClick();
    }

    //幸运轮盘返回上一界面
    void WheelGoBack() {
        if (Input.touchCount != 1) {
            return;
        }
        Resources.UnloadUnusedAssets();
        InstansLoadingPreFab();
        DontDestroyOnLoad(GameObject.Find("GlobalData"));
        // Returns to whichever scene set lastLevelName before the wheel was entered, either hero
        // selection or level selection.
        Application.LoadLevelAsync(GlobalPlayerInfo.Instance.lastLevelName);
    }
    //幸运轮盘购买钻石
    void WheelBuyDFIClick() {
        if (Input.touchCount != 1) {
            return;
        }
        ResourcesTokenPreFab(false);
    }
    //幸运轮盘购买金币
    void WheelBuyGoldClick() {
        if (Input.touchCount != 1) {
            return;
        }

        ResourcesTokenPreFab(true);
    }
    //无需勾选复选框购买内容是张页面提示letter
    void NoLineWarnBoard() {
        // Needs the board that InstansWarnBoard creates, which is found by its name "tishi".
        GameObject.Find("tishi").GetComponent<TishiPanelCenter>().ClickSure();

    }
    //实例化警告版面
    void InstansWarnBoard() {

        // Replaces any existing board named "tishi". Destroy takes effect at the end of the frame,
        // unlike the DestroyImmediate used in ResourcesTokenPreFab.
        GameObject controlPanel = GameObject.Find("tishi");
        if (controlPanel != null) {
            Destroy(controlPanel);
        }
        GameObject prefab = Resources.Load("FunctionPanel/TishiPanel") as GameObject;

        GameObject panelClone = (GameObject)Instantiate(prefab);
        panelClone.name = "tishi";
        panelClone.transform.parent = GameObject.Find("FunctionPanelParent").transform;
        panelClone.transform.localPosition = new Vector3(0, 0, -1400);
        panelClone.transform.localScale = new Vector3(1, 1, 1);

    }
    #endregion

    #region  实例化加载预设体
    void InstansLoadingPreFab() {
        // Used before every scene switch here. The clone sits at z -1400 under FunctionPanelParent
        // with its UIPanel enabled.
        GameObject loadClone = (GameObject)Instantiate(load) as GameObject;
        loadClone.transform.parent = GameObject.Find("FunctionPanelParent").transform;
        loadClone.transform.localPosition = new Vector3(0, 0, -1400);
        loadClone.GetComponent<UIPanel>().enabled = true;
        load.GetComponent<LoadingAnimation>().enabled = true;
        loadClone.transform.localScale = new Vector3(1, 1, 1);
    }
    #endregion

    /// <summary>
    /// 将旋转角色关闭或开启，如果旋转角色存在
    /// </summary>
    /// <param name="isEnable"></param>
    public void SetActiveRotate(bool isEnable = false) {
        // Does nothing when there is no main camera or the camera has no RotateHero. Otherwise it
        // enables or disables RotateHero and adds or removes its event hooks to match. The default
        // of false is the form used before opening panels.
        if (Camera.main == null || Camera.main.transform.GetComponent<RotateHero>() == null) {
            return;
        }
        RotateHero rotateHero = Camera.main.transform.GetComponent<RotateHero>();

        if (rotateHero != null) {
            rotateHero.enabled = isEnable;
            if (isEnable) {
                rotateHero.addEvent();
            } else {
                rotateHero.removeEvent();
            }
        }
    }

    //检查是否获得礼包
    private bool CheckTimeForReward() {
        // Returns true when no sign time is stored. Otherwise the days must differ, and the stored
        // hour must be at least the hour three hours from now. For example, a last sign at 10:00
        // on day 100 and a current time of 06:00 on day 101 gives 09:00, and 10 >= 9 returns true.
        // A failure to fetch or parse the time returns false.
        if (string.IsNullOrEmpty(PlayerStoreData.Instance.lastSignTime)) {
            return true;
        } else {
            //触发点灯
            try {
                // The current time comes from an internet time query rather than the device clock.
                DateTime currentTime = NetTime.NTPTimeClient.GetInternetTime();
                DateTime lastTime = DateTime.Parse(PlayerStoreData.Instance.lastSignTime);
                if (Mathf.Abs(lastTime.DayOfYear - currentTime.DayOfYear) >= 1) {
                    int lastHour = lastTime.Hour;
                    DateTime tempTime = currentTime.AddHours(3);
                    if (lastHour >= tempTime.Hour) {
                        return true;
                    }
                }
            } catch (Exception) {
                return false;
            }

        }
        return false;
    }

    /// <summary>
    /// 游戏中体力不足购买,确定按钮
    /// </summary>
    /// <param name="btn"></param>
    void NotEnoughSureClick(GameObject btn) {
    }
    /// <summary>
    /// 游戏中体力不足购买，取消按钮
    /// </summary>
    /// <param name="btn"></param>
    void NotEnoughCloseClick(GameObject btn) {
        // Resumes the battle when a BattleSceneManager exists and restores hero rotation. It then
        // destroys the button's grandparent, the panel that holds it.
        if (SceneManager != null) {
            SceneManager.PauseGame(false, 0.0f);
        }
        SetActiveRotate(true);
        UnityEngine.Object.Destroy(btn.transform.parent.parent.gameObject);
    }

    //隐藏警告面板
    void HideFirstWindow() {
        // Hides the warn panel like CloseBtnClick, but only if the panel exists, and leaves
        // rotation unchanged.
        GameObject warnPanel = GameObject.Find("WarnPanel");
        if (warnPanel != null) {
            warnPanel.GetComponent<UIPanel>().enabled = false;
            warnPanel.GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// 选关界面返回选角界面
    /// </summary>
    void SelectLevelGoBack() {
        if (Input.touchCount != 1) {
            return;
        }

        // Same as selectLevelGoBack, except that it has the touch check and does not save data.
        DontDestroyOnLoad(GameObject.Find("GlobalData"));
        InstansLoadingPreFab();
        Application.LoadLevelAsync("SelectHero");
    }

    /// <summary>
    /// 直接跳转到更多游戏
    /// </summary>
    void JalvoliaMoreGame() {
        Debug.Log("JalvoliaMoreGame");
        AboutClickFunctionEvent("more");
    }

    void JalvoliaAbout() {
        Debug.Log("JalvoliaAbout");
        AboutClickFunctionEvent("about");
    }

    /// <summary>
    /// 根据kind显示关于我们、帮助面板，或打开更多游戏页面
    /// </summary>
    /// <param name="kind"></param>
    public void AboutClickFunctionEvent(string kind) {
        // Recognises "about", "btnHelp" and "more"; any other kind does nothing. The first two
        // build text for ShowAboutUsPanel, and "more" opens an external page.
        string content = string.Empty;

        //关于我们
        if (kind == "about") {
            content += "       本游戏的版权归示例工作室所有，";
            content += "游戏中的文字、图片等内容均为游戏版权所有者的";
            content += "个人态度或立场，渠道方示例平台对此不承担任何法律责任。\n\n";
            content += "游戏名称：盟军敢死队3D\n";
            content += "游戏类型：动作射击\n";
            content += "游戏版本：V1.8.8\n";
            content += "公司名称：示例工作室\n";
            content += "客服电话：000-00000000\n";
            content += "客服邮箱：support@studio.example";
            ShowAboutUsPanel("AbutouUS", "关于我们", content, "免责声明");
        }


        if (kind == "btnHelp") {
            // The help text uses NGUI bracketed color tags, where [-] ends a color.
            content += "[e5ec32]操作方式：[-]\n";
            content += "左边的摇杆负责角色移动\n";
            content += "右边的摇杆负责角色射击\n\n\n";

            content += "[e5ec32]射击方式调整：[-]\n";
            content += "战斗前勾上<自动瞄准>按钮可以实现自动射击，相反勾掉变成非自动射击需要用户自主选择攻击对象。\n\n";

            content += "[e5ec32]无尽模式：[-]\n";
            content += "想体验一直击杀僵尸的快感么，进入无尽模式没有错，这里有数不尽的僵尸，还可以在排行榜上显示你的大名。\n\n";
            ShowAboutUsPanel("Help", "帮助", content, "");
        }

        if (kind == "more") {
            Application.OpenURL("http://moregames.example");
        }
    }


    /// <summary>
    /// Fills labels by object name: AboutUsStr_Title, Contents and ContentsTitle. Other labels keep
    /// their prefab text. Hero rotation is then disabled through the registered instance.
    /// </summary>
    void ShowAboutUsPanel(string str, string title, string content, string contentTitle) {
        GameObject AboutUspanel = Resources.Load("FunctionPanel/AboutUsPanel") as GameObject;
        GameObject aboutUsPanelClone = Instantiate(AboutUspanel) as GameObject;
        aboutUsPanelClone.transform.parent = GameObject.Find("FunctionPanelParent").transform;

        UILabel[] UILabels = aboutUsPanelClone.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < UILabels.Length; i++) {
            if (UILabels[i].name.Equals("AboutUsStr_Title")) {
                UILabels[i].text = title;
            } else if (UILabels[i].name.Equals("Contents")) {
                UILabels[i].text = content;
            } else if (UILabels[i].name.Equals("ContentsTitle")) {
                UILabels[i].text = contentTitle;
            }
        }

        aboutUsPanelClone.transform.localPosition = new Vector3(0, 0, -390);
        aboutUsPanelClone.transform.localScale = new Vector3(1, 1, 1);

        if (VelteLix.GameData.eventHandleFunction != null) {
            Debug.Log("SetActiveRotate false");
            VelteLix.GameData.eventHandleFunction.SetActiveRotate(false);
        }
    }


    /// <summary>
    /// 购买杀戮者礼包
    /// </summary>
    /// <param name="close"></param>
    public void BuySlayerGiftPanel(GameObject close) {
        Debug.Log("调用购买杀戮者支付接口~");
        // Hands the purchase to CommonFunction.zhiFuOther with the gift ID; giveSlayerGift grants
        // the contents.
        CommonFunction.zhiFuOther(GameConstants.SlayerGiftID);
    }


    /// <summary>
    /// 购买杀戮者礼包后给予
    /// </summary>
    public void giveSlayerGift() {
        Debug.Log("购买成功杀戮者礼包后回调~");
        CommonFunction.ShowSuccess(StaticGameScripts.GetSceneScript("Shop").GetScript("BuyPackageSuccess"));

        #region 解锁杀戮者角色
        // Character ID 3 sits at charData index 2, and the data is saved right after unlocking.
        Counter.OnUnlockChar(3);
        PlayerStoreData.Instance.charData[2].isLocked = false;
        PlayerStoreData.Instance.SaveData();
        #endregion

        #region 解锁角色专属武器
        PlayerStoreData.Instance.BuyGun(31);
        #endregion
        #region 解锁盔甲专属角色属性
        PlayerStoreData.Instance.BuyItem(2003, 5);
        #endregion
        #region 将杀戮者武器进行装备
        // Selects that hero and equips gun 31, the one just bought, so the displayed hero has to
        // be rebuilt.
        PlayerStoreData.Instance.selectedCharID = 3;
        PlayerStoreData.Instance.SelectedChar.outfit.currentGunID = 31;
        #endregion

        #region 刷新角色展示
        // The current display hero is destroyed together with the parent of the btn_BuySlayer
        // button, and then the data is saved again.
        GameObject player = CommonFunction.getMainPlayer(true);
        if (player != null) {
            GameObject.Destroy(player);
        }
        Destroy(GameObject.Find("btn_BuySlayer").transform.parent.gameObject);
        PlayerStoreData.Instance.SaveData();      
        #endregion
    }
}
