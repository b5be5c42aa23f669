/*
 * Runs a seven-day sign-in reward panel and a tab for buying gift packs. On Start it may reset the
 * saved sign streak, shows or hides the first-charge button, then builds one LoginGiftBag per day
 * button from the daily reward table. Days before specSignCount are marked claimed, the day at
 * specSignCount is highlighted, and later days are normal. InitAllBagShowUI fills the shared
 * reward slots for one day, and CilckGetGain credits the current day through AwardAndSyncData,
 * which advances specSignCount. LoginGiftBag and GiftItem look up this manager on the
 * "EveryDayGain_old" object when they are constructed, so that object must exist before either is
 * created.
 */
using System;
using UnityEngine; 
using System.Collections.Generic;
using VelteLix;
public class LoginGiftManager :MonoBehaviour{

    [HideInInspector]
    public string ShowType= string.Empty;
    public UIPanel everyDay;
    public UIPanel itemGift;
    public UILabel ItemDescribe;
    /// <summary>
    /// Pack list rebuilt on every GiftClick. It is separate from characterItems, which holds the
    /// player's owned items.
    /// </summary>
    public List<ItemData> charcaterItems;
    public GameObject GiftItemPre;
    public GiftItemCenter  shoptask;

    /// <summary>
    /// One button per day. Index i is paired with DailyGainS[i], so the reward table needs at least
    /// as many entries as this list.
    /// </summary>
    public List<GameObject> AllDayBtns;
    /// <summary>
    /// Reward slots shared by every day. Child 0 holds the count label and child 2 holds the icon.
    /// There must be at least as many slots as the largest day's reward count, which is gold plus
    /// diamond plus items.
    /// </summary>
    public List<GameObject> GiftInfos;
    public UILabel TitleContentStr;

    public GameObject btnGet;
    /// <summary>
    /// This and the next two textures are the backgrounds for highlighted, normal and claimed day
    /// buttons, read by LoginGiftBag.UpdateDayBtnStateBySelf.
    /// </summary>
    public Texture lightBack; 
    public Texture downBack; 
    public Texture disableBack;
    public bool HasGet;
     
    /// <summary>
    /// This and GainDFI are the icons for the two fixed reward slots that CreateGiftBag places at
    /// index 0 (gold) and index 1.
    /// </summary>
    public Texture GainGold;
    public Texture GainDFI;      
    void Start()
    { 
        // Registered in GameData so other code can reach this panel.
        GameData.loginGiftManager = this;
           // Counts the prize indexes where PrizeHaveOrNo is false and AddUpGetPrizeStates is
           // true. A count of exactly 6 hides FirstButton, and any other count shows it.
           int doneState = 0;
            // CheckTimeContinuously is true when more than one day-of-year has passed. For
            // example, last sign on day 100 and now on day 102 gives a gap of 2, so the streak
            // resets to 0, but only when it was already 2 or more.
            if (CheckTimeContinuously() && PlayerStoreData.Instance.specSignCount >= 2)
            {
                PlayerStoreData.Instance.specSignCount = 0;
            }
            for (var i = 0; i < PlayerStoreData.Instance.PrizeHaveOrNo.Length; i++)
            {
                if (PlayerStoreData.Instance.PrizeHaveOrNo[i] == false && PlayerStoreData.Instance.AddUpGetPrizeStates[i] == true)
                {
                    doneState += 1;
                }
            }
            if (doneState == 6)
            {
            FirstButton.SetActive(false);
            }
            else
            {
            FirstButton.SetActive(true);
            }
        
          // Created here because InitALLBag, called at the end of Start, adds to it.
          AllGiftBags =new List<LoginGiftBag>(); 
        characterItems = PlayerStoreData.Instance.itemsList; 
        // A LoginGiftBag constructor calls GameObject.Find, so even this placeholder needs the
        // "EveryDayGain_old" object to exist.
        currGift = new LoginGiftBag();
        TitleContentStr.lineWidth = 675;
        if (btnGet != null && btnGet.GetComponentInChildren<UILabel>() != null)
        {
            btnGet.GetComponentInChildren<UILabel>().text =  StaticGameScripts.GetSceneScript("SignPanel").GetScript("Get");

        }
        if (FirstButton.activeSelf)
        {
            FirstButton.GetComponentInChildren<UILabel>().text = StaticGameScripts.GetSceneScript("SignPanel").GetScript("ChongZhiHaoLi");
        }
           LoginButton.GetComponentInChildren<UILabel>().text = StaticGameScripts.GetSceneScript("SignPanel").GetScript("LoginPrize");
        InitALLBag();

    }
    public GameObject FirstButton;
    public GameObject LoginButton;

