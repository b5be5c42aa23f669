using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps a zombie's buffs. Each buff begins when added, is updated every frame and ends when it
/// removes itself or is removed. A stun or burn the zombie already has is replaced by the new one
/// (its time starts again); speed buffs (mad, slow) add up. A dead zombie takes no buffs.
/// </summary>
public class ZombieBuffManager : MonoBehaviour
{
	private List<ZombieBuffBase> buffs = new List<ZombieBuffBase>();
	private EnemyStatus status;
	private ZombieAIStateController aiController;

	public EnemyStatus Status
	{
		get
		{
			if (status == null)
			{
				status = GetComponent<EnemyStatus>();
			}
			return status;
		}
	}

	public ZombieAIStateController AIController
	{
		get
		{
			if (aiController == null)
			{
				aiController = GetComponent<ZombieAIStateController>();
			}
			return aiController;
		}
	}

	public int BuffCount
	{
		get { return buffs.Count; }
	}

	public bool HasBuff(ZombieBuff buffType)
	{
		foreach (ZombieBuffBase buff in buffs)
		{
			if (buff.buffType == buffType)
			{
				return true;
			}
		}
		return false;
	}

	public void AddBuff(ZombieBuff buffType)
	{
		AddBuff(ZombieBuffBase.GetBuffInstance(buffType, this));
	}

	/// <summary>
	/// A buff of this kind with its value set (how long, how strong: each buff reads it its way).
	/// </summary>
	public void AddBuff(ZombieBuff buffType, float buffValue)
	{
		ZombieBuffBase buff = ZombieBuffBase.GetBuffInstance(buffType, this);
		if (buff != null)
		{
			buff.buffValue = buffValue;
			AddBuff(buff);
		}
	}

	public void AddBuff(ZombieBuffBase buff)
	{
		if (buff == null || (Status != null && !Status.alive))
		{
			return;
		}
		foreach (ZombieBuffBase old in buffs.ToArray())
		{
			if (old.buffType == buff.buffType && buff.buffType != ZombieBuff.Mad)
			{
				RemoveBuff(old);
			}
		}
		buffs.Add(buff);
		buff.OnBuffBegin();
	}

	public void RemoveBuff(ZombieBuffBase buff)
	{
		if (buffs.Remove(buff))
		{
			buff.OnBuffEnd();
		}
	}

	public void RemoveAll()
	{
		foreach (ZombieBuffBase buff in buffs.ToArray())
		{
			RemoveBuff(buff);
		}
	}

	void Update()
	{
		foreach (ZombieBuffBase buff in buffs.ToArray())
		{
			if (buffs.Contains(buff))
			{
				buff.OnBuffUpdate();
			}
		}
	}

	void OnDisable()
	{
		// A zombie going back to the pool keeps no buffs.
		RemoveAll();
	}
}
