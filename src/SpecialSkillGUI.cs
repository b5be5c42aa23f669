/*
 * Builds the battle's skill and item buttons under the camera's NGUI main panel, and turns presses
 * into SpecialSkillsController checks and PlayerController use calls. Awake makes three item
 * slots, and LoadSkills must run before ShowUI or the cooldown coroutines, because it creates
 * skillButtonMap. Slots 0 and 1 hold packed items and slot HpButtonIndex holds the HP item. When a
 * packed slot also holds the HP item, the two slots are linked through altButton so their enabling
 * and counts change together. A press sets lockSkill, which blocks further presses until it is
 * cleared. An item with zero count is bought on the spot with gold or diamonds when the player can
 * afford it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VelteLix;

public class SpecialSkillGUI : MonoBehaviour {

	private const int HpItemID = 2007;
	private const int HpButtonIndex = 2;

	public GameObject skillButtonPrefab;
	public GameObject itemButtonPrefab;
	List<GameObject> skillButtonList = new List<GameObject>();
	private ItemButtonInteractive[] buttonInteractives;

	private Dictionary<int, SkillButton> skillButtonMap;

    /// <summary>
    /// Screen positions for skill slots 2 to 4, indexed by slot minus 2.
    /// </summary>
    private Vector2[] skillButtonPos = new Vector2[] { new Vector2(773f, -696f), new Vector2(775f, -573f), new Vector2(850f, -478f) };

	private SpecialSkillsController skillController;

    public bool canUseSkill = true;
    public bool lockSkill = false;
    /// <summary>
    /// The getter reports true if any skill or item button is active. Both accessors need
    /// skillButtonMap, which LoadSkills creates.
    /// </summary>
    public bool ShowUI
    {
        get
        {
            bool flag = false;
            foreach (SkillButton button in skillButtonMap.Values)
            {
                if (button.gameObject.activeSelf)
                {
                    flag = true;
                }
            }
            foreach (ItemButtonInteractive b in buttonInteractives)
            {
                if (b != null && b.button && b.button.gameObject.activeSelf)
                {
                    flag = true;
                }
            }
            return flag;
        }
        set
        {
            foreach (SkillButton button in skillButtonMap.Values)
            {
                button.gameObject.SetActive(value);
            }
            foreach (ItemButtonInteractive itemButton in buttonInteractives)
            {
                if (itemButton != null && itemButton.button)
                {
                    itemButton.button.gameObject.SetActive(value);
                }
            }
        }
    }

    private PlayerController PlayerController
    {
        get
        {
            if (playerController == null)
            {
                playerController = GetComponent<PlayerController>();
            }
            return playerController;
        }
    }

    private PlayerController playerController;
    protected BattleSceneManager sceneManager;

	void Awake () 
    {
		// Fixed at three item slots: indexes 0 and 1 for packed items, and HpButtonIndex for the
		// HP item.
		buttonInteractives = new ItemButtonInteractive[3];
		skillController = GetComponent<SpecialSkillsController>();
	}

	/// <summary>
	/// The buttons are children of the camera's main panel rather than of this object, so they must
	/// be destroyed here by hand.
	/// </summary>
	void OnDestroy()
	{
		if (skillButtonMap != null)
		{
			SkillButton tempButton = null;
			foreach (int key in skillButtonMap.Keys)
			{
				tempButton = skillButtonMap[key];
				if (tempButton == null || tempButton.gameObject == null)
					continue;
				Destroy(tempButton.gameObject);
			}
			skillButtonMap.Clear();
		}
		if (buttonInteractives != null)
		{
			foreach (ItemButtonInteractive button in buttonInteractives)
			{
				if (button == null) continue;
				if (button.button == null) continue;
				Destroy(button.button.gameObject);
			}
		}
	}
    public ItemButton GetItemButtonUI(int index)
    {
        // Returns null for an index outside 0 to 2 or for a slot that has not been created.
        if (index > 2 || index < 0)
        {
            return null;
        }
        if (buttonInteractives[index] == null)
        {
            return null;
        }
        return buttonInteractives[index].button;
    }
	public void LoadSkills()
	{
		skillButtonMap = new Dictionary<int, SkillButton>();
		LoadSkillButtons();
		LoadItemButtons();
	}

	public void ReloadItemSkill(int index, int itemID)
	{
		ItemData itemData = StaticGameData.GetItem(itemID);
		if (itemData == null) return;
        // If this slot held the HP item, it is unlinked from the HP slot first, and the HP
        // button's own item ID is restored.
        if(buttonInteractives[index] != null && buttonInteractives[index].ItemID == HpItemID)
        {
            buttonInteractives[index].altButton = null;
            buttonInteractives[HpButtonIndex].button.itemSkillID = HpItemID;
            buttonInteractives[HpButtonIndex].altButton = null;
        }
		AddItemSkillButton(itemData, index);
        // When the new item is the HP item, the two buttons are cross-linked. For example, index 0
        // and the HP slot each get the other's button as altButton.
        if (itemID == HpItemID)
        {
            buttonInteractives[HpButtonIndex].altButton = buttonInteractives[index].button;
            buttonInteractives[index].altButton = buttonInteractives[HpButtonIndex].button;
            buttonInteractives[HpButtonIndex].button.itemSkillID = HpItemID;
		}
	}

	public void ResetItemNum(int itemID)
	{
		ItemButtonInteractive ibi = GetItemButton(itemID);
		if (ibi != null)
			ibi.SetItemNumber(PlayerStoreData.Instance.GetItem(itemID).number);
	}

	public void UnloadItemSkill(int index, int itemID)
	{
		ItemData itemData = StaticGameData.GetItem(itemID);
		if (itemData == null) return;
        if (itemID == HpItemID)
        {
            buttonInteractives[HpButtonIndex].altButton = null;
        }
        // The slot entry stays in the array. Unity's null test treats the destroyed button as
        // missing, so a later CreateItemButton builds a new one.
        buttonInteractives[index].UnloadItem();
	}

	private void LoadSkillButtons ()
    {
        // Expects at least five entries. Every known skill is registered with the controller, but
        // only entries 2 to 4 get buttons, placed at position i - 2.
        int[] skills = PlayerStoreData.Instance.SelectedChar.outfit.currentSkill;
        for (int i = 0; i < 5; ++i)
        {
            SkillData skill = StaticGameData.GetSkillData(skills[i]);
            if (skill != null)
            {
                skillController.AddSkill(skill, PlayerStoreData.Instance.SelectedChar.GetSkill(skill.SkillID).skillLevel);
                if (i > 1)  // skip gun and item
                {
                    CreateSkillButton(skills[i], i - 2);
                }
            }
        }
	}

    /// <summary>
    /// The icon sprite is named "bg_" + id + "_100"; for example, id 301 gives "bg_301_100". A
    /// skill ID that is already present makes Dictionary.Add throw.
    /// </summary>
    private void CreateSkillButton(int id, int posIndex)
    {
        BattleSceneNGUI camera = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
        GameObject obj = NGUITools.AddChild(camera.mainPanel.gameObject, skillButtonPrefab);
        obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        obj.transform.localPosition = new Vector3(skillButtonPos[posIndex].x, skillButtonPos[posIndex].y, 0);
        // Directs the button's messages to this object, where the press handlers live.
        obj.GetComponent<UIButtonMessage>().target = gameObject;
        SkillButton scriptButton = obj.GetComponent<SkillButton>();
        scriptButton.skillID = id;
        scriptButton.skillIcon.spriteName = "bg_" + id + "_100";
        skillButtonMap.Add(id, scriptButton);
    }

	private void LoadItemButtons()
	{
        // The HP slot is always built, before the two packed slots, so the link below can find its
        // button. Empty or unknown package entries are skipped.
        AddItemSkillButton(StaticGameData.GetItem(HpItemID), HpButtonIndex);
        for (int i = 0; i < 2; ++i )
        {
            ItemData item = StaticGameData.GetItem(PlayerStoreData.Instance.itemPackage[i]);
            if (item == null)
            {
                continue;
            }
            AddItemSkillButton(item, i);
            if (item.ItemID == HpItemID)   // 生命药剂
            {
                buttonInteractives[HpButtonIndex].altButton = buttonInteractives[i].button;
                buttonInteractives[i].altButton = buttonInteractives[HpButtonIndex].button;
                buttonInteractives[i].altButton.itemSkillID = HpItemID;
            }
        }
	}

	/// <summary>
	/// Creates the slot holder only on first use. Every call registers the item skill with the
	/// controller again.
	/// </summary>
	private void AddItemSkillButton(ItemData item, int pos)
	{
        if (buttonInteractives[pos] == null)
        {
			buttonInteractives[pos] = new ItemButtonInteractive();
        }
        buttonInteractives[pos].CreateItemButton(gameObject, itemButtonPrefab, item, pos);

		skillController.AddItemSkill(item);
	}

    void OnSkillButtonPressed(GameObject button)
    {
		Debug.Log ("OnSkillButtonPressed:" + button.name);
        CommonFunction.gamePointHandle(GamePointState.APPLY_SKILL_COUNT);
		SkillButton skillButton = button.GetComponent<SkillButton>();
		// The game-point count is recorded even when the press is refused. lockSkill is set before
		// TryUseSkill.
		if (canUseSkill && !lockSkill && skillController.CanUseSkill(skillButton.skillID))
		{
            lockSkill = true;
			PlayerController.TryUseSkill(skillButton.skillID);
		}
    }
	void OnItemButtonPressed(GameObject button)
	{
        ItemButton itemButton = button.GetComponent<ItemButton>();
        Debug.Log("OnItemButtonPressed : enabled:" + this.enabled + " SkillID:" + itemButton.itemSkillID);
        
        // The count category depends on the pressed button's item ID, and it is recorded before
        // any check.
        if(itemButton.itemSkillID == HpItemID)
        {
            CommonFunction.gamePointHandle(GamePointState.APPLY_HP_COUNT);
        } 
        else
        {
            CommonFunction.gamePointHandle(GamePointState.APPLY_PROP_COUNT);
        }

		if (!canUseSkill || lockSkill) return;
		if (!skillController.CanUseItem(itemButton.itemSkillID)) return;

		// A positive result means the item is in stock or one was just bought.
		int ret = CheckItemSkillAvaliable(itemButton.itemSkillID);
        if (ret > 0)
        {
			// Disables the pressed slot's button, and its linked twin if there is one, until
			// UpdateItemButton re-enables them.
			foreach(ItemButtonInteractive ibi in buttonInteractives)
			{
				if (ibi != null && ibi.button == itemButton)
					ibi.OnButtonPress();
			}
            lockSkill = true;
            Debug.Log("itemButton.itemSkillID:" + itemButton.itemSkillID);
            PlayerController.TryUseItem(itemButton.itemSkillID);
        }
	}

	/// <summary>
	/// Returns the owned count. When it is zero, BuyType 0 buys one with gold and BuyType 1 with
	/// diamonds. For example, Gold 150 and Price 100 leave Gold 50, buy one, and return 1. If the
	/// player cannot afford it, the result stays 0 and the not-enough panel opens: gold shortfalls
	/// disable main panel events, and diamond shortfalls pause the game. Other buy types simply
	/// return 0.
	/// </summary>
	int CheckItemSkillAvaliable(int itemID)
	{
		int num = PlayerStoreData.Instance.GetItemNum(itemID);
		ItemData itemdata = StaticGameData.GetItem(itemID);
		if (num == 0)
		{
			if (itemdata.BuyType == 0)
			{
				if (PlayerStoreData.Instance.Gold >= itemdata.Price)
				{
					PlayerStoreData.Instance.Gold -= itemdata.Price;
					PlayerStoreData.Instance.BuyItem(itemdata.ItemID,1);
					num += 1;
				}
                else
                {
                    BattleSceneNGUI sceneNGUI = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
                    sceneNGUI.EnableMainPanelEvent = false;
                    NotEnoughDFIBorads(true, false);
                }

			}
			else if (itemdata.BuyType == 1)
			{
				if (PlayerStoreData.Instance.Diamond >= itemdata.Price)
				{
					PlayerStoreData.Instance.Diamond -= itemdata.Price;
					PlayerStoreData.Instance.BuyItem(itemdata.ItemID,1);
					num += 1;
				}
                else
                {
                    SceneManager.PauseGame(true, 0f);
                    NotEnoughDFIBorads(false, true);
				}

			}
		}
		return num;
	}

	/// <summary>
	/// Looked up by object name once and then cached.
	/// </summary>
	protected BattleSceneManager SceneManager { get {
		if (!sceneManager) {
			sceneManager = GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>();
		}
		return sceneManager; } }
	#region NOTENOUGH
	/// <summary>
	/// If both flags are set, the diamond text wins because it is assigned last.
	/// </summary>
	public void NotEnoughDFIBorads(bool NoGold = false, bool NoDiamond = false)
	{
		
		GameObject tempObject = Resources.Load("SelectHero/NotEnoughTokenPanel") as GameObject;				
        GameObject temp = GameObject.Instantiate(tempObject) as GameObject;
		temp.transform.parent = GameObject.Find("MainPanel").transform;
		temp.transform.localPosition = new Vector3(500,-360,-400);
		temp.transform.localScale = new Vector3 (1, 1, 1);
		temp.transform.localRotation = new Quaternion (0 , 0 , 0,0);
        NotEnoughTokenPanel panelscript = temp.GetComponent<NotEnoughTokenPanel>();
        panelscript.NotTokenStr.lineWidth = 330;

        panelscript.NotTokenStr.multiLine = true;
        if (NoGold)
        {
            panelscript.NotTokenStr.text = StaticGameScripts.GetSceneScript("Shop").GetScript("NoGold");
        }
        if (NoDiamond)
        {
            panelscript.NotTokenStr.text = StaticGameScripts.GetSceneScript("Shop").GetScript("NoDiamond");
        }

	}
	#endregion

    #region cooldown time display
    /// <summary>
    /// Stops at once for unloaded or unknown skills. Otherwise the button stays masked and its
    /// cooldown and duration ratios refresh every frame until the skill is available again.
    /// </summary>
    public IEnumerator UpdateSkillButton(SkillBase skill)
    {
        if (skillButtonMap == null || !skillButtonMap.ContainsKey(skill.SkillID))
            yield break;
        SkillButton button = skillButtonMap[skill.SkillID];

        // Mask the button color when unavaliable
        button.IsEnable = false;
        while (!skill.Avaliable)
        {
            // Update ratio
            button.CD = skill.CDPercentage;
            button.Duration = skill.DurationPercentage;
            yield return new WaitForEndOfFrame();
        }
        // Set button enable
        button.IsEnable = true;
    }

    /// <summary>
    /// Polls every 0.5 s. When the item skill becomes available, it re-enables the slot's button
    /// and any linked twin.
    /// </summary>
    public IEnumerator UpdateItemButton(ItemSkillBase itemSkill)
    {
        while (itemSkill != null && !itemSkill.Avaliable)
        {
            yield return new WaitForSeconds(0.5f);
        }
        if (itemSkill != null)
        {
			ItemButtonInteractive ibi = GetItemButton(itemSkill.SkillID);
			if (ibi != null)
			{
                ibi.SetButtonAvaliable();
            }
        }
    }
	#endregion

	/// <summary>
	/// Returns the first matching slot in array order. For a linked HP item, the packed slot comes
	/// before the HP slot, and its altButton still reaches the HP button.
	/// </summary>
	private ItemButtonInteractive GetItemButton(int itemID)
	{
		foreach (ItemButtonInteractive ibi in buttonInteractives)
		{
			if (ibi != null && ibi.button && ibi.ItemID == itemID)
				return ibi;
		}
		return null;
	}

	/// <summary>
	/// Holds one slot's button and an optional linked altButton, which mirrors enabling and count
	/// changes.
	/// </summary>
	private class ItemButtonInteractive
	{
		/// <summary>
		/// Indexed by slot. Slot 2, the HP slot, sits apart from slots 0 and 1.
		/// </summary>
		private static Vector2[] itemButtonPos = new Vector2[] {new Vector2(970f, -394f), new Vector2(970f, -280f), new Vector2(56f, -394f)};
		public ItemButton button;
		public ItemButton altButton;

		/// <summary>
		/// Requires button to be set; otherwise reading it throws.
		/// </summary>
		public int ItemID { get {return button.itemSkillID;} }

		/// <summary>
		/// The first call creates the button and shows a count of 0 if the player owns none of the
		/// item. Later calls reconfigure the existing button and re-enable it. BuyType 0 passes
		/// true for the last argument.
		/// </summary>
		public void CreateItemButton(GameObject skillController, GameObject buttonPrefab, ItemData itemData, int index)
		{
			BattleSceneNGUI camera = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
			if (button == null)
			{
				GameObject obj = NGUITools.AddChild(camera.mainPanel.gameObject, buttonPrefab);
				obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
				obj.transform.localPosition = new Vector3(itemButtonPos[index].x, itemButtonPos[index].y, 0);
				obj.GetComponent<UIButtonMessage>().target = skillController;
				button = obj.GetComponent<ItemButton>();
				CharacterItemData item = PlayerStoreData.Instance.GetItem(itemData.ItemID);
				button.SetItemButton(itemData.ItemID, "bg_" + itemData.ItemID + "_100", (item == null ? 0 : item.number), itemData.Price, (itemData.BuyType == 0 ? true : false));
			}
			else
			{
				button.SetItemButton(itemData.ItemID, "bg_" + itemData.ItemID + "_100", PlayerStoreData.Instance.GetItem(itemData.ItemID).number, itemData.Price, (itemData.BuyType == 0 ? true : false));
				button.IsEnable = true;
			}
		}

		public void OnButtonPress()
		{
			button.IsEnable = false;
			if (altButton)
			{
				altButton.IsEnable = false;
			}
		}

		public void SetItemNumber(int num)
		{
			button.Number = num;
			if (altButton)
			{
				altButton.Number = num;
			}
		}

		public void SetButtonAvaliable()
		{
			if (button)
			{
				button.IsEnable = true;
			}
			if (altButton)
			{
				altButton.IsEnable = true;
			}
		}

		/// <summary>
		/// Drops the link before destroying this slot's own button. The linked button is left
		/// alone.
		/// </summary>
		public void UnloadItem()
		{
            altButton = null;
			Destroy(button.gameObject);
		}
	}
}
