/*
 * Builds and refreshes the shop's grid of item cards for four categories (weapons, skills, package
 * items and innate upgrades), and carries out the purchases and upgrades those cards trigger. Each
 * draw method destroys the cards from the previous draw and clones one card per entry from a
 * prefab under the "ShopUIGrid" object. It then fills each card through a matching ...DataToItem
 * method that sets labels, icons and which buttons are visible. The public buy, upgrade and equip
 * methods check and charge gold or diamonds on PlayerStoreData.Instance, change the stored player
 * state, and call the same ...DataToItem method again so only the affected card is redrawn. Start
 * must run first, because it registers this component in GameData and creates the lists the draw
 * methods use.
 */
using UnityEngine;
using System.Collections.Generic;
using VelteLix;

/// <summary>
/// Shop panel controller; the card at a given index in shopTaskItemListClon always belongs to the
/// entry at the same index in the list used to draw it.
/// </summary>
public class ShopItemPanelCenter : MonoBehaviour {
	/// <summary>
	/// Prefab cloned once per shop entry; it must carry a ShopTaskItemCenter component, which every
	/// draw loop reads with GetComponent.
	/// </summary>
	public GameObject ShopTaskItemPre;
	/// <summary>
	/// Card component used by Start to hide buttons; each draw loop overwrites it, so after a draw
	/// it points at the last card built.
	/// </summary>
	public ShopTaskItemCenter shoptask;
	/// <summary>
	/// Category currently on screen; set by the bag, innate and skill draw methods but not by
	/// drawWeaponClon.
	/// </summary>
	public ShopCategory category;
	public ShopCategory gamPointCategory;
	
	/// <summary>
	/// Cards from the latest draw, kept in drawing order so EquipItem and ChangeGun can find a card
	/// by list index; stays null until the first draw.
	/// </summary>
	private List<GameObject> shopTaskItemListClon;
	/// <summary>
	/// Package entries on screen; drawBagClon replaces this with StaticGameData.ItemList itself,
	/// not with a copy.
	/// </summary>
	public List<ItemData> charcaterItems;
	private List<SkillData> characterSkills;
	private List<WeaponData> characterWeapon;
	/// <summary>
	/// Gun the player last bought or equipped here; Start loads it from the selected character's
	/// outfit, and the buy and equip methods update it.
	/// </summary>
	public int selectedGunID;  
	
	/// <summary>
	/// Registers this panel globally, creates the working lists, hides every action button on the
	/// assigned card, then opens on the weapon tab.
	/// </summary>
	void Start () {
		GameData.shopItemPanelCenter = this;
		charcaterItems = new List<ItemData>();
		characterSkills = new List<SkillData>();
		characterWeapon = new List<WeaponData>();
		
		GameObjectUtil.hide(shoptask.ButtonBag1.gameObject);
		GameObjectUtil.hide(shoptask.ButtonBag2.gameObject);
		GameObjectUtil.hide(shoptask.ButtonBag3.gameObject);
		GameObjectUtil.hide(shoptask.ButtonBag4.gameObject);
		GameObjectUtil.hide(shoptask.ButtonSkill1.gameObject);
		GameObjectUtil.hide(shoptask.ButtonSkill2.gameObject);
		GameObjectUtil.hide(shoptask.ButtonSkill3.gameObject);
		GameObjectUtil.hide(shoptask.ButtonInnate1.gameObject);
		GameObjectUtil.hide(shoptask.ButtonInnate2.gameObject);
		GameObjectUtil.hide(shoptask.ButtonInnate3.gameObject);
		GameObjectUtil.hide(shoptask.Buttonweapon1.gameObject);
		GameObjectUtil.hide(shoptask.Buttonweapon2.gameObject);
		GameObjectUtil.hide(shoptask.Buttonweapon3.gameObject);
		GameObjectUtil.hide(shoptask.Buttonweapon4.gameObject);
		GameObjectUtil.hide(shoptask.Buttonweapon5.gameObject);
		
		// Weapons are drawn before selectedGunID is loaded, so drawing the weapon cards cannot
		// depend on that field.
		drawChoose(ShopCategory.Weapon);
		selectedGunID = PlayerStoreData.Instance.SelectedChar.outfit.currentGunID;
	}

	
	/// <summary>
	/// Sends a tab choice to its draw method; ShopCategory values not matched here draw nothing,
	/// and the cards already on screen stay.
	/// </summary>
	public void drawChoose(ShopCategory category)
	{
		switch(category)
		{
			case ShopCategory.Weapon:
				drawWeaponClon();
				break;
			case ShopCategory.Skill:
				drawSkillClon();
				break;
			case ShopCategory.Package:
				drawBagClon();
				break;
			case ShopCategory.Innate:
				drawInnateClon();
				break;
		}
	}
	
	/// <summary>
	/// Rebuilds the grid from the plain item list followed by every item pack, cast to ItemData so
	/// one card filler can handle both kinds.
	/// </summary>
	private void drawBagClon()
	{
		category = ShopCategory.Package;
		
		GlobalPlayerInfo newGlobal = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
		List<ITouchSlidePanelView> itemList = new List<ITouchSlidePanelView>();
		itemList = new List<ITouchSlidePanelView>();
		
		// The packs are appended to the shared StaticGameData.ItemList itself, so after this loop
		// that list holds the plain items followed by the packs.
		charcaterItems = StaticGameData.ItemList;
		List<ItemPackData> itemP = StaticGameData.ItemPackList;
		foreach(ItemPackData tem in itemP){
			charcaterItems.Add((ItemData)tem);
		}
		// A pending default package selection from the global shop info is cleared by setting its
		// ID to 0 once this tab is drawn.
		if(newGlobal.shopSceneInfo.defaultCategory == ShopCategory.Package && newGlobal.shopSceneInfo.defaultItemID != 0)
		{
			newGlobal.shopSceneInfo.defaultItemID = 0;
		}
		
		// Old cards are destroyed before the list is replaced, so switching tabs never leaves
		// cards from another category on screen.
		if(shopTaskItemListClon != null)
		{
			foreach(GameObject obj in shopTaskItemListClon)
			{Destroy(obj);}
		}
		shopTaskItemListClon = new List<GameObject>();
		
		
		// Cards fill a grid two rows high, column by column, with integer division: i=0 gives
		// x=1*236-445=-209, y=148; i=1 gives x=-209, y=-80; i=2 gives x=27, y=148; i=3 gives x=27,
		// y=-80.
		for(int i = 0; i < charcaterItems.Count; i++)
		{
			GameObject g = (GameObject)Instantiate(ShopTaskItemPre);
			g.transform.parent = GameObject.Find("ShopUIGrid").transform;
			if(i%2!=0){
				g.transform.localPosition = new Vector3((i+2)/2*236-445,-80,-10);}
			else{
				g.transform.localPosition = new Vector3(((i+1)/2+1)*236-445,148,-10);}
			g.transform.localRotation = new Quaternion(0,0,0,0);
			g.transform.localScale = new Vector3 (1f, 1f, 1f);
			
			if(shopTaskItemListClon != null)
			{
				shopTaskItemListClon.Add(g);
			}
			
			// Each new card is stored in the shoptask field before it is filled, so the field ends
			// up naming the last card.
			shoptask = g.GetComponent<ShopTaskItemCenter>();
			PackageDataToItem(charcaterItems[i],shoptask);
		}
	}

