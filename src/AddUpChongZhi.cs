/*
 * Builds the cumulative-recharge reward panel. Start wires the buttons, sets the title, turns each
 * DailyGainS1 row into an AddUpGiftInfo in AllChong, and fills the left-hand entries. A click on
 * an entry reaches ShowClickIdGiftBag, which lays that gift's rewards onto the PrizeLists slots
 * and decides whether GetBtn shows by comparing the recharge total with
 * CsConst.CommodityDiamondNum. GetAllChongZhiItem credits each reward of one gift to
 * PlayerStoreData, then marks it claimed and moves CumulaRecharge into CumulaFinal.
 * PlayerStoreData.Instance holds the shared state, where index i of AddUpGetPrizeStates,
 * PrizeHaveOrNo, AllChong and AddUpContents all mean the same gift, and LocateItem carries a
 * preselected gift index from the shop.
 */
using UnityEngine;
using System.Collections.Generic;

public class AddUpChongZhi : MonoBehaviour {

	/// <summary>
	/// Reward slots in display order. InitPanelItem shows slot i for the gift's i-th reward and
	/// hides the slots past the reward count, so a gift with more rewards than slots shows only the
	/// first PrizeLists.Count.
	/// </summary>
	public List<GameObject> PrizeLists;
	/// <summary>
	/// Left-hand gift entries, each with a PrizeItemInfo. Entry i pairs with AllChong[i],
	/// AddUpGetPrizeStates[i] and giftIcons[i].
	/// </summary>
	public List<GameObject> AddUpContents;
	public GameObject GetBtn;
	public UILabel PanelTitle;
	public UILabel PanelDes;
	public UILabel ContentTitle;
	
	public UILabel JTLab;
	public UILabel BtnGetStr;
	
	/// <summary>
	/// Icons for the gold and diamond rewards built by CreateItemGold and CreateItemDiamond.
	/// </summary>
	public Texture GoldPic;
	public Texture DfiPic;

	public List<Texture> giftIcons;
	
	//list of AddUp Item
	private List<AddUpGiftInfo> AllChong;
	
	public GameObject btnClose;
	public GameObject btnGetGift;
	public UILabel isHave;
	
	//the Choosed item to click
	private int CommodityIndex;
	/// <summary>
	/// Gift index last opened. ChangeBtnState reads it, so callers set it before calling
	/// InitPanelItem.
	/// </summary>
	private int ClickID;
	
	//要显示的商品
	List<ShouChongItem> shouChongItem;
		
	private int _flagPositionY = 60;
	
	
	void Start () {	
		// The buttons are wired first. gotoRecharge installs the default get-button handler, which
		// SelectedEventWhenClickGET may later replace.
		UIEventListener.Get(btnClose).onClick = CloseButtonClick;
		gotoRecharge();
		
		
		//set the Panel Title
		PanelTitle.text = StaticGameScripts.GetSceneScript("SignPanel").GetScript("TitleStr");
		
		
		
		// AllChong must exist before any entry click reaches ShowClickIdGiftBag or
		// ShowHasNotRetivingGift, because both index it.
		InstansItemList();
		
		//动态生成左栏充值项
		InitPrizeToolBar();
		
		if(PlayerStoreData.Instance.PrizeLingQuState)
		{
			isHave.gameObject.SetActive(true);
		}
	}

	void OnDestroy()
	{
		// Clears the preselected gift so the next opening of the panel does not jump to it again.
		PlayerStoreData.Instance.LocateItem = -1;
	}
	

