using UnityEngine;

/// <summary>
/// Burning: for burnTime seconds the zombie takes damage every half second, buffValue a second,
/// or a part of its maximum HP when no value is given.
/// </summary>
public class BurnBuff : ZombieBuffBase
{
	public float burnTime = 3f;
	// Part of the maximum HP burnt a second when buffValue is 0.
	public float maxHpPerSec = 0.02f;

	private const float TickTime = 0.5f;
	private float timeLeft;
	private float tickTimer;

	public BurnBuff(ZombieBuffManager manager)
		: base(ZombieBuff.Burning, manager)
	{
		auto = true;
	}

	public override void OnBuffBegin()
	{
		timeLeft = burnTime;
		tickTimer = TickTime;
	}

	public override void OnBuffUpdate()
	{
		timeLeft -= Time.deltaTime;
		tickTimer -= Time.deltaTime;
		if (tickTimer <= 0)
		{
			tickTimer += TickTime;
			Burn();
		}
		if (timeLeft <= 0)
		{
			buffManager.RemoveBuff(this);
		}
	}

	private void Burn()
	{
		EnemyController controller = buffManager.GetComponent<EnemyController>();
		EnemyStatus status = buffManager.Status;
		if (controller == null || status == null || !status.alive)
		{
			return;
		}
		float perSec = buffValue > 0 ? buffValue : status.MaxHP * maxHpPerSec;
		controller.ApplyDamage(new BuffDmgInfo(perSec * TickTime, 0, null, DamageType.Weapon, 0));
	}
}
