using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds a character's special skills and battle items, starts them when used and updates them
/// every frame while enabled (pausing the battle disables it, which pauses their timers).
/// </summary>
public class SpecialSkillsController : MonoBehaviour
{
	// Skill ids of the skill classes in SpecialSkills.cs (the second character's skills in the
	// Skill table).
	public const int MineZoneSkillID = 5006;
	public const int SpeedFastSkillID = 5007;
	public const int HardDefendSkillID = 5008;
	public const int SuperLoaderSizeSkillID = 5009;

	// Item ids of the gather-gold items in GatherGold.cs.
	public const int GatherGold1ItemID = 2004;
	public const int GatherGold2ItemID = 2005;

	private Dictionary<int, SkillBase> skills = new Dictionary<int, SkillBase>();
	private Dictionary<int, ItemSkillBase> itemSkills = new Dictionary<int, ItemSkillBase>();

	void Update()
	{
		foreach (SkillBase skill in new List<SkillBase>(skills.Values))
		{
			skill.UpdateSkill();
		}
		foreach (ItemSkillBase itemSkill in new List<ItemSkillBase>(itemSkills.Values))
		{
			itemSkill.UpdateSkill();
		}
	}

	#region skills

	/// <summary>
	/// Loads a skill at a level; a passive one starts at once. A skill already loaded at another
	/// level is ended and replaced.
	/// </summary>
	public SkillBase AddSkill(SkillData skillData, int level)
	{
		if (skillData == null)
		{
			return null;
		}
		SkillBase old;
		if (skills.TryGetValue(skillData.SkillID, out old))
		{
			if (old.Level == level)
			{
				return old;
			}
			if (old.Active)
			{
				old.EndSkill();
			}
			skills.Remove(skillData.SkillID);
		}

		SkillBase skill = CreateSkill(skillData, level);
		if (skill == null)
		{
			Debug.Log("SpecialSkillsController: no skill for id " + skillData.SkillID);
			return null;
		}
		skills.Add(skillData.SkillID, skill);
		if (skill.IsPassive)
		{
			skill.Use();
		}
		return skill;
	}

	private SkillBase CreateSkill(SkillData skillData, int level)
	{
		switch (skillData.SkillID)
		{
		case MineZoneSkillID:
			return new MineZoneSkill(level, skillData, this);
		case SpeedFastSkillID:
			return new SpeedFastSkill(level, skillData, this);
		case HardDefendSkillID:
			return new HardDefendSkill(level, skillData, this);
		case SuperLoaderSizeSkillID:
			return new SuperLoaderSizeSkill(level, skillData, this);
		default:
			return null;
		}
	}

	public SkillBase GetSkill(int skillID)
	{
		SkillBase skill;
		skills.TryGetValue(skillID, out skill);
		return skill;
	}

	public bool CanUseSkill(int skillID)
	{
		SkillBase skill = GetSkill(skillID);
		return enabled && skill != null && !skill.IsPassive && skill.Avaliable;
	}

	/// <summary>
	/// Uses a skill, loading it first when it is not loaded at this level.
	/// </summary>
	public void UseSkill(int skillID, int level)
	{
		SkillBase skill = GetSkill(skillID);
		if (skill == null || skill.Level != level)
		{
			skill = AddSkill(StaticGameData.GetSkillData(skillID), level);
		}
		if (skill == null || skill.IsPassive || !skill.Avaliable)
		{
			// Nothing starts, so the skill buttons are let go again.
			OnEndSkillAnimation();
			return;
		}
		skill.Use();
	}

	/// <summary>
	/// Ends every running skill and item and forgets them all.
	/// </summary>
	public void RemoveSkills()
	{
		foreach (SkillBase skill in skills.Values)
		{
			if (skill.Active)
			{
				skill.EndSkill();
			}
		}
		skills.Clear();
		foreach (ItemSkillBase itemSkill in itemSkills.Values)
		{
			if (itemSkill.Active)
			{
				itemSkill.EndSkill();
			}
		}
		itemSkills.Clear();
	}

	/// <summary>
	/// A skill's animation is over: the skill and item buttons may be pressed again.
	/// </summary>
	public void OnEndSkillAnimation()
	{
		PlayerController playerController = GetComponent<PlayerController>();
		if (playerController != null && playerController.Controller != null)
		{
			playerController.UnlockSkill();
		}
	}

	#endregion

	#region items

	public ItemSkillBase AddItemSkill(ItemData itemData)
	{
		if (itemData == null)
		{
			return null;
		}
		ItemSkillBase itemSkill;
		if (!itemSkills.TryGetValue(itemData.ItemID, out itemSkill))
		{
			itemSkill = CreateItemSkill(itemData);
			itemSkills.Add(itemData.ItemID, itemSkill);
		}
		return itemSkill;
	}

	private ItemSkillBase CreateItemSkill(ItemData itemData)
	{
		switch (itemData.ItemID)
		{
		case GatherGold1ItemID:
			return new GatherGold1ItemSkill(itemData, this);
		case GatherGold2ItemID:
			return new GatherGold2ItemSkill(itemData, this);
		default:
			if (PlayerItemSkill.Handles(itemData.ItemID))
			{
				return new PlayerItemSkill(itemData, this);
			}
			return new ItemSkillBase(itemData, this);
		}
	}

	public ItemSkillBase GetItemSkill(int itemID)
	{
		ItemSkillBase itemSkill;
		itemSkills.TryGetValue(itemID, out itemSkill);
		return itemSkill;
	}

	public bool CanUseItem(int itemID)
	{
		// Also while the battle is paused: a tutorial pauses it on the button to press.
		ItemSkillBase itemSkill = GetItemSkill(itemID);
		if (itemSkill == null)
		{
			// An item not loaded yet can be used once it is known.
			return StaticGameData.GetItem(itemID) != null;
		}
		return itemSkill.Avaliable;
	}

	/// <summary>
	/// Uses an item, loading it first when needed. Paying for it is the caller's part.
	/// </summary>
	public void UseItem(int itemID)
	{
		ItemSkillBase itemSkill = GetItemSkill(itemID);
		if (itemSkill == null)
		{
			itemSkill = AddItemSkill(StaticGameData.GetItem(itemID));
		}
		if (itemSkill == null || !itemSkill.Avaliable)
		{
			OnEndSkillAnimation();
			return;
		}
		itemSkill.StartSkill();
		// Items have no animation to wait for, so the buttons are let go at once.
		OnEndSkillAnimation();
	}

	#endregion
}