    List<CharacterItemData> characterItems;

    //根据天数
    private List<LoginGiftBag> AllGiftBags;
    private LoginGiftBag currGift;  
    public UIImageButton everyDayGift;
    public UIImageButton payGift;
    public UIImageButton packGift;
    /// <summary>
    /// Selects the daily tab and builds all day bags from the saved streak, then shows the current
    /// day.
    /// </summary>
    void InitALLBag()
    {      
        ShowType = "EveryDay";
        Debug.Log(ShowType);
        CommonFunction.ChangeButtonStatus(everyDayGift, "selectCard_newUp");
        CommonFunction.ChangeButtonStatus(payGift, "selectCard_new");
        CommonFunction.ChangeButtonStatus(packGift, "selectCard_new");      
        Debug.Log("PlayerStoreData.Instance.specSignCount:"+PlayerStoreData.Instance.specSignCount);
        GameObjectUtil.hide(itemGift.gameObject);
        GameObjectUtil.show(everyDay.gameObject);

        // Caps the streak at 6 so it indexes the seventh bag. A count of 7 becomes 6, so the loop
        // below marks days 1–6 claimed and keeps day 7 as the current day.
        if (PlayerStoreData.Instance.specSignCount >= 7)
        {
             
            PlayerStoreData.Instance.specSignCount = 6;
        }
        for (int i = 0; i < AllDayBtns.Count; i++)
        {
            LoginGiftBag login = new LoginGiftBag();
            login.DayId = i + 1;
            login.DayBtn = AllDayBtns[i];
            login.GetBtn = btnGet;
            // Gift contents come from DailyGainS[i], built once here and reused whenever the day
            // is shown.
            login.GiftBag = CreateGiftBag(i);
            // Example with specSignCount 3: indexes 0–2 (days 1–3) are HasReward, index 3 (day 4)
            // is highlighted, and indexes 4–6 are Normal.
            if (i < PlayerStoreData.Instance.specSignCount)
            {
                login.DayBtnState = DayBtnState.HasReward;
                login.GetBtnState = false;

            }
            else if (i == PlayerStoreData.Instance.specSignCount)
            {
                Debug.Log("setting jin can click");
                login.DayBtnState = DayBtnState.Cilcked;
                // The Get button is enabled only for the current day, and only when CheckRwardTime
                // allows a claim now.
                if (CheckRwardTime())
                {
                    login.GetBtnState = true;                 
                }
                else
                {
                   
                    login.GetBtnState = false;
                }
               
               
            }
            else
            {
                login.DayBtnState = DayBtnState.Normal;
                login.GetBtnState = false;
            }
            AllGiftBags.Add(login);
            login.UpdateDayBtnStateBySelf();
            
        }
        Debug.Log("InitALLBag");
        InitAllBagShowUI(PlayerStoreData.Instance.specSignCount);


    }
   /// <summary>
   /// Shows one day's rewards, using a zero-based index, in the shared slots and makes that day the
   /// one CilckGetGain will claim.
   /// </summary>
   public void InitAllBagShowUI(int showdayID)
   {
            Debug.Log("InitAllBagShowUI:" + showdayID);
            if (showdayID >= 6)
            {
            showdayID = 6;
            } 
            // Reading GiftBag also calls HideNotUseGiftInfo. A day with one extra item leaves
            // slots 0–2 active and hides the rest.
            List<GiftItem> NowGiftBag = AllGiftBags[showdayID].GiftBag;
            // The Get button follows the shown day's GetBtnState, so viewing a claimed or future
            // day hides it.
            btnGet.SetActive(AllGiftBags[showdayID].GetBtnState);
            AllGiftBags[showdayID].DayBtnState = DayBtnState.Cilcked;
            AllGiftBags[showdayID].UpdateDayBtnStateBySelf();
            for (int j = 0; j < NowGiftBag.Count; j++)
            {
                GiftInfos[j].transform.GetChild(2).GetComponentInChildren<UITexture>().mainTexture = NowGiftBag[j].GiftPic;
                GiftInfos[j].transform.GetChild(0).GetComponentInChildren<UILabel>().text = NowGiftBag[j].Count.ToString();
            }
            currGift = AllGiftBags[showdayID];

            foreach (LoginGiftBag LoginGift in AllGiftBags)
            {
                Debug.Log("LoginGift.DayId:"+ LoginGift.DayId+"  LoginGift.DayBtnState:"+LoginGift.DayBtnState+" LoginGift.GetBtnState:"+ LoginGift.GetBtnState);
                // Every other unclaimed day goes back to Normal, which leaves a single highlighted
                // day.
                if (LoginGift.DayId != showdayID + 1 && LoginGift.DayBtnState != DayBtnState.HasReward)
                {
                    LoginGift.DayBtnState = DayBtnState.Normal;
                    LoginGift.UpdateDayBtnStateBySelf();
                }
                // While the streak is 0, claimed states are undone. The collider is turned back on
                // by hand because the HasReward branch of UpdateDayBtnStateBySelf disables it and
                // no other branch enables it.
                if (PlayerStoreData.Instance.specSignCount == 0 && LoginGift.DayBtnState == DayBtnState.HasReward)
                {
                    Debug.Log("specSignCount3");
                    LoginGift.DayBtnState = DayBtnState.Normal;
                    LoginGift.DayBtn.GetComponent<BoxCollider>().enabled = true;
                    LoginGift.UpdateDayBtnStateBySelf();
                }
            }
    }
    /// <summary>
    /// Activates the first showNum slots and hides the others. With showNum 3, indexes 0–2 are
    /// shown; with 0, all are hidden.
    /// </summary>
    public void HideNotUseGiftInfo(int showNum)
    {
        for (int i = 0; i < GiftInfos.Count; i++)
        {
            if (i > showNum - 1)
            {
                GiftInfos[i].SetActive(false);
            }
            else
            {
                GiftInfos[i].SetActive(true);
            }
        }
    }
    /// <summary>
    /// Builds the bag layout that AwardAndSyncData relies on: index 0 is gold, index 1 is
    /// GainMoney, then items paired by position from two space-separated lists. For example,
    /// GainItemId "2001 2005" with ItemNum "3 1" gives 2001×3 and 2005×1, four entries in all.
    /// ItemNum must have at least as many numeric entries as GainItemId, or parsing or indexing
    /// throws.
    /// </summary>
    List<GiftItem> CreateGiftBag(int DayId)
    {
        List<GiftItem> allGifts =  new List<GiftItem>();
        DailyGainS dailyGains = StaticGameData.SignRewardS.DailyGainS[DayId];
        string[] itemIDs = dailyGains.GainItemId.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string[] allNums = dailyGains.ItemNum.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        GiftItem Gold = new GiftItem();
        Gold.Id = 0;
        Gold.GiftPic = GainGold;
        Gold.Count = dailyGains.GainGold;
        allGifts.Add(Gold);

        GiftItem DFI = new GiftItem();
        DFI.Id = 1;
        DFI.GiftPic = GainDFI;
        DFI.Count = dailyGains.GainMoney;
        allGifts.Add(DFI);
        if (itemIDs.Length!=0 && itemIDs.Length!=0)
        {
            for (int i = 0; i < itemIDs.Length; i++)
            {
                GiftItem NewItem = new GiftItem();
                NewItem.Id = int.Parse(itemIDs[i]);
                // The icon is loaded from Resources by ID. The as-cast yields null when the asset
                // is missing or is not a Texture.
                NewItem.GiftPic = Resources.Load("Texture/Item/bg_"+ itemIDs[i]) as Texture;
                NewItem.Count = int.Parse(allNums[i]);
                allGifts.Add(NewItem);
            }
        }
        return allGifts;


    }
    /// <summary>
    /// Claims currGift when the network is reported available. The award step increments
    /// specSignCount, so the final InitAllBagShowUI moves the highlight to the next day. When the
    /// network is unavailable, it shows the warning panel and destroys this panel's parent.
    /// </summary>
    public void CilckGetGain()
    {
        StartCoroutine(CheckNetwork.Instance.Check());
        if (CheckNetwork.Instance.Available)
        {
            CommonFunction.ShowSuccess(StaticGameScripts.GetSceneScript("Shop").GetScript("BuyGetPriceSuccess"));
            currGift.AwardAndSyncData(characterItems);
            Debug.Log("开始同步");
            currGift.DayBtnState = DayBtnState.HasReward;
            currGift.GetBtnState = false;
            currGift.UpdateDayBtnStateBySelf();
            // Stored with DateTime.ToString and read back with DateTime.Parse by the time checks,
            // both using the current culture.
            PlayerStoreData.Instance.lastSignTime = NetTime.NTPTimeClient.GetInternetTime().ToString();
            UpdateUIData();
            Debug.Log("CilckGetGain");
            InitAllBagShowUI(PlayerStoreData.Instance.specSignCount);
        }
        else
        {
         
            TiShiWarn();
            Destroy(transform.parent.gameObject);
        }
    }
    /// <summary>
    /// True when no sign time is saved. Otherwise it is true when the day-of-year differs by at
    /// least 1 and the hour is 4 or later, because Hour - 3 must be above 0. Last sign on day 120,
    /// now day 121 at 05:00 gives true; at 03:30 it gives false. Because of Abs, day 365 followed
    /// by day 1 gives 364, which is still true. A parse or network-time exception gives false.
    /// </summary>
    public bool CheckRwardTime()
    {
     
        StartCoroutine(CheckNetwork.Instance.Check());
        try
        {
            if (string.IsNullOrEmpty(PlayerStoreData.Instance.lastSignTime))
            {
                return true;
            }
            else
            {
                DateTime lasttime = DateTime.Parse(PlayerStoreData.Instance.lastSignTime);
                DateTime realTimeNow = NetTime.NTPTimeClient.GetInternetTime();
                if (Mathf.Abs(lasttime.DayOfYear - realTimeNow.DayOfYear) >= 1 && realTimeNow.Hour - 3 > 0)
                {
                    return true;
                }
              
            }
           
        }
        catch
        {
            Debug.Log("nohasTime");
        }
        return false;
    }
    /// <summary>
    /// Same test without Abs, so the current day-of-year must be later than the last one, and hour
    /// 3 already passes because the check is &gt;= 0.
    /// </summary>
    public bool CheckRwardTimeClone()
    {

        StartCoroutine(CheckNetwork.Instance.Check());
        try
        {
            if (string.IsNullOrEmpty(PlayerStoreData.Instance.lastSignTime))
            {
                return true;
            }
            else
            {
                DateTime lasttime = DateTime.Parse(PlayerStoreData.Instance.lastSignTime);
                DateTime realTimeNow = NetTime.NTPTimeClient.GetInternetTime();
                if(realTimeNow.DayOfYear - lasttime.DayOfYear >= 1 && realTimeNow.Hour - 3 >= 0)
                {
                    return true;
                }
                

            }

        }
        catch
        {
            Debug.Log("nohasTime");
        }
        return false;
    }
    /// <summary>
    /// Finds the labels by object name, so both objects must exist in the scene.
    /// </summary>
    private void UpdateUIData()
    {
        GameObject.Find("Money_NUM").GetComponent<UILabel>().text = PlayerStoreData.Instance.Gold.ToString();
        GameObject.Find("DFI_NUM").GetComponent<UILabel>().text = PlayerStoreData.Instance.Diamond.ToString();
    }
    /// <summary>
    /// True only for a gap of more than one day-of-year: day 100 to day 101 gives false, and day
    /// 100 to day 102 gives true. An empty or unreadable lastSignTime throws inside the try and
    /// gives false, so a player who never signed is never reset.
    /// </summary>
    public bool CheckTimeContinuously()
    {
        try
        {
           
            DateTime lasttime = DateTime.Parse(PlayerStoreData.Instance.lastSignTime);
            Debug.Log("lasttime="+ lasttime);
            DateTime realTimeNow = NetTime.NTPTimeClient.GetInternetTime();
             Debug.Log("lasttime=" + realTimeNow);
            Debug.Log("realTimeNow.DayOfYear - lasttime.DayOfYear=" + (realTimeNow.DayOfYear - lasttime.DayOfYear));
            Debug.Log("realTimeNow.Hour - 3=" + (realTimeNow.Hour - 3));
            if (realTimeNow.DayOfYear - lasttime.DayOfYear > 1)
            {
                return true;
            }
            return false;
        }
        catch
        {
            return false;
        }

    }
    /// <summary>
    /// Loads the warning prefab and parents it under the object named FunctionPanelParent.
    /// </summary>
    private void TiShiWarn()
    {
        GameObject tishiPre = Resources.Load("FunctionPanel/TishiPanel") as GameObject;
        GameObject tishi = (GameObject)Instantiate(tishiPre);
        tishi.transform.parent = GameObject.Find("FunctionPanelParent").transform;
    }
    /// <summary>
    /// Switches to the pack tab and rebuilds the pack cards. Cards from the previous call are
    /// destroyed first, so repeated clicks do not stack duplicates.
    /// </summary>
    public void GiftClick()
    {
        ShowType = "Gift";
        Debug.Log(ShowType);
        CommonFunction.ChangeButtonStatus(everyDayGift, "selectCard_new");
        CommonFunction.ChangeButtonStatus(payGift, "selectCard_new");
        CommonFunction.ChangeButtonStatus(packGift, "selectCard_newUp");
        GameObjectUtil.hide(everyDay.gameObject);
        GameObjectUtil.show(itemGift.gameObject);
        charcaterItems = new List<ItemData>();
        List<ItemPackData> items = StaticGameData.ItemPackList;
        foreach(ItemPackData item in items)
        {
            // Only packs with ItemID below 2113 are listed. The cast requires each ItemPackData to
            // be an ItemData.
            if (item.ItemID <2113)
            {
                charcaterItems.Add((ItemData)item);
            }
           
        }
       
        if (shopTaskItemListClon != null)
        {
            foreach (GameObject go in shopTaskItemListClon)
            {
                Destroy(go);
            }
        }
        shopTaskItemListClon = new List<GameObject>();
        // Cards are laid out in a row: index 0 at x -343, index 1 at -173, index 2 at -3, and so
        // on.
        for (int i = 0; i < charcaterItems.Count; i++)
        {

            // 实例化商品项目        
            GameObject clon = (GameObject)Instantiate(GiftItemPre);

            // 指定父亲       
            clon.transform.parent = GameObject.Find("ItemGift").transform;

            // 指定位置(这里 * 170 是每个商品之间的间距)       
            clon.transform.localPosition = new Vector3(i * 170-343, -15, -10);
            // 指定偏移 
            clon.transform.localRotation = new Quaternion(0, 0, 0, 0);
            // 指定缩放 
            clon.transform.localScale = new Vector3(1, 1, 1);

            if (shopTaskItemListClon != null)
            {
                shopTaskItemListClon.Add(clon);
            }
            // 获取克隆物体身上的GiftItemCenter脚本，重新给数据

            shoptask = clon.GetComponent<GiftItemCenter>();
            shoptask.data = charcaterItems[i];
            shoptask.ItemName.text = charcaterItems[i].ItemName.ToString();
            shoptask.ItemPrice.text = charcaterItems[i].Price.ToString() + "元钱";
            shoptask.ItemPic.spriteName = "bg_" + charcaterItems[i].ItemID;
            Debug.Log(charcaterItems[i].ItemDescribe); 
        };
    }
    /// <summary>
    /// Cards from the last GiftClick, kept so the next call can destroy them.
    /// </summary>
    private List<GameObject> shopTaskItemListClon;
    /// <summary>
    /// Only starts payment with the item ID as a string. Pack contents are credited later in
    /// buyItemSuccess.
    /// </summary>
    public void BuyItem(ItemData item, GameObject btn)
    {

        Debug.Log("购买礼包~");
        CommonFunction.zhiFuOther(item.ItemID.ToString());

    }

