/*
 * Builds the display data for a level's task briefing, the post-battle sale offers and the
 * discount promotion, and hands each to the TaskStringAll component on the same GameObject to
 * draw. ShowStartTaskBattle pulls the map's task, player progress and mission lists from
 * TaskModule and picks a usable recommended gun. TaskBattleSell and TuiJianWeaponBattleSell choose
 * a weapon or item to advertise. ShowItemPromotion calls DecideDiscountItem, which stores the
 * chosen offer and its discounted price in fields. BuyItemPack and BuyWeapon later deduct that
 * stored discountPrice, so a promotion must be decided before a purchase is charged.
 */
using UnityEngine; 
using System.Collections.Generic;

/// <summary>
/// All level task panelhandler. this script be defined in HUD parent object = StringOnTask
/// </summary>
public class AllLevelTaskPanelhandler : MonoBehaviour
{
    /// <summary>
    /// Currency icons: a pay type of 0 selects TuGold, any other value selects TuDiamond, for both
    /// weapons (payType) and items (BuyType).
    /// </summary>
    public Texture TuGold;
    public Texture TuDiamond;

    /// <summary>
    /// Panel roots handed to TaskStringAll as PanelSelf: TaskSuccessPanel for weapon offers,
    /// TaskFailPanel for item offers, TaskShowPanel for the briefing, CommoditymarketPanel for the
    /// discount promotion.
    /// </summary>
    public GameObject TaskSuccessPanel;
    public GameObject TaskFailPanel;
    public GameObject TaskShowPanel;
    public GameObject CommoditymarketPanel;
    public GameObject NotEnoughToPayPanel;
    public GameObject UnLockCharacterPanel;
    /// <summary>
    /// Shown or hidden to match PlayerStoreData.AutoFire each time the briefing opens.
    /// </summary>
    public GameObject autoFireImage; //自动开火
    /// <summary>
    /// 促销的道具
    /// </summary>
    private ItemData SaleItem = null;
    /// <summary>
    /// 促销的武器
    /// </summary>
    private WeaponData SaleWeapon = null;
    /// <summary>
    /// 带推荐状的武器
    /// </summary>
    private WeaponData TuiJianWeapon = null;

    /// <summary>
    /// 促销武器功能面板上的购买价格提示
    /// </summary>
    public UILabel BtnWords;
    /// <summary>
    /// 促销武器购买button
    /// </summary>
    public GameObject BtnGobj;
    /// <summary>
    /// 促销道具功能面板上的购买价格提示
    /// </summary>
    public UILabel btnWords2;
    /// <summary>
    /// 促销道具购买button
    /// </summary>
    public GameObject btnGobj2;

    /// <summary>
    /// Price after discount, set by DecideDiscountItem and charged by BuyItemPack and BuyWeapon.
    /// Worked example: Price 1000 and discount 20 give (int)(1000 * 80 / 100f) = 800.
    /// </summary>
    private int discountPrice;
    /// <summary>
    /// Pack chosen by DecideDiscountItem, or null when the weapon won the roll; ShowItemPromotion
    /// shows the pack whenever this is set.
    /// </summary>
    private ItemPackData discountItem = null;
    /// <summary>
    /// Assigned only when the weapon wins the roll in DecideDiscountItem, which does not clear it
    /// first.
    /// </summary>
    private WeaponData discountWeapon = null;
    /// <summary>
    /// 促进武器概率
    /// </summary>
    public float promoteWeaponRate = 0.75f;

    /// <summary>
    /// 打折武器概率
    /// </summary>
    public float weaponDiscountRate = 0.25f;

