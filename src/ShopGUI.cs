/*
 * Runs the shop screen as a Unity immediate-mode GUI. Awake puts the main player model on a
 * display point. Start scales the skin styles and builds four sliding showcase panels (weapons,
 * skills, items, innates) plus skill and item package boards. OnGUI then redraws, each call, the
 * model or package board, the category tabs, the info board, the active panel and the top menu.
 * Buy, upgrade and equip calls spend gold or diamonds held in the PlayerStoreData singleton and
 * open info boards on failure. The OnInfoBoardYes and OnInfoBoardBack handlers resume from those
 * boards, and CanSlide freezes the visible panel while a popup is open.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using VelteLix;

public class ShopGUI : MonoBehaviour
{
	[HideInInspector]
	public List<WeaponData> characterWeaponData;
	[HideInInspector]
	public CharacterStatus charStatus;
	public Transform playerPosition;
	public GameObject player;
	/// <summary>
	/// Mouse X from the previous frame while a drag-rotation is active; Update turns the model by
	/// the change since this value.
	/// </summary>
	float lastPosX = 0f;
	/// <summary>
	/// True between a mouse press inside the model area and release or exit; switches Update
	/// between starting and continuing a drag.
	/// </summary>
	bool rotateModel = false;
	public GUISkin mySkin;
	public GUISkin topMenuSkin;
	public RenderTexture wardrobeTex;
	public Texture2D leftFrame;
	public Texture2D showcaseBg;
	public Texture2D infoBg;
	public Texture2D connectBgOne;
	public Texture2D connectBgTwo;
	public Texture2D weaponFrame;
	public Texture2D cantUseMark;
	public Texture2D selectedFrame;
	public Texture2D skillSelectedFrame;
	public Texture2D skillIconFrame;
	public Texture2D enablePageIcon;
	public Texture2D disablePageIcon;
	public Texture2D enableTag;
	public Texture2D disableTag;
	public Texture2D botoomBg;
	public Texture2D lockIcon;
	public Texture2D[] normalCategoryIcons;
	public Texture2D[] onNormalCategoryIcons;
	public Texture2D[] weaponGradeIcon;
	public Texture2D barBackground;
	public Texture2D attackBar;
	public Texture2D rateBar;
	public Texture2D armBar;
	public Texture2D diamondCategoryIcon;
	public Texture innateAttrBg;
	[HideInInspector]
	public GUIStyle buyItemStyle;
	[HideInInspector]
	public GUIStyle buyItemStyleOrange;
	[HideInInspector]
	public GUIStyle buyItemStyleBlue;
	[HideInInspector]
	public GUIStyle speedLevelUpStyle;
	[HideInInspector]
	public GUIStyle buyItemIgnoreLevelStyle;
	[HideInInspector]
	public GUIStyle operateItemStyle;
	[HideInInspector]
	public GUIStyle operateItemStyleL;
	[HideInInspector]
	public GUIStyle goldPriceStyle;
	[HideInInspector]
	public GUIStyle diamondPriceStyle;
	[HideInInspector]
	public GUIStyle gunInfoStyle;
	[HideInInspector]
	public GUIStyle skillInfoStyle;
	[HideInInspector]
	public GUIStyle skillLevelStyle;
	[HideInInspector]
	public GUIStyle skillNameStyle;
	[HideInInspector]
	public GUIStyle canUseAlterStyle;
	GUIStyle innateTextStyle;
	/// <summary>
	/// The tab being shown. Its int value is also the GUI window ID and the tab index in
	/// CategorySelection.
	/// </summary>
	public ShopCategory category = ShopCategory.Weapon;
	/// <summary>
	/// The category last reported to analytics. OnGUI reports only when category differs from this,
	/// so repeated OnGUI calls within a frame report once.
	/// </summary>
	public ShopCategory gamPointCategory = ShopCategory.Weapon;
	[HideInInspector]
	public int selectedGunID;
	[HideInInspector]
	public int selectedSkillID;
	[HideInInspector]
	public int selectedItemID;
	[HideInInspector]
	public int selectedInnateID;
	/// <summary>
	/// Character ID held by OnUseInvalideGun until the switch-character board is confirmed (passed
	/// on) or dismissed (reset to 0).
	/// </summary>
	int recommendWeaponCharID = 0;
	public Texture2D backIcon;
	public Texture2D goldIcon;
	public Texture2D diamondIcon;
	public Texture2D gradeIcon;
	public Texture2D skillIndicationBlack;
	public Texture2D skillIndicationLight;
	public Texture2D weaponStarIcon;
	public Texture2D expBar;
	public Texture2D expBarEnd;
	public Texture2D expBarStart;
	GUIStyle optionStyle;
	public GUIStyle numberBgStyle;
	GUIStyle levelNumStyle;
	GUIStyle levelNumStyleClone;
	public GUIStyle gradeNumStyle;
	//范围定义
	Rect attributePos = CsGUI.CRect(45, 80, 200, 40, UIRelative.AllRelative);
	/// <summary>
	/// Six cached label strings filled by DrawCharAttribute, one per CharAttr value 1 to 6.
	/// </summary>
	string[] attributeStr = new string[6];
	/// <summary>
	/// Vertical step between attribute rows, already converted to screen units by CsGUI.CY.
	/// </summary>
	float attributeHeight = CsGUI.CY(45);
	[HideInInspector]
	public GUIStyle infoMessageStyle;
	//文本脚本
	[HideInInspector]
	public TextScript scripts;
	TextScript attrPanelScripts;
	TextScript itemInfoScripts;
	/// <summary>
	/// Cache of skill description text keyed by SkillID*10+level; for example skill 5003 at level 2
	/// is stored under 50032.
	/// </summary>
	private Dictionary<int,StringBuilder>skillDescribe;
	#region 显示用滑动面板
	[HideInInspector]
	public HorizontalTouchSlidePanel weaponShowcasePanel;
	[HideInInspector]
	public HorizontalTouchSlidePanel skillShowcasePanel;
	[HideInInspector]
	public HorizontalTouchSlidePanel itemShowcasePanel;
	[HideInInspector]
	public HorizontalTouchSlidePanel innateShowcasePanel;
	#endregion

	/// <summary>
	/// Five-slot board of equipped skills; slots 0 and 1 are locked in Start.
	/// </summary>
	PackageBoard skillPackageBoard;
	/// <summary>
	/// Two-slot board of equipped items, filled from PlayerStoreData.itemPackage.
	/// </summary>
	PackageBoard itemPackageBoard;
	//音效
	public AudioClip adiWeaponUpgrade;		//武器升级
	public AudioClip adiSuitup;				//装备音效
	public AudioClip adiPurchase;			//购买音效
	public AudioClip adiExit;				//退出音效

	/// <summary>
	/// Registers the MoneyPurchasePanel globally, then reuses the main player or creates one, and
	/// moves it to the display point facing rotation zero. It runs before Start, so the model
	/// exists when Start reads its CharacterStatus.
	/// </summary>
	void Awake()
	{
		Debug.Log("钱实例为空~");
        GameData.moneyPurchasePanel = gameObject.GetComponent<MoneyPurchasePanel>();

		// The first call passes false, and only after creating the role is it repeated with true.
		player = CommonFunction.getMainPlayer(false);
		if(!player){
			SceneTalkUtils.createMainRole(false);
			player = CommonFunction.getMainPlayer(true);
		}
		player.transform.position = playerPosition.position;
		player.transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
	}
	
	/// <summary>
	/// Scales the given model by the selected character ID: 0.8 for character 1, 1.0 for 2 to 4,
	/// and any other ID leaves the scale unchanged.
	/// </summary>
	void setHeroLocalScale(GameObject player){
		switch(PlayerStoreData.Instance.selectedCharID){
		case 1:
			player.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
			break;
		case 2:
			player.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			break;
		case 3:
			player.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			break;
		case 4:
			player.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			break;
		}
	}

	/// <summary>
	/// Reads the equipped gun and first skill, prepares every GUI style, loads text scripts, builds
	/// the showcases and the package boards, and applies a one-shot category override.
	/// </summary>
	void Start()
	{
		characterWeaponData = StaticGameData.GetCharacterWeaponData(PlayerStoreData.Instance.selectedCharID);
		// Must be set before LoadShowCases, because ChangeGun compares the new weapon's type
		// against the gun that selectedGunID names.
		selectedGunID = PlayerStoreData.Instance.SelectedChar.outfit.currentGunID;
		// Temporary value; LoadShowCases replaces it with the first entry of
		// StaticGameData.ItemList or a requested default item.
		selectedItemID = 2001;
		selectedSkillID = StaticGameData.CharSkillData[PlayerStoreData.Instance.SelectedChar.charID][0].SkillID;
		GameObject go = CommonFunction.getMainPlayer(true);
		if (go) {
			charStatus = go.GetComponent<CharacterStatus> ();
			go.animation.Play(go.GetComponent<PlayerAnimation>().idle.name);
		}
		// Each style is copied from the skin and its font size and padding are passed through
		// CsGUI.CY, so sizes given in the skin's reference units scale with the screen height.
		buyItemStyle = new GUIStyle(mySkin.GetStyle("btnBuyItemOrange"));
		buyItemStyle.padding.top = (int)CsGUI.CY(buyItemStyle.padding.top);
		buyItemStyle.fontSize = (int)CsGUI.CY(buyItemStyle.fontSize);
		buyItemStyle.alignment = TextAnchor.MiddleCenter;
		buyItemStyleOrange = new GUIStyle(mySkin.GetStyle("btnBuyItemOrange"));
		buyItemStyleOrange.padding.top = (int)CsGUI.CY(buyItemStyleOrange.padding.top);
		buyItemStyleOrange.fontSize = (int)CsGUI.CY(buyItemStyleOrange.fontSize);
		buyItemStyleBlue = new GUIStyle(mySkin.GetStyle("btnBuyItemBlue"));
		buyItemStyleBlue.padding.top = (int)CsGUI.CY(buyItemStyleBlue.padding.top);
		buyItemStyleBlue.fontSize = (int)CsGUI.CY(buyItemStyleBlue.fontSize);
		buyItemIgnoreLevelStyle = new GUIStyle(mySkin.GetStyle("btnBuyItemOrange"));
		buyItemIgnoreLevelStyle.padding.top = (int)CsGUI.CY(buyItemIgnoreLevelStyle.padding.top);
		buyItemIgnoreLevelStyle.fontSize = (int)CsGUI.CY(25);
		buyItemIgnoreLevelStyle.alignment = TextAnchor.MiddleCenter;
		speedLevelUpStyle = new GUIStyle(mySkin.GetStyle("SpeedUpLevel"));
		speedLevelUpStyle.padding.top = (int)CsGUI.CY(speedLevelUpStyle.padding.top);

		operateItemStyle = new GUIStyle(mySkin.GetStyle("btnBuyItemBlue"));
		operateItemStyle.padding.top = (int)CsGUI.CY(operateItemStyle.padding.top);
		operateItemStyle.fontSize = (int)CsGUI.CY(operateItemStyle.fontSize);
		operateItemStyle.alignment = TextAnchor.MiddleCenter;
		operateItemStyleL = new GUIStyle(mySkin.GetStyle("btnBuyItemOrangeL"));
		operateItemStyleL.padding.top = (int)CsGUI.CY(operateItemStyleL.padding.top);
		operateItemStyleL.fontSize = (int)CsGUI.CY(operateItemStyleL.fontSize);
		operateItemStyleL.alignment = TextAnchor.MiddleCenter;
		goldPriceStyle = new GUIStyle(mySkin.GetStyle("labGoldPrice"));
		goldPriceStyle.fontSize = (int)CsGUI.CY(goldPriceStyle.fontSize);
		diamondPriceStyle = new GUIStyle(mySkin.GetStyle("labDiamondPrice"));
		diamondPriceStyle.fontSize = (int)CsGUI.CY(diamondPriceStyle.fontSize);
		gunInfoStyle = new GUIStyle(mySkin.GetStyle("labGunInfo"));
		gunInfoStyle.fontSize = (int)CsGUI.CY(gunInfoStyle.fontSize);
		skillInfoStyle = new GUIStyle(mySkin.GetStyle("labSkillInfo"));
		skillInfoStyle.fontSize = (int)CsGUI.CY(20);
		skillLevelStyle = new GUIStyle(mySkin.GetStyle("labSkillLevel"));
		skillLevelStyle.fontSize = (int)CsGUI.CY(skillLevelStyle.fontSize);
		skillNameStyle = new GUIStyle(mySkin.GetStyle("labSkillName"));
		skillNameStyle.fontSize = (int)CsGUI.CY(skillNameStyle.fontSize);

		innateTextStyle = new GUIStyle();
		innateTextStyle.font = mySkin.font;
		innateTextStyle.fontSize = (int)CsGUI.CY(35);
		innateTextStyle.fontStyle =  FontStyle.Bold;
		innateTextStyle.normal.textColor = Color.green;

		infoMessageStyle = new GUIStyle();
		infoMessageStyle.font = mySkin.font;
		infoMessageStyle.fontSize = (int)CsGUI.CY(30);
		infoMessageStyle.normal.textColor = Color.white;
		infoMessageStyle.alignment = TextAnchor.MiddleCenter;
		infoMessageStyle.fontStyle = FontStyle.Bold;
		infoMessageStyle.richText  = true;
		infoMessageStyle.wordWrap = true;
		canUseAlterStyle = new GUIStyle(mySkin.GetStyle("labCanUse"));
		canUseAlterStyle.fontSize = (int)CsGUI.CY(canUseAlterStyle.fontSize);

		optionStyle = new GUIStyle(topMenuSkin.GetStyle("btnOption"));
		optionStyle.padding.top = (int)CsGUI.CY(optionStyle.padding.top);
		optionStyle.padding.bottom = (int)CsGUI.CY(optionStyle.padding.bottom);
		numberBgStyle = new GUIStyle (topMenuSkin.GetStyle ("labNumber"));
		numberBgStyle.fontSize = (int)CsGUI.CY (35);
		numberBgStyle.padding.top = (int)CsGUI.CY (numberBgStyle.padding.top);
		numberBgStyle.padding.right = (int)CsGUI.CY(numberBgStyle.padding.right);
		gradeNumStyle = new GUIStyle ();
		gradeNumStyle.font = mySkin.font;
		gradeNumStyle.fontStyle = FontStyle.Bold;
		gradeNumStyle.fontSize = (int)CsGUI.CY (35);
		gradeNumStyle.padding.top = (int)CsGUI.CY (numberBgStyle.padding.top);
		gradeNumStyle.padding.right = (int)CsGUI.CY(numberBgStyle.padding.right);
		gradeNumStyle.normal.textColor = Color.white;
		levelNumStyle = new GUIStyle(topMenuSkin.GetStyle("labLevelNum"));
		levelNumStyle.fontSize = (int)CsGUI.CY(levelNumStyle.fontSize);
				
		levelNumStyleClone = new GUIStyle(topMenuSkin.GetStyle("labLevelNum"));
		// Unlike the other styles this size is a fixed 20, not scaled.
		levelNumStyleClone.fontSize = 20;
		levelNumStyleClone.normal.textColor = new Color(0.41f, 0.87f, 1f, 1f);
		// The text scripts must be loaded before LoadShowCases and before any info board is drawn,
		// since both read from them.
		scripts = StaticGameScripts.GetSceneScript("Shop");
		attrPanelScripts = StaticGameScripts.GetSceneScript("AttrPanel");
		itemInfoScripts = StaticGameScripts.GetSceneScript("ItemDescribe");
		LoadShowCases();

		// Five slot positions for the skill board, already converted to screen units; slot index
		// in this array matches the index into outfit.currentSkill.
		Vector2[] pos = new Vector2[]{new Vector2(CsGUI.CX(240),CsGUI.CY(154)),new Vector2(CsGUI.CX(105),CsGUI.CY(154)),
			new Vector2(CsGUI.CX(268),CsGUI.CY(267)),new Vector2(CsGUI.CX(175),CsGUI.CY(320)),
			new Vector2(CsGUI.CX(96),CsGUI.CY(411))};
		skillPackageBoard = new PackageBoard(pos);
		skillPackageBoard.commonData = this;
		// Slots 0 and 1 are locked on the board; they are still filled below when the outfit holds
		// a skill there.
		skillPackageBoard.LockPlace(0);
		skillPackageBoard.LockPlace(1);
		for(int i = 0; i < 5; i++){
			// An ID above 5000 marks an occupied skill slot; smaller values are treated as empty,
			// the same threshold EquipSkill uses.
			if(PlayerStoreData.Instance.SelectedChar.outfit.currentSkill[i] > 5000)
				skillPackageBoard.AddItem(new DragableSkill(StaticGameData.GetSkillData(PlayerStoreData.Instance.SelectedChar.outfit.currentSkill[i])
					,true),i);
		}

		pos = new Vector2[]{new Vector2(CsGUI.CX(190),CsGUI.CY(180)),new Vector2(CsGUI.CX(190),CsGUI.CY(360))};
		itemPackageBoard = new PackageBoard(pos);
		itemPackageBoard.commonData = this;
		// Refreshes the item pack before reading itemPackage so the board reflects current data.
		PlayerStoreData.Instance.RefreshItemPack();
		for(int i = 0; i < 2; i++){
			// Item IDs above 1000 mark an occupied slot; 0, as written by UnloadItem, marks an
			// empty one.
			if(PlayerStoreData.Instance.itemPackage[i] > 1000)
				itemPackageBoard.AddItem(new DragableEquipment(StaticGameData.GetItem(PlayerStoreData.Instance.itemPackage[i]))
					,i);
		}

		GuideManager.Instance.OnEnterShop();

		// A category requested through GameData wins over the one LoadShowCases set.
		// gamPointCategory is set to match so this entry is not reported as a tab change, and the
		// request is cleared so it applies once.
		if(GameData.categoryGlobal != ShopCategory.Null){
			category = GameData.categoryGlobal;
			gamPointCategory = category;
			GameData.categoryGlobal = ShopCategory.Null;

		}		
	}
	
	/// <summary>
	/// Publishes this instance on GameData while enabled and clears it when disabled, so other code
	/// can reach the shop only while it is active.
	/// </summary>
	void OnEnable(){
		GameData.shopGUI = this;
	}
	
	void OnDisable(){
		GameData.shopGUI = null;
	}
	/// <summary>
	/// Builds the four showcase panels in a fixed layout rectangle, two entries per page, and picks
	/// a starting page for weapons and items. A default weapon or item passed through
	/// GlobalPlayerInfo.shopSceneInfo is applied and then reset to 0, so it affects only one visit.
	/// </summary>
	void LoadShowCases()
	{
		List<ITouchSlidePanelView> showcaseList = new List<ITouchSlidePanelView>();
		int defaultGunIndex = 0;
		int gunID = PlayerStoreData.Instance.SelectedChar.outfit.currentGunID;
				
		GlobalPlayerInfo globalPlayerInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
		if(globalPlayerInfo.shopSceneInfo.defaultCategory == ShopCategory.Weapon && globalPlayerInfo.shopSceneInfo.defaultItemID != 0)
		{
			gunID = globalPlayerInfo.shopSceneInfo.defaultItemID;
			globalPlayerInfo.shopSceneInfo.defaultItemID = 0;
			// The model is swapped only for a usable gun, and before selectedGunID changes,
			// because ChangeGun decides between a gun swap and a new model by the type of the
			// previous selection.
			if(PlayerStoreData.Instance.CanUseGun(gunID))
			{
				ChangeGun(StaticGameData.GetWeaponData(gunID));
			}
			selectedGunID = gunID;
		}
		GunShowcaseView tmpGunShowcaseView = null;
		WeaponData leftGun = null;
		WeaponData rightGun = null;

		// Only guns the player can use are paired. Example: usable guns A, B, C give page 0 with A
		// and B, then page 1 with C alone after the loop.
		for(int i = 0; i < StaticGameData.WeaponDataList.Count; i++)
		{
			if(gunID == StaticGameData.WeaponDataList[i].id ||
				(i + 1 < StaticGameData.WeaponDataList.Count && gunID == StaticGameData.WeaponDataList[i + 1].id))
			{
				defaultGunIndex = 0;
			}
			bool canUseGun = PlayerStoreData.Instance.CanUseGun(StaticGameData.WeaponDataList[i].id);
			if(!canUseGun)
			{
				continue;
			}
			if(gunID == StaticGameData.WeaponDataList[i].id)
			{
				// showcaseList.Count is the index of the page this gun will land on, because the
				// current pair is added only once both halves are filled.
				defaultGunIndex = showcaseList.Count;
			}

			if(leftGun == null)
			{
				leftGun = StaticGameData.WeaponDataList[i];
			}
			else if(rightGun == null)
			{
				rightGun = StaticGameData.WeaponDataList[i];
			}
			if(leftGun != null && rightGun != null)
			{
				tmpGunShowcaseView = new GunShowcaseView(leftGun,rightGun);
				leftGun = null;
				rightGun = null;
				tmpGunShowcaseView.commonData = this;
				showcaseList.Add(tmpGunShowcaseView);
			}
		}
		if(leftGun != null)
		{
			tmpGunShowcaseView = new GunShowcaseView(leftGun);
			tmpGunShowcaseView.commonData = this;
			showcaseList.Add(tmpGunShowcaseView);
		}
		foreach(GunShowcaseView setter in showcaseList)
		{
			setter.LoadTexture();
		}

		weaponShowcasePanel = new HorizontalTouchSlidePanel(
			CsGUI.CRect(388, 179,636, 550, UIRelative.AllRelative), 
			showcaseList);

		// A target on the last page shows the page before it. Example: three pages with the gun on
		// page 2 start at page 1; with one page, index 0 is kept.
		if(showcaseList.Count > 1 && defaultGunIndex == showcaseList.Count - 1)
		{
			defaultGunIndex = showcaseList.Count - 2;
		}
		weaponShowcasePanel.CurrentIndex = defaultGunIndex;

		showcaseList = new List<ITouchSlidePanelView>();
		List<SkillData> charSkill = StaticGameData.CharSkillData[PlayerStoreData.Instance.selectedCharID];

		// Skills are paired the same way, and an odd last skill gets a single-entry view; no
		// starting page is set, so the panel keeps its default.
		for(int i = 0; i < charSkill.Count; i+=2)
		{
			SkillShowcaseView tmpSkillShowcaseView = null;
			if(charSkill.Count - i > 1)
			{
				tmpSkillShowcaseView = new SkillShowcaseView(charSkill[i], charSkill[i+1]);
			}
			else 
			{
				tmpSkillShowcaseView = new SkillShowcaseView(charSkill[i]);
			}
			tmpSkillShowcaseView.commonData = this;
			tmpSkillShowcaseView.LoadTexture();
			showcaseList.Add(tmpSkillShowcaseView);
		}
		skillShowcasePanel = new HorizontalTouchSlidePanel(
			CsGUI.CRect(388, 179,636, 550, UIRelative.AllRelative), 
			showcaseList);

		showcaseList = new List<ITouchSlidePanelView>();
		List<ItemData> itemDataList = StaticGameData.ItemList;		
		// Defaults to the first item in the list; this assumes ItemList is not empty.
		selectedItemID = itemDataList[0].ItemID;
		if(globalPlayerInfo.shopSceneInfo.defaultCategory == ShopCategory.Package && globalPlayerInfo.shopSceneInfo.defaultItemID != 0)
		{
			selectedItemID = globalPlayerInfo.shopSceneInfo.defaultItemID;
			globalPlayerInfo.shopSceneInfo.defaultItemID = 0;
		}
		defaultGunIndex = 0;
		for(int i = 0; i < itemDataList.Count; i+=2)
		{
			ItemShowcaseView tmpSkillShowcaseView = null;
			if(selectedItemID == itemDataList[i].ItemID ||
				(i + 1 < itemDataList.Count && selectedItemID == itemDataList[i+1].ItemID))
			{
				// Page of the selected item. Example: the item at list index 5 is found when i is
				// 4, giving page 2.
				defaultGunIndex = i/2;
			}
			if(itemDataList.Count - i > 1)
			{
				tmpSkillShowcaseView = new ItemShowcaseView(itemDataList[i], itemDataList[i+1]);
			}
			else 
			{
				tmpSkillShowcaseView = new ItemShowcaseView(itemDataList[i]);
			}
			tmpSkillShowcaseView.commonData = this;
			tmpSkillShowcaseView.LoadTexture();
			showcaseList.Add(tmpSkillShowcaseView);
		}
		itemShowcasePanel = new HorizontalTouchSlidePanel(
			CsGUI.CRect(388, 179,636, 550, UIRelative.AllRelative), 
			showcaseList);
		itemShowcasePanel.CurrentIndex = defaultGunIndex;

		showcaseList = new List<ITouchSlidePanelView>();
		PlayerStoreData playerData = PlayerStoreData.Instance;
		List<int> innateList = StaticGameData.InnateList;
		selectedInnateID = innateList[0];
		
		for(int i = 0; i < innateList.Count; i+=2)
		{
			InnateShowcaseView tmpSkillShowcaseView = null;
			if(innateList.Count - i > 1)
			{

				// Each innate view receives its data at the player's current level for that
				// innate.
				tmpSkillShowcaseView = new InnateShowcaseView(
					StaticGameData.GetInnate(innateList[i], playerData.GetInnateLvl(innateList[i])),
					StaticGameData.GetInnate(innateList[i+1], playerData.GetInnateLvl(innateList[i+1])));
			}
			else 
			{
				tmpSkillShowcaseView = new InnateShowcaseView(
					StaticGameData.GetInnate(innateList[i], playerData.GetInnateLvl(innateList[i])));

			}
			tmpSkillShowcaseView.commonData = this;
			tmpSkillShowcaseView.LoadTexture();
			showcaseList.Add(tmpSkillShowcaseView);
		}
		innateShowcasePanel = new HorizontalTouchSlidePanel(
			CsGUI.CRect(388, 179,636, 550, UIRelative.AllRelative), 
			showcaseList);
		// Sets the opening tab from GlobalData; Start may still override it afterwards.
		category = GameObject.Find ("GlobalData").GetComponent<GlobalPlayerInfo> ().shopSceneInfo.defaultCategory;
	}
	
	/// <summary>
	/// Drag-to-rotate the display model. A press inside the left model region starts a drag; each
	/// later frame rotates by the negated change in mouse X about the up axis. Example: moving from
	/// x 300 to 310 turns by -10 degrees. playerPosition turns too, so a model rebuilt by ChangeGun
	/// keeps the angle.
	/// </summary>
	void Update()
	{
		if (rotateModel) {
						Quaternion whRot = Quaternion.AngleAxis (-Input.mousePosition.x + lastPosX, Vector3.up);
						player.transform.rotation = player.transform.rotation * whRot;
						playerPosition.rotation = playerPosition.rotation * whRot;
						lastPosX = Input.mousePosition.x;
			//当按键抬起或者不在范围内,则
						if (Input.GetMouseButtonUp (0) 
								|| !CsGUI.CRect (0f, 130, 280, 500, UIRelative.AllRelative).Contains(Input.mousePosition)) {
								rotateModel = false;
						}
				} else {
						if (Input.GetMouseButtonDown (0)) {
								if (CsGUI.CRect (0f, 130, 280, 500, UIRelative.AllRelative).Contains(Input.mousePosition)) {
										lastPosX = Input.mousePosition.x;
										rotateModel = true;
								}
						}
				}
	}
	/// <summary>
	/// Draw order matters: later draws cover earlier ones, so the background comes first and the
	/// top menu last. The left area shows the rendered model for weapons and innates, or a package
	/// board for skills and items.
	/// </summary>
	void OnGUI()
	{
		GUI.skin = mySkin;
		GUI.depth = 20;
		GUI.DrawTexture(CsGUI.CRect(-3, 0, 1100, 872, UIRelative.AllRelative), botoomBg);
		GUI.DrawTexture(CsGUI.CRect(-3,70,370,430,UIRelative.AllRelative),innateAttrBg);
		switch(category)
		{
		case ShopCategory.Weapon:
			GUI.DrawTexture(new Rect (-CsGUI.CX (55), CsGUI.CY (20), CsGUI.CX (490), CsGUI.CY (490)), wardrobeTex, ScaleMode.ScaleAndCrop, false);
			fastLevelUp();
			break;
		case ShopCategory.Skill:
			skillPackageBoard.Draw(new Rect(CsGUI.CX(5), CsGUI.CY(79), CsGUI.CX(350), CsGUI.CY(420)));
			break;
		case ShopCategory.Package:
			itemPackageBoard.Draw(new Rect(CsGUI.CX(5), CsGUI.CY(79), CsGUI.CX(350), CsGUI.CY(420)));
			drawSkillIndication();
			break;
		case ShopCategory.Innate:
			GUI.DrawTexture(new Rect (-CsGUI.CX (55), CsGUI.CY (20), CsGUI.CX (490), CsGUI.CY (490)), wardrobeTex, ScaleMode.ScaleAndCrop, false);
			fastLevelUp();
			break;
		}
		CategorySelection();
		DrawInfoBoard();
		GUI.DrawTexture(CsGUI.CRect(305, 142, 885, 634, UIRelative.AllRelative), leftFrame);
		// The window ID is the category cast to int, which DrawShowCase maps back to a panel with
		// cases 1 to 4, so the enum values and those cases must agree.
		GUI.Window((int)category, CsGUI.CRect(400, 179, 642, 550, UIRelative.AllRelative), DrawShowCase, string.Empty, "wndShowcase");
		switch(category)
		{
		case ShopCategory.Weapon:
			DrawPageIcon(weaponShowcasePanel);
			break;
		case ShopCategory.Skill:
			DrawPageIcon(skillShowcasePanel);
			break;
		case ShopCategory.Package:
			DrawPageIcon(itemShowcasePanel);
			break;
		case ShopCategory.Innate:
			DrawPageIcon(innateShowcasePanel);
			break;
		}	
		// Analytics for a tab change are sent once, on the first OnGUI call after category
		// changes.
		if(gamPointCategory != category)
		{
			gamPointCategory = category;
			switch(gamPointCategory)
			{
			case ShopCategory.Weapon:
				CommonFunction.gamePointHandle(VelteLix.GamePointState.WEAPON_COUNT);
				break;
			case ShopCategory.Skill:
				CommonFunction.gamePointHandle(VelteLix.GamePointState.SKILL_COUNT);
				break;
			case ShopCategory.Package:
				CommonFunction.gamePointHandle(VelteLix.GamePointState.PROP_COUNT);
				break;
			case ShopCategory.Innate:
				CommonFunction.gamePointHandle(VelteLix.GamePointState.INNATE_COUNT);
				break;
			}
		}

		DrawTopMenu();
	}

	/// <summary>
	/// Draws the highlight on the item board; its position depends on the bool from getPlaceCount:
	/// y 320 when true, y 140 when false.
	/// </summary>
	void drawSkillIndication(){
		if(itemPackageBoard.getPlaceCount()){
			GUI.DrawTexture(CsGUI.CRect(30, 320, 108, 83, UIRelative.AllRelative), skillIndicationLight);
		}
		else
			GUI.DrawTexture(CsGUI.CRect(30, 140, 108, 83, UIRelative.AllRelative), skillIndicationLight);
	}
	
	/// <summary>
	/// Draws the level, the diamond cost looked up for the current level, and the speed-up button.
	/// At max level the click only shows a message. If fastLevelNeedDiamond is true and fastLevel
	/// succeeds, diamonds are taken and saved; otherwise the QUICKLEVEL board opens, and its Yes
	/// goes to the payment call in OnInfoBoardYes.
	/// </summary>
	void fastLevelUp()
	{	
		GUI.Label (CsGUI.CRect (5, 445, 100, 50, UIRelative.AllRelative), "Lv" + PlayerStoreData.Instance.Level.ToString (),levelNumStyleClone);
		GUI.DrawTexture(CsGUI.CRect(150, 400, 45, 45, UIRelative.AllRelative), diamondIcon);
		GUI.Label (CsGUI.CRect (166, 397, 100, 50, UIRelative.AllRelative), string.Empty + StaticGameData.GetLevelDiamond(PlayerStoreData.Instance.Level),levelNumStyleClone);
		if(GUI.Button(CsGUI.CRect(100, 440, 196, 63, UIRelative.AllRelative), string.Empty, speedLevelUpStyle))
		{
			if(PlayerStoreData.Instance.Level == CsConst.MaxLevel)
			{
				CommonFunction.pushMessage(StaticGameScripts.GetSceneScript("Shop").GetScript("MaxLevel"));
				return;
			}
			if(PlayerStoreData.Instance.fastLevelNeedDiamond()){
				if(PlayerStoreData.Instance.fastLevel()){
					// The cost is looked up with the level as it stands after fastLevel has
					// returned.
					PlayerStoreData.Instance.Diamond -= StaticGameData.GetLevelDiamond (PlayerStoreData.Instance.Level);
					PlayerStoreData.Instance.SaveData();
					CommonFunction.pushMessage(StaticGameScripts.GetSceneScript("Shop").GetScript("FastLevelUp"));
				}
				
			}
			else
			{
				GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.QUICKLEVEL, ShowQuickLevelSDK, scripts.GetScript("QuickLevel"),scripts.GetScript("Back"));//脚本
			}			
		}
	}
		
	/// <summary>
	/// Draws the top bar under topMenuSkin and restores mySkin at the end, so later GUI calls in
	/// this frame use the shop skin.
	/// </summary>
	void DrawTopMenu()
	{
		GUI.skin = topMenuSkin;
		if(GUI.Button(CsGUI.CRect(5, 5, 68, 69, UIRelative.AllRelative), string.Empty, optionStyle)){
			PlayButtonSound(adiExit);
			GuideManager.Instance.OnExitShop();
			// Leaving while previewing a different gun puts the equipped gun back on the model,
			// which persists across scenes.
			if(selectedGunID != PlayerStoreData.Instance.SelectedChar.outfit.currentGunID)
			{
				ChangeGun(StaticGameData.GetWeaponData(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID));
			}
			GetComponent<UISceneLoadingMask>().Show(null);
			SceneTools.LoadLevelAsync(GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().lastLevelName);
			// lastLevelName is overwritten only after the load has been started with the previous
			// value.
			GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().lastLevelName = "Shop";
		}		
		GUI.Label (CsGUI.CRect (125, 3, 213, 52, UIRelative.AllRelative), PlayerStoreData.Instance.Gold.ToString ("N0"), numberBgStyle);
		GUI.DrawTexture(CsGUI.CRect(100, 0, 55, 58, UIRelative.AllRelative), goldIcon);
		GUI.Label(CsGUI.CRect(410, 3, 213, 52, UIRelative.AllRelative), PlayerStoreData.Instance.Diamond.ToString("N0"), numberBgStyle);
		GUI.DrawTexture(CsGUI.CRect(380, 0, 61, 59, UIRelative.AllRelative), diamondIcon);
		float expPercentage;
		if(PlayerStoreData.Instance.Level == CsConst.MaxLevel)
		{
			expPercentage = 1;
		}
		else
		{
			// Fraction of the current level's experience. Example: 300 of 1200 gives 0.25, a bar
			// 42.5 reference units wide of 170, labelled 25%.
			expPercentage = (float)PlayerStoreData.Instance.Exp / StaticGameData.GetLevelExp(PlayerStoreData.Instance.Level);
		}
		float expBarWidth = 170f * expPercentage;
		GUI.DrawTexture(CsGUI.CRect(722, 11, expBarWidth, 35, UIRelative.AllRelative), expBar, ScaleMode.StretchToFill);
		GUI.DrawTexture(CsGUI.CRect(722 + expBarWidth, 11, 6, 35, UIRelative.AllRelative), expBarEnd);
		GUI.Label(CsGUI.CRect(690, 3, 213, 52, UIRelative.AllRelative), string.Empty, numberBgStyle);
		GUI.DrawTexture(CsGUI.CRect(668, 6, 65, 56, UIRelative.AllRelative), gradeIcon);
		GUI.Label(CsGUI.CRect(688, 17, 20, 15, UIRelative.AllRelative), PlayerStoreData.Instance.Level.ToString(), levelNumStyle);
		GUI.Label(CsGUI.CRect(770, 3, 50, 52, UIRelative.AllRelative),
			PlayerStoreData.Instance.Level == CsConst.MaxLevel ? "Max" : ((int)(expPercentage * 100)).ToString() + "%", gradeNumStyle);
		// The icon and the gold amount are both buttons, and either one opens the gold purchase
		// panel; sliding is frozen so the showcase does not scroll under it.
		if(GUI.Button(CsGUI.CRect(312, 0, 55, 55, UIRelative.AllRelative), string.Empty, "btnBuy") ||
			GUI.Button(CsGUI.CRect(125, 3, 213, 52, UIRelative.AllRelative), string.Empty, "Label"))
		{
			CommonFunction.gamePointHandle(VelteLix.GamePointState.CLICK_GOLD_COUNT);
			GetComponent<MoneyPurchasePanel>().ShowBuyGold();
			CanSlide(false);
		}
		if(GUI.Button(CsGUI.CRect(598, 0, 55, 55, UIRelative.AllRelative), string.Empty, "btnBuy") ||
			GUI.Button(CsGUI.CRect(410, 3, 213, 52, UIRelative.AllRelative), string.Empty, "Label"))
		{
			CommonFunction.gamePointHandle(VelteLix.GamePointState.CLICK_DIAMOND_COUNT);
			GetComponent<MoneyPurchasePanel>().ShowBuyDiamond();
			CanSlide(false);
		}
		// Empty button over the level area; it takes clicks there and does nothing.
		if(GUI.Button(CsGUI.CRect(690, 3, 213, 52, UIRelative.AllRelative), string.Empty, "Label"))
		{
		}
		GUI.skin = mySkin;
	}

	/// <summary>
	/// Fills the lower-left info box for the active category. skillInfoStyle and innateTextStyle
	/// are shared and changed in place, so every branch sets size and colour before drawing.
	/// </summary>
	void DrawInfoBoard()
	{
		GUI.DrawTexture(CsGUI.CRect(-10, 490, 400, 290, UIRelative.AllRelative), infoBg);
		switch(category)
		{
		case ShopCategory.Weapon:
			skillInfoStyle.fontSize = (int)CsGUI.CY(30);
			WeaponData weaponData = StaticGameData.GetWeaponData(selectedGunID);
			GUI.Label(CsGUI.CRect(40, 550, 300, 45, UIRelative.AllRelative), weaponData.WeaponName + ": " , skillInfoStyle);
			int curGunGrade = 0;
			// Power of the equipped gun at its owned grade, the baseline for the colour of the
			// numbers below.
			int beforeGunPower = StaticGameData.GetWeaponData(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID).power[PlayerStoreData.Instance.GetGun(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID).grade];
			CharacterArmData selectedGun = PlayerStoreData.Instance.GetGun(selectedGunID);
			if(selectedGun != null)
			{
				curGunGrade = selectedGun.grade;
			}

			skillInfoStyle.fontSize = (int)CsGUI.CY(30);
			skillInfoStyle.normal.textColor = Color.white;
			GUI.Label(CsGUI.CRect(40, 660, 230, 45, UIRelative.AllRelative),scripts.GetScript("GunPower") + ": ", skillInfoStyle );
			// Green means the selected gun beats the equipped one, red means weaker; equal keeps
			// the white set just above.
			if(beforeGunPower < weaponData.power[curGunGrade])
			{
				skillInfoStyle.normal.textColor = Color.green;
			}
			else if(beforeGunPower > weaponData.power[curGunGrade])
			{
				skillInfoStyle.normal.textColor = Color.red;
			}
			GUI.Label(CsGUI.CRect(150, 660, 150, 45, UIRelative.AllRelative), weaponData.power[curGunGrade].ToString(), skillInfoStyle);
			// The next grade is shown only for an owned gun whose next grade index is below 7, so
			// grades run 0 to 6.
			if(selectedGun != null && curGunGrade + 1 < 7)
			{
				skillInfoStyle.normal.textColor = Color.white;
				GUI.Label(CsGUI.CRect(40, 700, 230, 30, UIRelative.AllRelative),scripts.GetScript("NextLevel") + ": ", skillInfoStyle );
				if(beforeGunPower < weaponData.power[curGunGrade + 1])
				{
					skillInfoStyle.normal.textColor = Color.green;
				}
				else if(beforeGunPower > weaponData.power[curGunGrade + 1])
				{
					skillInfoStyle.normal.textColor = Color.red;
				}
				GUI.Label(CsGUI.CRect(150, 700, 150, 45, UIRelative.AllRelative), weaponData.power[curGunGrade + 1].ToString(), skillInfoStyle);		
			}
			skillInfoStyle.normal.textColor = Color.white;

			skillInfoStyle.fontSize = (int)CsGUI.CY (25);
			skillInfoStyle.normal.textColor = Color.yellow;
			GUI.Label (CsGUI.CRect (40, 590, 260, 70, UIRelative.AllRelative), weaponData.WeaponDescribe, skillInfoStyle);
			break;
		case ShopCategory.Skill:
			skillInfoStyle.fontSize = (int)CsGUI.CY(20);

			SkillData nowSkill = StaticGameData.GetSkillData(selectedSkillID);
			if(StaticGameData.GetSkillData(selectedSkillID) != null)
			{
				skillInfoStyle.normal.textColor = Color.green;
				CharacterSkillData curSkillData = PlayerStoreData.Instance.SelectedChar.GetSkill(selectedSkillID);
				// A skill the character has not learned is shown as level 1.
				int level = (curSkillData != null)? curSkillData.skillLevel: 1; 
				GUI.Label(CsGUI.CRect(50, 530, 200, 25, UIRelative.AllRelative), StaticGameData.GetSkillData(selectedSkillID).SkillName + " " + level, skillInfoStyle);
				skillInfoStyle.normal.textColor = Color.white;
				GUI.Label(CsGUI.CRect(50, 555, 270, 75, UIRelative.AllRelative), GetSkillDescribe(nowSkill,level), skillInfoStyle);
				if(level < nowSkill.MaxSkillLv) {
					skillInfoStyle.normal.textColor = Color.green;
					GUI.Label(CsGUI.CRect(50, 630, 200, 25, UIRelative.AllRelative), StaticGameData.GetSkillData(selectedSkillID).SkillName + " " + (level + 1), skillInfoStyle);
					skillInfoStyle.normal.textColor = Color.white;
					GUI.Label(CsGUI.CRect(50, 655, 260, 75, UIRelative.AllRelative), GetSkillDescribe(nowSkill,level + 1), skillInfoStyle);
				}
			}
			break;
		case ShopCategory.Package:
			skillInfoStyle.fontSize = (int)CsGUI.CY(20);
			// Items below 2100 take their text from the ItemDescribe script under "Des" plus the
			// ID, e.g. "Des2003"; higher IDs are read from ItemPackMap.
			if(selectedItemID < 2100)
			{
				GUI.Label(CsGUI.CRect(40, 550, 260, 280, UIRelative.AllRelative), itemInfoScripts.GetScript("Des"+selectedItemID), skillInfoStyle);
			}
			else
			{
				GUI.Label(CsGUI.CRect(40, 550, 260, 280, UIRelative.AllRelative), StaticGameData.ItemPackMap[selectedItemID].Describe,skillInfoStyle);
			}
			break;
		case ShopCategory.Innate:
			if(selectedInnateID > 0)
			{
				PlayerStoreData playerData = PlayerStoreData.Instance;
				// Innate level 0 means not unlocked. It is treated as maxed when the next level
				// equals the current one.
				bool notUnlock = playerData.GetInnateLvl(selectedInnateID) == 0 ? true : false;
				bool lvMax = playerData.GetInnateLvl(selectedInnateID) == playerData.GetNextInnateLvl(selectedInnateID) ? true : false;
				InnateData curInnateData = StaticGameData.GetInnate(selectedInnateID, playerData.GetInnateLvl(selectedInnateID));
				InnateData nextInnateData = StaticGameData.GetInnate(selectedInnateID,playerData.GetNextInnateLvl(selectedInnateID));
				int level = notUnlock ? 1 : curInnateData.InnateLV;
				innateTextStyle.fontSize = (int)CsGUI.CY(20);
				innateTextStyle.normal.textColor = Color.green;
				GUI.Label(CsGUI.CRect(45, 535, 260, 280, UIRelative.AllRelative), nextInnateData.InnateName + " " + level + " (" + PlayerStoreData.Instance.heroNickName + ")" + "\n\n" + (notUnlock || lvMax ? string.Empty : scripts.GetScript("NextLevel") + "\n\n") + scripts.GetScript("InnateReq"), innateTextStyle);//脚本
				innateTextStyle.normal.textColor = Color.white;
				// Locked or maxed innates show only the next data's description; otherwise the
				// current and next descriptions are shown together.
				if(notUnlock || lvMax)
				{
					GUI.Label(CsGUI.CRect(45, 535, 300, 280, UIRelative.AllRelative), "\n" + nextInnateData.InnateDes + "\n\n" + scripts.GetScript("InnateCharLvl") + " : " + nextInnateData.NeedCharLV + "\n"
						+ scripts.GetScript("InnateReqGold") + " : " + nextInnateData.Gold + "\n" + scripts.GetScript("InnateCD") + " : " + CsUtil.GetFullStrBySeconds(nextInnateData.InnateCDTime), innateTextStyle);//脚本
				}else{
					GUI.Label(CsGUI.CRect(45, 535, 260, 280, UIRelative.AllRelative), "\n" + curInnateData.InnateDes + "\n\n" + nextInnateData.InnateDes + "\n\n" + scripts.GetScript("InnateCharLvl") + " : " + nextInnateData.NeedCharLV + "\n"
						+ scripts.GetScript("InnateReqGold") + " : " + nextInnateData.Gold + "\n" + scripts.GetScript("InnateCD") + " : " + CsUtil.GetFullStrBySeconds(nextInnateData.InnateCDTime), innateTextStyle);//脚本
				}
			}
			break;
		}
		
	}
	/// <summary>
	/// Returns the cached description for this skill and level and builds it on the first request.
	/// </summary>
	string  GetSkillDescribe(SkillData skillData,int level){
		if(skillDescribe == null)
			skillDescribe = new  Dictionary<int, StringBuilder>();
		
		if(!skillDescribe.ContainsKey(skillData.SkillID*10+level))
			SetSkillDescribe(skillData,level);
		
		return skillDescribe[skillData.SkillID*10+level].ToString();
	}
	/// <summary>
	/// Rebuilds one cache entry, removing any old one first. Skills whose SkillType is not 0 start
	/// with a cooldown line from script 9, e.g. label, " : ", "12s", then the level description on
	/// the next line.
	/// </summary>
	void SetSkillDescribe(SkillData skillData,int level){
		if(skillDescribe == null)
			skillDescribe = new Dictionary<int, StringBuilder>();
		if(skillDescribe.ContainsKey(skillData.SkillID*10+level))
			skillDescribe.Remove(skillData.SkillID*10+level);
		
		StringBuilder str = new StringBuilder();
		
		if(skillData.SkillType != 0)
		{
			str.Append(scripts.GetScript(9) + " : " + skillData.GetCdTime(level) + "s");
		}
		str.Append("\n" + StaticGameData.GetSkillData(skillData.SkillID).GetDescribe(level));
		skillDescribe.Add(skillData.SkillID*10+level,str);
	}

	/// <summary>
	/// Labels six character attributes, script i paired with CharAttr i+1. The y step is added
	/// before each label, so the first row sits one step below attributePos.
	/// </summary>
	void DrawCharAttribute()
	{
		innateTextStyle.normal.textColor = Color.white;
		innateTextStyle.fontSize = (int)CsGUI.CY(35);
		Rect tmp = attributePos;
		for(int i = 0; i < attributeStr.Length; i++)
		{
			attributeStr[i] = (attrPanelScripts.GetScript(i) + InnateManager.GetAttrStrById((CharAttr)(i + 1)));
			tmp.y += attributeHeight;
			GUI.Label(tmp, attributeStr[i], innateTextStyle);
		}		
	}

	#region 选择装备(武器, 技能, 物品)
	void CategorySelection()
	{
		// Tabs are drawn from 4 down to 0, so lower tabs overlap higher ones, and the selected tab
		// is drawn after the loop to sit on top.
		for(int i = 4; i >= 0; i--)
		{
			if((int)category != i)
			{
				GUI.DrawTexture(CsGUI.CRect(360 + i * 123, 92, 128, 59, UIRelative.AllRelative), disableTag);
			}
			if(i != 0)
			{
				// The toggle returns true for the already-selected tab too, so the second check
				// limits the switch and the guide callback to a real change.
				if(GUI.Toggle(CsGUI.CRect(380 + i * 123, 88, 123, 64, UIRelative.AllRelative), ( int )category == i, string.Empty, "noneToggle") && (int)category != i)
				{
					category = ( ShopCategory )i;										
					GuideManager.Instance.OnSelectShopCategory();
			}
				GUI.DrawTexture(CsGUI.CRect(450 - onNormalCategoryIcons[i].width * 0.5f + i*123, 90, 65, 63, UIRelative.AllRelative), normalCategoryIcons[i]);
			}
			else
			{
				// Index 0 is not a category tab; a plain label fills its place and the diamond
				// shortcut is drawn over it below.
				GUI.Label(CsGUI.CRect(380 + i * 123, 88, 123, 64, UIRelative.AllRelative), string.Empty, "noneToggle");
			}
		}
		GUI.DrawTexture(CsGUI.CRect(359 + (int)category*123, 87, 130, 77, UIRelative.AllRelative), enableTag);
		GUI.DrawTexture(CsGUI.CRect(435 - onNormalCategoryIcons[(int)category].width * 0.5f + (int)category*123, 88, 97, 72, UIRelative.AllRelative)
			, onNormalCategoryIcons[(int)category]);
		GUI.DrawTexture(CsGUI.CRect(390, 93,65,63,UIRelative.AllRelative),diamondCategoryIcon);
		if(GUI.Button(CsGUI.CRect (380, 93, 85, 63, UIRelative.AllRelative),string.Empty,"Label")){
			CommonFunction.gamePointHandle(VelteLix.GamePointState.SHOP_DIAMOND_COUNT);
			GetComponent<MoneyPurchasePanel>().ShowBuyDiamond();
			CanSlide(false);		
		}
	}

	/// <summary>
	/// Window function; Unity passes in the window ID, which here is the category value.
	/// </summary>
	void DrawShowCase(int i)
	{
		switch(i)
		{
		case 1:
			weaponShowcasePanel.OnDraw();
			break;
		case 2:
			skillShowcasePanel.OnDraw();
			break;
		case 3:
			itemShowcasePanel.OnDraw();
			break;
		case 4:
			innateShowcasePanel.OnDraw();
			break;
		}
	}

	/// <summary>
	/// Centres the page dots on x 670 at 55 units apart. Example: 4 pages give baseX 560 and dots
	/// at 560, 615, 670 and 725.
	/// </summary>
	void DrawPageIcon(HorizontalTouchSlidePanel panel)
	{
		float baseX = 670 - 55 * panel.TotalPage * 0.5f;
		for(int i = 0; i < panel.TotalPage; i++)
		{
			GUI.DrawTexture(CsGUI.CRect(baseX + i*55, 726, 22, 22, UIRelative.AllRelative), i == panel.CurrentPage ? enablePageIcon : disablePageIcon);
		}		
	}
	#endregion
	/// <summary>
	/// Same weapon type: the gun is swapped on the existing model. Otherwise the model is destroyed
	/// and rebuilt from the name charName-weaponType, placed at the display point with its current
	/// rotation, and kept across scene loads. Callers must update selectedGunID only after this
	/// call.
	/// </summary>
	public void ChangeGun(WeaponData weaponData)
	{
		if(StaticGameData.GetWeaponData(selectedGunID).weaponType == weaponData.weaponType)
		{
			player = CharacterModelManager.ChangeSameTypeGun(player,weaponData);
		}
		else{
			//不同类型,换模型
			//选定的人
			string name = PlayerStoreData.Instance.SelectedChar.charName+"-"+weaponData.weaponType;			
			Destroy (player);
			player = CharacterModelManager.CreateNewCharacter(name,weaponData);
			player.transform.position = playerPosition.position;
			player.transform.rotation = playerPosition.rotation;
			DontDestroyOnLoad(player);		
		}
		Debug.Log(" player.GetComponent<Weapon>().gunTransforms="+player.GetComponent<Weapon>().gunTransforms.Length);
		// Plays the second AudioSource on the first gun transform, so the model needs at least one
		// gun transform with two sources.
		player.GetComponent<Weapon>().gunTransforms[0].GetComponents<AudioSource>()[1].Play();
		SinglePlayerController scrSP = player.GetComponent<SinglePlayerController>();
				
		// Adds the controller only if the model lacks one.
		if (scrSP == null) {
						scrSP = player.AddComponent<SinglePlayerController> ();
				}
	}

	/// <summary>
	/// payType 0 pays in gold, any other value in diamonds. On success the purchase is logged, the
	/// gun is bought, shown and equipped; otherwise the matching not-enough-money board opens.
	/// </summary>
	public void BuyGun(WeaponData weaponData)
	{
		GuideManager.Instance.OnBuyGun();
		if(weaponData.payType == 0)
		{
			if(PlayerStoreData.Instance.Gold >= weaponData.Price)
			{
				CommonFunction.gamePointHandle(VelteLix.GamePointState.CONSUME_RECORD_LIST,weaponData.Price+"#购买武器"+weaponData.modelName+"#金币");
				PlayButtonSound(adiPurchase);
				// Mathf.Max makes a price of 0 or less still take 1.
				PlayerStoreData.Instance.Gold -= UnityEngine.Mathf.Max(1, weaponData.Price);
				PlayerStoreData.Instance.BuyGun(weaponData.id);
				ChangeGun(weaponData);
				selectedGunID = weaponData.id;
				PlayerStoreData.Instance.SelectedChar.outfit.currentGunID = weaponData.id;
                Counter.OnGetWeapon();
                MobclickAgent.OnBuyWeapon(weaponData.id, weaponData.WeaponName, weaponData.weaponType);
			}
			else
			{
				ShowNotEnoughMoneyBroad(true);
			}
		}
		else
		{
			if(PlayerStoreData.Instance.Diamond >= weaponData.Price)
			{
				CommonFunction.gamePointHandle(VelteLix.GamePointState.CONSUME_RECORD_LIST,weaponData.Price+"#购买武器"+weaponData.modelName+"#钻石");
				PlayButtonSound(adiPurchase);
				PlayerStoreData.Instance.Diamond -= UnityEngine.Mathf.Max(1, weaponData.Price);
				PlayerStoreData.Instance.BuyGun(weaponData.id);
				ChangeGun(weaponData);
				selectedGunID = weaponData.id;
				PlayerStoreData.Instance.SelectedChar.outfit.currentGunID = weaponData.id;
				Counter.OnGetWeapon();
                MobclickAgent.OnBuyWeapon(weaponData.id, weaponData.WeaponName, weaponData.weaponType);
			}
			else
			{
				ShowNotEnoughMoneyBroad(false);
			}
		}
	}
	/// <summary>
	/// Buys past the level requirement, always in diamonds at ignoreLvPrice, and then equips the
	/// gun like BuyGun does.
	/// </summary>
	public void buyGunIgnoreLevel(WeaponData weaponData)
	{
		GuideManager.Instance.OnBuyGun();
		if(PlayerStoreData.Instance.Diamond >= weaponData.ignoreLvPrice)
		{
			CommonFunction.gamePointHandle(VelteLix.GamePointState.CONSUME_RECORD_LIST,weaponData.ignoreLvPrice+"#越过等级购买武器"+weaponData.modelName+"#钻石");
			PlayButtonSound(adiPurchase);
			PlayerStoreData.Instance.Diamond -= UnityEngine.Mathf.Max(1, weaponData.ignoreLvPrice);
			PlayerStoreData.Instance.BuyGun(weaponData.id);
			ChangeGun(weaponData);
			selectedGunID = weaponData.id;
			PlayerStoreData.Instance.SelectedChar.outfit.currentGunID = weaponData.id;
			Counter.OnGetWeapon();
			MobclickAgent.OnBuyWeapon(weaponData.id, weaponData.WeaponName, weaponData.weaponType);
		}
		else
		{
			ShowNotEnoughMoneyBroad(false);
		}
	}

	public void EquipSkill(int skillID)
	{
		PlayButtonSound(adiSuitup);
		selectedSkillID = skillID;
		SkillData skillData = StaticGameData.GetSkillData(skillID);
		// The second argument is true only for type 1 skills, matching the flag Start passes for
		// skills in their outfit slots.
		DragableSkill skillNow = new DragableSkill(skillData, skillData.SkillType == 1);
		int num = 0;
		// Type 1 skills go into slots 2–4 and other skills into slots 0–1. The first slot holding
		// an ID below 5000 is used. If none is free, the last slot of the type (4 or 1) is replaced.
		if(skillData.SkillType == 1) {
			num = 2;
			for(; num<4; num++) 
			{
				if(PlayerStoreData.Instance.SelectedChar.outfit.currentSkill[num] < 5000) {
					break;
				
				}
			}
		}
		else {
			num = 0;
			for(; num<1; num++)
			{
				if(PlayerStoreData.Instance.SelectedChar.outfit.currentSkill[num] < 5000) {
					break;
					
				}
			}
		}
		skillPackageBoard.AddItem(skillNow, num);
	}
	/// <summary>
	/// Pays for a skill level in gold or diamonds as UseGold(level) says. Returns true only when
	/// the price was paid and the upgrade applied; false means a not-enough-money board is open.
	/// </summary>
	public bool  UpgradeSkill(SkillData skillData, int level)
	{
		GuideManager.Instance.OnTryUpgradeSkill();
		selectedSkillID = skillData.SkillID;
		if(skillData.UseGold(level)) {
			if(PlayerStoreData.Instance.Gold >= skillData.GetUpgradePrice(level)) {
				int price = Mathf.Max(1, skillData.GetUpgradePrice(level)); 
				CommonFunction.gamePointHandle(VelteLix.GamePointState.CONSUME_RECORD_LIST, price + "#升级技能" + skillData.SkillName + "#金币");
				PlayerStoreData.Instance.Gold -= price;
				PlayerStoreData.Instance.SelectedChar.UpgradeSkill(skillData.SkillID, level);
				return true;
			}
			else {
				ShowNotEnoughMoneyBroad(true);
				return false;
			}
		}
		else {
			if(PlayerStoreData.Instance.Diamond >= skillData.GetUpgradePrice(level)) {
				int price = Mathf.Max(1, skillData.GetUpgradePrice(level));
				CommonFunction.gamePointHandle(VelteLix.GamePointState.CONSUME_RECORD_LIST, price + "#升级技能" + skillData.SkillName + "#钻石");
				PlayerStoreData.Instance.Diamond -= price;
				PlayerStoreData.Instance.SelectedChar.UpgradeSkill(skillData.SkillID, level);
				return true;
			}
			else {
				ShowNotEnoughMoneyBroad(false);
				return false;
			}
		}
	}
	/// <summary>
	/// Same as UpgradeSkill but always in diamonds, priced by GetBuyIgnoreLv.
	/// </summary>
	public bool UpgradeSkillIgnore(SkillData skillData, int level)
	{
		GuideManager.Instance.OnTryUpgradeSkill();
		selectedSkillID = skillData.SkillID;
		{
			if(PlayerStoreData.Instance.Diamond >= skillData.GetBuyIgnoreLv(level)) {
				int price = Mathf.Max(1, skillData.GetBuyIgnoreLv(level));
				CommonFunction.gamePointHandle(VelteLix.GamePointState.CONSUME_RECORD_LIST, price + "#跳过等级升级技能" + skillData.SkillName + "#钻石");
				PlayerStoreData.Instance.Diamond -= price;
				PlayerStoreData.Instance.SelectedChar.UpgradeSkill(skillData.SkillID, level);
				return true;
			}
			else {
				ShowNotEnoughMoneyBroad(false);
				return false;
			}
		}
	}
	/// <summary>
	/// Puts the item into the first slot whose ID is below 1000 (empty). With both slots full it
	/// replaces slot 0.
	/// </summary>
	public void EquipItem(int itemID)
	{
		PlayButtonSound(adiSuitup);
		selectedItemID = itemID;		
		ItemData item = StaticGameData.GetItem(itemID);
		DragableEquipment itemNow = new DragableEquipment(item);
		int num = 0;
		for(; num<2; num++) 
		{
			if(PlayerStoreData.Instance.itemPackage[num] < 1000) {
				break;			
			}
		}
		if(num < 2)
		{
			itemPackageBoard.AddItem(itemNow, num);
		}
		else
		{
			itemPackageBoard.AddItem(itemNow, 0);
		}
	}
	/// <summary>
	/// Clears only the first slot holding this ID, writing 0 so it counts as empty.
	/// </summary>
	public void UnloadItem(int itemID)
	{
		for(int i = 0; i < 2; i++)
		{
			if(PlayerStoreData.Instance.itemPackage[i] == itemID)
			{
				PlayerStoreData.Instance.itemPackage[i] = 0;
				itemPackageBoard.RemoveItem(i);
				break;
			}
		}
	}
	#region 技能保持技能必需的金币
	/// <summary>
	/// Its Yes jumps to the Package tab with the decoy item selected.
	/// </summary>
	public void NotReachLevelAquire()
	{
		GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.ITEM_RECOMMENDCHEESS, ShowNeedCheess, scripts.GetScript("Buy"),scripts.GetScript("Back"));//脚本
	}
	public void OnUseInvalideGun(int recommendCharID)
	{
		Debug.Log("切换武器~~~~~~~~");
		recommendWeaponCharID = recommendCharID;
		GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.SWITCH_CHARACTER, ShowSwitchCharacter, scripts.GetScript("Switch"),scripts.GetScript("Back"));//脚本
	}
	public void PurchaseItemPack()
	{
		GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.PURCHASE_PACK, ShowPurchaseItemPack, scripts.GetScript("OK"));
		CanSlide(false);
	}
	/// <summary>
	/// Confirm handler for the info boards, branching on board ID. Boards not listed here do
	/// nothing on Yes.
	/// </summary>
	void OnInfoBoardYes(Board boardID)
	{
		if(boardID == Board.OUT_OF_GOLD)
		{
			GetComponent<MoneyPurchasePanel>().ShowBuyGold();
		}
		else if(boardID == Board.NEED_DIAMOND)
		{
			GetComponent<MoneyPurchasePanel>().ShowBuyDiamond();
		}
		else if(boardID == Board.NEED_DIAMOND_TO_BUY_GOLD)
		{
			GetComponent<MoneyPurchasePanel>().ShowBuyDiamond();
			// Reactivates the purchase panel that OnNotEnoughDiamond hid while this board was
			// open.
			GetComponent<MoneyPurchasePanel>().SetActive(true);
		}
		else if(boardID == Board.INNATE_REQDIAMOND)
		{
			// Clearing an innate cooldown needs at least DiamondToRemoveCD diamonds; below that
			// the diamond board opens instead.
			if(PlayerStoreData.Instance.Diamond < InnateManager.DiamondToRemoveCD)
			{
				ShowNotEnoughMoneyBroad(false);
			}
			else
			{
				InnateManager.RemoveCD();

				GuideManager.Instance.OnEnsureCancelInnateCD();
			}
		}
		else if(boardID == Board.ITEM_RECOMMENDCHEESS)
		{
			category = ShopCategory.Package;
			selectedItemID = PlayerItemSkill.DecoyID;
			// Page 1 of the item showcase is opened directly, not computed from the decoy's index.
			itemShowcasePanel.CurrentIndex = 1;
		}
		else if(boardID == Board.SWITCH_CHARACTER)
		{
			GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().selectCharSceneInfo.defaultCharID = recommendWeaponCharID;
			SceneTools.LoadLevel("SelectHero");
		}
		else if(boardID == Board.PURCHASE_PACK)
		{
			// The pack board froze sliding in PurchaseItemPack; confirming releases it.
			CanSlide(true);
		}
		else if(boardID == Board.QUICKLEVEL)
		{
			Debug.Log("还未接入支付哦~");
			// The payment call is made only when Awake registered a MoneyPurchasePanel.
			if(GameData.moneyPurchasePanel != null){
				Debug.Log("快速升级调用支付接口~");
			CommonFunction.zhiFuOther (GameConstants.levelUpQuickID);
				
			}
		}
	}
	void ShowQuickLevelSDK()
	{
		GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), scripts.GetScript("QuickLevelSDK"), infoMessageStyle);
	}
	/// <summary>
	/// Back handler. Sliding resumes unless the purchase panel is still enabled. A declined
	/// character switch clears the stored ID in both places, and the purchase panel hidden by
	/// OnNotEnoughDiamond comes back.
	/// </summary>
	void OnInfoBoardBack(Board id)
	{
		if(!GetComponent<MoneyPurchasePanel>().enabled)
		{
			CanSlide(true);
		}
		if(id == Board.SWITCH_CHARACTER)
		{
			recommendWeaponCharID = 0;
			GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().selectCharSceneInfo.defaultCharID = 0;
		}
		else if(id == Board.NEED_DIAMOND_TO_BUY_GOLD)
		{
			GetComponent<MoneyPurchasePanel>().SetActive(true);
		}
	}
	/// <summary>
	/// Freezes the current panel and opens the gold or diamond board; closing it resumes sliding
	/// through OnInfoBoardBack.
	/// </summary>
	public void ShowNotEnoughMoneyBroad(bool isGold)
	{
		CanSlide(false);
		{
			if(isGold)
			{
				GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.NEED_GOLD, ShowNeedGold, scripts.GetScript("Buy"),scripts.GetScript("Back"));//脚本
			}
			else
			{
				GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.NEED_DIAMOND, ShowNeedDiamond, scripts.GetScript("Buy"),scripts.GetScript("Back"));//脚本
			}
		}
	}

	void ShowSwitchCharacter()
	{
		GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), scripts.GetScript("SwitchCharacter"), infoMessageStyle);//脚本
	}
	void ShowNeedDiamond()
	{
		GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), scripts.GetScript("NoDiamond"), infoMessageStyle);//脚本
	}
	void ShowNeedGold()
	{
		GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), scripts.GetScript("NoGold"), infoMessageStyle);//脚本
	}
	void ShowNeedCheess()
	{
		GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), scripts.GetScript("NoLevel"), infoMessageStyle);//脚本
		// The texture is loaded from Resources each time this draw function runs.
		GUI.DrawTexture (CsGUI.CRect (680, 340, 100, 100, UIRelative.AllRelative), Resources.Load("Texture/Item/bg_2006") as Texture2D);
	}
	void ShowPurchaseItemPack()
	{
		// Reads ItemPackMap with selectedItemID, so the selected item must be a pack entry.
		GUI.Label(CsGUI.CRect(245, 265, 525, 175, UIRelative.AllRelative), scripts.GetScript("GainPack") + StaticGameData.ItemPackMap[selectedItemID].Describe, infoMessageStyle);//脚本		
	}

	/// <summary>
	/// Hides the purchase panel while the diamond board is shown; either answer makes it active
	/// again.
	/// </summary>
	void OnNotEnoughDiamond()
	{
		GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.NEED_DIAMOND_TO_BUY_GOLD, ShowNeedDiamond, scripts.GetScript("Buy"),scripts.GetScript("Back"));//脚本
		GetComponent<MoneyPurchasePanel>().SetActive(false);
		CanSlide(false);
	}
	void OnPurchasePanelClose()
	{
		CanSlide(true);
	}
	#endregion
	
	//让shop的滑动页面可以滑动+
	public void CanSlide(bool canSlide)
	{
		// Only the panel of the current category is changed.
		switch(category)
		{
		case ShopCategory.Weapon:
			weaponShowcasePanel.Active = canSlide;
			break;
		case ShopCategory.Skill:
			skillShowcasePanel.Active = canSlide;
			break;
		case ShopCategory.Package:
			itemShowcasePanel.Active = canSlide;
			break;
		case ShopCategory.Innate:
			innateShowcasePanel.Active = canSlide;
			break;
		}
	}
	//播放按钮音效
	public void PlayButtonSound(AudioClip clip)
	{
		// Plays the clip through the SoundFXController on this object, with 0 as the second
		// argument.
		GetComponent<SoundFXController>().PlayOneShot(clip,0);
	}
}
