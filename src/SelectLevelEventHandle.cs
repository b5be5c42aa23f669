/*
 * Handles the button events of the level-selection panel: Start registers this component in
 * GameData.seHandle, destroys any leftover battle camera and loads the loading-overlay prefab that
 * InstansOnLoad later instantiates. Other scripts hand in panel data through the public Set...
 * methods, and the click handlers read those fields afterwards, so a setter must run before its
 * matching handler. Handlers are reached by name through UIButtonMessage, as ItemtaskMission shows
 * by setting functionName. Most of them act only on exactly one touch, then close a window,
 * prepare GlobalPlayerInfo's shop fields and load Shop, or load LoadingPage to begin play.
 */
using UnityEngine;
using System.Collections.Generic;
using VelteLix;

public class SelectLevelEventHandle : MonoBehaviour 
{
    /// <summary>
    /// Promotion panels show TuGold when a weapon's payType or an item's BuyType is 0 and TuDiamond
    /// for any other value.
    /// </summary>
    public Texture TuGold;
    public Texture TuDiamond;
	
	/// <summary>
	/// Prefab loaded in Start; InstansOnLoad instantiates it, so it must not be called before Start
	/// has run.
	/// </summary>
	GameObject OnLoad;
	
	public GameObject LoadingShow;
    /// <summary>
    /// 是否自动射击
    /// </summary>
    public GameObject autoFireImage;
      /// <summary>
      /// Each of these fields is filled only by its public setter and read by the click handlers; a
      /// handler that runs before its setter dereferences null, except HasBuyOrClosePanel, which
      /// checks songNeedData.
      /// </summary>
      private CheapSongData songNeedData;
      private LevelTaskMission1Data levelTaskData;
      private LevelTaskMission2Data levelTaskData2;
      private LevelTaskPanelData levelTaskPanel;
      private NewSkillTip NewSkillId;
      private  int charId;
      private int  TokenType;//0是金币 1是钻石 
	
	void Start()
	{
        //该类是挂到Select LevelPanel的。因此Start方法会在Select LevelPanel加载的时候被调用，刚好这个时候关闭那个闪动着的准星
        GameData.seHandle  = this;//记录绑定有脚本组件的游戏对象   因为同一个SelectLevelEventHandle脚本组件   会被不同的EventID的脚本调用  进头文件时不是进一个 如果加载新关卡前需要让前一关的战士消失 就会出现问题 但在这里现在没有什么影响
        // The static reference is cleared before Destroy, so GameData no longer points at the
        // camera once it is removed; this assumes cameraShakeRoot is set whenever
        // zombieBattleCamera is.
        if (GameData.zombieBattleCamera != null)
        {
            GameData.cameraShakeRoot.GetComponent<UISceneLoadingMask>().enabled = false;
            
            GameObject go = GameData.zombieBattleCamera;
            GameData.zombieBattleCamera = null;
            GameObject.Destroy(go);
            Debug.Log("Destory zombieBattleCamera");
        }
        OnLoad = Resources.Load("FunctionPanel/Loading") as GameObject;
	}    
	
	void InstansOnLoad()
	{
		// Setting transform.parent keeps the world transform, so localScale is reset to 1
		// afterwards; the overlay sits at local z -1400 under FunctionPanelParent.
		GameObject Loading = Instantiate(OnLoad) as GameObject;	
		Loading.name = "Loading";
		Loading.transform.parent = GameObject.Find("FunctionPanelParent").transform;
		Loading.transform.localPosition = new Vector3(0,0,-1400);
		
		Loading.GetComponent<UIPanel>().enabled = true;
		Loading.GetComponent<LoadingAnimation>().enabled = true;
		Loading.transform.localScale = new Vector3(1,1,1);
		
	}
	
	public void WarnTokenNotEnough()
	{
		//金币不足
	}

    public void SetSyncCheapSong(CheapSongData cheapSong)
    {
        songNeedData = cheapSong;
    }