	//init the panel by refresh or reposition
	private void InitPanelItemByReId()
	{
		//if the Locate is not -1 ,that is has refresh and recharge
		if(PlayerStoreData.Instance.LocateItem != -1 && !PlayerStoreData.Instance.AddUpGetPrizeStates[PlayerStoreData.Instance.LocateItem])
		{
			// Shows the gift preselected through LocateItem when it is still unclaimed. Otherwise
			// the loop shows the first unclaimed gift: states [true, false, false] give gift 1.
			// When every gift is claimed, nothing is shown.
			InitPanelItem(AllChong[PlayerStoreData.Instance.LocateItem]);
			AddUpContents[PlayerStoreData.Instance.LocateItem].GetComponent<PrizeItemInfo>().SetSelectState();
		}
		
		else
		{	
			//search the first item that has not get prize state
			for (int i = 0; i < PlayerStoreData.Instance.AddUpGetPrizeStates.Length; i++)
			{
				if(!PlayerStoreData.Instance.AddUpGetPrizeStates[i])
				{	
					Debug.Log("展示出选择的礼包:"+i);
					InitPanelItem(AllChong[i]);
					AddUpContents[i].GetComponent<PrizeItemInfo>().SetSelectState();
					return;
				}
			}
		}
	}	
	//Init the Panel by GiftBagId
	private void InitPanelItem(AddUpGiftInfo addUpGift)
	{
		// Fills slot i from reward i. The texture object is found by the global names Tu_gift1,
		// Tu_gift2 and so on, so those objects must be active and uniquely named.
		int giftCount = 0;
		List<ShouChongItem>  currentChogItems = addUpGift.ShouChongItems;
		for (int i=0;i<PrizeLists.Count;i++)
		{
			giftCount = i+1;
			if(i <= currentChogItems.Count -1)
			{
				PrizeLists[i].gameObject.SetActive(true);
				GameObject Tu_Gift = GameObject.Find("Tu_gift"+ giftCount);
				
				//if the item is diamond or LockCharacter
				if(currentChogItems[i].ItemType == ShouChongItemType.diamond ||
				   currentChogItems[i].ItemType == ShouChongItemType.unLockChar ){
					// Only a diamond or unlock reward in the first slot is rescaled to 100×120.
					// Weapons in any slot get 150×120, and other rewards keep whatever scale the
					// slot already had.
					if(i == 0){
						Tu_Gift.transform.localScale = new Vector3(100, 120, 1);
					}
				}
				
				if(currentChogItems[i].ItemType == ShouChongItemType.Weapon){
					Tu_Gift.transform.localScale = new Vector3(150, 120, 1);
				}
				
				
				Debug.Log("展示出选择的礼包Texture name:"+currentChogItems[i].ShouChongTexture.name);
				Tu_Gift.GetComponent<UITexture>().mainTexture = currentChogItems[i].ShouChongTexture;
			
			
				// The quantity label sits under the slot's first child. For weapons and the
				// character unlock it holds display text, not a number.
				UILabel GoodsNum = PrizeLists[i].transform.GetChild(0).GetComponentInChildren<UILabel>();
				GoodsNum.text = currentChogItems[i].ShouChongItemNum;
		
				
				// Runs once per visible slot. The result depends only on ClickID, so each repeat
				// gives the same result.
				ChangeBtnState();
			}
			else
			{
				PrizeLists[i].gameObject.SetActive(false);
			}
		}
	}
	
	
	private void InitPrizeToolBar()
	{
		
		for (int i=0;i<AddUpContents.Count;i++)
		{
			// Each entry gets a fresh PrizeTemp. Entry 0 uses the first-charge hint, and later
			// entries build their text around CsConst.AddUpDiamondNum[i], so that array, giftIcons
			// and AddUpGetPrizeStates need at least AddUpContents.Count values.
			PrizeTemp prize = new PrizeTemp();
			prize.ArrayId = i;
			if(i==0)
			{
				prize.ReveakStrInfo = StaticGameScripts.GetSceneScript("SignPanel").GetScript("FirstChongZhiTiShi");
			}
			else
			{
				prize.ReveakStrInfo = StaticGameScripts.GetSceneScript("SignPanel").GetScript("OneChongZhi")+CsConst.AddUpDiamondNum[i]+StaticGameScripts.GetSceneScript("SignPanel").GetScript("Diamonds");  
			}			
			prize.ReveakIcon = giftIcons[i];
			if(PlayerStoreData.Instance.AddUpGetPrizeStates[i])
			{
				prize.GetState = true;
			}
			else
			{
				prize.GetState = false;
			}
			
			// Only the entry matching LocateItem starts selected. With LocateItem at -1, no entry
			// does.
			if(PlayerStoreData.Instance.LocateItem != -1 && i == PlayerStoreData.Instance.LocateItem)
			{
				prize.Selection = true;
			}
			else
			{
				prize.Selection = false;
			}
			
			AddUpContents[i].GetComponent<PrizeItemInfo>().SettingItem(prize);
		}
	}
	
	
	
