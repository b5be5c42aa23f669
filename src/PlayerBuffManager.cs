using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps a player character's buffs: begins each one as it is added, counts the timed ones down
/// every frame and ends them when their time is out. A buff of a type the character already has
/// replaces the old one. Each buff may show an effect object on the character.
/// </summary>
public class PlayerBuffManager : MonoBehaviour
{
	private List<BuffBase> buffs = new List<BuffBase>();
	private Dictionary<BuffBase, GameObject> icons = new Dictionary<BuffBase, GameObject>();
	private CharacterStatus charState;

	private CharacterStatus CharState
	{
		get
		{
			if (charState == null)
			{
				charState = GetComponent<CharacterStatus>();
			}
			return charState;
		}
	}

	public int BuffCount
	{
		get { return buffs.Count; }
	}

	public bool HasBuff(PlayerBuff buffType)
	{
		return GetBuff(buffType) != null;
	}

	public BuffBase GetBuff(PlayerBuff buffType)
	{
		foreach (BuffBase buff in buffs)
		{
			if (buff.buffType == buffType)
			{
				return buff;
			}
		}
		return null;
	}

	/// <summary>
	/// Adds a buff of the type with the given duration (0 lasts until removed) and hands it back,
	/// so the caller can change its values.
	/// </summary>
	public BuffBase AddBuff(PlayerBuff buffType, float duration)
	{
		BuffBase buff = BuffBase.GetBuffInstance(buffType, CharState);
		buff.duration = duration;
		return AddBuff(buff);
	}

	public BuffBase AddBuff(BuffBase buff)
	{
		if (buff == null)
		{
			return null;
		}
		RemoveBuff(buff.buffType);
		buffs.Add(buff);
		buff.OnBuffBegin();
		ShowIcon(buff);
		return buff;
	}

	public void RemoveBuff(PlayerBuff buffType)
	{
		BuffBase buff = GetBuff(buffType);
		if (buff != null)
		{
			EndBuff(buff);
		}
	}

	public void RemoveAllBuff()
	{
		foreach (BuffBase buff in buffs.ToArray())
		{
			EndBuff(buff);
		}
	}

	/// <summary>
	/// Takes away the effect objects of the buffs; the buffs themselves go on.
	/// </summary>
	public void RemoveAllBuffIcon()
	{
		foreach (GameObject icon in icons.Values)
		{
			if (icon != null)
			{
				Destroy(icon);
			}
		}
		icons.Clear();
	}

	/// <summary>
	/// Lets the shield buffs take their part of the damage; returns what is left for the HP. A
	/// shield that has taken all it can is removed.
	/// </summary>
	public float AbsorbDamage(float dmg)
	{
		foreach (BuffBase buff in buffs.ToArray())
		{
			DmgAbsorbBuff shield = buff as DmgAbsorbBuff;
			if (shield == null)
			{
				continue;
			}
			dmg = shield.Absorb(dmg);
			if (shield.Broken)
			{
				EndBuff(shield);
			}
		}
		return dmg;
	}

	void Update()
	{
		foreach (BuffBase buff in buffs.ToArray())
		{
			if (!buffs.Contains(buff))
			{
				continue;
			}
			buff.OnBuffUpdate();
			if (buff.duration > 0)
			{
				buff.duration -= Time.deltaTime;
				if (buff.duration <= 0)
				{
					EndBuff(buff);
				}
			}
		}
	}

	void OnDestroy()
	{
		RemoveAllBuffIcon();
	}

	private void EndBuff(BuffBase buff)
	{
		buffs.Remove(buff);
		buff.OnBuffEnd();
		GameObject icon;
		if (icons.TryGetValue(buff, out icon))
		{
			icons.Remove(buff);
			if (icon != null)
			{
				Destroy(icon);
			}
		}
	}

	private void ShowIcon(BuffBase buff)
	{
		string iconName = buff.IconName;
		if (string.IsNullOrEmpty(iconName))
		{
			return;
		}
		GameObject prefab = Resources.Load("Buff/" + iconName) as GameObject;
		if (prefab == null)
		{
			return;
		}
		GameObject icon = Instantiate(prefab) as GameObject;
		icon.transform.parent = transform;
		icon.transform.localPosition = Vector3.zero;
		icons[buff] = icon;
	}
}