    /// <summary>
    /// Maps the payment ID to a pack ID through the charge table for the current pay channel, then
    /// credits each element. For example, elemID 2005 with num 3 calls BuyItem(2005, 3), while
    /// elemID 12 calls BuyGun(12). Returns the pack's money value. The lookup result must parse as
    /// an int.
    /// </summary>
    public string buyItemSuccess(string payID)
    {
        CommonFunction.ShowSuccess(StaticGameScripts.GetSceneScript("Shop").GetScript("BuyPackageSuccess"));
        Debug.Log("payID:" + payID);
        string itemID = StaticGameData.GetChargeLevelData(GlobalPlayerInfo.Instance.payChannel.ToString(), payID);
        Debug.Log("itemID:" + itemID);
        ItemPackData data = StaticGameData.getItemPackData(int.Parse(itemID));
        foreach (PackElement e in data.elements)
        {
            if (e.elemID > 2000)
            {
                PlayerStoreData.Instance.BuyItem(e.elemID, e.num);
            }
            else
            {
                PlayerStoreData.Instance.BuyGun(e.elemID);
            }

        }
        return data.money;
    }
    public void GetItemDescribe(ItemData data,GameObject btn)
    {
        ItemDescribe.text = data.ItemDescribe;
    }

}

/// <summary>
/// State for one sign-in day: its button, the shared Get button, its reward list, its display state
/// and whether it can be claimed.
/// </summary>
public class LoginGiftBag
{