	/// <summary>
	/// Rebuilds one row's rewards with the same rules as InstansItemList, so a claim in
	/// GetAllChongZhiItem credits the same rewards the panel shows for that index.
	/// </summary>
	private List<ShouChongItem> InstansItemSingle(int gainIndex)
	{
		List<ShouChongItemType> ItemTypeFlag = new List<ShouChongItemType>();
		
		List<DailyGainS1> GainS1List = StaticGameData.SignRewardS.DailyGainS1;
		
		int itemCount = -1;	
		
		bool _hasDiamond = false;
		
		AddUpGiftInfo  agi = new AddUpGiftInfo();
		List<ShouChongItem> _shouChongItems = new List<ShouChongItem>();
		
		
		// GainItemIDs and ItemNum are space-separated lists read in parallel by position. Every ID
		// must parse as an integer, or int.Parse throws.
		string[] nItemPicIds =	GainS1List[gainIndex].GainItemIDs.Split(new char[] { ' ' });
		string[] nItemNums = GainS1List[gainIndex].ItemNum.Split(new char[] { ' ' });
		int GoldNum = GainS1List[gainIndex].GainGold;
		int DiamondNum = GainS1List[gainIndex].GainMoney;
		int WeaponID = GainS1List[gainIndex].GainWeapon;
		
		_hasDiamond = false;
		
		// The head reward comes first: a character unlock when the first ID is 4 or less and there
		// is no weapon, a weapon when GainWeapon is nonzero, and diamonds otherwise. Then every ID
		// other than 4 adds an item, diamonds follow if not yet added, and gold is always last.
		if(int.Parse(nItemPicIds[0]) - 4 <=0  && WeaponID == 0)
		{		
			ItemTypeFlag.Add(ShouChongItemType.unLockChar);
			
		}
		else if(WeaponID != 0)
		{
			ItemTypeFlag.Add(ShouChongItemType.Weapon);
			
		}
		else if(WeaponID == 0)
		{
			ItemTypeFlag.Add(ShouChongItemType.diamond);
			_hasDiamond = true;
		}
		
		for (int i =0;i<nItemPicIds.Length;i++)
		{
			if(int.Parse(nItemPicIds[i]) !=4)
			{
				ItemTypeFlag.Add(ShouChongItemType.item);
			}						
		}
		
		if(!_hasDiamond)
		{
			ItemTypeFlag.Add(ShouChongItemType.diamond);
		}
		ItemTypeFlag.Add(ShouChongItemType.gold);
		
		
		// itemCount walks the ID list and steps over a "4". Example: IDs "4 7", counts "1 3" and
		// no weapon give [unLockChar, item, diamond, gold]. The item case moves itemCount from -1
		// to 0, sees "4", moves to 1, and builds item 7 with count "3".
		itemCount = -1;
		for (int i =0;i<ItemTypeFlag.Count;i++)
		{
			// Each reward's Id is its position in the list, which is also its display slot.
			ShouChongItem _shouChongItem = null;	
			switch(ItemTypeFlag[i])
			{
				case ShouChongItemType.Weapon:
					_shouChongItem = CreateItemWeapon(i,WeaponID);
					break;
				
				case ShouChongItemType.diamond:
					_shouChongItem = CreateItemDiamond(i,DiamondNum);
					break;
					
				case ShouChongItemType.gold:
					_shouChongItem = CreateItemGold(i,GoldNum);
					break;
				
				case ShouChongItemType.item:
					 itemCount ++;					
					 if(nItemPicIds[itemCount].Equals("4"))
					 {
						itemCount ++;					
					 }
					 
					_shouChongItem = CreateItems(i,itemCount,nItemNums,nItemPicIds);
					break;
				
				case ShouChongItemType.unLockChar:
					// The unlock reward always carries character id 4, whatever the first ID was.
					_shouChongItem = CreateItemChar(i,4);					
					break;
			}
			_shouChongItems.Add(_shouChongItem);
		}
		
		return _shouChongItems;
	
	}
	
	
	