    /// <summary>
    /// Filled by TaskModule.GetDataByScene in ShowStartTaskBattle; missionData and playertaskData
    /// are read in parallel by index in currMapTaskNumbers.
    /// </summary>
    private MapTaskData maptaskData = null;
    private List<TaskData> playertaskData = null;
    private List<MissionData> missionData = null;
    void Start()
    {

    }
    #region 任务面板
    /// <summary>
    /// mapID carries its scene in the hundreds, so mapID / 100 - 1 indexes SceneDatas; for example
    /// 1203 gives scene 12 and index 11.
    /// </summary>
    public void ShowStartTaskBattle(int mapID)
    {
        Debug.Log("ShowStartTaskBattle");

        autoFireImage.SetActive(PlayerStoreData.Instance.AutoFire);
        // Refreshes SaleWeapon and SaleItem for the current character before the briefing appears.
        GetPromoteItem();
        GlobalPlayerInfo global = GlobalPlayerInfo.Instance;
        global.nextLevelName = StaticGameData.SceneDatas[mapID / 100 - 1].sceneName; //场景名
        global.currentMapID = mapID;

        // All three out values are stored in fields and read by the currMap helpers below.
        TaskModule.Instance.GetDataByScene(mapID, out maptaskData, out playertaskData, out missionData);
        // The recommended gun IDs come from the map whose ID is held in currentMapID on the
        // GlobalData object's GlobalPlayerInfo.
        int[] recommendGunList = StaticGameData.GetMapData(GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().currentMapID).Recommend;
        List<WeaponData> validRecommGun = new List<WeaponData>();
        foreach (int recommGun in recommendGunList)
        {
            // Only recommended guns the player can use are offered, so the list may be empty.
            if (PlayerStoreData.Instance.CanUseGun(recommGun))
            {
                validRecommGun.Add(StaticGameData.GetWeaponData(recommGun));
            }
        }

        LevelTaskPanelData data = new LevelTaskPanelData();
        // Random.Range with int bounds excludes the upper bound, so the index is always valid
        // whenever the list has entries.
        int randIndx = UnityEngine.Random.Range(0, validRecommGun.Count);
        WeaponData weaponItem = null;
        if (validRecommGun.Count > 0)
        {
            weaponItem = validRecommGun[randIndx];
        }
        else
        {
            // Falls back to weapon 72 when no recommended gun is usable.
            weaponItem = StaticGameData.GetWeaponData(72);
            Debug.Log("推荐武器为零======validRecommGun count <= 0; Count:" + validRecommGun.Count + " recommendGunList:" + recommendGunList.Length);
        }

        data.weaponData = weaponItem;
        data.TuiJianID = weaponItem.id;
        data.TuiJianWuQi = Resources.Load("Texture/Shop/bg_" + weaponItem.modelName) as Texture;
        // Text is the localized "GunPower" label joined to the weapon's base power, power[0].
        data.TuijianWuQiStr = StaticGameScripts.GetSceneScript("Shop").GetScript("GunPower") + ":" + weaponItem.power[0];
        data.TuijianCategory = ShopCategory.Weapon;
        data.PanelSelf = TaskShowPanel;
        data.LevelTaskTitle = maptaskData.MissionTitle;
        data.TaskDes = maptaskData.MissionDescribe;
        // The next five lists are built in mission order, so entry i of each describes the same
        // mission.
        data.TaskTokenCount = currMapTaskTokenCount(missionData);
        data.TaskMissionPics = currMapTaskTaskMissionPics(missionData);
        data.PerfectPicShow = currMapPerfectPicShow(playertaskData);
        data.LevelMissionStrs = currMapLevelMissionStrs(missionData);
        data.TaskNumbers = currMapTaskNumbers(playertaskData, missionData);

        GetComponent<TaskStringAll>().ShowLevelTaskPanel(data);
    }
    /// <summary>
    /// Shows a single sale offer, either a weapon or an item. When showFiledPanel is true, the
    /// failure title is used and the buy button is rerouted to a close handler.
    /// </summary>
    public void TaskBattleSell(bool showFiledPanel = false)
    {
        string title = null;
        if (showFiledPanel)
        {
            title = StaticGameScripts.GetSceneScript("Global").GetScript("HaveTrouble");
        }
        else
        {
            title = StaticGameScripts.GetSceneScript("Global").GetScript("TryThis");
        }
        Debug.Log("===========================");
        GetPromoteItem();
        // An item is shown when no sale weapon was found or when Random.value exceeds
        // promoteWeaponRate. With the default 0.75, a found weapon is shown about three times in
        // four.
        if (SaleWeapon == null || UnityEngine.Random.value > promoteWeaponRate)
        {
            LevelTaskMission2Data data2 = new LevelTaskMission2Data();
            // SaleItem was drawn at random from items with onSale == 1 by GetPromoteItem.
            data2.TuijianID = SaleItem.ItemID;
            data2.ShopCategory = ShopCategory.Package;
            data2.FailItemName = StaticGameScripts.GetSceneScript("ItemDescribe").GetScript("Name" + SaleItem.ItemID);
            data2.TokenCount2 = SaleItem.Price.ToString();
            data2.ItemDes = StaticGameScripts.GetSceneScript("ItemDescribe").GetScript("Des" + SaleItem.ItemID);
            data2.TuiGuangItemPic2 = Resources.Load("Texture/Item/bg_" + SaleItem.ItemID) as Texture;
            data2.TokenPic2 = SaleItem.BuyType == 0 ? TuGold : TuDiamond;
            data2.PanelSelf = TaskFailPanel;
            if (showFiledPanel)
            {
                // The new functionName stays on the button after this call; nothing here sets it
                // back.
                btnGobj2.GetComponent<UIButtonMessage>().functionName = "LevelTask2Close";
                Debug.Log("道具礼包按钮重定向");
                data2.BtnSureStr2 = StaticGameScripts.GetSceneScript("Story").GetScript("Continue");
            }
            data2.BigTitle2 = title;
            GetComponent<TaskStringAll>().ShowLevelTaskMission2(data2);
        }
        else
        {
            LevelTaskMission1Data data1 = new LevelTaskMission1Data();
            data1.TuijianID = SaleWeapon.id;
            data1.ShopCategory = ShopCategory.Weapon;
            // power[1] is shown with a leading "+".
            data1.ShaShangValue1 = "+" + SaleWeapon.power[1].ToString();
            Debug.Log("mission1.ShaShangValue1 =" + data1.ShaShangValue1);
            data1.TokenCount1 = SaleWeapon.Price.ToString();
            data1.ItemDseName = SaleWeapon.WeaponName;
            data1.ItemDes1 = SaleWeapon.WeaponDescribe;
            data1.PanelSelf = TaskSuccessPanel;
            if (showFiledPanel)
            {
                BtnGobj.GetComponent<UIButtonMessage>().functionName = "LevelTask1Close";
                Debug.Log("武器礼包道按钮重定向");
                data1.BtnSureStr1 = StaticGameScripts.GetSceneScript("Story").GetScript("Continue");
            }
            data1.TuiGuangItemPic1 = Resources.Load("Texture/Shop/bg_" + SaleWeapon.modelName) as Texture;
            data1.TokenPic1 = SaleWeapon.payType == 0 ? TuGold : TuDiamond;
            data1.BigTitle1 = title;
            GetComponent<TaskStringAll>().ShowLevelTaskMission1(data1);
        }
    }
    /// <summary>
    /// Shows the weapon whose id equals GameData.tuijianGunId among the current character's
    /// weapons; when there is no match, nothing is shown.
    /// </summary>
    public void TuiJianWeaponBattleSell(bool showFiledPanel = false)
    {
        string title = null;
        if (showFiledPanel)
        {
            title = StaticGameScripts.GetSceneScript("Global").GetScript("HaveTrouble");
        }
        else
        {
            title = StaticGameScripts.GetSceneScript("Global").GetScript("TryThis");
        }
        Debug.Log("===========================");
        GetTuiJianWeapon();
        if (TuiJianWeapon != null)
        {
            LevelTaskMission1Data data1 = new LevelTaskMission1Data();
            data1.TuijianID = TuiJianWeapon.id;
            data1.ShopCategory = ShopCategory.Weapon;
            data1.ShaShangValue1 = "+" + TuiJianWeapon.power[1].ToString();
            Debug.Log("mission1.ShaShangValue1 =" + data1.ShaShangValue1);
            data1.TokenCount1 = TuiJianWeapon.Price.ToString();
            data1.ItemDseName = TuiJianWeapon.WeaponName;
            data1.ItemDes1 = TuiJianWeapon.WeaponDescribe;
            data1.PanelSelf = TaskSuccessPanel;
            if (showFiledPanel)
            {
                BtnGobj.GetComponent<UIButtonMessage>().functionName = "LevelTask1Close";
                Debug.Log("武器礼包道按钮重定向");
                data1.BtnSureStr1 = StaticGameScripts.GetSceneScript("Story").GetScript("Continue");
            }
            data1.TuiGuangItemPic1 = Resources.Load("Texture/Shop/bg_" + TuiJianWeapon.modelName) as Texture;
            data1.TokenPic1 = TuiJianWeapon.payType == 0 ? TuGold : TuDiamond;
            data1.BigTitle1 = title;
            GetComponent<TaskStringAll>().ShowLevelTaskMission1(data1);
        }
    }
    #endregion