    /// <summary>
    /// 便宜的组合 领取
    /// </summary>
    void CheapSongClick()
    {
        // The one-touch guard means no touch or a multi-touch does nothing; the window closes only
        // when GetGiftAndAsnc returns true.
        if (Input.touchCount == 1)
        {
            if (songNeedData.GetGiftAndAsnc())
            {
                songNeedData.CloseWindow();
            }
        }
    }

    /// <summary>
    /// 关闭便宜的组合窗口
    /// </summary>
    void CheapSongClose()
    {
        if (Input.touchCount == 1)
        {
            songNeedData.CloseWindow();
        }
    }

    /// <summary>
    /// 任务 存储买东西数据
    /// </summary>
    /// <param name="mission1Data"></param>
    public void SetlevelTaskData(LevelTaskMission1Data mission1Data)
    {
        levelTaskData = mission1Data;   
    }

    /// <summary>
    /// 任务1 确认开始游戏
    /// </summary>
    void LevelTaskClickOK()
    {
        if (Input.touchCount == 1)
        {
            // Unlike LevelTask2ClickOK, this starts LoadingPage without instantiating the loading
            // overlay.
            SceneTools.LoadLevelAsync("LoadingPage");
        }
    }

    /// <summary>
    /// 任务 购买物品移动到商店 买
    /// </summary>
    void LevelTaskBuyItem()
    {
        if (Input.touchCount == 1)
        {
            // The shop fields make the Shop scene open on levelTaskData's category and recommended
            // item; lastLevelName "SelectLevel" is the value LevelTaskStartClick compares against
            // "Shop".
            InstansOnLoad();
            GlobalPlayerInfo.Instance.shopSceneInfo.defaultCategory = levelTaskData.ShopCategory;
            Debug.Log(" levelTaskData.ShopCategory" + levelTaskData.ShopCategory);
            GlobalPlayerInfo.Instance.shopSceneInfo.defaultItemID = levelTaskData.TuijianID;
            GlobalPlayerInfo.Instance.lastLevelName = "SelectLevel";
            SceneTools.LoadLevelAsync("Shop");
        }
    }

    /// <summary>
    /// 任务1 关闭面板
    /// </summary>
    void LevelTask1Close()
    {
        if (Input.touchCount == 1)
        {
            levelTaskData.CloseWindow();
        }
    }

    /// <summary>
    /// 任务 存储购买物品数据
    /// </summary>
    /// <param name="mission2Data"></param>
    public void SetlevelTaskData(LevelTaskMission2Data mission2Data)
    {
        levelTaskData2 = mission2Data;
    }

    /// <summary>
    /// 任务2 确认开始游戏
    /// </summary>
    void LevelTask2ClickOK()
    {
        // No touch guard here, so LevelTaskStartClick and AfterCloseStart can call this directly
        // after returning from the shop.
        InstansOnLoad();
        SceneTools.LoadLevelAsync("LoadingPage");
    }

    /// <summary>
    /// 任务2 关闭面板
    /// </summary>
    void LevelTask2Close()
    {
        if (Input.touchCount == 1)
        {                                         
            levelTaskData2.CloseWindow();
        }
    }

    /// <summary>
    /// 任务 解锁场景 确认解锁关卡
    /// </summary>
    void LevelTaskUnLockMapItem()
    {
        if (Input.touchCount == 1)
        {
            Debug.Log("解锁关卡");
            GameObject go = GameObject.Find("UnLockMap");
            // The panel is put away at local y 1200, the same position the cancel and close
            // handlers use, whether or not the unlock then succeeds.
            go.transform.localPosition = new Vector3(0, 1200, -185);
            SaveData sd = go.GetComponent<SaveData>();
            if (sd == null)
            {
                Debug.Log("UnLockMap saveData is null");
            }
            else
            {
                // UnLockMapID and LevelClick are read from the panel's SaveData; an ID of 0 or a
                // missing LevelClick counts as absent and only logs, so no map is unlocked.
                int unLockMapID = StringUtil.chgInt(sd.data.get("UnLockMapID"));
                LevelClick lc = (LevelClick)sd.data.get("LevelClick");
                if (lc == null || unLockMapID == 0)
                {
                    Debug.Log("UnLockMap levelClick is null : " + lc + " or unLockMapID is null : " + unLockMapID);
                }
                else
                {
                    lc.UnlockClickMap(unLockMapID);
                }
            }
        }
    }

