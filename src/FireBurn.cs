using UnityEngine;

/// <summary>
/// The fire a fire bomb leaves: at once it hurts everything within range on dmgMask by dmg, then
/// by burnDmgPerSec every second for duration seconds, and goes out.
/// </summary>
public class FireBurn : MonoBehaviour
{
	[HideInInspector]
	public LayerMask dmgMask;
	[HideInInspector]
	public GameObject applier;
	[HideInInspector]
	public float burnDmgPerSec;
	[HideInInspector]
	public float dmg;
	[HideInInspector]
	public float range = 3;
	[HideInInspector]
	public float duration = 2;

	private float timeLeft;
	private float tickTimer;

	void Start()
	{
		timeLeft = duration;
		// The first tick comes one second after the hit in Start, not on the first frame.
		tickTimer = 1f;
		Burn(dmg);
	}

	void Update()
	{
		timeLeft -= Time.deltaTime;
		tickTimer -= Time.deltaTime;
		// A tick counts only while timeLeft is above -0.001, so a tick that falls at the very end
		// needs that frame to land within this margin.
		if (tickTimer <= 0 && timeLeft > -0.001f)
		{
			tickTimer += 1f;
			Burn(burnDmgPerSec);
		}
		// This is checked after the tick, so the final frame still deals its tick before the
		// object goes.
		if (timeLeft <= 0)
		{
			Destroy(gameObject);
		}
	}

	private void Burn(float amount)
	{
		if (amount <= 0)
		{
			return;
		}
		BurnTagged("Zombie", amount);
		BurnTagged("DamagableItem", amount);
	}

	private void BurnTagged(string tag, float amount)
	{
		GameObject[] targets = FindTag.instance.finds(tag, false);
		if (targets == null)
		{
			return;
		}
		Vector3 center = transform.position;
		foreach (GameObject target in targets)
		{
			if (target == null || !target.activeInHierarchy)
			{
				continue;
			}
			// Only targets whose layer bit is set in dmgMask are hurt.
			if (((1 << target.layer) & dmgMask.value) == 0)
			{
				continue;
			}
			Vector3 offset = target.transform.position - center;
			// Range is measured flat on the ground, and height difference is ignored.
			offset.y = 0;
			if (offset.sqrMagnitude > range * range)
			{
				continue;
			}
			target.SendMessage("ApplyDamage", new BuffDmgInfo(amount, 0, applier, DamageType.Weapon, 0), SendMessageOptions.DontRequireReceiver);
		}
	}
}
