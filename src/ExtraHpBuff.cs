using UnityEngine;

/// <summary>
/// Wine: the maximum HP grows by buffValue of itself (0.5 is 50%), and the HP with it, while the
/// buff lasts.
/// </summary>
public class ExtraHpBuff : BuffBase
{
	private int extraHp;

	public ExtraHpBuff(CharacterStatus state)
		: base(PlayerBuff.ExtraHp, state)
	{
	}

	public override string IconName
	{
		get { return "Buff_ExtraHP"; }
	}

	public override void OnBuffBegin()
	{
		extraHp = Mathf.RoundToInt(charState.MaxHp * buffValue);
		charState.AddMaxHp(extraHp);
	}

	public override void OnBuffEnd()
	{
		charState.AddMaxHp(-extraHp);
		extraHp = 0;
	}
}