	private void InstansItemList()
	{
		// ItemTypeFlag is reused for every row and cleared at the end of each pass. Without that
		// Clear, each row would also list the previous rows' types.
		List<ShouChongItemType> ItemTypeFlag = new List<ShouChongItemType>();
		
		AllChong  = new List<AddUpGiftInfo>();
		
		
		List<DailyGainS1> GainS1List = StaticGameData.SignRewardS.DailyGainS1;
		
		int itemCount = -1;		
		
		bool _hasDiamond = false;
		
		for (int i =0;i<GainS1List.Count;i++)
		{
			AddUpGiftInfo  agi = new AddUpGiftInfo();
			List<ShouChongItem> _shouChongItems = new List<ShouChongItem>();
					
			
			string[] nItemPicIds =	GainS1List[i].GainItemIDs.Split(new char[] { ' ' });
			string[] nItemNums = GainS1List[i].ItemNum.Split(new char[] { ' ' });
			int GoldNum = GainS1List[i].GainGold;
			int DiamondNum = GainS1List[i].GainMoney;
			int WeaponID = GainS1List[i].GainWeapon;
			
			_hasDiamond = false;
			
			// Uses the same head-reward and ordering rules as InstansItemSingle.
			if(int.Parse(nItemPicIds[0]) - 4 <=0  && WeaponID == 0)
			{		
				ItemTypeFlag.Add(ShouChongItemType.unLockChar);
				
			}
			else if(WeaponID != 0)
			{
				ItemTypeFlag.Add(ShouChongItemType.Weapon);
				
			}
			else if(WeaponID == 0)
			{
				ItemTypeFlag.Add(ShouChongItemType.diamond);
				_hasDiamond = true;
			}
			
			for (int j =0;j<nItemPicIds.Length;j++)
			{
				if(int.Parse(nItemPicIds[j]) !=4)
				{
					ItemTypeFlag.Add(ShouChongItemType.item);
				}						
			}
			
			if(!_hasDiamond)
			{
				ItemTypeFlag.Add(ShouChongItemType.diamond);
			}
			ItemTypeFlag.Add(ShouChongItemType.gold);
			
			
			// itemCount restarts for each row so item lookups index this row's own ID list.
			itemCount = -1;
			for (int j =0;j<ItemTypeFlag.Count;j++)
			{
				ShouChongItem _shouChongItem = null;	
				switch(ItemTypeFlag[j])
				{
					case ShouChongItemType.Weapon:
						_shouChongItem = CreateItemWeapon(j,WeaponID);
						break;
					
					case ShouChongItemType.diamond:
						_shouChongItem = CreateItemDiamond(j,DiamondNum);
						break;
						
					case ShouChongItemType.gold:
						_shouChongItem = CreateItemGold(j,GoldNum);
						break;
					
					case ShouChongItemType.item:
						 itemCount ++;					
						 if(nItemPicIds[itemCount].Equals("4"))
						 {
							itemCount ++;					
						 }
						 
						_shouChongItem = CreateItems(j,itemCount,nItemNums,nItemPicIds);
						break;
					
					case ShouChongItemType.unLockChar:
						_shouChongItem = CreateItemChar(j,4);					
						break;
				}
				_shouChongItems.Add(_shouChongItem);
			}
			agi.ShouChongItems = _shouChongItems;
			AllChong.Add(agi);
			ItemTypeFlag.Clear();
		}	
	}
	
	
	private ShouChongItem  CreateItemGold(int index ,int GoldNum)
	{
		// Quantities are stored as strings for display. GetAllChongZhiItem parses them back with
		// int.Parse when crediting.
		ShouChongItem _shouChongItem = new ShouChongItem() {
			Id = index,
			ItemType = ShouChongItemType.gold,			
			ShouChongTexture = GoldPic,
			ShouChongItemNum = GoldNum.ToString()
		};			
		return _shouChongItem;
	}
	
	
	private ShouChongItem  CreateItemDiamond(int index ,int DiamondNum)
	{
		ShouChongItem _shouChongItem = new ShouChongItem() {
			Id = index,
			ItemType = ShouChongItemType.diamond,			
			ShouChongTexture = DfiPic,
			ShouChongItemNum = DiamondNum.ToString()
		};			
		return _shouChongItem;
	}
	
	
	private ShouChongItem CreateItems(int index,int forindex ,string[] itemNums,string[] itemPicIds)
	{
		// The icon is loaded from Resources by item ID. A missing asset gives a null texture
		// rather than an exception.
		ShouChongItem _shouChongItem = new ShouChongItem() {
			Id = index,
			ItemId = int.Parse(itemPicIds[forindex]),
			ItemType = ShouChongItemType.item,			
			ShouChongTexture = Resources.Load("Texture/Item/bg_"+itemPicIds[forindex]) as Texture,
			ShouChongItemNum = itemNums[forindex]
		};			
		return _shouChongItem;
	}
	
	
	// create the Item of Weapon
	private ShouChongItem CreateItemWeapon(int index,int WeaponID)
	{
		ShouChongItem _shouChongItem = new ShouChongItem() ;
		
		_shouChongItem.Id = index;
		_shouChongItem.ItemId = WeaponID;
		_shouChongItem.ItemType = ShouChongItemType.Weapon;
		
		// The icon path comes from the weapon's model name, and the label is the ZhanDouLi text
		// plus power[0]. This label is display text; claiming uses ItemId instead.
		string WeaponModelStr = StaticGameData.GetWeaponData(WeaponID).modelName;		
		_shouChongItem.ShouChongTexture = Resources.Load("Texture/Shop/bg_"+WeaponModelStr) as Texture;
		_shouChongItem.ShouChongItemNum = StaticGameScripts.GetSceneScript("SignPanel").GetScript("ZhanDouLi")+StaticGameData.GetWeaponData(WeaponID).power[0];
		
		return _shouChongItem;
	}
	
	
	private ShouChongItem CreateItemChar(int index,int charId)
	{
		// ItemId keeps the character id, which SyncUnLockHero later uses as a 1-based index.
		ShouChongItem _shouChongItem = new ShouChongItem() {
			Id = index,
			ItemId  = charId,
			ItemType = ShouChongItemType.unLockChar,			
			ShouChongTexture = Resources.Load("Texture/Task/bg_mission_6") as Texture,
			ShouChongItemNum = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("ToUnlock")+StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("CharName4")
		};			
		return _shouChongItem;
	}
	