	//Change PackageData to ShopTaskItemCenter
	private void PackageDataToItem(ItemData itemData, ShopTaskItemCenter shoptask)
	{
		// A null item leaves the card as the prefab set it up, apart from the skill buttons hidden
		// at the end.
		if(itemData!=null)
		{
			// All four bag buttons are hidden first, so on each redraw only the buttons chosen
			// below end up visible.
			GameObjectUtil.hide(shoptask.ButtonBag1.gameObject);
			GameObjectUtil.hide(shoptask.ButtonBag2.gameObject);
			GameObjectUtil.hide(shoptask.ButtonBag3.gameObject);
			GameObjectUtil.hide(shoptask.ButtonBag4.gameObject);

			shoptask.data = itemData;
			shoptask.LockIcon.gameObject.SetActive(false);
							
			shoptask.LeftUp.text = itemData.ItemName.ToString();
			// The card art is looked up by the sprite name "bg_" plus the item ID.
			shoptask.ItemPic.spriteName = "bg_"+itemData.ItemID;
			
			shoptask.LeftUpPic.gameObject.SetActive(false);
			// BuyType 0 keeps LeftDownPic1 and hides LeftDownPic2; any other value keeps
			// LeftDownPic2 instead, matching the gold or diamond charge in BuyItem.
			if(itemData.BuyType == 0){
				shoptask.LeftDownPic2.gameObject.SetActive(false);}
			else{
				shoptask.LeftDownPic1.gameObject.SetActive(false);}
			shoptask.LeftDown.text = itemData.Price.ToString();
			
			// An inventory entry for this ID means the player owns it, and its number field gives
			// the count shown after "X ".
			CharacterItemData isOwned = PlayerStoreData.Instance.GetItem(itemData.ItemID);
			if(isOwned !=null) // owned item,switch between (equip) & (unequip)
			{
				shoptask.RightDown.gameObject.SetActive(true);
				shoptask.RightDown.text = "X "+isOwned.number;
				GameObjectUtil.hide(shoptask.ButtonBag1.gameObject);
				GameObjectUtil.show(shoptask.ButtonBag3.gameObject);
				
				bool isEquipped = false;
				// Equipped means the ID appears anywhere in itemPackage; that decides which one of
				// ButtonBag2 and ButtonBag4 is shown.
				foreach(int id in PlayerStoreData.Instance.itemPackage)
				{
					if(id == itemData.ItemID)
					{
						isEquipped = true;
						break;
					}
				}
				
				if(!isEquipped)
				{
					GameObjectUtil.show(shoptask.ButtonBag2.gameObject);
					GameObjectUtil.hide(shoptask.ButtonBag4.gameObject);
				}
				else
				{
					GameObjectUtil.hide(shoptask.ButtonBag2.gameObject);
					GameObjectUtil.show(shoptask.ButtonBag4.gameObject);
				}
			}
			else  //not owned item,switch between (buy) & (unbuy)
			{
				shoptask.RightDown.gameObject.SetActive(false);
				
				GameObjectUtil.show(shoptask.ButtonBag1.gameObject);
				GameObjectUtil.hide(shoptask.ButtonBag2.gameObject);
				GameObjectUtil.hide(shoptask.ButtonBag3.gameObject);
				GameObjectUtil.hide(shoptask.ButtonBag4.gameObject);
				// Only IDs above 2100 are treated as item packs for level locking; the cast with
				// as yields null for an entry that is not an ItemPackData.
				if(itemData.ItemID>2100)
				{
				ItemPackData getReal = itemData as ItemPackData;
				// A pack whose levelLock is above the player level gets the lock icon and loses
				// its buy button.
				if(getReal.levelLock>PlayerStoreData.Instance.Level)
				{
					shoptask.LockIcon.gameObject.SetActive(true);
					GameObjectUtil.hide(shoptask.ButtonBag1.gameObject);
				}
				}
			}
		}
		
		GameObjectUtil.hide(shoptask.ButtonSkill1.gameObject);
		GameObjectUtil.hide(shoptask.ButtonSkill2.gameObject);
		GameObjectUtil.hide(shoptask.ButtonSkill3.gameObject);
	}
	