    #region 促销面板
    /// <summary>
    /// Shows either a discounted weapon or a discounted pack. The price shown in ChaepWorthStr is
    /// the discountPrice that a later purchase will charge.
    /// </summary>
    public void ShowItemPromotion()
    {
        DecideDiscountItem();
        // Only one offer is shown; DecideDiscountItem clears SaleWeapon and discountItem before
        // choosing, and a chosen pack takes precedence over the weapon.
        if (SaleWeapon != null && discountItem == null)
        {
            CheapSongData cheapData = new CheapSongData();
            cheapData.weaponData = SaleWeapon;
            cheapData.shopCategory = ShopCategory.Weapon;

            cheapData.HaveItemStr = SaleWeapon.WeaponName + "X 1";
            cheapData.worthStr = SaleWeapon.Price.ToString();
            cheapData.ChaepWorthStr = discountPrice.ToString(); //折后价 = 原价* （100 - discount）/100f;
            cheapData.ChaepScaleStr = "-" + SaleWeapon.discount + "%";
            cheapData.ChaepItemName = SaleWeapon.WeaponName;
            // The weapon texture is looked up by weapon id here, while the sale panels use
            // modelName.
            cheapData.ItemBigTu = Resources.Load("Texture/Shop/bg_" + SaleWeapon.id) as Texture;
            cheapData.PanelSelf = CommoditymarketPanel;
            cheapData.TokenPic = SaleWeapon.payType == 0 ? TuGold : TuDiamond; 
                
            GetComponent<TaskStringAll>().ShowCheapSongPanel(cheapData);
        }
        else if (discountItem != null)
        {
            CheapSongData cheapData = new CheapSongData();
            cheapData.packData = discountItem;

            cheapData.HaveItemStr = discountItem.Describe;
            cheapData.worthStr = discountItem.Price.ToString();
            cheapData.ChaepWorthStr = discountPrice.ToString(); //折后价 = 原价* （100 - discount）/100f;
            cheapData.ChaepScaleStr = "-" + discountItem.discountRate + "%";
            cheapData.ChaepItemName = discountItem.ItemName;
            cheapData.ItemBigTu = Resources.Load("Texture/Item/bg_" + discountItem.ItemID) as Texture;
            cheapData.PanelSelf = CommoditymarketPanel;
            // Packs always show the diamond icon, whatever their BuyType.
            cheapData.TokenPic = TuDiamond;
            GetComponent<TaskStringAll>().ShowCheapSongPanel(cheapData);
        }
    }