	//Dynamic show by click
	public void ShowClickIdGiftBag(int clickId)
	{
		// temp is the recharge total tested below. It is CumulaRecharge when that is positive and
		// above CumulaFinal, and CumulaFinal otherwise.
		int temp = 0;
		ClickID = clickId;
		InitPanelItem(AllChong[clickId]);
		if(PlayerStoreData.Instance.CumulaRecharge >0)//若充值更多金额则先领取
		{
			if(PlayerStoreData.Instance.CumulaFinal < PlayerStoreData.Instance.CumulaRecharge)
			{
				temp = PlayerStoreData.Instance.CumulaRecharge;
			}
			else
			{
				temp = PlayerStoreData.Instance.CumulaFinal;
			}
		}
		else
		{
			temp = PlayerStoreData.Instance.CumulaFinal;
		}
		
		// Gift 0 needs only a first charge, any positive total and no earlier claim.
		if(clickId == 0 && PlayerStoreData.Instance.HasFirstCharge &&
			temp > 0 && !PlayerStoreData.Instance.AddUpGetPrizeStates[0])
		{
			GetBtn.SetActive(true);
		}
		// Other gifts need the total to reach CsConst.CommodityDiamondNum[clickId], plus an
		// unclaimed prize flagged in PrizeHaveOrNo. Example: CumulaRecharge 30, CumulaFinal 10 and
		// a threshold of 30 give temp 30 and 30 - 30 = 0, so GetBtn shows.
		if(temp - CsConst.CommodityDiamondNum[clickId] >=0 &&
			!PlayerStoreData.Instance.AddUpGetPrizeStates[clickId] && PlayerStoreData.Instance.PrizeHaveOrNo[clickId])
		{
			if(!PlayerStoreData.Instance.AddUpGetPrizeStates[clickId])
			{
				GetBtn.SetActive(true);			
			}
			else
			{
				GetBtn.SetActive(false);
				UIEventListener.Get(btnGetGift).onClick = delegate(GameObject temp2) {};
			}	
		}
		
	}
	
