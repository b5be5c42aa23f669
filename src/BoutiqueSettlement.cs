using UnityEngine;

/// <summary>
/// 结算: what a draw costs, giving the drawn prize to the save, and the wheel's counts (draws, free
/// and extra draws, points left to the task prize), kept in PlayerPrefs.
/// </summary>
public class BoutiqueSettlement : MonoBehaviour
{
    // 抽奖 (a paid draw), 提升幸运 (the luck option) and 刷新 (new prizes on the wheel).
    public int chouJiangDiamond = 10;
    public int improveLuckDiamond = 5;
    public int updateWheelGold = 500;
    // Draws needed for the task prize (积分 counts down from here).
    public int integralTarget = 10;
    // Each this many draws give one extra draw.
    public int extraLotteryEvery = 10;

    public SettlementNeedData settlement;
    // 积分奖品: the task prize now shown.
    public TempItem prizeByJiFen;

    private const string KEY = "LuckWheel";
    private bool isPaid;
    // A draw refused for too little money gives nothing and is not counted; the luck option paid
    // for it is given back.
    private bool refused;
    private bool luckRefused;
    private int luckPaid;
    private int extraGivenAt;
    // The prize last given by ReturnPackage and what it paid back, so a draw is given only once.
    private TempItem packagedItem;
    private PrizeData packagedReturn;

    void Awake()
    {
        LoadSettlement();
    }

    void Start()
    {
        CheckTaskPrize();
    }

    void OnDestroy()
    {
        SaveSettlement();
    }

    #region Data

    private void LoadSettlement()
    {
        settlement = new SettlementNeedData();
        settlement.Integral = PlayerPrefs.GetInt(KEY + "Integral", integralTarget);
        settlement.LotteryNumber = PlayerPrefs.GetInt(KEY + "LotteryNumber", 0);
        settlement.FreeLotteryNumber = PlayerPrefs.GetInt(KEY + "FreeLotteryNumber", 1);
        settlement.ExtraLotteryNumber = PlayerPrefs.GetInt(KEY + "ExtraLotteryNumber", 0);
        settlement.WarnEveryDay = PlayerPrefs.GetInt(KEY + "WarnEveryDay", 1) == 1;
        settlement.TaskPrize = PlayerPrefs.GetInt(KEY + "TaskPrize", 0);
        extraGivenAt = PlayerPrefs.GetInt(KEY + "ExtraGivenAt", 0);
        // One free draw a day.
        string today = System.DateTime.Now.ToString("yyyy-MM-dd");
        if (PlayerPrefs.GetString(KEY + "Day", string.Empty) != today)
        {
            settlement.FreeLotteryNumber = 1;
            settlement.WarnEveryDay = true;
            PlayerPrefs.SetString(KEY + "Day", today);
            SaveSettlement();
        }
    }

    private void SaveSettlement()
    {
        if (settlement == null)
        {
            return;
        }
        PlayerPrefs.SetInt(KEY + "Integral", settlement.Integral);
        PlayerPrefs.SetInt(KEY + "LotteryNumber", settlement.LotteryNumber);
        PlayerPrefs.SetInt(KEY + "FreeLotteryNumber", settlement.FreeLotteryNumber);
        PlayerPrefs.SetInt(KEY + "ExtraLotteryNumber", settlement.ExtraLotteryNumber);
        PlayerPrefs.SetInt(KEY + "WarnEveryDay", settlement.WarnEveryDay ? 1 : 0);
        PlayerPrefs.SetInt(KEY + "TaskPrize", settlement.TaskPrize);
        PlayerPrefs.SetInt(KEY + "ExtraGivenAt", extraGivenAt);
        PlayerPrefs.Save();
    }

    private BoutiqueStoreHouseManager StoreHouse()
    {
        return GetComponent<BoutiqueStoreHouseManager>();
    }

    // The saved task prize, or a new one drawn when there is none.
    private void CheckTaskPrize()
    {
        if (prizeByJiFen != null)
        {
            return;
        }
        BoutiqueStoreHouseManager storeHouse = StoreHouse();
        if (storeHouse == null)
        {
            return;
        }
        prizeByJiFen = settlement.TaskPrize != 0 ? storeHouse.FindBoutique(settlement.TaskPrize) : null;
        if (prizeByJiFen == null)
        {
            prizeByJiFen = storeHouse.TaskBoutiqueByOdds();
            settlement.TaskPrize = prizeByJiFen.Id;
            SaveSettlement();
        }
    }

