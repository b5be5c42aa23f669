using UnityEngine;

/// <summary>
/// A buff on a player character. PlayerBuffManager begins it, counts its duration down every
/// frame and ends it; a buff added with no duration lasts until it is removed.
/// </summary>
public class BuffBase
{
	public PlayerBuff buffType;
	public float duration;
	public float buffValue;

	protected CharacterStatus charState;

	public BuffBase(PlayerBuff buff, CharacterStatus state)
	{
		buffType = buff;
		charState = state;
	}

	/// <summary>
	/// The tip shown when the buff is gained: its name from the BattleScene script ("Buff" plus the
	/// buff's name), or the buff's name when the script has none.
	/// </summary>
	public virtual string BuffInfo
	{
		get
		{
			TextScript script = StaticGameScripts.GetSceneScript("BattleScene");
			string info = script != null ? script.GetScript("Buff" + buffType) : null;
			if (string.IsNullOrEmpty(info))
			{
				info = buffType.ToString();
			}
			return info;
		}
	}

	/// <summary>
	/// The effect prefab under Resources/Buff shown on the character while the buff lasts; null
	/// for none.
	/// </summary>
	public virtual string IconName
	{
		get { return null; }
	}

	public virtual void OnBuffBegin()
	{
	}

	public virtual void OnBuffUpdate()
	{
	}

	public virtual void OnBuffEnd()
	{
	}

	public static BuffBase GetBuffInstance(PlayerBuff buff, CharacterStatus state)
	{
		switch (buff)
		{
		case PlayerBuff.SpeedUp:
			return new SpeedUpBuff(state);
		case PlayerBuff.ExtraHp:
			return new ExtraHpBuff(state);
		case PlayerBuff.DmgAbsorb:
			return new DmgAbsorbBuff(state);
		case PlayerBuff.ChangeGun:
			return new ChangeGunBuff(state);
		case PlayerBuff.CarryBurden:
			return new BurdenBuff(state);
		case PlayerBuff.GatherGold:
			return new GatherGoldBuff(state);
		default:
			// SpeedFast only marks the skill's time; the skill changes the speed itself.
			return new BuffBase(buff, state);
		}
	}
}