    private int dayID;     
    private GameObject dayBtn;
    private GameObject _getBtn;
    private List<GiftItem> _giftBag;
    private DayBtnState dayBtnState;
    private bool _getBtnState;
    /// <summary>
    /// A field initializer runs on every construction, so GameObject.Find must succeed each time or
    /// GetComponent is called on null.
    /// </summary>
    LoginGiftManager loginGift = GameObject.Find("EveryDayGain_old").GetComponent<LoginGiftManager>();
    public int DayId
    {
        get
        {
            return dayID;
        }

        set
        {
            dayID = value;
        }
    }

    public GameObject DayBtn
    {
        get
        {
            return dayBtn;
        }

        set
        {
            dayBtn = value;
        }
    }

    public GameObject GetBtn
    {
        get
        {
            return _getBtn;
        }

        set
        {
            _getBtn = value;
        }
    }

    public List<GiftItem> GiftBag
    {
        get
        {
            // Each read of GiftBag also resizes the visible reward slots to this bag's count.
            loginGift.HideNotUseGiftInfo(_giftBag.Count);
            return _giftBag;
        }

        set
        {
            _giftBag = value;
        }
    }

    public DayBtnState DayBtnState
    {
        get
        {
            return dayBtnState;
        }

        set
        {
            dayBtnState = value;
        }
    }