    #endregion

    #region Pay

    /// <summary>
    /// Takes the price of a draw. With too few diamonds nothing is taken, the notice shows, and the
    /// draw that follows gives nothing.
    /// </summary>
    public void AreYouPayChouJiang()
    {
        if (Pay(chouJiangDiamond, false, "幸运轮盘抽奖"))
        {
            isPaid = true;
            CommonFunction.gamePointHandle(VelteLix.GamePointState.CLICK_LUCKY_CHEEL_COUNT);
            return;
        }
        refused = true;
        if (luckPaid > 0)
        {
            PlayerStoreData.Instance.Diamond += luckPaid;
            PlayerStoreData.Instance.SaveData();
            luckPaid = 0;
        }
    }

    /// <summary>
    /// Takes the price of the luck option; without it the draw keeps the normal odds.
    /// </summary>
    public void AreYouPayImproveLuck()
    {
        if (Pay(improveLuckDiamond, false, "幸运轮盘提升幸运"))
        {
            luckPaid = improveLuckDiamond;
            return;
        }
        luckRefused = true;
        BoutiqueStoreHouseManager storeHouse = StoreHouse();
        if (storeHouse != null)
        {
            storeHouse.UnShieldProbabilityClear();
        }
    }

    public void AreYouUpDateWheel()
    {
        Pay(updateWheelGold, true, "幸运轮盘刷新");
    }

    private bool Pay(int price, bool isGold, string what)
    {
        PlayerStoreData data = PlayerStoreData.Instance;
        if ((isGold ? data.Gold : data.Diamond) < price)
        {
            Debug.Log("not enough " + (isGold ? "gold" : "diamond") + " for " + what);
            ShowNotEnough();
            return false;
        }
        if (isGold)
        {
            data.Gold -= price;
        }
        else
        {
            data.Diamond -= price;
        }
        CommonFunction.gamePointHandle(VelteLix.GamePointState.CONSUME_RECORD_LIST, price + "#" + what + "#" + (isGold ? "金币" : "钻石"));
        data.SaveData();
        return true;
    }

    private void ShowNotEnough()
    {
        LuckyWheelController wheel = (LuckyWheelController)FindObjectOfType(typeof(LuckyWheelController));
        GameObject anchor = GameObject.Find("Anchor");
        if (wheel == null || wheel.WarnPreFab == null || anchor == null)
        {
            return;
        }
        GameObject warn = (GameObject)Instantiate(wheel.WarnPreFab);
        warn.transform.parent = anchor.transform;
        warn.transform.localPosition = Vector3.zero;
        warn.transform.localScale = Vector3.one;
        UILabel label = warn.GetComponentInChildren<UILabel>();
        TextScript script = StaticGameScripts.GetSceneScript("LuckWheel");
        if (label != null && script != null)
        {
            label.text = script.GetScript("WranBuyToken");
        }
    }

    #endregion

    #region Record

    /// <summary>
    /// Counts a finished draw. A draw that was not paid used the free draw, else an extra one.
    /// </summary>
    public void RecordLotteryNumber()
    {
        luckPaid = 0;
        if (refused)
        {
            return;
        }
        settlement.LotteryNumber++;
        if (!isPaid)
        {
            if (settlement.FreeLotteryNumber == 1)
            {
                settlement.FreeLotteryNumber = 0;
            }
            else if (settlement.ExtraLotteryNumber > 0)
            {
                settlement.ExtraLotteryNumber--;
            }
        }
        isPaid = false;
        settlement.WarnEveryDay = false;
        SaveSettlement();
    }

    /// <summary>
    /// One point nearer the task prize a draw, two with the luck option; the prize comes at 0.
    /// </summary>
    public void RecordIntegralAndSave(bool isImprove)
    {
        if (refused)
        {
            return;
        }
        if (luckRefused)
        {
            isImprove = false;
        }
        settlement.Integral = Mathf.Max(0, settlement.Integral - (isImprove ? 2 : 1));
        SaveSettlement();
    }

    /// <summary>
    /// Gives one extra draw each time the draw count reaches a multiple of extraLotteryEvery. It is
    /// the last step of a draw, so a refusal ends here.
    /// </summary>
    public void GetExtraLottery()
    {
        luckRefused = false;
        if (refused)
        {
            refused = false;
            return;
        }
        int reached = settlement.LotteryNumber / extraLotteryEvery * extraLotteryEvery;
        if (reached > 0 && reached > extraGivenAt)
        {
            settlement.ExtraLotteryNumber++;
            extraGivenAt = reached;
            SaveSettlement();
        }
    }