    /// <summary>
    /// 任务 解锁场景 取消解锁
    /// </summary>
    void LevelTaskCancelUnLockMap()
    {
        if (Input.touchCount == 1)
        {
            Debug.Log("取消解锁关卡");
            GameObject go = GameObject.Find("UnLockMap");
            go.transform.localPosition = new Vector3(0, 1200, -185);
        }
    }

    /// <summary>
    /// 任务 储藏 购买物品操作 去商店
    /// </summary>
    void LevelTaskBuyItem2()
    {
        if (Input.touchCount == 1)
        {
            InstansOnLoad();
            GlobalPlayerInfo.Instance.shopSceneInfo.defaultCategory = levelTaskData2.ShopCategory;
            GlobalPlayerInfo.Instance.shopSceneInfo.defaultItemID = levelTaskData2.TuijianID;
            GlobalPlayerInfo.Instance.lastLevelName = "SelectLevel";
            SceneTools.LoadLevelAsync("Shop");
        }
    }

    /// <summary>
    /// 任务 储存信息
    /// </summary>
    /// <param name="data"></param>
    public void SetLevelTaskPanelData(LevelTaskPanelData data)
    {
        levelTaskPanel = data;
    }

    /// <summary>
    /// 任务panel 确认开始游戏
    /// </summary>
    void ChangeWUQIClick()
    {
        if (Input.touchCount == 1)
        {
            // Records the CHANGE_GUN_COUNT point and sets backSelectLevel and
            // ReBackNeedRestorePanel before leaving for the shop with levelTaskPanel's recommended
            // category and item.
            CommonFunction.gamePointHandle(GamePointState.CHANGE_GUN_COUNT);
            GameData.backSelectLevel = true;
            InstansOnLoad();
            GlobalPlayerInfo.ReBackNeedRestorePanel = true;   //判断是否是从备战面板里面返回到当前场景的
            GlobalPlayerInfo.Instance.shopSceneInfo.defaultCategory = levelTaskPanel.TuijianCategory;
            GlobalPlayerInfo.Instance.shopSceneInfo.defaultItemID = levelTaskPanel.TuiJianID;
            GlobalPlayerInfo.Instance.lastLevelName = "SelectLevel";
            SceneTools.LoadLevelAsync("Shop");
        }
    }
    /// <summary>
    /// 改变自动射击的状态
    /// </summary>
    void ImproveAutoFire()
    {
        // Flips AutoFire, then shows autoFireImage only while AutoFire is true.
        if (PlayerStoreData.Instance.AutoFire)
        {
            PlayerStoreData.Instance.AutoFire = false;
        }
        else {
            PlayerStoreData.Instance.AutoFire = true;
        }
        autoFireImage.SetActive(PlayerStoreData.Instance.AutoFire);
    }
    /// <summary>
    /// 任务 确认开始游戏
    /// </summary>
    void LevelTaskStartClick()
    {
        // When EnterBattleCount is above 3 (4 or more; 3 still proceeds) the count resets to 0,
        // MasterSignPanel is shown with its Gift, RechageGift and btn_Login children hidden, the
        // login gift is triggered, and the level is not started.
        if (PlayerStoreData.Instance.EnterBattleCount > 3)
        {
            PlayerStoreData.Instance.EnterBattleCount = 0;

            GameObject giftSignPanel = Resources.Load("FunctionPanel/MasterSignPanel") as GameObject;
            GameObject giftGo = Instantiate(giftSignPanel) as GameObject;
            giftGo.transform.parent = GameObject.Find("FunctionPanelParent").transform;
            giftGo.transform.localPosition = new Vector3(0, 0, -800);
            giftGo.transform.localScale = new Vector3(1, 1, 1);

            GameObject superGift = GameObjectUtil.findChild(giftGo, "Gift");
            GameObject rechargeGift = GameObjectUtil.findChild(giftGo, "RechageGift");
            GameObject loginGift = GameObjectUtil.findChild(giftGo, "btn_Login");
            GameObjectUtil.hide(superGift.gameObject);
            GameObjectUtil.hide(rechargeGift.gameObject);
            GameObjectUtil.hide(loginGift.gameObject);

            GameObject loginPanel = GameObjectUtil.findChild(giftGo, "EveryDayGain_old");
            LoginGiftManager lgm = loginPanel.GetComponent<LoginGiftManager>();
            lgm.GiftClick();
            return;
        }
        //加载新的战士和武器
        //传递打开该关卡前要显示的信息   不走正常的传递信息方式是因为先加载loading页   随机拿一个装备  2012/5/12
        GameData.tuijianGunId = levelTaskPanel.TuiJianID;
        // Coming back from the shop skips the promotion and starts the level at once.
        if (GlobalPlayerInfo.Instance.lastLevelName == "Shop")
        {
            LevelTask2ClickOK();
        }
        else
        {
            // The promotion shows only when map 204 is accessible and
            // playedSceneCountSinceLastPromote is even, e.g. 0, 2 or 4 promote while 1 or 3 start
            // the level; a weapon is preferred and a random on-sale item is used when
            // ShowMissionWeapon finds none.
            if (PlayerStoreData.Instance.IsMapAccessable(204) && GlobalPlayerInfo.Instance.playedSceneCountSinceLastPromote % 2 == 0)
            {
                GameObject.Find("LevelTaskPanel").transform.localPosition = new Vector3(0,1200,-200);
                
                WeaponData weaponData = ShowMissionWeapon();
                if (weaponData != null)
                {
                    GameObject.Find("StringOnTask").GetComponent<TaskStringAll>().ShowLevelTaskMission1(WeapontaskMission(weaponData));
                }
                else
                {
                    ItemData itemData = ShowMissionItems();
                    GameObject.Find("StringOnTask").GetComponent<TaskStringAll>().ShowLevelTaskMission2(ItemtaskMission(itemData));
                }
            }
            else
            {
                // Counts the start and records ENTER_SENCE_LIST with the task title before loading
                // LoadingPage.
                PlayerStoreData.Instance.EnterStartCount++;
                CommonFunction.gamePointHandle(GamePointState.ENTER_SENCE_LIST, levelTaskPanel.LevelTaskTitle);
                SceneTools.LoadLevelAsync("LoadingPage");
            }
        }
    }