    public bool GetBtnState
    {
        get
        {
            return _getBtnState;
        }

        set
        {
            _getBtnState = value;
        }
    }

    /// <summary>
    /// Assumes the CreateGiftBag layout: it adds index 0 to Gold and index 1 to Diamond, credits
    /// every later entry as an item, then advances the streak by one.
    /// </summary>
    public void AwardAndSyncData(List<CharacterItemData> HasItemList)
    {
        //评估奖励               
        List<CharacterItemData> GetItemList = new List<CharacterItemData>();
        PlayerStoreData.Instance.Gold += _giftBag[0].Count;
        PlayerStoreData.Instance.Diamond += _giftBag[1].Count;
        Debug.Log("同步当前的首冲礼包");
        for (int i = 2; i < _giftBag.Count; i++)
        {

            CharacterItemData item = new CharacterItemData();
            item.itemID = _giftBag[i].Id;
            item.number = _giftBag[i].Count;
            GetItemList.Add(item);
        }      
        Debug.Log("开始同步首冲礼包");
        for (int i = 0; i < GetItemList.Count; i++)
        {
            PlayerStoreData.Instance.BuyItem(GetItemList[i].itemID, GetItemList[i].number);
        }

        PlayerStoreData.Instance.specSignCount += 1;
        Debug.Log("保存完毕 现在的的签到次数" + PlayerStoreData.Instance.specSignCount);
    }