    #endregion

    #region Prize

    /// <summary>
    /// Gives the drawn prize to the save, once for each drawn item. Returns what was paid instead
    /// when the player already has it (返还), else null.
    /// </summary>
    public PrizeData ReturnPackage(TempItem item)
    {
        if (item == packagedItem)
        {
            return packagedReturn;
        }
        packagedItem = item;
        packagedReturn = refused ? null : GiveBoutique(item);
        return packagedReturn;
    }

    /// <summary>
    /// The points reached 0: gives the task prize, shows it, and starts counting again.
    /// </summary>
    public void ShowTaskPrize()
    {
        CheckTaskPrize();
        settlement.Integral = integralTarget;
        if (prizeByJiFen == null)
        {
            SaveSettlement();
            return;
        }
        TempItem prize = prizeByJiFen;
        PrizeData back = GiveBoutique(prize);
        SaveSettlement();
        ShowPrizeTip(prize, back);
    }

    private PrizeData GiveBoutique(TempItem item)
    {
        PlayerStoreData data = PlayerStoreData.Instance;
        PrizeData back = null;
        switch (item.MainType)
        {
            case 1:
                if (item.Type == 1)
                {
                    data.Gold += item.ValueNumber;
                }
                else
                {
                    data.Diamond += item.ValueNumber;
                }
                break;
            case 2:
                data.BuyItem(item.Type, item.ValueNumber);
                break;
            case 3:
                if (data.HasGun(item.Type))
                {
                    back = ReturnPrize(item);
                }
                else
                {
                    data.BuyGun(item.Type);
                }
                break;
            case 4:
                CharacterStoreData hero = data.getCharData(item.Type);
                if (hero == null || !hero.isLocked)
                {
                    back = ReturnPrize(item);
                }
                else
                {
                    hero.isLocked = false;
                    Counter.OnUnlockChar(item.Type);
                    // Hero 4 comes with gun 51, as when she is unlocked by stars.
                    if (item.Type == 4 && !data.HasGun(51))
                    {
                        data.BuyGun(51);
                    }
                }
                break;
            default:
                back = ReturnPrize(item);
                break;
        }
        if (back != null)
        {
            if (back.Type == Prizetype.Gold)
            {
                data.Gold += back.Num;
            }
            else
            {
                data.Diamond += back.Num;
            }
        }
        Debug.Log("LuckWheel prize " + item.Id + " X" + item.ValueNumber + (back != null ? " returned as " + back.Type + " X" + back.Num : string.Empty));
        data.SaveData();
        return back;
    }

    private PrizeData ReturnPrize(TempItem item)
    {
        BoutiqueStoreHouseManager storeHouse = StoreHouse();
        if (storeHouse != null)
        {
            return storeHouse.ReturnPrizeOf(item);
        }
        return new PrizeData(Prizetype.Gold, 500 * Mathf.Max(1, item.Level));
    }

    private void ShowPrizeTip(TempItem prize, PrizeData back)
    {
        LuckyWheelController wheel = (LuckyWheelController)FindObjectOfType(typeof(LuckyWheelController));
        GameObject panel = GameObject.Find("HeadInfoPanel");
        TextScript script = StaticGameScripts.GetSceneScript("LuckWheel");
        if (wheel == null || wheel.TipPreFab == null || panel == null || script == null)
        {
            return;
        }
        GameObject tip = (GameObject)Instantiate(wheel.TipPreFab);
        tip.transform.parent = panel.transform;
        tip.transform.localPosition = new Vector3(40, -150, -50);
        tip.transform.localScale = Vector3.one;
        BoutiquesInTip inTip = tip.GetComponent<BoutiquesInTip>();
        if (inTip == null)
        {
            return;
        }
        if (back == null)
        {
            BoutiqueStoreHouseManager storeHouse = StoreHouse();
            inTip.WarnGetTokenAndWearon(script.GetScript("SrueYouGet"), prize.ValueNumber.ToString(), storeHouse != null ? storeHouse.LoadBoutiquePic(prize) : null, false);
        }
        else
        {
            inTip.WarnGetTokenAndWearon(script.GetScript("YouHasbeen"), back.Num.ToString(), back.Type == Prizetype.Gold ? wheel.GoldTex : wheel.DfiTex, false);
        }
    }

    #endregion
}