    /// <summary>
    /// Same decision as LevelTaskStartClick without the gift-panel check; levelTaskPanel is
    /// null-checked, so GameData.tuijianGunId is left unchanged and no game point is recorded when
    /// no panel data was set.
    /// </summary>
    public void AfterCloseStart()//从WR点开一个随机主线剧情
    {
        //加载新的战士和武器
        //传递打开该关卡前要显示的信息   不走正常的传递信息方式是因为先加载loading页   随机拿一个装备  2012/5/12
        if (levelTaskPanel != null)
        {
            GameData.tuijianGunId = levelTaskPanel.TuiJianID;
        }

        if (GlobalPlayerInfo.Instance.lastLevelName == "Shop")
        {
            LevelTask2ClickOK();
        }
        else
        {
            if (PlayerStoreData.Instance.IsMapAccessable(204) && GlobalPlayerInfo.Instance.playedSceneCountSinceLastPromote % 2 == 0)
            {
                GameObject.Find("LevelTaskPanel").transform.localPosition = new Vector3(0, 1200, -200);
                WeaponData weaponData = ShowMissionWeapon();
                if (weaponData != null)
                {
                    GameObject.Find("StringOnTask").GetComponent<TaskStringAll>().ShowLevelTaskMission1(WeapontaskMission(weaponData));
                }
                else
                {
                    ItemData itemData = ShowMissionItems();
                    GameObject.Find("StringOnTask").GetComponent<TaskStringAll>().ShowLevelTaskMission2(ItemtaskMission(itemData));
                }
            }
            else
            {
                PlayerStoreData.Instance.EnterStartCount++;
                if (levelTaskPanel != null)
                {
                    CommonFunction.gamePointHandle(GamePointState.ENTER_SENCE_LIST, levelTaskPanel.LevelTaskTitle);
                }
                SceneTools.LoadLevelAsync("LoadingPage");
            }
        }
    }

