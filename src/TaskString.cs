/*
 * Fills the select-level popups with text and textures from small data objects and slides them on
 * screen. TaskStringAll holds the label and texture references and keeps the gold and diamond
 * labels in step with PlayerStoreData's change events. It runs a 30 second countdown that closes
 * the discount window, and it shares one prompt window between unlock and not-enough-currency
 * messages, retargeting that window's Sure and Close buttons on each use. Each data class carries
 * its own PanelSelf, opens it by enabling a TweenPosition and closes it by snapping it off screen.
 * Several data constructors register themselves with the SelectLevelEventHandle on the eventHandle
 * object, and isPause links the prompt to the countdown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using OnPlayerValueChanged = PlayerStoreData.OnPlayerValueChanged;

public class TaskStringAll : MonoBehaviour
{
    
    /// <summary>
    /// Seconds left on the discount window; waitTimeClose sets it back to 30 each time it starts
    /// and counts it down.
    /// </summary>
    public int leftSecond = 30; //剩余时间
    public UILabel shopbtnStr;
    public UILabel DiamondLabel;
    public UILabel GoldLabel;
    public UILabel WindowTitleStr;
    public UILabel RemainingTimeStr;
    public UILabel InneHaveStr;
    public UILabel BtnBuyStr;
    public UILabel TimingStr;//剩余时间


    public UILabel HaveItemStr;
    public UILabel worthStr;
    public UILabel ChaepWorthStr;
    public UILabel ChaepScaleStr;
    public UILabel ChaepItemName;
    public UITexture ItemBigTu;

    public UILabel BigTitle1;
    public UILabel btnSureStr1;
    public UILabel btnImmBuyStr1;

    public UILabel ShaShangLi1;
    public UILabel ShaShangValue1;
    public UILabel TokenCount1;
    public UILabel ItemDseName;
    public UILabel ItemDes1;
    public UITexture TuiGuangItemPic1;
    public UITexture TokenPic1;


    public UILabel BigTitle2;
    public UILabel btnSureStr2;
    public UILabel btnImmBuyStr2;
    public UILabel FailItemName;
    public UILabel TokenCount2;
    public UILabel ItemDes;
    public UITexture TuiGuangItemPic2;
    public UITexture TokenPic2;

    public UILabel LevelTaskTitle;
    public UILabel TaskMission;
    public UILabel TuiJianUse;
    public UILabel ChangeStr;
    public UILabel BtnStartStr;
    public UILabel TaskDes;
    public List<UILabel> TaskNumbers;
    public List<UILabel> TaskTokenCount;
    public List<UITexture> TaskMissionPics;
    public List<UITexture> PerfectPic;
    public List<UILabel> LevelMissionStrs;
    public UITexture TuiJianWuQi;
    public UILabel TuiJianWuQiStr;

    public List<UITexture> taskToken;

   


    public UIImageButton btnHeroSure; //购买
    public UIImageButton btnHeroClose;

    public UILabel labWarnInfo;

    public GameObject TokenInfo;

    public UITexture SkillPIC;
    public UILabel skillstr;
    public GameObject NewSkillPanelSelf;

    public UILabel contentStr;
    public GameObject SureButton;
    public GameObject CloseButton;


    public UILabel unLockMapInfo;
    public UILabel unLockMoneyCount;


    public GameObject warnBackPicOne;
    public GameObject warnBackPicTwo;

    private GameObject EventHandleData;

    
    /// <summary>
    /// Set by OpenUnLockWindow and cleared by CloseUnLockWindow; while it is true, waitTimeClose
    /// leaves the countdown and its label unchanged.
    /// </summary>
    public bool isPause = false;//新手引导时，暂停倒计时

    /// <summary>
    /// Handlers that Start adds to PlayerStoreData's gold and diamond events.
    /// </summary>
    private OnPlayerValueChanged goldSync;
    private OnPlayerValueChanged diamondSync;
    /// <summary>
    /// GameObject.Find returns only active objects, so eventHandle must be active here;
    /// ShowCheapSongPanel, ShowLevelTaskPanel and ShowNewSkillPanel dereference this reference.
    /// </summary>
    void Awake(){
       EventHandleData = GameObject.Find("eventHandle");
    }

    /// <summary>
    /// The labels change only when an event fires after this subscription; the current totals are
    /// not written here.
    /// </summary>
    void Start()
    {
        diamondSync = OnDiamondChanged;
        goldSync = OnGoldChanged;
        PlayerStoreData.Instance.onDiamondChanged += diamondSync;
        PlayerStoreData.Instance.onGoldChanged += goldSync;
    }

    /// <summary>
    /// Concatenating with an empty string gives the decimal text, so 1500 shows as 1500; a missing
    /// label is skipped.
    /// </summary>
    private void OnGoldChanged(int gold)
    {
        if (GoldLabel != null)
        {
            GoldLabel.text = "" + gold;
        }
    }

    private void OnDiamondChanged(int diamond)
    {
        if (DiamondLabel != null)
        {
            DiamondLabel.text = "" + diamond;
        }
    }


    //显示便宜歌曲窗口
    public void ShowCheapSongPanel(CheapSongData songData)
    {
        // Resets the global play timer, then hands the data to the event handler before the labels
        // are filled.
        GlobalPlayerInfo.Instance.playTimeInSec = 0;
        EventHandleData.GetComponent<SelectLevelEventHandle>().SetSyncCheapSong(songData);
        // Shows the full 30 seconds at once, matching the value waitTimeClose restarts from.
        TimingStr.text = "30s";
        WindowTitleStr.text = songData.WindowTitleStr;
        RemainingTimeStr.text = songData.RemainingTimeStr;
        InneHaveStr.text = songData.InneHaveStr;
        BtnBuyStr.text = songData.BtnBuyStr;

        HaveItemStr.text = songData.HaveItemStr;
        worthStr.text = songData.worthStr;
        ChaepWorthStr.text = songData.ChaepWorthStr;
        Debug.Log("ChaepWorthStr.text="+ChaepWorthStr.text);
        ChaepScaleStr.text = songData.ChaepScaleStr;
        ChaepItemName.text = songData.ChaepItemName;
        ItemBigTu.mainTexture = songData.ItemBigTu;

        // The data's OpenWindow slides the panel in, and the countdown coroutine receives songData
        // so it can close that same panel when time runs out; StartCoroutine by name passes this
        // single argument.
        StartCoroutine("waitOneFrame");
        songData.OpenWindow();
        StartCoroutine("waitTimeClose", songData);
    }


    //显示  关卡任务1
    public void ShowLevelTaskMission1(LevelTaskMission1Data taskMission1)
    {
        // Several of these getters fetch localized text from StaticGameScripts on every read
        // rather than returning a stored value.
        BigTitle1.text = taskMission1.BigTitle1;
        btnSureStr1.text = taskMission1.BtnSureStr1;
        btnImmBuyStr1.text = taskMission1.BtnImmBuyStr1;
        ShaShangLi1.text = taskMission1.ShaShangLi1;
        ShaShangValue1.text = taskMission1.ShaShangValue1;
        TokenCount1.text = taskMission1.TokenCount1;
        ItemDseName.text = taskMission1.ItemDseName;
        ItemDes1.text = taskMission1.ItemDes1;
        TuiGuangItemPic1.mainTexture = taskMission1.TuiGuangItemPic1;
        TokenPic1.mainTexture = taskMission1.TokenPic1;

        // No handler registration is needed here, since the LevelTaskMission1Data constructor
        // already calls SetlevelTaskData.
        StartCoroutine("waitOneFrame");
        taskMission1.OpenWindow();
    }


    //显示  关卡任务2
    public void ShowLevelTaskMission2(LevelTaskMission2Data taskMission2)
    {
        BigTitle2.text = taskMission2.BigTitle2;
        btnSureStr2.text = taskMission2.BtnSureStr2;
        btnImmBuyStr2.text = taskMission2.BtnImmBuyStr2;
        FailItemName.text = taskMission2.FailItemName;
        TokenCount2.text = taskMission2.TokenCount2;
        ItemDes.text = taskMission2.ItemDes;
        TuiGuangItemPic2.mainTexture = taskMission2.TuiGuangItemPic2;
        TokenPic2.mainTexture = taskMission2.TokenPic2;

        StartCoroutine("waitOneFrame");
        taskMission2.OpenWindow();
    }

    //显示  关卡任务窗口
    public void ShowLevelTaskPanel(LevelTaskPanelData LevelTaskPanelInf)
    {
        // The LevelTaskPanelData constructor makes the same registration, so the handler ends up
        // with this instance either way.
        EventHandleData.GetComponent<SelectLevelEventHandle>().SetLevelTaskPanelData(LevelTaskPanelInf);
        TaskDes.text = LevelTaskPanelInf.TaskDes;
        LevelTaskTitle.text = LevelTaskPanelInf.LevelTaskTitle;
        TaskMission.text = LevelTaskPanelInf.TaskMission;
        TuiJianUse.text = LevelTaskPanelInf.TuiJianUse;
        ChangeStr.text = LevelTaskPanelInf.ChangeStr;
        BtnStartStr.text = LevelTaskPanelInf.BtnStartStr;

        // This loop and the next four index the panel's lists by the data list's count, so each
        // panel list must be at least as long as its data list.
        for (int i = 0; i < LevelTaskPanelInf.TaskTokenCount.Count; i++)
        {
            TaskTokenCount[i].text = LevelTaskPanelInf.TaskTokenCount[i];
        }

        for (int i = 0; i < LevelTaskPanelInf.TaskMissionPics.Count; i++)
        {
            TaskMissionPics[i].mainTexture = LevelTaskPanelInf.TaskMissionPics[i];
        }

        for (int i = 0; i < LevelTaskPanelInf.TaskNumbers.Count; i++)
        {
            TaskNumbers[i].text = LevelTaskPanelInf.TaskNumbers[i];
            // A task number shows only when its perfect flag is false, so PerfectPicShow needs at
            // least as many entries as TaskNumbers; with flags true, false, slot 0 shows the
            // perfect icon and slot 1 shows its number.
            TaskNumbers[i].gameObject.SetActive(!LevelTaskPanelInf.PerfectPicShow[i]);
        }

        for (int i = 0; i < LevelTaskPanelInf.PerfectPicShow.Count; i++)
        {
            PerfectPic[i].gameObject.SetActive(LevelTaskPanelInf.PerfectPicShow[i]);
        }

        for (int i = 0; i < LevelTaskPanelInf.LevelMissionStrs.Count; i++)
        {
            LevelMissionStrs[i].text = LevelTaskPanelInf.LevelMissionStrs[i];
        }

        // This loop is bounded by the panel's own token list instead, so the data's taskToken must
        // hold at least that many textures.
        for (int i = 0; i < taskToken.Count; i++)
        {
            taskToken[i].mainTexture = LevelTaskPanelInf.taskToken[i];
        }
        TuiJianWuQi.mainTexture = LevelTaskPanelInf.TuiJianWuQi;
        TuiJianWuQiStr.text = LevelTaskPanelInf.TuijianWuQiStr;

        StartCoroutine("waitOneFrame");
        LevelTaskPanelInf.OpenWindow();
    }


    /// <summary>
    /// Yields a 0.2 second wait and ends; StartCoroutine returns at once, so the lines after each
    /// call run in the same frame.
    /// </summary>
    IEnumerator waitOneFrame()
    {
        yield return new WaitForSeconds(0.2f);
    }



	//获得新技能窗口
	public void ShowNewSkillPanel(NewSkillTip skillTip)
    {
        // Registers the tip with the event handler, fills the icon and text, slides the tip in,
        // and one second later enables the TweenPosition on both warning backgrounds.
        EventHandleData.GetComponent<SelectLevelEventHandle>().SetEventNeedData(skillTip);
        SkillPIC.mainTexture = skillTip.SkillPic;
		skillstr.text = skillTip.SkillidStr;
        skillTip.OpenWindow();
        StartCoroutine(skillBorderTween());
    }

    IEnumerator skillBorderTween() 
    {
        yield return new WaitForSeconds(1.0f);
        warnBackPicOne.GetComponent<TweenPosition>().enabled = true;
        warnBackPicTwo.GetComponent<TweenPosition>().enabled = true;
    }


    /// <summary>
    /// The unlock prompt is shared, so each Show method rewrites the UIButtonMessage function names
    /// to send Sure and Close clicks to its own handlers.
    /// </summary>
    public void ShowUnLockCharacterPanel() 
    {

        contentStr.text = StaticGameScripts.GetSceneScript("Global").GetScript("UnlockInfo");
        SureButton.GetComponent<UIButtonMessage>().functionName = "LookClick";
        CloseButton.GetComponent<UIButtonMessage>().functionName = "WaitMin";
        OpenUnLockWindow();
    }

    /// <summary>
    /// Close keeps whichever function name the previous prompt set.
    /// </summary>
    public void ShowEndLessModeUnLock() 
    {
        contentStr.text = StaticGameScripts.GetSceneScript("SelectLevel").GetScript("UnlockEndlessGameMode");
        SureButton.GetComponent<UIButtonMessage>().functionName = "UnlockEndlessMode";
        OpenUnLockWindow();
    }

    /// <summary>
    /// A TokenType of 1 selects the diamond message and handler; any other value selects the gold
    /// ones.
    /// </summary>
    public void ShowDiamondNotEnough(int TokenType)
    {
        if (TokenType == 1)
        {
            contentStr.text = StaticGameScripts.GetSceneScript("NoMoneyBroad").GetScript("NoDiamond");
            SureButton.GetComponent<UIButtonMessage>().functionName = "DiamondNotEnoughLevel";
        }
        else
        {
            contentStr.text = StaticGameScripts.GetSceneScript("NoMoneyBroad").GetScript("NoGold");
            SureButton.GetComponent<UIButtonMessage>().functionName = "GlodNotEnoughLevel";
        }
        CloseButton.GetComponent<UIButtonMessage>().functionName = "CloseNotEnough";
        OpenUnLockWindow();
    }

   /// <summary>
   /// Slides the shared prompt up from y 0 to 1200 and clears isPause, which lets the discount
   /// countdown go on. GameObject.Find needs UnLockHeroMiss to be active.
   /// </summary>
   public void CloseUnLockWindow()
    {
        //关闭解锁窗口
        GameObject temp = GameObject.Find("UnLockHeroMiss");
        TweenPosition tpos = temp.GetComponent<TweenPosition>();
        tpos.from = new Vector3(0, 0, -185);
        tpos.to = new Vector3(0, 1200, -185);
        tpos.enabled = true;
        isPause = false;
    }


    /// <summary>
    /// Slides the shared prompt down from y 1200 to 0 and pauses the countdown. GameObject.Find
    /// only finds active objects, so once CheapSong is hidden the lookup returns null and the hide
    /// is skipped.
    /// </summary>
    public void OpenUnLockWindow()
    {
        // The captions are reset on every open, so both buttons show the Cancel and CheckImm texts
        // whatever was shown before.
        CloseButton.GetComponentInChildren<UILabel>().text = StaticGameScripts.GetSceneScript("Global").GetScript("Cancel");
        SureButton.GetComponentInChildren<UILabel>().text = StaticGameScripts.GetSceneScript("Global").GetScript("CheckImm");
        //打开解锁窗口
        GameObject temp = GameObject.Find("UnLockHeroMiss");
        TweenPosition tpos = temp.GetComponent<TweenPosition>();
        tpos.from = new Vector3(0, 1200, -185);
        tpos.to = new Vector3(0, 0, -185);
        tpos.enabled = true;
        isPause = true;
        GameObject cheapSong = GameObject.Find("CheapSong");
        if (cheapSong != null)
        {
            cheapSong.SetActive(false);
        }
    }


    /// <summary>
    /// Slides in the map unlock panel and stores the map ID and the LevelClick in a SaveData
    /// component on that panel, adding one when absent, under the keys UnLockMapID and LevelClick.
    /// </summary>
    public void PopUnLockScenePanel(int unlockMapID, LevelClick levelClick, int needDiamond)
    {
        unLockMapInfo.text = StaticGameScripts.GetSceneScript("SelectLevel").GetScript("StarUnlockAlert");
        unLockMoneyCount.text = needDiamond + "";
        GameObject Panel = GameObject.Find("UnLockMap");
        Panel.GetComponent<TweenPosition>().enabled = true;
        SaveData sData = Panel.GetComponent<SaveData>();
        if (sData == null)
        {
            sData = Panel.AddComponent<SaveData>();
        }
        sData.data.put("UnLockMapID", unlockMapID);
        sData.data.put("LevelClick", levelClick);
    }



    /// <summary>
    /// Each second, when not paused, shows leftSecond and then decrements it: the first tick shows
    /// 30s and the last shows 1s, after which the value is 0 and the loop ends. Unpaused this takes
    /// about 30 seconds; paused seconds do not count, so the close waits for them.
    /// </summary>
    IEnumerator waitTimeClose(CheapSongData songData)
    {
        leftSecond = 30;
        while (leftSecond > 0)
        {
            yield return new WaitForSeconds(1);
            if (!isPause) TimingStr.text = (leftSecond--) + "s";
        }

        StartCoroutine("TimeOutToClose", songData);

    }

    /// <summary>
    /// Half a second after the count ends, snaps the discount panel off screen through the data
    /// object.
    /// </summary>
    IEnumerator TimeOutToClose(CheapSongData songData)
    {
        yield return new WaitForSeconds(0.5f);
        songData.CloseWindow();
    }
}
//打折的的歌曲数据存储
public class CheapSongData
{
    /// <summary>
    /// Runs on every construction, so an active StringOnTask object with a TaskStringAll must exist
    /// before any CheapSongData is created.
    /// </summary>
    private TaskStringAll taskString = GameObject.Find("StringOnTask").GetComponent<TaskStringAll>();
    public string HaveItemStr { get; set; }
    public string worthStr { get; set; }
    public string ChaepWorthStr { get; set; }
    public string ChaepScaleStr { get; set; }
    public string ChaepItemName { get; set; }
    public Texture ItemBigTu { get; set; }
    public GameObject PanelSelf { get; set; }
    public Texture TokenPic { get; set; }

    /// <summary>
    /// Gift ID, the list of items and the Pay value, carried alongside the display texts.
    /// </summary>
    public CheapSongNeedData SongNeedData { get; set; } //打折礼包数据

    public class CheapSongNeedData
    {
        private int giftId;
        private List<ItemData> bigGift;

        public int GiftId { get { return giftId; } set { giftId = value; } }

        public List<ItemData> BigGift { get { return bigGift; } set { bigGift = value; } }
        private int _pay;

        public int Pay { get { return _pay; } set { _pay = value; } }

    }

    public ItemPackData packData { get; set; }
    public ShopCategory shopCategory { get; set; }

    public WeaponData weaponData { get; set; }

    private string _windowTitleStr;
    /// <summary>
    /// These getters have no setters and fetch the localized text from the Global scene script on
    /// each read, caching it only in the backing field.
    /// </summary>
    public string WindowTitleStr
    {
        get
        {
            _windowTitleStr = StaticGameScripts.GetSceneScript("Global").GetScript("Discount");
            return _windowTitleStr;
        }
    }
    private string _remainingTimeStr;
    public string RemainingTimeStr
    {
        get
        {
            _remainingTimeStr = StaticGameScripts.GetSceneScript("Global").GetScript("TimeLeft");
            return _remainingTimeStr;
        }
    }
    private string _inneHaveStr;
    public string InneHaveStr
    {
        get
        {
            _inneHaveStr = StaticGameScripts.GetSceneScript("Global").GetScript("Contains");
            return _inneHaveStr;
        }
    }
    private string _btnBuyStr;
    public string BtnBuyStr
    {
        get
        {
            _btnBuyStr = StaticGameScripts.GetSceneScript("Global").GetScript("Buy");
            return _btnBuyStr;
        }
    }


    private UILabel _timingStr;
    /// <summary>
    /// Returns the countdown label held by the TaskStringAll found at construction.
    /// </summary>
    public UILabel TimingStr
    {
        get
        {
            return taskString.TimingStr;
        }
    }

    private float countDown = 0.0f;

    /// <summary>
    /// Opening relies on the TweenPosition set up on PanelSelf; closing skips the tween and snaps
    /// the panel to y 1800, z -170.
    /// </summary>
    public void OpenWindow()
    {

        PanelSelf.GetComponent<TweenPosition>().enabled = true;
    }

    public void CloseWindow()
    {
        PanelSelf.transform.localPosition = new Vector3(0, 1800, -170);
    }

    /// <summary>
    /// Chooses one purchase: a weapon when the category is Weapon and weaponData is set, otherwise
    /// the item pack when packData is set, otherwise none. The result is what the
    /// AllLevelTaskPanelhandler on StringOnTask returns, or false when neither applies.
    /// </summary>
    public bool GetGiftAndAsnc()
    {
        bool isHaveItems;
        if (shopCategory == ShopCategory.Weapon && weaponData != null)
        {
            isHaveItems = GameObject.Find("StringOnTask").GetComponent<AllLevelTaskPanelhandler>().BuyWeapon(weaponData);
        }
        else if (packData != null)
        {
            isHaveItems = GameObject.Find("StringOnTask").GetComponent<AllLevelTaskPanelhandler>().BuyItemPack(packData);
        }
        else
        {
            isHaveItems = false;
        }

        return isHaveItems;

    }

}

///关卡 任务1   武器

public class LevelTaskMission1Data
{

    /// <summary>
    /// Registers the new instance with the SelectLevelEventHandle on eventHandle, which must be
    /// active at construction.
    /// </summary>
    public LevelTaskMission1Data()
    {
        GameObject.Find("eventHandle").GetComponent<SelectLevelEventHandle>().SetlevelTaskData(this);
    }

    private string _bigTitle1; //标题
    public string BigTitle1 { get { return _bigTitle1; } set { _bigTitle1 = value; } }
    private string btnSureStr1;//确认按钮
    public string BtnSureStr1
    {
        get
        {
            // Falls back to the localized Start text only while the stored value is null or empty,
            // then keeps that text.
            if (string.IsNullOrEmpty(btnSureStr1))
            {
                btnSureStr1 = StaticGameScripts.GetSceneScript("Global").GetScript("Start");
            }
            return btnSureStr1;
        }
        set { btnSureStr1 = value; } }
    private string btnImmBuyStr1;//购买按钮
    public string BtnImmBuyStr1
    {
        get
        {
            // Reloads the localized Check text on every read, so reads return that text whatever
            // was assigned.
            btnImmBuyStr1 = StaticGameScripts.GetSceneScript("Global").GetScript("Check");
            return btnImmBuyStr1;
        }
        set { btnImmBuyStr1 = value; }
    }

    private string _shaShangLi1;
    public string ShaShangLi1
    {
        get
        {
            _shaShangLi1 = StaticGameScripts.GetSceneScript("Shop").GetScript("GunPower");
            return _shaShangLi1;
        }
    }
   
    public string ShaShangValue1 { get; set; }       
    public string TokenCount1 { get; set; }
    public string ItemDseName { get; set; }
    public string ItemDes1 { get; set; }


    public GameObject PanelSelf { get; set; }
    public Texture TuiGuangItemPic1 { get; set; }  //推荐武器
    public Texture TokenPic1 { get; set; }         //代币图片

    public int TuijianID { get; set; }            //推荐武器ID
    public ShopCategory ShopCategory { get; set; } //武器类型

    public void OpenWindow()
    {

        PanelSelf.GetComponent<TweenPosition>().enabled = true;
    }

    public void CloseWindow()
    {
        // Snaps the panel to y 1500, z -210 and turns off the UITexture on BigBack.
        PanelSelf.transform.localPosition = new Vector3(0, 1500, -210);
        GameObject.Find("BigBack").GetComponent<UITexture>().enabled = false;
    }
    
}
///关卡 任务2
public class LevelTaskMission2Data
{
    private string _bigTitle2;
    private string btnSureStr2;
    private string btnImmBuyStr2;

    public LevelTaskMission2Data()
    {

    }

    public string BigTitle2 { get { return _bigTitle2; } set { _bigTitle2 = value; } }
    public string BtnSureStr2
    {
        get
        {
            if (string.IsNullOrEmpty(btnSureStr2))
            {
                btnSureStr2 = StaticGameScripts.GetSceneScript("Global").GetScript("Start");
            }
            return btnSureStr2;
        }
        set { btnSureStr2 = value; }
    }//确认按钮
    public string BtnImmBuyStr2
    {
        get
        {
            // As with the mission 1 buy caption, each read returns the localized Buy text.
            btnImmBuyStr2 = StaticGameScripts.GetSceneScript("Global").GetScript("Buy");
            return btnImmBuyStr2;
        }
        set { btnImmBuyStr2 = value; }
    } //购买按钮
    public string FailItemName { get; set; }
    public string TokenCount2 { get; set; }
    public string ItemDes { get; set; }

    public Texture TuiGuangItemPic2 { get; set; }
    public Texture TokenPic2 { get; set; }
    public GameObject PanelSelf { get; set; }

    public int TuijianID { get; set; }            
    public ShopCategory ShopCategory { get; set; } 

    public void OpenWindow()
    {

        PanelSelf.GetComponent<TweenPosition>().enabled = true;
    }

    public void CloseWindow()
    {
        PanelSelf.transform.localPosition = new Vector3(0, 1800, -220);
        GameObject.Find("BigBack2").GetComponent<UITexture>().enabled = false;
    }

}

//关卡任务窗口
public class LevelTaskPanelData
{
    private string _levelTaskTitle;
    private string _taskMission;
    private string _tuiJianUse;
    private string _changeStr;
    private string _btnStartStr;
    private List<bool> perfectPic;
    //基础内容
    public string LevelTaskTitle { get { return _levelTaskTitle; } set { _levelTaskTitle = value; } }
    /// <summary>
    /// Like the other caption getters here, TaskMission, TuiJianUse, ChangeStr and BtnStartStr read
    /// the Task scene script on each access.
    /// </summary>
    public string TaskMission
    {
        get
        {
            _taskMission = StaticGameScripts.GetSceneScript("Task").GetScript("TodayTask");
            return _taskMission;
        }
    }
    public string TuiJianUse
    {
        get
        {
            _tuiJianUse = StaticGameScripts.GetSceneScript("Task").GetScript("Recommend");
            return _tuiJianUse;
        }
    }
    public string ChangeStr
    {
        get
        {
            _changeStr = StaticGameScripts.GetSceneScript("Task").GetScript("ChangeWeapon");
            return _changeStr;
        }
    }
    public string BtnStartStr
    {
        get
        {
            _btnStartStr = StaticGameScripts.GetSceneScript("Task").GetScript("Start");
            return _btnStartStr;
        }
    }

    //LevelTaskPanelInf 最下边的推荐
    public int TuiJianID { get; set; }
    public List<string> TaskNumbers { get; set; }
    public List<string> TaskTokenCount { get; set; }
    public List<bool> PerfectPicShow { get { return perfectPic; } set { perfectPic = value; } }
    public List<Texture> TaskMissionPics { get; set; }
    public List<string> LevelMissionStrs { get; set; }
    public Texture TuiJianWuQi { get; set; }
    public string TuijianWuQiStr { get; set; }
    public ShopCategory TuijianCategory { get; set; } //武器类型
    /// <summary>
    /// Rows hidden by OpenWindow, kept so CloseWindow can show them again.
    /// </summary>
    private List<GameObject> TaskBouques = new List<GameObject>();
    public GameObject PanelSelf { get; set; }
    public List<Texture> taskToken { get; set; }

    public WeaponData weaponData { get; set; }

    public string taskDes;
    public string TaskDes { get { return taskDes; } set { taskDes = value; } }

    public LevelTaskPanelData() {
        GameObject.Find("eventHandle").GetComponent<SelectLevelEventHandle>().SetLevelTaskPanelData(this);
    }
    public void OpenWindow()
    {
        // Hides the task rows beyond the mission count, counting down from 3: with one mission
        // picture TaskContents3 and TaskContents2 are hidden, and with three none are.
        for (int i = 3; i > TaskMissionPics.Count; i--)
        {
            GameObject tem = GameObject.Find("TaskContents" + i);
            TaskBouques.Add(tem);
            tem.SetActive(false);
        }

        PanelSelf.GetComponent<TweenPosition>().enabled = true;
    }
    public void CloseWindow()
    {
        // Re-shows the recorded rows and snaps the panel to y 1200, z -180.
        for (int i = 0; i < TaskBouques.Count; i++)
        {
            TaskBouques[i].SetActive(true);
        }
        PanelSelf.transform.localPosition = new Vector3(0, 1200, -180);
    }
}




/// <summary>
/// Holds the hero prompt's buttons, warning label, token info object and a selected character ID.
/// </summary>
public class MuitUseMission
{

    public UIImageButton btnHeroSure { get; set; } //购买
    public UIImageButton btnHeroClose { get; set; }//取消
    public UILabel labWarnInfo { get; set; }
    public GameObject TokenInfo { get; set; }
    private int selectCharId;
    public int SelectCharId { get { return selectCharId; } set { selectCharId = value; } }
    public void MorphUnLockMission()
    {

    }
    public void MorphUnLockLevelMission()
    {

    }

}


//获得新技能
public class NewSkillTip
{
    private int skillId;
    private Texture skillPic;
    private string skillidStr;
    /// <summary>
    /// Assigns the backing fields directly, so the SkillPic setter's update of bg_SkillPic does not
    /// run here.
    /// </summary>
    public NewSkillTip(int skillid, Texture skillpic,string skillidstr)
    {
        skillId = skillid;
        skillPic = skillpic;
        skillidStr = skillidstr;

    }
    /// <summary>
    /// Setting the picture also pushes it to the UITexture on the bg_SkillPic object.
    /// </summary>
    public Texture SkillPic { get { return skillPic; } set { skillPic = value; GameObject.Find("bg_SkillPic").GetComponent<UITexture>().mainTexture = value; } }
    public int SkillId { get { return skillId; } set { skillId = value; } }
    private ShopCategory _skillType;
    public ShopCategory SkillType { get { return _skillType; } set { _skillType = value; } }
    public string SkillidStr { get { return skillidStr; } set { skillidStr = value; } }
    /// <summary>
    /// Slides in the NewSkillWarn object by enabling its TweenPosition.
    /// </summary>
    public void OpenWindow()
    {
        GameObject.Find("NewSkillWarn").GetComponent<TweenPosition>().enabled = true;
    }
}