    /// <summary>
    /// 决定打折的商品
    /// </summary>
    private void GetPromoteItem()
    {
        // Picks SaleWeapon as the first on-sale weapon of the selected character that passes every
        // filter below, or leaves it null, then picks SaleItem at random.
        SaleWeapon = null;
        SaleItem = null;

        GlobalPlayerInfo global = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
        List<WeaponData> weaponDatas = StaticGameData.GetCharacterWeaponData(global.SelectedCharID);
        Debug.Log("~~~~~weapon level 4 ~~~~~~");
        // Order of the character's weapon list decides which qualifying weapon wins, because the
        // loop stops at the first match.
        foreach (WeaponData weaponData in weaponDatas)//编辑器中的顺序，从上倒下执行
        {
            if (weaponData.onSale == 0)
            {
                continue;
            }
            if (PlayerStoreData.Instance.HasGun(weaponData.id))//不能买自己拥有的枪
            {
                continue;
            }
            // Candidate's base power must beat the equipped gun's power at its current upgrade
            // grade.
            CharacterArmData currentGun = PlayerStoreData.Instance.GetGun(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID);
            if (weaponData.power[0] <= StaticGameData.GetWeaponData(currentGun.id).power[currentGun.grade])
            {
                continue;
            }
            // Allows weapons locked up to 5 levels above the player. LevelLock 15 at level 10
            // gives 5 and is kept; at level 9 it gives 6 and is skipped.
            if (weaponData.LevelLock - PlayerStoreData.Instance.Level > 5)
            {
                continue;
            }
            SaleWeapon = weaponData;
            break;
        }
        List<ItemData> ItemList = new List<ItemData>();
        foreach (ItemData item in StaticGameData.ItemList)
        {
            if (item.onSale == 1)
                ItemList.Add(item);
        }
        // Requires at least one item with onSale == 1; an empty list would make this index out of
        // range.
        SaleItem = ItemList[UnityEngine.Random.Range(0, ItemList.Count)];
    }