	//gotoRecharge
	public void gotoRecharge()
	{
		// The handler refuses when both PrizeLingQuSixtyState and PrizeLingQuState are set.
		// Otherwise it runs checkInitPayMethod before OnAttemptBuyDiamond(1, true).
		UIEventListener.Get(btnGetGift).onClick = delegate {
			if(PlayerStoreData.Instance.PrizeLingQuSixtyState && PlayerStoreData.Instance.PrizeLingQuState)
			{
				CommonFunction.pushMessage("您已经拥有充值豪礼啦~");
				return;
			}
			
			Debug.Log("打开充值面板");
			
			VelteLix.GameData.moneyPurchasePanel.checkInitPayMethod();
			VelteLix.GameData.moneyPurchasePanel.OnAttemptBuyDiamond(1,true);
		};
	
	}
	
	// show the Confirm btn
	public void ShowHasNotRetivingGift(int arrayId)
	{
		// Shows the gift with ClickID set but skips the recharge thresholds, so GetBtn follows
		// ChangeBtnState alone.
		ClickID = arrayId;
		InitPanelItem(AllChong[arrayId]);	
		 
	}
	
	
	//get the ArrayId index of gift
	public void GetAllChongZhiItem(int index)
	{
		// Rewards are rebuilt from the data table instead of read from AllChong, so this does not
		// depend on Start having filled AllChong.
		List<ShouChongItem> _shouChongItems = InstansItemSingle(index);		
		for (int i=0;i<_shouChongItems.Count;i++)
		{
			switch(_shouChongItems[i].ItemType)
			{
				case ShouChongItemType.Weapon:
					Debug.Log("同步 武器");
					SyncWeaponData(_shouChongItems[i].ItemId);
					break;
					
				
				case ShouChongItemType.diamond:
					Debug.Log("同步 钻石");
					// Diamond and gold counts were written with int.ToString, so they parse back
					// to the same values.
					SyncTokenData(int.Parse(_shouChongItems[i].ShouChongItemNum),false);
				break;
				
				case ShouChongItemType.gold:				
					Debug.Log("同步 金币");
					SyncTokenData(int.Parse(_shouChongItems[i].ShouChongItemNum),true);
					break;
				
				case ShouChongItemType.item:
					Debug.Log("同步 道具");
					SyncItemData(_shouChongItems[i]);
					break;
				
				case ShouChongItemType.unLockChar:
					Debug.Log("解锁 人物");
					SyncUnLockHero(_shouChongItems[i].ItemId);
					break;						
			}
		}
		// The gift is marked claimed and unavailable only after all rewards are credited. The
		// recharge total then moves over: CumulaRecharge 50 and CumulaFinal 10 become 0 and 50.
		PlayerStoreData.Instance.AddUpGetPrizeStates[index] = true;
		PlayerStoreData.Instance.PrizeHaveOrNo[index] = false;
		PlayerStoreData.Instance.CumulaFinal = PlayerStoreData.Instance.CumulaRecharge;
		PlayerStoreData.Instance.CumulaRecharge = 0;
		PlayerStoreData.Instance.SaveData();
	}
	// check the AddUpPanel and show it
	private void CheckShowAddUpPanel()
	{
		
		// Without a first charge, only entry 0 is updated. Otherwise the first unclaimed state i
		// updates entry i+1, so AddUpContents needs an entry at that index. When every gift is
		// claimed, nothing changes.
		if(!PlayerStoreData.Instance.HasFirstCharge && !PlayerStoreData.Instance.HasFirstCharge)
		{
			AddUpContents[0].GetComponent<PrizeItemInfo>().ChangeButtonState(0);				
		}
		else
		{			
			bool[] PrizeStateAry = PlayerStoreData.Instance.AddUpGetPrizeStates;
			for (int i=0;i<PrizeStateAry.Length;i++)
			{
				if(!PrizeStateAry[i])
				{
					AddUpContents[i+1].GetComponent<PrizeItemInfo>().ChangeButtonState(i+1);
					return;
				}
			}
		}
	}
	
	
	//reset The prize panel 
	private void ResetPanel()
	{			
		// Rebuilds AllChong before the entries so later clicks see the fresh data.
		InstansItemList();			
		InitPrizeToolBar();	
	}
	