	/// <summary>
	/// Charges gold when BuyType is 0 or diamonds when it is 1, adds one unit to the inventory and
	/// redraws the card; returns false with no change if the balance is short.
	/// </summary>
	public bool BuyItem(ItemData item,GameObject btn,ShopTaskItemCenter shoptask)
	{
		bool ret = false;
		
		if(item.BuyType == 0 && PlayerStoreData.Instance.Gold >= item.Price)
		{
			// The balance check compares against Price, but Mathf.Max makes the amount taken at
			// least 1 even when Price is 0.
			PlayerStoreData.Instance.Gold -=Mathf.Max(1,item.Price);
			ret = true;
		}
		if(item.BuyType == 1 && PlayerStoreData.Instance.Diamond >= item.Price)
		{
			PlayerStoreData.Instance.Diamond -=Mathf.Max(1,item.Price);
			ret = true;
		}
		if(ret)
		{
			// The card is redrawn after the inventory change, so it switches to the owned layout
			// and shows the new count.
			PlayerStoreData.Instance.BuyItem(item.ItemID, 1);
			PackageDataToItem(item, shoptask);
			
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Places the item in the first of the two package slots whose value is below 1000, which
	/// counts as empty; when both are filled, slot 0 is replaced.
	/// </summary>
	public void EquipItem(ItemData itemdata,GameObject btn,ShopTaskItemCenter shoptask)
	{
		int unEquipItemID = 0;
		int i = 0;
		// Example: with itemPackage {2101, 0}, i stops at 1 and slot 1 gets the item; with {2101,
		// 2102}, i reaches 2 and slot 0 is overwritten.
		for(; i < 2; i++)
		{
			if(PlayerStoreData.Instance.itemPackage[i]< 1000)
			{
				break;
			}
		}
		
		if(i < 2)//can find empty slot
		{
			PlayerStoreData.Instance.itemPackage[i] = itemdata.ItemID;
		}
		else
		{
			// The displaced ID is kept so its card can be redrawn without the equipped state; it
			// stays 0 when a free slot was used.
			unEquipItemID = PlayerStoreData.Instance.itemPackage[0];
			PlayerStoreData.Instance.itemPackage[0] = itemdata.ItemID;
		}

		PackageDataToItem(itemdata,shoptask);
		
		//fresh effect for unEquip item to unEquip
		for(int j = 0; j < StaticGameData.ItemList.Count; j++)
		{
			if(StaticGameData.ItemList[j].ItemID == unEquipItemID)
			{
				GameObject g = shopTaskItemListClon[j];
				ShopTaskItemCenter avl = g.GetComponent<ShopTaskItemCenter>();
				
				PackageDataToItem(StaticGameData.ItemList[j],avl);
			}
		} 	
	}
	
	/// <summary>
	/// Clears the first of the two package slots holding this item's ID by setting it to 0, then
	/// redraws the card; if no slot holds it, only the redraw happens.
	/// </summary>
	public void UnloadItem(ItemData itemdata,GameObject btn,ShopTaskItemCenter shoptask)
	{
		for(int i = 0; i < 2; i++)
		{
			if(PlayerStoreData.Instance.itemPackage[i] == itemdata.ItemID)
			{
				PlayerStoreData.Instance.itemPackage[i] = 0;
				break;
			}
		}
		
		PackageDataToItem(itemdata,shoptask);
	}
	
//inna**********************************************************************************************************
	
	private void drawInnateClon()
	{
		// Draws one card per innate ID, each showing the player's current level of that innate as
		// read from PlayerStoreData.
		category = ShopCategory.Innate;
		PlayerStoreData storeData = PlayerStoreData.Instance;
		List<int> idList = StaticGameData.InnateList;
		
		if(shopTaskItemListClon != null)
		{
			foreach(GameObject obj in shopTaskItemListClon)
			{Destroy(obj);}
		}
		shopTaskItemListClon = new List<GameObject>();
		
		for(int i = 0; i < idList.Count; i++)
		{
			GameObject g = (GameObject)Instantiate(ShopTaskItemPre);
			g.transform.parent = GameObject.Find("ShopUIGrid").transform;
			if(i%2!=0){
				g.transform.localPosition = new Vector3((i+2)/2*236-445,-80,-10);}
			else{
				g.transform.localPosition = new Vector3(((i+1)/2+1)*236-445,148,-10);}
			g.transform.localRotation = new Quaternion(0,0,0,0);
			g.transform.localScale = new Vector3 (1f, 1f, 1f);
			
			if(shopTaskItemListClon != null)
			{
				shopTaskItemListClon.Add(g);
			}
			
			shoptask = g.GetComponent<ShopTaskItemCenter>();
			InnateDataToItem(StaticGameData.GetInnate(idList[i], storeData.GetInnateLvl(idList[i])),shoptask);
		}
	}
	
	//Change InnateData to ShopTaskItemCenter
	private void InnateDataToItem(InnateData innateDate, ShopTaskItemCenter shoptask)
	{
		// Picks one of three layouts by looking up the next level: a level requirement the player
		// has not reached, no next level, or an upgrade the player can buy now.
		if(innateDate!=null)
		{
			GameObjectUtil.hide(shoptask.ButtonInnate1.gameObject);
			GameObjectUtil.hide(shoptask.ButtonInnate2.gameObject);
			GameObjectUtil.hide(shoptask.ButtonInnate3.gameObject);
			
			shoptask.idata = innateDate;
			shoptask.LockIcon.gameObject.SetActive(false);
			
			shoptask.LeftUp.text = innateDate.InnateName.ToString();
			shoptask.ItemPic.spriteName = "bg_"+innateDate.InnateID;
			
			shoptask.LeftUpPic.gameObject.SetActive(false);
			
			// The label shows the current level, while the price shown below is the cost of the
			// next level.
			shoptask.RightDown.text = "Level:"+innateDate.InnateLV;
			
			// A null result from GetInnate for InnateLV+1 is what marks this innate as at its top
			// level.
			InnateData nextLevel = StaticGameData.GetInnate(innateDate.InnateID, innateDate.InnateLV+1);
			if(nextLevel!=null && PlayerStoreData.Instance.Level < nextLevel.NeedCharLV) // reach charater level limit
			{
				// The price icon follows the current level's PayType, while Upgrade charges
				// according to the next level's PayType.
				if(innateDate.PayType == 0)
				{
					shoptask.LeftDownPic2.gameObject.SetActive(false);
				}
				else
				{
					shoptask.LeftDownPic1.gameObject.SetActive(false);
				}
				shoptask.LeftDown.text = nextLevel.Gold.ToString();
				
				// When locked by character level, ButtonInnate2 shows the required level and
				// ButtonInnate3 shows the diamond price that skips the requirement.
				GameObjectUtil.show(shoptask.ButtonInnate2.gameObject);
				GameObject g1 = GameObjectUtil.findChild(shoptask.ButtonInnate2.gameObject,"innate_item_but_2_lab");
				UILabel theLabel1 = g1.GetComponent<UILabel>();
				theLabel1.text = StaticGameScripts.GetSceneScript("Innate").GetScript("ReqLvl")+nextLevel.NeedCharLV;
				
				GameObjectUtil.show(shoptask.ButtonInnate3.gameObject);
				GameObject g3 = GameObjectUtil.findChild(shoptask.ButtonInnate3.gameObject,"innate_item_but_3_lab");
				UILabel theLabel3 = g3.GetComponent<UILabel>();
				theLabel3.text = nextLevel.BuyIgnoreLv.ToString();
			}
			else if(nextLevel == null)//reach innate level limit
			{
				// At the top level the price display is hidden, and ButtonInnate1 shows a fixed
				// label with its collider disabled so it cannot be pressed.
				shoptask.LeftDownPic2.gameObject.SetActive(false);
				shoptask.LeftDownPic1.gameObject.SetActive(false);
				shoptask.LeftDown.gameObject.SetActive(false);
				
				GameObjectUtil.show(shoptask.ButtonInnate1.gameObject);
				GameObject g = GameObjectUtil.findChild(shoptask.ButtonInnate1.gameObject,"innate_item_but_1_lab");
				UILabel theLabel = g.GetComponent<UILabel>();
				theLabel.text = "最大等级";
				GameUtil.disabledCollider(shoptask.ButtonInnate1.gameObject);
			}
			else //not reach charater level limit
			{
				if(innateDate.PayType == 0)
				{
					shoptask.LeftDownPic2.gameObject.SetActive(false);
				}
				else
				{
					shoptask.LeftDownPic1.gameObject.SetActive(false);
				}
				shoptask.LeftDown.text = nextLevel.Gold.ToString();
				GameObjectUtil.show(shoptask.ButtonInnate1.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Charges the next level's Gold value in gold when its PayType is 0 and in diamonds otherwise,
	/// logs the spend, raises the stored level and redraws the card with the new level.
	/// </summary>
	public bool Upgrade(InnateData innateData,GameObject btn,ShopTaskItemCenter shoptask)
	{
		InnateData nextLevel = StaticGameData.GetInnate(innateData.InnateID, innateData.InnateLV+1);
		if(nextLevel.PayType == 0)
		{
			if(PlayerStoreData.Instance.Gold < nextLevel.Gold)
			{
				return false;
			}
			// The spend record is one string joined with '#': amount, an action text with the
			// innate name, then the currency.
			CommonFunction.gamePointHandle(GamePointState.CONSUME_RECORD_LIST, nextLevel.Gold+"#升级天赋"+nextLevel.InnateName+"#金币");
			PlayerStoreData.Instance.Gold -= nextLevel.Gold;
		}
		else
		{
			if(PlayerStoreData.Instance.Diamond < nextLevel.Gold)
			{
				return false;
			}
			CommonFunction.gamePointHandle(GamePointState.CONSUME_RECORD_LIST, nextLevel.Gold+"#升级天赋"+nextLevel.InnateName+"#钻石");
			PlayerStoreData.Instance.Diamond -= nextLevel.Gold;
		}
		PlayerStoreData.Instance.UpgradeInnate(innateData.InnateID);
		
		// The stored innate is read again after the upgrade, so IsMaxLevel reflects the new level
		// before the counter is told.
		if(PlayerStoreData.Instance.GetInnate(innateData.InnateID).IsMaxLevel())
		{
			Counter.OnInnateMaxlvl();
		}
		InnateDataToItem(nextLevel,shoptask);
		return true;
	}
	
	/// <summary>
	/// Upgrades the innate for diamonds while bypassing the character-level requirement, at the
	/// next level's BuyIgnoreLv price; returns false when there is no next level or too few
	/// diamonds.
	/// </summary>
	public bool UpgradeIgnoreLv(InnateData innateData,GameObject btn,ShopTaskItemCenter shoptask)
	{
		InnateData nextLevel = StaticGameData.GetInnate(innateData.InnateID, innateData.InnateLV+1);
		if(nextLevel == null)
		{
			return false;
		}
		
		if(PlayerStoreData.Instance.Diamond < nextLevel.BuyIgnoreLv)
		{
			return false;
		}
		
		CommonFunction.gamePointHandle(GamePointState.CONSUME_RECORD_LIST, nextLevel.BuyIgnoreLv+"#跳出等级升级天赋"+nextLevel.InnateName+"#钻石");
		PlayerStoreData.Instance.Diamond -= nextLevel.BuyIgnoreLv;

		PlayerStoreData.Instance.UpgradeInnate(innateData.InnateID);
		if(PlayerStoreData.Instance.GetInnate(innateData.InnateID).IsMaxLevel())
		{
			Counter.OnInnateMaxlvl();
		}
		InnateDataToItem(nextLevel,shoptask);
				
		return true;
	}
	
//sk-ill*********************************************************************************************************
	/*******************************************************
	 * Draw skills
	 * ****************************************************/
	private void drawSkillClon()
	{
		// Draws one card per skill listed for the selected character ID in
		// StaticGameData.CharSkillData.
		category = ShopCategory.Skill;
		List<ITouchSlidePanelView> skillsList = new List<ITouchSlidePanelView>();
		skillsList = new List<ITouchSlidePanelView>();
		
			characterSkills = StaticGameData.CharSkillData[PlayerStoreData.Instance.selectedCharID];
			
			if(shopTaskItemListClon != null)// safe guard
			{
				foreach(GameObject obj in shopTaskItemListClon)
				{Destroy(obj);}
			}
			shopTaskItemListClon = new List<GameObject>();
			
			for(int i = 0; i < characterSkills.Count; i++)
			{
				GameObject g = (GameObject)Instantiate(ShopTaskItemPre);
				g.transform.parent = GameObject.Find("ShopUIGrid").transform;
				if(i%2!=0){
					g.transform.localPosition = new Vector3((i+2)/2*236-445,-80,-10);}
				else{
					g.transform.localPosition = new Vector3(((i+1)/2+1)*236-445,148,-10);}
				g.transform.localRotation = new Quaternion(0,0,0,0);
				g.transform.localScale = new Vector3 (1f, 1f, 1f);
				
				if(shopTaskItemListClon != null)
				{
					shopTaskItemListClon.Add(g);
				}
				
				shoptask = g.GetComponent<ShopTaskItemCenter>();
				SkillDataToItem(characterSkills[i],shoptask);
			}
	}
	
	/*******************************************************
	 * Skill UI Data Set Up
	 * ****************************************************/
	private void SkillDataToItem(SkillData skillData, ShopTaskItemCenter shoptask)
	{
		// The price label starts at the level-1 cost, and the owned and unowned branches below
		// then choose the buttons and any higher-level price.
		if(skillData!=null)
		{
			GameObjectUtil.hide(shoptask.ButtonSkill1.gameObject);
			GameObjectUtil.hide(shoptask.ButtonSkill2.gameObject);
			GameObjectUtil.hide(shoptask.ButtonSkill3.gameObject);
			
			shoptask.sdata = skillData;
			shoptask.LockIcon.gameObject.SetActive(false);
			
			shoptask.LeftUp.text = skillData.SkillName.ToString();
			// Skill art uses "bg_" + SkillID + "_128", and MakePixelPerfect resizes the sprite to
			// its native size.
			shoptask.ItemPic.spriteName = "bg_"+skillData.SkillID+"_128";
			shoptask.ItemPic.MakePixelPerfect();
			shoptask.LeftUpPic.gameObject.SetActive(false);
			
			shoptask.LeftDownPic2.gameObject.SetActive(false);
			shoptask.LeftDownPic1.gameObject.SetActive(true);
			shoptask.LeftDown.text = skillData.GetUpgradePrice(1).ToString();
			shoptask.RightDown.gameObject.SetActive(false);
			
			// A skill record with skillLevel 0 is handled like an unowned skill: level 1 is
			// checked against the player level.
			CharacterSkillData isOwned = PlayerStoreData.Instance.SelectedChar.GetSkill(skillData.SkillID);
			int level = 0;
			if(isOwned !=null) // owned skill
			{
				level = isOwned.skillLevel;
				if(level == 0)//not unlocked
				{
					// Example: if level 1 needs player level 5 and the player is level 3,
					// ButtonSkill2 shows the requirement and ButtonSkill3 shows the skip price; at
					// level 5 or above, ButtonSkill1 is shown.
					if(skillData.GetUpgradeLv(level+1) > PlayerStoreData.Instance.Level)
					{
						GameObjectUtil.show(shoptask.ButtonSkill2.gameObject);
						GameObject g2 = GameObjectUtil.findChild(shoptask.ButtonSkill2.gameObject,"skill_item_but_2_lab");
						UILabel theLabel2 = g2.GetComponent<UILabel>();
						theLabel2.text = StaticGameScripts.GetSceneScript("Innate").GetScript("ReqLvl")+skillData.GetUpgradeLv(level+1);
						
						GameObjectUtil.show(shoptask.ButtonSkill3.gameObject);
						GameObject g3 = GameObjectUtil.findChild(shoptask.ButtonSkill3.gameObject,"skill_item_but_3_lab");
						UILabel theLabel3 = g3.GetComponent<UILabel>();
						theLabel3.text = skillData.GetBuyIgnoreLv(level+1).ToString();
					}
					else
					{
						GameObjectUtil.show(shoptask.ButtonSkill1.gameObject);
					}
				}
				else
				{
					shoptask.RightDown.gameObject.SetActive(true);
					shoptask.RightDown.text = "Lv: "+isOwned.skillLevel;
					
					// A skill at MaxSkillLv shows a fixed label on ButtonSkill1 with its collider
					// disabled, and its price is hidden.
					if(level == skillData.MaxSkillLv)// max level
					{						
						shoptask.LeftDownPic1.gameObject.SetActive(false);
						shoptask.LeftDown.gameObject.SetActive(false);
						
						GameObjectUtil.show(shoptask.ButtonSkill1.gameObject);
						GameObject g = GameObjectUtil.findChild(shoptask.ButtonSkill1.gameObject,"skill_item_but_1_lab");
						UILabel theLabel = g.GetComponent<UILabel>();
						theLabel.text = "最大等级";
						GameUtil.disabledCollider(shoptask.ButtonSkill1.gameObject);
					}
					else if(skillData.GetUpgradeLv(level+1) > PlayerStoreData.Instance.Level)// upgrade lv limit
					{
						shoptask.LeftDown.text = skillData.GetUpgradePrice(level+1).ToString();
						GameObjectUtil.show(shoptask.ButtonSkill2.gameObject);
						GameObject g2 = GameObjectUtil.findChild(shoptask.ButtonSkill2.gameObject,"skill_item_but_2_lab");
						UILabel theLabel2 = g2.GetComponent<UILabel>();
						theLabel2.text = StaticGameScripts.GetSceneScript("Innate").GetScript("ReqLvl")+skillData.GetUpgradeLv(level+1);
						
						GameObjectUtil.show(shoptask.ButtonSkill3.gameObject);
						GameObject g3 = GameObjectUtil.findChild(shoptask.ButtonSkill3.gameObject,"skill_item_but_3_lab");
						UILabel theLabel3 = g3.GetComponent<UILabel>();
						theLabel3.text = skillData.GetBuyIgnoreLv(level+1).ToString();
					}
					else// gold
					{
						shoptask.LeftDown.text = skillData.GetUpgradePrice(level+1).ToString();
						GameObjectUtil.show(shoptask.ButtonSkill1.gameObject);
					}
				}
			}
			else // unowned skill
			{
				if(skillData.GetUpgradeLv(level+1) > PlayerStoreData.Instance.Level)
				{
					GameObjectUtil.show(shoptask.ButtonSkill2.gameObject);
					GameObject g2 = GameObjectUtil.findChild(shoptask.ButtonSkill2.gameObject,"skill_item_but_2_lab");
					UILabel theLabel2 = g2.GetComponent<UILabel>();
					theLabel2.text = StaticGameScripts.GetSceneScript("Innate").GetScript("ReqLvl")+skillData.GetUpgradeLv(level+1);
					
					GameObjectUtil.show(shoptask.ButtonSkill3.gameObject);
					GameObject g3 = GameObjectUtil.findChild(shoptask.ButtonSkill3.gameObject,"skill_item_but_3_lab");
					UILabel theLabel3 = g3.GetComponent<UILabel>();
					theLabel3.text = skillData.GetBuyIgnoreLv(level+1).ToString();
				}
				else
				{
					GameObjectUtil.show(shoptask.ButtonSkill1.gameObject);
				}
			}
		}
	}

/*******************************************************
	 * Purchase Skill with diamond right away
	 * ****************************************************/
	public bool UpgradeSkillIgnore(SkillData skillData, GameObject btn, ShopTaskItemCenter shoptask)
	{
		// Always reports the upgrade attempt to the guide manager before checking funds; the
		// target level is the current skill level plus 1, or 1 when the character has no record.
		GuideManager.Instance.OnTryUpgradeSkill();
		
		int levelId = PlayerStoreData.Instance.SelectedChar.GetSkill(skillData.SkillID)!=null?
						PlayerStoreData.Instance.SelectedChar.GetSkill(skillData.SkillID).skillLevel+1:
						1;
		
		if(PlayerStoreData.Instance.Diamond >= skillData.GetBuyIgnoreLv(levelId))
		{
			// The balance check uses the raw skip price, but Mathf.Max charges at least 1 diamond.
			int buyIgnorePrice=Mathf.Max(1,skillData.GetBuyIgnoreLv(levelId));
			CommonFunction.gamePointHandle(GamePointState.CONSUME_RECORD_LIST, buyIgnorePrice+"#跳过等级升级技能"+skillData.SkillName+"#钻石");
			
			
			PlayerStoreData.Instance.Diamond -= buyIgnorePrice;

			PlayerStoreData.Instance.SelectedChar.UpgradeSkill(skillData.SkillID, levelId);
			
			// On a first unlock, the skill goes into the first of the five outfit skill slots that
			// holds -1; if none is free, it is unlocked but not placed in a slot.
			if(levelId == 1)//first unlocked
			{
				for(int i = 0; i< 5;i++)
				{
					if(PlayerStoreData.Instance.SelectedChar.outfit.currentSkill[i] == -1)
					{
						PlayerStoreData.Instance.SelectedChar.outfit.currentSkill[i] = skillData.SkillID;
						break;
					}
				}
			}
			SkillDataToItem(skillData,shoptask);
			return true;
		}
		return false;
	}

/*******************************************************
	 * Purchase Skill with gold
	 * ****************************************************/
	public bool UpgradeSkill(SkillData skillData, GameObject btn, ShopTaskItemCenter shoptask)
	{
		// UseGold for the target level decides whether gold or diamonds are charged, with
		// GetUpgradePrice as the amount in both cases; returns false without changes when the
		// chosen balance is short.
		GuideManager.Instance.OnTryUpgradeSkill();
		int levelId = PlayerStoreData.Instance.SelectedChar.GetSkill(skillData.SkillID)!=null?
						PlayerStoreData.Instance.SelectedChar.GetSkill(skillData.SkillID).skillLevel+1:
						1;
		
		if(skillData.UseGold(levelId))
		{
			if(PlayerStoreData.Instance.Gold >= skillData.GetUpgradePrice(levelId))
			{
				int skillPrice=Mathf.Max(1,skillData.GetUpgradePrice(levelId));
				CommonFunction.gamePointHandle(GamePointState.CONSUME_RECORD_LIST, skillPrice+"#升级技能"+skillData.SkillName+"#金币");
				
				
				PlayerStoreData.Instance.Gold -= skillPrice;

				PlayerStoreData.Instance.SelectedChar.UpgradeSkill(skillData.SkillID, levelId);
				
				if(levelId == 1)//first unlocked
				{
					for(int i = 0; i< 5;i++)
					{
						if(PlayerStoreData.Instance.SelectedChar.outfit.currentSkill[i] == -1)
						{
							PlayerStoreData.Instance.SelectedChar.outfit.currentSkill[i] = skillData.SkillID;
							break;
						}
					}
				}
				SkillDataToItem(skillData,shoptask);
			}
			else
			{
				return false;
			}
		}
		else if(PlayerStoreData.Instance.Diamond >= skillData.GetUpgradePrice(levelId))
		{
			int skillPrice=Mathf.Max(1,skillData.GetUpgradePrice(levelId));
			
			CommonFunction.gamePointHandle(GamePointState.CONSUME_RECORD_LIST, skillPrice+"#升级技能"+skillData.SkillName+"#钻石");			
			
			PlayerStoreData.Instance.Diamond -= skillPrice;

			PlayerStoreData.Instance.SelectedChar.UpgradeSkill(skillData.SkillID, levelId);
			
			if(levelId == 1)//first unlocked
			{
				for(int i = 0; i< 5;i++)
				{
					if(PlayerStoreData.Instance.SelectedChar.outfit.currentSkill[i] == -1)
					{
						PlayerStoreData.Instance.SelectedChar.outfit.currentSkill[i] = skillData.SkillID;
						break;
					}
				}
			}
			SkillDataToItem(skillData,shoptask);
		}
		else
		{
			return false;
		}
		return true;
	}
	
//w-e-a-p-o-n************************************************************************************************************
	/*******************************************************
	 * Draw Weapon List, Equip Weapon
	 * ****************************************************/
	private void drawWeaponClon()
	{
		// Read before the rebuild, but never used in this method.
		int curGun = PlayerStoreData.Instance.SelectedChar.outfit.currentGunID; //save current gun as (curGun)
		
		bool isGunOwned;

		if(shopTaskItemListClon != null)// safe guard
			{
				foreach(GameObject obj in shopTaskItemListClon)
				{Destroy(obj);}
			}
			shopTaskItemListClon = new List<GameObject>();
		
		// Only guns that CanUseGun allows are listed, in StaticGameData order; ChangeGun relies on
		// that order matching the card list.
		characterWeapon = new List<WeaponData>();
		for(int i = 0; i < StaticGameData.WeaponDataList.Count; i++)
		{
			isGunOwned = PlayerStoreData.Instance.CanUseGun(StaticGameData.WeaponDataList[i].id);
			if(isGunOwned)
				characterWeapon.Add(StaticGameData.WeaponDataList[i]);
		}

		for(int i = 0; i < characterWeapon.Count; i++)
		{
			GameObject g = (GameObject)Instantiate(ShopTaskItemPre);
			g.transform.parent = GameObject.Find("ShopUIGrid").transform;
			if(i%2!=0){
				g.transform.localPosition = new Vector3((i+2)/2*236-445,-80,-10);}
			else{
				g.transform.localPosition = new Vector3(((i+1)/2+1)*236-445,148,-10);}
			g.transform.localRotation = new Quaternion(0,0,0,0);
			g.transform.localScale = new Vector3 (1f, 1f, 1f);
			
			if(shopTaskItemListClon != null)
			{
				shopTaskItemListClon.Add(g);
			}
			
			shoptask = g.GetComponent<ShopTaskItemCenter>();
			WeaponDataToItem(characterWeapon[i],shoptask);
		}
	
	}

	//Change WeaponData to ShopTaskItemCenter
	private void WeaponDataToItem(WeaponData weaponData, ShopTaskItemCenter shoptask)
	{
		// Chooses between a locked layout, an owned layout with an upgrade price and level, and an
		// unowned layout with the buy price.
		if(weaponData!=null)
		{
			GameObjectUtil.hide(shoptask.Buttonweapon1.gameObject);
			GameObjectUtil.hide(shoptask.Buttonweapon2.gameObject);
			GameObjectUtil.hide(shoptask.Buttonweapon3.gameObject);
			GameObjectUtil.hide(shoptask.Buttonweapon4.gameObject);
			GameObjectUtil.hide(shoptask.Buttonweapon5.gameObject);

			shoptask.wdata = weaponData;
			shoptask.LockIcon.gameObject.SetActive(false);
			shoptask.LeftUp.gameObject.SetActive(false);
							
			
			shoptask.ItemPic.spriteName = "bg_"+weaponData.modelName;
			shoptask.ItemPic.MakePixelPerfect();
			
			shoptask.LeftUpPic.gameObject.SetActive(true);
			// All seven star icons are turned off first, then the first starGrade of them are
			// turned on again, so a starGrade above 7 would go past the array.
			for(int i=0;i<7;i++){shoptask.LeftUpStar[i].gameObject.SetActive(false);}
			for(int i=0;i<weaponData.starGrade;i++){shoptask.LeftUpStar[i].gameObject.SetActive(true);}
			
			// A gun is shown as locked only if its LevelLock is above the player's MaxLevel and
			// the player does not own it; an owned gun is never locked.
			if(weaponData.LevelLock>PlayerStoreData.Instance.MaxLevel
				&& PlayerStoreData.Instance.GetGun(weaponData.id)==null)
			{
				shoptask.LockIcon.gameObject.SetActive(true);
				
				shoptask.LeftDownPic2.gameObject.SetActive(false);
				shoptask.LeftDownPic1.gameObject.SetActive(false);
				shoptask.LeftDown.gameObject.SetActive(false);
				shoptask.RightDown.gameObject.SetActive(false);
				
				GameObjectUtil.show(shoptask.Buttonweapon2.gameObject);
				GameObject g2 = GameObjectUtil.findChild(shoptask.Buttonweapon2.gameObject,"weapon_item_but_2_lab");
				UILabel theLabel2 = g2.GetComponent<UILabel>();
				theLabel2.text = StaticGameScripts.GetSceneScript("Innate").GetScript("ReqLvl")+weaponData.LevelLock;
				
				GameObjectUtil.show(shoptask.Buttonweapon3.gameObject);
				GameObject g3 = GameObjectUtil.findChild(shoptask.Buttonweapon3.gameObject,"weapon_item_but_3_lab");
				UILabel theLabel3 = g3.GetComponent<UILabel>();
				theLabel3.text = weaponData.ignoreLvPrice.ToString();
			}
			else
			{
				CharacterArmData isOwned = PlayerStoreData.Instance.GetGun(weaponData.id);
				if(isOwned !=null) // owned gun,switch between (upgrade) & (change)
				{
					int gunlevel = isOwned.grade;
					
					// Grade 6 is the last grade handled here: it is shown as "Level: 7" with no
					// price, and Buttonweapon5 has its collider disabled.
					if(isOwned.grade == 6)
					{
						shoptask.LeftDownPic2.gameObject.SetActive(false);
						shoptask.LeftDownPic1.gameObject.SetActive(false);
						shoptask.LeftDown.gameObject.SetActive(false);
						shoptask.RightDown.gameObject.SetActive(true);
						shoptask.RightDown.text = "Level: "+(isOwned.grade+1);
						
						GameObjectUtil.show(shoptask.Buttonweapon4.gameObject);
						GameObjectUtil.show(shoptask.Buttonweapon5.gameObject);
						GameUtil.disabledCollider(shoptask.Buttonweapon5.gameObject);
					}
					else
					{
						shoptask.LeftDownPic2.gameObject.SetActive(false);
						// The upgrade price is read for the current grade, the same lookup
						// UpdateGun uses when charging.
						shoptask.LeftDown.text = weaponData.GetUpgradeGold(isOwned.grade).ToString();
						shoptask.RightDown.gameObject.SetActive(true);
						shoptask.RightDown.text = "Level: "+(isOwned.grade+1);
						
						GameObjectUtil.show(shoptask.Buttonweapon4.gameObject);
						GameObjectUtil.show(shoptask.Buttonweapon5.gameObject);
					}
				}
				else // unowned gun,switch between (buy) & (unbuy)
				{
					// payType 0 keeps LeftDownPic1, matching a gold price in BuyGun; any other
					// value keeps LeftDownPic2 for diamonds.
					if(weaponData.payType == 0)
					{
						shoptask.LeftDownPic2.gameObject.SetActive(false);
					}
					else
					{
						shoptask.LeftDownPic1.gameObject.SetActive(false);
					}
					shoptask.LeftDown.text = weaponData.Price.ToString();
					shoptask.RightDown.gameObject.SetActive(false);
					
					GameObjectUtil.show(shoptask.Buttonweapon1.gameObject);
				}
			}
		}
	}

/*******************************************************
	 * Purchase Weapon with diamond ignoring level lock
	 * ****************************************************/
	public bool buyGunIgnoreLevel(WeaponData weaponData,GameObject btn,ShopTaskItemCenter shoptask) 
	{
		// Buys the gun with diamonds at ignoreLvPrice, ignoring its level lock, equips it at once,
		// notifies the counter and analytics, and redraws the card.
		GuideManager.Instance.OnBuyGun();
		
		if(PlayerStoreData.Instance.Diamond >= weaponData.ignoreLvPrice)
		{
			CommonFunction.gamePointHandle(GamePointState.CONSUME_RECORD_LIST, weaponData.ignoreLvPrice+"#越过等级购买武器"+weaponData.modelName+"#钻石" );
			PlayerStoreData.Instance.Diamond -=Mathf.Max(1,weaponData.ignoreLvPrice);
			PlayerStoreData.Instance.BuyGun(weaponData.id);
			selectedGunID = weaponData.id;
			PlayerStoreData.Instance.SelectedChar.outfit.currentGunID = weaponData.id;
			
			Counter.OnGetWeapon();
			MobclickAgent.OnBuyWeapon(weaponData.id, weaponData.WeaponName, weaponData.weaponType);
			
			WeaponDataToItem(weaponData,shoptask);
			return true;
		}
		return false;
	}
	
/*******************************************************
	 * Purchase Weapon
	 * ****************************************************/
	public bool BuyGun(WeaponData weaponData,GameObject btn,ShopTaskItemCenter shoptask) 
	{
		// Charges Price in gold when payType is 0 and in diamonds otherwise; on success the gun is
		// bought, equipped and the card redrawn, and on a short balance it returns false with no
		// change.
		GuideManager.Instance.OnBuyGun();
		if(weaponData.payType == 0)
		{
			if(PlayerStoreData.Instance.Gold >= weaponData.Price)
			{
				CommonFunction.gamePointHandle(GamePointState.CONSUME_RECORD_LIST, weaponData.Price+"#购买武器"+weaponData.modelName+"#金币" );
				PlayerStoreData.Instance.Gold -=Mathf.Max(1,weaponData.Price);
				PlayerStoreData.Instance.BuyGun(weaponData.id);
				selectedGunID = weaponData.id;
				
				PlayerStoreData.Instance.SelectedChar.outfit.currentGunID = weaponData.id;
								
				Counter.OnGetWeapon();
				MobclickAgent.OnBuyWeapon(weaponData.id, weaponData.WeaponName, weaponData.weaponType);

				WeaponDataToItem(weaponData,shoptask);
			}
			else
			{
				return false;
			}
		}
		else
		{
			if(PlayerStoreData.Instance.Diamond >= weaponData.Price)
			{
				CommonFunction.gamePointHandle(GamePointState.CONSUME_RECORD_LIST, weaponData.Price+"#购买武器"+weaponData.modelName+"#钻石" );
				PlayerStoreData.Instance.Diamond -=Mathf.Max(1,weaponData.Price);
				PlayerStoreData.Instance.BuyGun(weaponData.id);
				selectedGunID = weaponData.id;
				
				PlayerStoreData.Instance.SelectedChar.outfit.currentGunID = weaponData.id;

				Counter.OnGetWeapon();
				MobclickAgent.OnBuyWeapon(weaponData.id, weaponData.WeaponName, weaponData.weaponType);
				
				WeaponDataToItem(weaponData,shoptask);
			}
			else
			{
				return false;
			}
		}
		return true;
	}
	
	/*******************************************************
	 * Upgrade Weapon with gold
	 * ****************************************************/
	public bool UpdateGun(WeaponData weaponData,GameObject btn,ShopTaskItemCenter shoptask)
	{
		// The owned gun's current grade sets the price; GetGun is called again at each use, so
		// this assumes the gun is owned.
		if(PlayerStoreData.Instance.Gold >= weaponData.GetUpgradeGold(PlayerStoreData.Instance.GetGun(weaponData.id).grade))
		{
			CommonFunction.gamePointHandle(GamePointState.CONSUME_RECORD_LIST, weaponData.GetUpgradeGold(PlayerStoreData.Instance.GetGun(weaponData.id).grade)+"#升级武器"+weaponData.modelName+"#金币" );
			PlayerStoreData.Instance.Gold -= Mathf.Max(1,weaponData.GetUpgradeGold(PlayerStoreData.Instance.GetGun(weaponData.id).grade));

			// The grade is raised only after the charge, so the next redraw shows the price for
			// the following grade.
			PlayerStoreData.Instance.GetGun(weaponData.id).grade++;
			Counter.OnWeaponLvlup();
			GuideManager.Instance.OnUpgradeGun();
			
			WeaponDataToItem(weaponData,shoptask);
			return true;
		}					
		return false;
	}
	
	/*******************************************************
	 * Equip Weapon
	 * ****************************************************/
	public void ChangeGun(WeaponData weaponData,GameObject btn,ShopTaskItemCenter shoptask)
	{
		// The old gun ID is captured before being replaced so that its card can be found and
		// redrawn as well.
		int unequipGunID = PlayerStoreData.Instance.SelectedChar.outfit.currentGunID;
			selectedGunID = weaponData.id;
			PlayerStoreData.Instance.SelectedChar.outfit.currentGunID = weaponData.id;
			WeaponDataToItem(weaponData,shoptask);
			
			//fresh effect for unequipGun 
			for(int i = 0; i < characterWeapon.Count; i++)
			{
				if(characterWeapon[i].id == unequipGunID)
				{
					GameObject g = shopTaskItemListClon[i];
					ShopTaskItemCenter avl = g.GetComponent<ShopTaskItemCenter>();
					
					WeaponDataToItem(characterWeapon[i],avl);
				}
			}
	}
}
