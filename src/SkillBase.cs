using UnityEngine;

/// <summary>
/// A character's special skill in battle. SpecialSkillsController starts it and updates it every
/// frame; once used it is not available again before its cooldown has run out and it has ended.
/// A skill of type 0 is passive: it starts when it is loaded and lasts the whole battle.
/// </summary>
public abstract class SkillBase
{
	protected int level;
	protected SkillData skillData;
	protected SpecialSkillsController controller;
	// The skill's values at its level, as the skill table gives them.
	protected float[] param;

	protected bool active;
	protected bool avaliable = true;

	private float cdTime;
	private float cdLeft;

	protected SkillBase(int level, SkillData skillData, SpecialSkillsController controller)
	{
		this.level = level;
		this.skillData = skillData;
		this.controller = controller;
		param = skillData.GetParam(level);
		cdTime = skillData.GetCdTime(level);
		InitialParameters();
	}

	public int SkillID
	{
		get { return skillData.SkillID; }
	}

	public int Level
	{
		get { return level; }
	}

	public bool IsPassive
	{
		get { return skillData.SkillType == 0; }
	}

	public bool Active
	{
		get { return active; }
	}

	public bool Avaliable
	{
		get { return avaliable; }
	}

	/// <summary>
	/// 0 right after use, 1 once the cooldown is over.
	/// </summary>
	public float CDPercentage
	{
		get
		{
			if (cdTime <= 0)
			{
				return 1f;
			}
			return Mathf.Clamp01(1f - cdLeft / cdTime);
		}
	}

	public abstract float DurationPercentage { get; }

	protected abstract void InitialParameters();

	public abstract void StartSkill();

	public abstract void EndSkill();

	/// <summary>
	/// Counts the cooldown down; the skill is available again once the cooldown is over and the
	/// skill has ended.
	/// </summary>
	public virtual void UpdateSkill()
	{
		if (avaliable || IsPassive)
		{
			return;
		}
		if (cdLeft > 0)
		{
			cdLeft -= Time.deltaTime;
		}
		if (cdLeft <= 0 && !active)
		{
			avaliable = true;
		}
	}

	/// <summary>
	/// Called by the controller when the skill is used: the cooldown starts, then the skill.
	/// </summary>
	public void Use()
	{
		cdLeft = cdTime;
		StartSkill();
	}
}
