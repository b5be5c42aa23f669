using UnityEngine;

/// <summary>
/// What using a battle item does. Used, it is not available again until it ends, which by
/// default is after the item's duration.
/// </summary>
public class ItemSkillBase
{
	protected ItemData itemData;
	protected SpecialSkillsController controller;

	protected bool active;
	protected bool avaliable = true;

	private float timeLeft;

	public ItemSkillBase(ItemData itemData, SpecialSkillsController controller)
	{
		this.itemData = itemData;
		this.controller = controller;
		InitialParameters();
	}

	public int SkillID
	{
		get { return itemData.ItemID; }
	}

	public bool Active
	{
		get { return active; }
	}

	public bool Avaliable
	{
		get { return avaliable; }
	}

	protected virtual void InitialParameters()
	{
	}

	public virtual void StartSkill()
	{
		active = true;
		avaliable = false;
		timeLeft = itemData.Duration;
	}

	public virtual void UpdateSkill()
	{
		if (!active)
		{
			return;
		}
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
		{
			active = false;
			EndSkill();
		}
	}

	public virtual void EndSkill()
	{
		active = false;
		avaliable = true;
	}
}