    LevelTaskMission1Data WeapontaskMission(WeaponData weaponData)
    {
        // Builds the weapon promotion: power[0] shown with a leading "+", price, name,
        // description, the image at "Texture/Shop/bg_" plus modelName, the currency icon and the
        // "TryThis" title text.
        LevelTaskMission1Data ltm1Data = new LevelTaskMission1Data();
        ltm1Data.TuijianID = weaponData.id;
        ltm1Data.ShopCategory = ShopCategory.Weapon;
        ltm1Data.ShaShangValue1 = "+" + weaponData.power[0];
        ltm1Data.TokenCount1 = weaponData.Price.ToString();
        ltm1Data.ItemDseName = weaponData.WeaponName;
        ltm1Data.ItemDes1 = weaponData.WeaponDescribe;
        ltm1Data.PanelSelf = GameObject.Find("LevelTaskMission1");
        ltm1Data.TuiGuangItemPic1 = Resources.Load("Texture/Shop/bg_" + weaponData.modelName) as Texture;
        ltm1Data.TokenPic1 = weaponData.payType == 0 ? TuGold : TuDiamond;
        ltm1Data.BigTitle1 = StaticGameScripts.GetSceneScript("Global").GetScript("TryThis");
        return ltm1Data;
    }

    LevelTaskMission2Data ItemtaskMission(ItemData SaleItem)
    {
        // Item texts are looked up by "Name" and "Des" plus ItemID and the image path uses ItemID
        // too, e.g. ItemID 12 gives "Name12", "Des12" and "Texture/Item/bg_12".
        LevelTaskMission2Data levelTaskMission2Data = new LevelTaskMission2Data();
        string tryThis = StaticGameScripts.GetSceneScript("Global").GetScript("TryThis");
        levelTaskMission2Data.TuijianID = SaleItem.ItemID;                              //推荐物品的ID
        levelTaskMission2Data.ShopCategory = ShopCategory.Package;                           //点击购买跳转到的目标标签页 0 weapon 1 skill 2 package
        levelTaskMission2Data.FailItemName = StaticGameScripts.GetSceneScript("ItemDescribe").GetScript("Name" + SaleItem.ItemID);      //推广物品名称
        levelTaskMission2Data.TokenCount2 = SaleItem.Price.ToString();
        levelTaskMission2Data.ItemDes = StaticGameScripts.GetSceneScript("ItemDescribe").GetScript("Des" + SaleItem.ItemID);           //推广物品说明
        levelTaskMission2Data.TuiGuangItemPic2 = Resources.Load("Texture/Item/bg_" + SaleItem.ItemID) as Texture;  //图片物品id与物品id相同，会出问题的
        levelTaskMission2Data.TokenPic2 = SaleItem.BuyType == 0 ? TuGold : TuDiamond;               //钱的图片
        levelTaskMission2Data.PanelSelf = GameObject.Find("LevelTaskMission2");
        // Rewires btn_StartGame2 so its press calls LevelTask2ClickOK on this component.
        GameObject.Find("btn_StartGame2").GetComponent<UIButtonMessage>().functionName = "LevelTask2ClickOK";
        levelTaskMission2Data.BtnSureStr2 = StaticGameScripts.GetSceneScript("Task").GetScript("Start");
        levelTaskMission2Data.BigTitle2 = tryThis;
        // Stored so LevelTaskBuyItem2 and LevelTask2Close can read levelTaskData2 later.
        SetlevelTaskData(levelTaskMission2Data);
        return levelTaskMission2Data;
    }

