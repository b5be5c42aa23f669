using UnityEngine;

/// <summary>
/// Mad: the zombie runs faster by buffValue (0.5 is 50%) until the buff is removed. A negative
/// value is a slowdown ("减速也是加速的负值"): the zombie runs slower for slowTime seconds, with
/// the slow effect on it.
/// </summary>
public class MadBuff : ZombieBuffBase
{
	public float slowTime = 3f;

	private float addedPer;
	private float timeLeft;
	private GameObject fx;

	public MadBuff(ZombieBuffManager manager)
		: base(ZombieBuff.Mad, manager)
	{
	}

	public override void OnBuffBegin()
	{
		auto = buffValue < 0;
		timeLeft = slowTime;
		if (buffManager.Status != null)
		{
			addedPer = buffValue;
			buffManager.Status.SpeedPer += addedPer;
		}
		if (auto)
		{
			GameObject prefab = Resources.Load("Buff/Buff_slow") as GameObject;
			if (prefab != null)
			{
				fx = Object.Instantiate(prefab) as GameObject;
				fx.transform.parent = buffManager.transform;
				fx.transform.localPosition = Vector3.zero;
			}
		}
	}

	public override void OnBuffUpdate()
	{
		if (!auto)
		{
			return;
		}
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
		{
			buffManager.RemoveBuff(this);
		}
	}

	public override void OnBuffEnd()
	{
		if (buffManager.Status != null)
		{
			buffManager.Status.SpeedPer -= addedPer;
		}
		addedPer = 0;
		if (fx != null)
		{
			Object.Destroy(fx);
			fx = null;
		}
	}
}