    /// <summary>
    /// Leaves TuiJianWeapon null unless the selected character's weapon list holds the id in
    /// GameData.tuijianGunId.
    /// </summary>
    private void GetTuiJianWeapon()
    {
        TuiJianWeapon = null;
        GlobalPlayerInfo global = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
        List<WeaponData> weaponDatas = StaticGameData.GetCharacterWeaponData(global.SelectedCharID);
        foreach (WeaponData weaponData in weaponDatas)//编辑器中的顺序，从上倒下执行
        {
            if (weaponData.id == VelteLix.GameData.tuijianGunId)
            {
                TuiJianWeapon = weaponData;

                break;
            }
            else
            {
                continue;
            }
        }
    }

    /// <summary>
    /// 决定哪个商品打折
    /// </summary>
    private void DecideDiscountItem()
    {
        // Both fields are cleared so that ShowItemPromotion sees only this call's choice.
        SaleWeapon = null;
        discountItem = null;
        GlobalPlayerInfo global = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
        // The shop weapon list is indexed by SelectedCharID.
        CharacterShopData weapons = StaticGameData.ShopWeapons[global.SelectedCharID];
        WeaponData currentWeaponData = StaticGameData.GetWeaponData(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID);
        // Current power is the equipped gun's power entry at its owned upgrade grade.
        int currentPower = currentWeaponData.power[PlayerStoreData.Instance.GetGun(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID).grade];
        Debug.Log("~~~~~weapon level 5 ~~~~~~");
        // Takes the first shop weapon that has a positive discount, beats the current power, is
        // not owned and is already unlocked by level. There is no 5-level allowance here, unlike
        // GetPromoteItem.
        foreach (var gunId in weapons.weapons)
        {
            WeaponData weaponData = StaticGameData.GetWeaponData(gunId);
            if (weaponData.discount <= 0)
            {
                continue;
            }
            if (weaponData.power[0] <= currentPower)
            {
                continue;
            }
            if (PlayerStoreData.Instance.HasGun(gunId))//不能买自己拥有的枪
            {
                continue;
            }
            if (PlayerStoreData.Instance.Level < weaponData.LevelLock)
            {
                continue;
            }

            SaleWeapon = weaponData;

            break;
        }

        List<ItemPackData> Itempacks = StaticGameData.ItemPackList;
        List<ItemPackData> discountItemPacks = new List<ItemPackData>();
        foreach (ItemPackData itempack in Itempacks)
        {
            // Packs need a positive discountRate and a levelLock no higher than the player's
            // level.
            if (itempack.discountRate <= 0)
                continue;
            if (itempack.levelLock > PlayerStoreData.Instance.Level)
                continue;
            discountItemPacks.Add(itempack);
        }

        // Weapon wins with probability weaponDiscountRate (default 0.25). Otherwise a pack is
        // drawn, which requires discountItemPacks to be non-empty.
        if (SaleWeapon != null && UnityEngine.Random.value < weaponDiscountRate)
        {
            discountWeapon = SaleWeapon;
            // Float division, then truncation. Price 999 and discount 15 give 849.15, which
            // becomes 849.
            discountPrice = (int)(discountWeapon.Price * (100 - discountWeapon.discount) / 100.0f);
        }
        else
        {
            discountItem = discountItemPacks[UnityEngine.Random.Range(0, discountItemPacks.Count)];
            discountPrice = (int)(discountItem.Price * (100 - discountItem.discountRate) / 100.0f);
        }
    }
    #endregion
    /// <summary>
    /// Checks the balance against the pack's full Price but deducts discountPrice from the last
    /// DecideDiscountItem. Returns true after granting the pack, or shows the shortage panel (0 for
    /// gold, 1 for diamond) and returns false.
    /// </summary>
    public bool BuyItemPack(ItemPackData packData)
    {
        PlayerStoreData playerStore = PlayerStoreData.Instance;
        if (packData.BuyType == 0)
        {
            if (playerStore.Gold >= packData.Price)
            {
                playerStore.Gold -= discountPrice;
                StoreItem(packData);
                // Refreshes the on-screen gold and diamond counts after the deduction.
                CommonTools.UpdateToken();
                return true;
            }
            else//金币不够
            {
                GetComponent<TaskStringAll>().ShowDiamondNotEnough(0);
                return false;
            }
        }
        else
        {
            if (playerStore.Diamond >= packData.Price)
            {
                playerStore.Diamond -= discountPrice;
                StoreItem(packData);
                CommonTools.UpdateToken();
                return true;
            }
            else//钻石不够
            {
                GetComponent<TaskStringAll>().ShowDiamondNotEnough(1);
                return false;
            }
        }
    }
    /// <summary>
    /// Elements with elemID above 2000 are items granted num times; the rest are guns. For example,
    /// 2005 is an item and 15 is a gun.
    /// </summary>
    public void StoreItem(ItemPackData packData)
    {
        foreach (PackElement elem in packData.elements)
        {
            if (elem.elemID > 2000)//item
                PlayerStoreData.Instance.BuyItem(elem.elemID, elem.num);
            else//weapon
                PlayerStoreData.Instance.BuyGun(elem.elemID);
        }
    }