    /// <summary>
    /// 任务典状关闭按钮
    /// </summary>
    void LevelTaskClose()
    {
        if (Input.touchCount == 1)
        {
            levelTaskPanel.CloseWindow();
        }
    }

    void CloseUnLockWarn()
    {
        // No touch guard; the panel is moved to local y 1200 like the other put-away panels.
        GameObject.Find("OpenScenePanel").transform.localPosition=new Vector3(0,1200,-185);
    }

    /// <summary>
    /// 存储解锁新技能需要的数据
    /// </summary>
    /// <param name="skillTip"></param>
    public void SetEventNeedData(NewSkillTip skillTip)
    {
        // NewSkillClick later uses SkillType as the shop category and SkillId as the item to open.
        NewSkillId = skillTip;
        Debug.Log("skillTip.SkillType"  + skillTip.SkillType);
        Debug.Log("skillTip.SkillId"  + skillTip.SkillId);
    }

    //开启新的技能
    void NewSkillClick()
    {
        if (Input.touchCount == 1)
        {
            InstansOnLoad();
            GlobalPlayerInfo.Instance.shopSceneInfo.defaultCategory = NewSkillId.SkillType;
            GlobalPlayerInfo.Instance.shopSceneInfo.defaultItemID = NewSkillId.SkillId;
            GlobalPlayerInfo.Instance.lastLevelName = "SelectLevel";
            SceneTools.LoadLevelAsync("Shop");
        }
    }

    /// <summary>
    /// 存储选择查看的英雄ID
    /// </summary>
    /// <param name="id"></param>
    public void SetSelectHeroId(int id)
    {
        charId = id;
    }

    /// <summary>
    /// 点击 查看 进入查看英雄场景
    /// </summary>
    void LookClick()
    {
        if (Input.touchCount == 1)
        {
            InstansOnLoad();
            // charId stays 0 if SetSelectHeroId was never called, and that value is written to
            // selectedCharID before SelectHero loads.
            PlayerStoreData.Instance.selectedCharID = charId;
            SceneTools.LoadLevelAsync("SelectHero");
        }
    }

    void WaitMin()
    {
        if (Input.touchCount == 1)
        {
            GameObject.Find("StringOnTask").GetComponent<TaskStringAll>().CloseUnLockWindow();   
        }
    }

    void UnlockEndlessMode()
    {
        if (Input.touchCount == 1)
        {
            InstansOnLoad();
            SceneTools.LoadLevelAsync("MainMenu");
        }
    }

    /// <summary>
    /// 存储购买东西需要的货币类型
    /// </summary>
    /// <param name="type"></param>
    public void SetTokenType(int type)
    {
        TokenType = type;
    }

    void GlodNotEnoughLevel()
    {
        if (Input.touchCount == 1)
        {
            // The unlock window is closed first, then EventHandleFunction on AllClickEvent handles
            // the gold purchase; DiamondNotEnoughLevel does the same with BuyDFIClick.
            GameObject.Find("StringOnTask").GetComponent<TaskStringAll>().CloseUnLockWindow();  
            GameObject.Find("AllClickEvent").GetComponent<EventHandleFunction>().BuyMoneyClick();
        }
    }

    void DiamondNotEnoughLevel()
    {
        if (Input.touchCount == 1)
        {
            GameObject.Find("StringOnTask").GetComponent<TaskStringAll>().CloseUnLockWindow();  
            GameObject.Find("AllClickEvent").GetComponent<EventHandleFunction>().BuyDFIClick();
        }
    }