    /// <summary>
    /// Labels normal and highlighted days by formatting the DayNumber script with dayID. A claimed
    /// day shows the HasGet text and has its collider turned off.
    /// </summary>
    public void UpdateDayBtnStateBySelf()
    {
        string DayGift = StaticGameScripts.GetSceneScript("SignPanel").GetScript("DayNumber");
        string HasGet= StaticGameScripts.GetSceneScript("SignPanel").GetScript("HasGet");
        switch (DayBtnState)
        {
            case DayBtnState.Normal:
                dayBtn.GetComponentInChildren<UITexture>().mainTexture = loginGift.downBack;
                dayBtn.GetComponentInChildren<UILabel>().text = string.Format(DayGift,dayID);
                break;
            case DayBtnState.Cilcked:     
                dayBtn.GetComponentInChildren<UITexture>().mainTexture = loginGift.lightBack;
                dayBtn.GetComponentInChildren<UILabel>().text = string.Format(DayGift,dayID);
                break;
            case DayBtnState.HasReward:
                dayBtn.GetComponentInChildren<UITexture>().mainTexture = loginGift.disableBack;
                dayBtn.GetComponentInChildren<UILabel>().text =HasGet;
                dayBtn.GetComponent<BoxCollider>().enabled = false;
                break;

        }
    }




}

/// <summary>
/// One reward entry. Id 0 is gold, Id 1 is the second currency, and any other Id is an item ID
/// taken from the reward table.
/// </summary>
public class GiftItem
{
    

    private int id;
    private Texture giftPic;
    private int count;
    private bool _canClickGet;
    /// <summary>
    /// Like LoginGiftBag, construction runs GameObject.Find, so every GiftItem also needs the
    /// "EveryDayGain_old" object to exist.
    /// </summary>
    LoginGiftManager loginGift = GameObject.Find("EveryDayGain_old").GetComponent<LoginGiftManager>();
    public Texture GiftPic
    {
        get
        {
            return giftPic;
        }

        set
        {
            giftPic = value;
        }
    }

     
    public int Count
    {
        get
        {
            return count;
        }

        set
        {
            count = value;
        }
    }

    public int Id
    {
        get
        {
            return id;
        }

        set
        {
            id = value;
        }
    }
}