    /// <summary>
    /// An already-owned gun returns true at once with no charge. Otherwise it works like
    /// BuyItemPack: the check uses Price, the deduction uses discountPrice.
    /// </summary>
    public bool BuyWeapon(WeaponData weaponData)
    {
        PlayerStoreData playerStore = PlayerStoreData.Instance;
        if (playerStore.HasGun(weaponData.id))
        {
            return true;
        }
        if (weaponData.payType == 0)
        {
            if (playerStore.Gold >= weaponData.Price)
            {
                playerStore.Gold -= discountPrice;
                PlayerStoreData.Instance.BuyGun(weaponData.id);
                // Notifies Counter of the new weapon after BuyGun succeeds.
                Counter.OnGetWeapon();
                return true;
            }
            else//金币不够
            {
                GetComponent<TaskStringAll>().ShowDiamondNotEnough(0);
                return false;
            }
        }
        else
        {
            if (playerStore.Diamond >= weaponData.Price)
            {
                playerStore.Diamond -= discountPrice;
                PlayerStoreData.Instance.BuyGun(weaponData.id);
                Counter.OnGetWeapon();
                return true;
            }
            else//钻石不够
            {
                GetComponent<TaskStringAll>().ShowDiamondNotEnough(1);
                return false;
            }
        }
    }
    #region 任务面板数据
    /// <summary>
    /// One gold-reward string per mission, in mission order.
    /// </summary>
    private List<string> currMapTaskTokenCount(List<MissionData> missionData1)
    {
        List<string> tokenCount = new List<string>();
        for (int i = 0; i < missionData1.Count; ++i)
        {
            tokenCount.Add((missionData1[i].GainGold).ToString());
        }
        return tokenCount;
    }
    private List<Texture> currMapTaskTaskMissionPics(List<MissionData> missionData1)
    {
        List<Texture> taskMissionPics = new List<Texture>();
        for (int i = 0; i < missionData1.Count; ++i)
        {
            // Mission images load from Texture/Task/bg_Mission_ followed by the mission's Image
            // value; a missing asset yields null in the list.
            Texture texture = Resources.Load("Texture/Task/bg_Mission_" + missionData1[i].Image) as Texture;
            taskMissionPics.Add(texture);
        }
        return taskMissionPics;
    }

    /// <summary>
    /// One flag per player task, true only for TaskState.Finished, so its length follows
    /// playertaskData rather than missionData.
    /// </summary>
    private List<bool> currMapPerfectPicShow(List<TaskData> playertaskData1)
    {
        List<bool> perfectPicShow = new List<bool>();
        for (int i = 0; i < playertaskData1.Count; ++i)
        {
            if (playertaskData1[i].State == TaskState.Finished)
            {
                perfectPicShow.Add(true);
            }
            else
            {
                perfectPicShow.Add(false);
            }
        }
        return perfectPicShow;
    }

    private List<string> currMapLevelMissionStrs(List<MissionData> missionData1)
    {
        List<string> levelMissionStrs = new List<string>();
        for (int i = 0; i < missionData1.Count; ++i)
        {
            Debug.Log("~~~~~~~~~~~~~currMapLevelMissionStrs:" + missionData1[i].Des);
            levelMissionStrs.Add(missionData1[i].Des);
        }
        return levelMissionStrs;
    }

    /// <summary>
    /// Loops over missionData but also indexes playertaskData, so the player list must be at least
    /// as long. Each entry reads progress/target, such as "3/10".
    /// </summary>
    private List<string> currMapTaskNumbers(List<TaskData> playertaskData1, List<MissionData> missionData1)
    {
        List<string> taskNumbers = new List<string>();
        for (int i = 0; i < missionData1.Count; ++i)
        {
            string str = playertaskData1[i].Arg+"/"+missionData1[i].ObjValue2;
            taskNumbers.Add(str);
        }
        return taskNumbers;
    }
    #endregion
}