	private void ChangeBtnState()
	{
		// Hides GetBtn for a claimed gift that is still flagged available and shows it for any
		// unclaimed gift. For a claimed gift no longer flagged, it leaves GetBtn as it is.
		if(PlayerStoreData.Instance.PrizeHaveOrNo[ClickID] && PlayerStoreData.Instance.AddUpGetPrizeStates[ClickID])
		{
			GetBtn.SetActive(false);						
		}
		else if(!PlayerStoreData.Instance.AddUpGetPrizeStates[ClickID])
		{
			GetBtn.SetActive(true);
		}
	} 
 
	
	/// <summary>
	/// 以下是数据的同步
	/// </summary>
	private void SyncItemData(ShouChongItem GetItem)
	{
		Debug.Log("领取道具");
		// Adds to an existing stack, or creates one with BuyItem. The count must parse as an
		// integer.
		if(PlayerStoreData.Instance.HasItem(GetItem.ItemId))
		{
			PlayerStoreData.Instance.GetItem(GetItem.ItemId).number += int.Parse(GetItem.ShouChongItemNum);
		}
		else
		{
			PlayerStoreData.Instance.BuyItem(GetItem.ItemId,int.Parse(GetItem.ShouChongItemNum));
		}
		PlayerStoreData.Instance.SaveData();
	}
	//同步武器	
	private void SyncWeaponData(int WeaponID)
	{
		// Owned weapons are skipped, so granting the same gun twice adds nothing.
		if(!PlayerStoreData.Instance.HasGun(WeaponID))
		{
			
			Debug.Log("领取武器");
			
			PlayerStoreData.Instance.BuyGun(WeaponID);
			
		}
	}
	
	
	private void SyncTokenData(int Token,bool isGold)
	{
		// isGold picks which currency receives Token.
		if(isGold)
		{
			PlayerStoreData.Instance.Gold +=Token;
		}
		else
		{
			PlayerStoreData.Instance.Diamond += Token;
		}		
		PlayerStoreData.Instance.SaveData();
	}
	
	private void SyncUnLockHero(int charID)
	{
		Debug.Log(" SyncUnLockHero charID ="+charID);
		// charData is 0-based while character ids are 1-based, so id 4 clears charData[3]. The id
		// must be at least 1.
		PlayerStoreData.Instance.charData[charID-1].isLocked = false;
		Counter.OnUnlockChar(charID);
		
		//如果大礼包中包含动物人，则动物人自动获取幻影机枪
		if(charID == 4 && !PlayerStoreData.Instance.HasGun(51))
		{
			PlayerStoreData.Instance.BuyGun(51);
			
		}
		PlayerStoreData.Instance.SaveData();
		
		// When the hero selection scene is loaded, its InPanel is refreshed so the unlocked hero's
		// button updates at once.
		if(Application.loadedLevelName == "SelectHero") 
		{
			GameObject.Find("InPanel").GetComponent<EnableSelectHero>().UpdateFourHeroButton();
		}
	}
		
	
	public void SelectedEventWhenClickGET()
	{
		
		if(PlayerStoreData.Instance.HasFirstCharge && !PlayerStoreData.Instance.HasFirstCharge)
		{
			Debug.Log("进入 get  注册得到奖品的方法");
		}
		else
		{
			// Replaces the get-button handler. The click destroys this panel's parent and opens a
			// ConversionPanel under FunctionPanelParent at z -400 with unit scale.
			UIEventListener.Get(btnGetGift).onClick = delegate {
			   //close prize panel 
				Object.Destroy(transform.parent.gameObject);
				
				Debug.Log("打开充值面板");

				GameObject conversionPanel = Resources.Load("FunctionPanel/ConversionPanel") as GameObject;
				GameObject _conversionInstance = Instantiate(conversionPanel) as GameObject;
				_conversionInstance.gameObject.name = "ConversionPanel";
				_conversionInstance.transform.parent = GameObject.Find("FunctionPanelParent").transform;
				_conversionInstance.transform.localPosition = new Vector3(0,0,-400);
				_conversionInstance.transform.localScale = new Vector3(1,1,1);
			};
		}
	}
	
	
	private void CloseButtonClick(GameObject button)
	{
		// The parent is the panel root, so destroying it removes this component too.
		Object.Destroy(transform.parent.gameObject);
	}
	
	
}
