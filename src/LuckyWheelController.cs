/*
 * Runs one lucky-wheel draw in a Unity scene. WheelRotateStart charges for the draw, picks the
 * prize into endItem, builds 180 per-frame rotation steps and then sets isStart. Update applies
 * one step per frame, and after the last step it starts the InitWheel coroutine. InitWheel records
 * the result with the settlement component, shows a popup, adds the prize to the list, resets the
 * wheel and re-enables the buttons. The small classes at the end hold settlement counters,
 * wheel-slot views bound to scene objects by name, and prize data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class LuckyWheelController : MonoBehaviour
{
    /// <summary>
    /// True only while the wheel is spinning. WheelRotateStart sets it after rotateList is built,
    /// so Update never reads an empty list.
    /// </summary>
    private bool isStart;
    /// <summary>
    /// 抽奖次数按钮
    /// </summary>
    public GameObject BuyGoldbtn;
    public GameObject BuyDFIbtn;
    /// <summary>
    /// 各个等级的图像
    /// </summary>
    public List<Texture> levelone;
    public List<Texture> leveltwo;
    public List<Texture> levelthree;
    public List<Texture> levelfour;
    public List<Texture> levelfive;
    /// <summary>
    /// 底部大背景
    /// </summary>
    public List<Texture> backPic;    
    public GameObject endItem01;
    public GameObject endItem02;
    /// <summary>
    /// 玩家信息
    /// </summary>
    private GlobalPlayerInfo playerInfo;
    /// <summary>
    /// 用户库
    /// </summary>
    private BoutiqueStoreHouseManager storeHouseManager;
    private BoutiqueSettlement Boutisettlement;
    public GameObject WarnPreFab;
    public GameObject TipPreFab;
    private GameObject drawPrize;
    public GameObject ReturnTipPre;
    public Texture GoldTex;
    public Texture DfiTex;
    public GameObject UpButton;
    public GameObject DownButton; 
    /// <summary>
    /// 旋转最高速度
    /// </summary>
    public float speed = 50;
    /// <summary>
    /// 旋转计数器
    /// </summary>
    private int time;
    /// <summary>
    /// Per-frame angle steps in degrees from ComputeRotate; always 180 entries, the last one 0.
    /// </summary>
    private List<float> rotateList;
    private bool ImproveLuck;
    /// <summary>
    /// Prize of the current spin, set in WheelRotateStart and read throughout the end-of-spin
    /// sequence.
    /// </summary>
    private TempItem endItem;
    /// <summary>
    /// True during the 2.5 s prize showcase in InitWheel; drives the blinking, scaling and spinning
    /// effects in Update.
    /// </summary>
    private bool IsPlayShowPrize;
    private Transform boutiqueTrans;
    /// <summary>
    /// Frame counter for the blink: endItem02 turns on at frame 20 and off at 30, then the count
    /// restarts, so each cycle is 30 frames.
    /// </summary>
    private int timeOut;
    /// <summary>
    /// Starts at -1 and is incremented before each list row is placed, so the rows go at y = 0,
    /// -100, -200 and so on.
    /// </summary>
    private int BouNum;
    /// <summary>
    /// Set by UseAdditionalNum so WheelRotateStart skips the luck and draw charges; InitWheel
    /// clears it.
    /// </summary>
    private bool UseAdditional;
    private BoutiqueChecker checker;
    /// <summary>
    /// Whether the current spin used improved luck (the tuGetLUCK icon was showing); passed to the
    /// tip and to the wheel refresh.
    /// </summary>
    private bool isImproveTrue;
    /// <summary>
    /// 抽奖付费提示
    /// </summary>
    public GameObject CoujiangPayNum;
    /// <summary>
    /// 提升幸运值提示
    /// </summary>
    public GameObject LabGiveMeLucky;
    /// <summary>
    /// 图标提升幸运值
    /// </summary>
    public GameObject tuGetLUCK;
    /// <summary>
    /// 按钮
    /// </summary>
    public GameObject btnGoBack;
    public GameObject btnPlay;
    public GameObject btnUpdateBoutiqueList;
    public GameObject btnGetLuck;

    public int levelOneBoutuqueNum = 4;
    public int levelTwoBoutuqueNum = 4;
    public int levelThreeBoutuqueNum = 4;
    public int levelFourBoutuqueNum = 2;
    public int levelFiveBoutuqueNum = 2;
    private int lastItemPoNum;
    #region init
    
    /// <summary>
    /// Needs a scene object named "LuckWheel" that carries the store, settlement and checker
    /// components. The prize-row prefab is loaded here once and cloned on each draw.
    /// </summary>
    void Awake()
    {
        isImproveTrue = false;
        UseAdditional = false;
        BouNum = -1;
        timeOut = 0;
        storeHouseManager = GameObject.Find("LuckWheel").GetComponent<BoutiqueStoreHouseManager>();
        Boutisettlement = GameObject.Find("LuckWheel").GetComponent<BoutiqueSettlement>();
        checker = GameObject.Find("LuckWheel").GetComponent<BoutiqueChecker>();
        time = -1;
        isStart = false;
        drawPrize = Resources.Load("LuckyFabs/BoutiqueItem") as GameObject;
    }
    // Update is called once per frame
    void Update()
    {
        if (isStart == true)
        {
            time++;
            // Rotates around the Wheel object's position by the precomputed step. The steps are
            // per frame, not scaled by Time.deltaTime, so a spin always lasts 180 frames.
            this.transform.RotateAround(GameObject.Find("Wheel").transform.position, Vector3.back, rotateList[time]);
            // Index 179 is the final zero step. Resetting time to -1 readies the counter for the
            // next spin.
            if (time == 179)
            {
                isStart = false;
                time = -1;

                StartCoroutine("InitWheel");
            }
        }

        if (IsPlayShowPrize == true)
        {
            timeOut++;
            // Blinks endItem02 on and off while the prize is being showcased.
            if (timeOut == 20)
            {
                this.endItem02.GetComponent<UITexture>().enabled = true;
            }
            if (timeOut == 30)
            {
                this.endItem02.GetComponent<UITexture>().enabled = false;
                timeOut = 0;
            }
            if (boutiqueTrans != null)
            {
                // Moves the won slot's scale 3% of the way toward 100 each frame. InitWheel sets
                // it back to 63, the size that the Bouque setter uses.
                boutiqueTrans.localScale = Vector3.Lerp(boutiqueTrans.localScale, new Vector3(100, 100, 1), 0.03f);
            }
            // Unlike the wheel, this decoration turns at speed degrees per second, scaled by frame
            // time.
            endItem01.transform.Rotate(Vector3.forward, speed * Time.deltaTime);
        }
    }
    #endregion

    #region Normal Wheel
    /// <summary>
    /// Runs the end of a spin in order. It starts the showcase, records the draw and the integral,
    /// shows the popup and waits 2.5 s. Then it stops the showcase, adds the list row and checks
    /// the integral. After 0.5 s it switches off the flash and resets the rotation, and after
    /// another 0.5 s it refreshes the wheel data and the buttons.
    /// </summary>
    IEnumerator InitWheel()
    {
        this.endItem01.GetComponent<UITexture>().enabled = true;
        this.IsPlayShowPrize = true;
        this.UseAdditional = false;
        Boutisettlement.RecordLotteryNumber();
        // If Tu_GetLuck is missing, the integral is recorded as not improved; otherwise its
        // texture's enabled state decides.
        GameObject getBoutuque = GameObject.Find("Tu_GetLuck");
        if (getBoutuque == null)
        {
            MessageSettlementWriteIntegral(false);
        }
        else
        {
            MessageSettlementWriteIntegral(getBoutuque.GetComponent<UITexture>().enabled);
        }
        CheckEndBoutique(endItem);
        yield return new WaitForSeconds(2.5f);
        this.endItem01.GetComponent<UITexture>().enabled = false;
        this.IsPlayShowPrize = false;
        if (boutiqueTrans != null)
        {
            boutiqueTrans.localScale = new Vector3(63, 63, 1);
        }
        BoutiqueByBuyCar(endItem);
        StartCoroutine("CheckIntegralIsEnough");
        yield return new WaitForSeconds(0.5f);
        GameObject.Find("bg_Flash").GetComponent<UITexture>().enabled = false;
        this.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
        yield return new WaitForSeconds(0.5f);
        UpdateWheelInEnd();
        UpdateBtnState();

    }
    /// <summary>
    /// 按钮状态
    /// </summary>
    private void UpdateBtnState()
    {
        // Passing false re-enables the colliders, because EnableGoBackAndPlayBtn inverts its
        // argument.
        EnableGoBackAndPlayBtn(false);
    }
    /// <summary>
    /// 抽奖结束后重新删设置轮盘物品数据
    /// </summary>
    private void UpdateWheelInEnd()
    {
        // Refreshes the won slot's data, passing the improved-luck flag when this spin used it.
        if (isImproveTrue == false)
        {
            GetInfomThenUpdateWheelData(endItem);
        }
        else
        {
            GetInfomThenUpdateWheelData(endItem, true);
            isImproveTrue = true;
        }
        if (btnUpdateBoutiqueList.GetComponent<UIImageButton>().isEnabled == false)
        {
            btnUpdateBoutiqueList.GetComponent<UIImageButton>().isEnabled = true;
        }
        // Asks the settlement for the extra-lottery step after every finished spin.
        Boutisettlement.GetExtraLottery();
    }
    /// <summary>
    /// 抽奖结束判断是否能转换
    /// </summary>
    /// <param name="endItem"></param>
    public void CheckEndBoutique(TempItem endItem)
    {
        // A non-null PrizeData means the won item is paid back as currency, shown in the return
        // popup; null means a normal prize tip.
        PrizeData prize = Boutisettlement.ReturnPackage(endItem);
        if (prize == null)
        {
            Debug.Log("弹框1");
            ShowNormalBoutiqueTip(endItem);
        }
        else
        {
            Debug.Log("返还策略");
            ShowReturenBoutiqueWarn(endItem, prize);
        }
        // Items of level 3 and above also play fireworks; the fixed first-draw item has Level 3,
        // so it always does.
        if (endItem.Level >= 3)
        {
            Debug.Log("level >3 lihua");
            StartCoroutine("PlayLiHua");
        }
    }
    /// <summary>
    /// Loads the fireworks prefab on each call, places it under LuckWheel at a fixed local offset
    /// and destroys it 2.5 s later.
    /// </summary>
    private IEnumerator PlayLiHua()
    {
        GameObject lihua = Resources.Load("LuckyFabs/lihua") as GameObject;

        GameObject lihuaClone = (GameObject)Instantiate(lihua);

        lihuaClone.transform.parent = GameObject.Find("LuckWheel").transform;
        lihuaClone.transform.localPosition = new Vector3(25, 0, -405);
        yield return new WaitForSeconds(2.5f);
        Destroy(lihuaClone);
    }

    /// <summary>
    /// Turns a payback into a TempItem whose Image is the prize type name and whose ValueNumber is
    /// the amount, for use with BoutiqueByBuyCar(isCheckDone: true). Returns null when there is no
    /// payback.
    /// </summary>
    public TempItem CheckEndBoutiqueDone(TempItem endItemCheck)
    {
        PrizeData prize = Boutisettlement.ReturnPackage(endItemCheck);
        if (prize != null)
        {
            Debug.Log("返换策略");
            TempItem temp = new TempItem();
            temp.Image = prize.Type.ToString();
            temp.ValueNumber = prize.Num;
            return temp;
        }
        return null;
    }
    /// <summary>
    /// Any value other than "Gold", null included, gets DfiTex.
    /// </summary>
    public Texture GetPicByName(string paytType)
    {
        Texture picTex = null;
        if (paytType == "Gold")
        {
            picTex = GoldTex;
        }
        else
        {
            picTex = DfiTex;
        }
        return picTex;
    }
    /// <summary>
    /// Adds one row to the won-prize list under UIGrid and saves the player store. With isCheckDone
    /// the icon comes from the currency name. Otherwise it is copied from the scene object
    /// Boutique&lt;n&gt;, where n is the endItem field's position.
    /// </summary>
    public void BoutiqueByBuyCar(TempItem enditem, bool isCheckDone = false)
    {
        lastItemPoNum = enditem.PositionNumber;
        if (!CoujiangPayNum.activeSelf)
        {
            CoujiangPayNum.SetActive(true);
            LabGiveMeLucky.SetActive(true);
        }
        BouNum++;
        // BouNum starts at -1 and only grows, so after the increment this holds on every call.
        if (BouNum >= 0)
        {
            //控制上下滚动条
            GameObject.Find("BoutiqueListView").GetComponent<UIDraggablePanel>().Scroll(-0.5f);
            UnDisPlayUpAndDownList(true);
        }

        GameObject drawPrizeClone = (GameObject)Instantiate(drawPrize);
        drawPrizeClone.transform.parent = GameObject.Find("UIGrid").transform;
        // Example: the third row has BouNum 2 and sits at y = -200.
        drawPrizeClone.transform.localPosition = new Vector3(295, -100 * BouNum, 0);
        drawPrizeClone.transform.localScale = new Vector3(1, 1, 1);
        drawPrizeClone.GetComponentInChildren<UILabel>().text = "X" + enditem.ValueNumber;
        if (isCheckDone)
        {
            drawPrizeClone.GetComponentInChildren<UITexture>().mainTexture = GetPicByName(enditem.Image);
        }
        else
        {
            Debug.Log("~~~~~~~~~~~~~~~~~~~:" + endItem.PositionNumber);
            // Position 0 is turned into 1 on the endItem field before the Boutique<n> lookup.
            if(endItem.PositionNumber == 0)
            {
                endItem.PositionNumber = 1;
            }
            drawPrizeClone.GetComponentInChildren<UITexture>().mainTexture = GameObject.Find("Boutique" + endItem.PositionNumber).GetComponent<UITexture>().mainTexture;
        }
        PlayerStoreData.Instance.SaveData();
    }
    /// <summary>
    /// 正常通知弹窗
    /// </summary>
    /// <param name="endItem"></param>
    public void ShowNormalBoutiqueTip(TempItem endItem)
    {
        Debug.Log("jin  ShowNormalBoutiqueTip   Boutique：" + endItem.PositionNumber);
        GameObject bgBoutique = GameObject.Find("Boutique" + endItem.PositionNumber);
        GameObject tip = (GameObject)Instantiate(TipPreFab);
        BoutiquesInTip inTip = tip.GetComponent<BoutiquesInTip>();
        tip.transform.parent = GameObject.Find("HeadInfoPanel").transform;
        tip.transform.localPosition = new Vector3(40, -150, -50);
        tip.transform.localScale = new Vector3(1, 1, 1);
        string text = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("YouHasbeen");
        Debug.Log("inTip:" + inTip + " endItem:" + endItem + " bgBoutique:" + bgBoutique);
        if(bgBoutique == null)
        {
            return;
        }
        inTip.WarnGetTokenAndWearon(text, endItem.ValueNumber.ToString(), bgBoutique.GetComponent<UITexture>().mainTexture, isImproveTrue);
    }

    private IEnumerator CheckIntegralIsEnough()
    {
        // This holds only when Integral is 0. Then a task prize is drawn by odds, its Id is stored
        // in the settlement, and fireworks play 2 s later.
        if (Boutisettlement.settlement.Integral - 1 == -1)
        {
            Boutisettlement.ShowTaskPrize();
            Boutisettlement.prizeByJiFen = storeHouseManager.TaskBoutiqueByOdds();
            //任务王冠
            Boutisettlement.settlement.TaskPrize = Boutisettlement.prizeByJiFen.Id;
            yield return new WaitForSeconds(2.0f);
            StartCoroutine("PlayLiHua");
        }
    }
    /// <summary>
    /// 发放奖品弹窗
    /// </summary>
    /// <param name="endItem"></param>
    /// <param name="prize"></param>
    public void ShowReturenBoutiqueWarn(TempItem endItem, PrizeData prize)
    {
        GameObject warn = (GameObject)Instantiate(ReturnTipPre);
        warn.transform.parent = GameObject.Find("HeadInfoPanel").transform;        
        BoutiqueReturnPagar warnnnn = warn.GetComponentInChildren<BoutiqueReturnPagar>();
        warnnnn.sureBtnLab.GetComponentInChildren<UILabel>().text = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("SrueYouGet");
        warnnnn.getNum.text = "X" + prize.Num;
        if (endItem.Id == 54 || endItem.Id == 55)
        {
            warnnnn.IsMax.text = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("HasUnlocked");
        }
        else if (endItem.MainType == 3)
        {
            warnnnn.IsMax.text = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("HasHave");
        }
        else
        {
            warnnnn.IsMax.text = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("HasMaxLV");
        }
        warnnnn.youget.text = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("YouHasbeen");
        warnnnn.target.mainTexture = storeHouseManager.LoadBoutiquePic(endItem);
        Texture token = null;
        if (prize.Type == Prizetype.Gold)
        {
            token = GoldTex;
        }
        else if (prize.Type == Prizetype.Diamond)
        {
            token = DfiTex;
        }
        warnnnn.token.mainTexture = token;

        // The popup is first parented to HeadInfoPanel while it is filled, then moved under
        // Anchor.
        warn.transform.parent = GameObject.Find("Anchor").transform;
    }
    #endregion

    #region Init Wheel From Data

    public void InitWheelData()
    {
        storeHouseManager.UpdateBoutiqueinLuckWheel(false);
    }

    public void UpdateBoutiqueList(bool isImproveLuck)
    {
        Boutisettlement.AreYouUpDateWheel();
        storeHouseManager.UpdateBoutiqueinLuckWheel(isImproveLuck);
    }

    /// <summary>
    /// Order matters here. Charges are made before the prize is chosen, the buttons are locked, the
    /// target slot and the rotation steps are set, and isStart comes last. The luck charge applies
    /// only when the luck icon shows and the draw is not an additional one. The draw charge is
    /// skipped when FreeLotteryNumber is 1.
    /// </summary>
    public void WheelRotateStart()
    {
        CheckNetwork.Instance.Check();
        if (tuGetLUCK.GetComponent<UITexture>().enabled == true)
        {
            if (UseAdditional == false)
            {
                ImproveLuckThenPlay();
                Boutisettlement.AreYouPayImproveLuck();
                isImproveTrue = true;
            }            
        }
        else
        {
            isImproveTrue = false;
        }
        if (Boutisettlement.settlement.FreeLotteryNumber != 1 && UseAdditional == false)
        {            
            Boutisettlement.AreYouPayChouJiang();
        }
        //新手抽奖降灵动王冠
        if (Boutisettlement.settlement.LotteryNumber == 0 && Boutisettlement.settlement.FreeLotteryNumber == 1)
        {
            endItem = CreateTempItemFor();
            if (endItem.Id != 14)
            {
                endItem = CreateTempItemFor();
            }
        }
        else
        {
            endItem = storeHouseManager.ComputeBoutiqueByOdds();
        }
        //桌面大轮盘的闪灯
        GameObject.Find("bg_Flash").GetComponent<UITexture>().enabled = false;
        this.EnableGoBackAndPlayBtn(true);
        Debug.Log("endItem.id and position" + endItem.Id + "|" + endItem.PositionNumber);
        ToBoutiqueTrasAssignment(endItem);
        //计算旋转
        ComputeRotate(endItem);

        isStart = true;
    }

    /// <summary>
    /// Points boutiqueTrans at the wheel slot whose TextrueNum matches the prize position. If none
    /// matches, the previous transform stays.
    /// </summary>
    private void ToBoutiqueTrasAssignment(TempItem endItem)
    {
        foreach (BoutiqueItem item in storeHouseManager.LuckyBoutiques)
        {
            if (item.TextrueNum == endItem.PositionNumber)
            {
                boutiqueTrans = GameObject.Find("Boutique" + item.TextrueNum).transform;
            }
        }
    }

    public void ImproveLuckThenPlay()
    {        
        storeHouseManager.ShieldProbabilityClear();
    }   

    /// <summary>
    /// Fills 180 steps that shrink linearly from get toward zero, with a final 0. The target angle
    /// is three full turns plus (position - 1) slots of 22.5°. Example for position 3: getAngle =
    /// 1125 and get = (2250 - 11.25) / 180 = 12.4375°. Each later step is about 0.0691° smaller,
    /// and the steps add up to about 1125.5°.
    /// </summary>
    void ComputeRotate(TempItem endItem)
    {
        rotateList = new List<float>();
        //在转的总角度 
        float getAngle = 360 * 3 + (endItem.PositionNumber - 1) * 22.5f;

        // The steps fall linearly from get, so their sum is about half of get × 180. Doubling the
        // angle compensates, and the 11.25 (half a slot) trims the result.
        float get = (getAngle * 2 - 11.25f) / 180f;
        //每次增量
        float gett = get / 180;

        float here = 0f;

        for (int i = 0; i < 180; i++)
        {
            if (i == 179)
            {
                here = 0f;
            }
            else
            {
                here = (get - gett * i);
            }
            rotateList.Add(here);
        }

    }

    /// <summary>
    /// Improved luck shields low-level prizes; turning it off undoes both shields.
    /// </summary>
    public void ImproveLuckState(bool isImprove)
    {
        ImproveLuck = isImprove;
        if (isImprove == true)
        {
            storeHouseManager.ShieldLowLevelBoutique();
        }
        else
        {
            storeHouseManager.UnShieldProbabilityClear();
            storeHouseManager.CloseShieldLowLevelBoutique();
        }
    }

    void GetInfomThenUpdateWheelData(TempItem item, bool isimproveLuck = false)
    {
        storeHouseManager.GetInfomUpdateWheelData(item.PositionNumber, isimproveLuck);
    }

    public void UnDisPlayUpAndDownList(bool isplay)
    {
        UpButton.SetActive(isplay);
        DownButton.SetActive(isplay);
    }
    #endregion

    public void GetExtraLotteryNumber()
    {
        Boutisettlement.GetExtraLottery();
    }
    public void MessageSettlementWriteIntegral(bool isImprove)
    {
        Boutisettlement.RecordIntegralAndSave(isImprove);
    }
    /// <summary>
    /// Marks the spin as additional, which skips the charges, then starts it at once.
    /// </summary>
    public void UseAdditionalNum()
    {
        this.UseAdditional = true;
        ImproveLuck = false;
        GameObject.Find ("bg_Flash").GetComponent<UITexture>().enabled = false;
        WheelRotateStart();
    }
    public void InitIsShieldImprove()
    {
        ImproveLuck = false;
        GameObject.Find ("Tu_Sure").GetComponent<UITexture>().enabled = false;
    }

    #region Enable Btn
    /// <summary>
    /// Inverted flag: true, while spinning, disables all six button colliders; false enables them.
    /// </summary>
    public void EnableGoBackAndPlayBtn(bool isEnable)
    {
        btnGoBack.GetComponent<BoxCollider>().enabled = !isEnable;
        btnPlay.GetComponent<BoxCollider>().enabled = !isEnable;
        btnUpdateBoutiqueList.GetComponent<BoxCollider>().enabled = !isEnable;
        btnGetLuck.GetComponent<BoxCollider>().enabled = !isEnable;
        BuyGoldbtn.GetComponent<BoxCollider>().enabled = !isEnable;
        BuyDFIbtn.GetComponent<BoxCollider>().enabled = !isEnable;
    }
    /// <summary>
    /// Same inverted flag as above, for the first three buttons only.
    /// </summary>
    public void EnableOtherButton(bool isEnable)
    {
        btnGoBack.GetComponent<BoxCollider>().enabled = !isEnable;
        btnPlay.GetComponent<BoxCollider>().enabled = !isEnable;
        btnUpdateBoutiqueList.GetComponent<BoxCollider>().enabled = !isEnable;
    }
    public void UpdateBtnDisable(bool isEnable)
    {
        btnUpdateBoutiqueList.GetComponent<UIImageButton>().isEnabled = isEnable;
    }
    #endregion   

    //首次抽奖降灵动王冠
    private TempItem CreateTempItemFor()
    {
        TempItem item = new TempItem();
        item.Id = 14;
        item.Image = "diamond";
        item.IsShield = false;
        item.ItemBack = BackColor.orangePic;
        item.Level = 3;
        item.MainType = 1;
        item.Odds = 0.02157f;
        item.PositionNumber = storeHouseManager.FirstPrizePosition;
        item.Type = 2;
        item.ValueNumber = 10;
        return item;
    }
}

/// <summary>
/// Settlement counters read by the controller. Integral 0 triggers the task prize, and
/// LotteryNumber 0 together with FreeLotteryNumber 1 marks the first draw.
/// </summary>
public class SettlementNeedData
{
    private int _integral;
    private int lotteryNumber;
    private int freeLotteryNumber;
    private int _extraLotteryNumber;
    private bool warnEveryDay;
    private int taskPrize;
    public int Integral
    {
        get { return _integral; }
        set { _integral = value; }
    }
    public int LotteryNumber
    {
        get { return lotteryNumber; }
        set { lotteryNumber = value; }
    }
    public int FreeLotteryNumber
    {
        get { return freeLotteryNumber; }
        set { freeLotteryNumber = value; }
    }
    public int ExtraLotteryNumber
    {
        get { return _extraLotteryNumber; }
        set { _extraLotteryNumber = value; }
    }
    public bool WarnEveryDay
    {
        get { return warnEveryDay; }
        set { warnEveryDay = value; }
    }
    public int TaskPrize
    {
        get { return taskPrize; }
        set { taskPrize = value; }
    }
}

/// <summary>
/// A wheel slot view. ChildBack, Valuenumber and Bouque store nothing; each reads and writes the
/// scene objects "child&lt;n&gt;", "LabNum&lt;n&gt;" and "Boutique&lt;n&gt;", where n is
/// TextrueNum. So TextrueNum must be set first and those objects must exist. The setters also force
/// fixed scales.
/// </summary>
public class BoutiqueItem
{
    private int level;
    private Texture childBack;
    private Texture bouque;
    private string valuenumber;
    private int textrueNum;
    public int Level
    {
        get { return level; }
        set { level = value; }
    }
    public Texture ChildBack
    {
        get
        {
            return GameObject.Find("child" + TextrueNum).GetComponent<UITexture>().mainTexture;
        }
        set
        {
            GameObject child = GameObject.Find("child" + TextrueNum);
            child.transform.localScale = new Vector3(276.2995f, 112.0308f, 1);
            child.GetComponent<UITexture>().mainTexture = value;
        }
    }

    public string Valuenumber
    {
        get
        {
            return GameObject.Find("LabNum" + TextrueNum).GetComponent<UILabel>().text;
        }
        set
        {
            GameObject lab = GameObject.Find("LabNum" + TextrueNum);
            lab.GetComponent<UILabel>().text = value;
        }
    }

    public int TextrueNum
    {
        get { return textrueNum; }
        set { textrueNum = value; }
    }

    public Texture Bouque
    {
        get
        {
            return GameObject.Find("Boutique" + TextrueNum).GetComponent<UITexture>().mainTexture;
        }
        set
        {
            GameObject bouqueObj = GameObject.Find("Boutique" + TextrueNum);
            bouqueObj.transform.localScale = new Vector3(63, 63, 1);
            bouqueObj.GetComponent<UITexture>().mainTexture = value;
        }
    }
}

/// <summary>
/// Prize data for one draw. PositionNumber is the wheel slot that ComputeRotate aims at and that
/// the "Boutique&lt;n&gt;" lookups use.
/// </summary>
public class TempItem
{
    private int level;
    private int id;
    private int _mainType;
    private int _type;
    private float _odds;
    private int valueNumber;
    private string _imageName;
    private BackColor itemBack;
    private bool isShield;
    private int positionNumber;
    public int Level
    {
        get { return level; }
        set { level = value; }
    }
    public int Id
    {
        get { return id; }
        set { id = value; }
    }
    public int MainType
    {
        get { return _mainType; }
        set { _mainType = value; }
    }
    public int Type
    {
        get { return _type; }
        set { _type = value; }
    }
    public float Odds
    {
        get { return _odds; }
        set { _odds = value; }
    }
    public int ValueNumber
    {
        get { return valueNumber; }
        set { valueNumber = value; }
    }
    public string Image
    {
        get { return _imageName; }
        set { _imageName = value; }
    }
    public BackColor ItemBack
    {
        get { return itemBack; }
        set { itemBack = value; }
    }
    public bool IsShield
    {
        get { return isShield; }
        set { isShield = value; }
    }
    public int PositionNumber
    {
        get { return positionNumber; }
        set { positionNumber = value; }
    }
}