    void CloseNotEnough()
    {
        if (Input.touchCount == 1)
        {
            // Reopens the cheap-song panel and clears TaskStringAll.isPause; unlike
            // HasBuyOrClosePanel it has no null check on songNeedData.
            GameObject.Find("StringOnTask").GetComponent<TaskStringAll>().CloseUnLockWindow();
            Debug.Log("开始显示礼包面板");
            songNeedData.PanelSelf.SetActive(true);
            GameObject.Find("StringOnTask").GetComponent<TaskStringAll>().isPause = false;
        }
    }

    public void HasBuyOrClosePanel()
    { 
        // Does nothing when no cheap-song data was set; otherwise reopens its panel and unpauses
        // TaskStringAll, without a touch guard.
        if(songNeedData!=null)
        {
            songNeedData.PanelSelf.SetActive(true);
            GameObject.Find("StringOnTask").GetComponent<TaskStringAll>().isPause = false;
        }
    }

    void MissShowBack1()
    {
        // Both MissShowBack handlers only enable the UITexture on their named background objects.
        GameObject.Find("BigBack").GetComponent<UITexture>().enabled = true;
    }

    void MissShowBack2()
    {
        GameObject.Find("BigBack2").GetComponent<UITexture>().enabled = true;
    }

    WeaponData ShowMissionWeapon()
    {
        WeaponData weaponData = null;
        // The candidate list comes from the character chosen in GlobalData's GlobalPlayerInfo,
        // while the comparison below uses PlayerStoreData's selected character's current gun.
        GlobalPlayerInfo globalGO = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
        List<WeaponData> characterWeaponDatas = StaticGameData.GetCharacterWeaponData(globalGO.SelectedCharID);
        Debug.Log("~~~~~weapon level 7 ~~~~~~");
        // Returns the first weapon in list order that passes every filter, or null when none does,
        // which sends callers to the item promotion.
        foreach (WeaponData data in characterWeaponDatas)
        {
            //只推广已经开放出售的武器
            if (0 == data.onSale)
            {
                continue;
            }
            if (PlayerStoreData.Instance.HasGun(data.id))                                    //如果有这把枪  不推广
            {
                continue;
            }
            //如果杀伤力没有当前武器的杀伤力高，不推广
            CharacterArmData weaponSelf = PlayerStoreData.Instance.GetGun(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID);//取现在战士使用的枪的数据
            // A weapon is kept only if its power[0] is strictly greater than the current gun's
            // power at that gun's grade; equal power is skipped.
            if (data.power[0] <= StaticGameData.GetWeaponData(weaponSelf.id).power[weaponSelf.grade]) //如果当前的枪比要推广的枪还牛  不推广
            {
                continue;
            }
            //当玩家等级与解锁差5级以上时   不推广
            if (data.LevelLock - PlayerStoreData.Instance.Level > 5)
            {
                continue;
            }
            weaponData = data;
            break;
        }

        return weaponData;
    }

    /// <summary>
    /// 在全部的物品中，随机出现出售中的道具
    /// </summary>
    /// <returns></returns>
    ItemData ShowMissionItems()
    {
        ItemData itemData = new ItemData();
        List<ItemData> forSaleItems = new List<ItemData>();
        // Items need onSale exactly 1, whereas ShowMissionWeapon accepts any nonzero onSale.
        foreach (ItemData data in StaticGameData.ItemList)
        {
            if (1 == data.onSale)
            {
                forSaleItems.Add(data);
            }
        }
        Debug.Log("forSaleItems.Count=" + forSaleItems.Count);
        // The int overload of Random.Range excludes its maximum, so with 3 items the index is 0, 1
        // or 2; when no item is on sale the index into the empty list throws
        // ArgumentOutOfRangeException.
        itemData = forSaleItems[Random.Range(0, forSaleItems.Count)];
        return itemData;
    }  
}
