using UnityEngine;

/// <summary>
/// Shield: takes up to buffValue damage before any reaches the HP, then breaks.
/// </summary>
public class DmgAbsorbBuff : BuffBase
{
	private float absorbLeft;

	public DmgAbsorbBuff(CharacterStatus state)
		: base(PlayerBuff.DmgAbsorb, state)
	{
	}

	public override string IconName
	{
		get { return "Buff_vitality"; }
	}

	public bool Broken
	{
		get { return absorbLeft <= 0; }
	}

	public override void OnBuffBegin()
	{
		absorbLeft = buffValue;
	}

	/// <summary>
	/// Returns the part of the damage the shield could not take.
	/// </summary>
	public float Absorb(float dmg)
	{
		float taken = Mathf.Min(dmg, absorbLeft);
		absorbLeft -= taken;
		return dmg - taken;
	}
}
