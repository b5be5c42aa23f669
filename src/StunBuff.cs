using UnityEngine;

/// <summary>
/// Stun: the zombie stands still and does nothing for buffValue seconds, with the stun effect over
/// its head.
/// </summary>
public class StunBuff : ZombieBuffBase
{
	private float timeLeft;
	private GameObject fx;

	public StunBuff(ZombieBuffManager manager)
		: base(ZombieBuff.Stun, manager)
	{
		auto = true;
	}

	public override void OnBuffBegin()
	{
		timeLeft = buffValue;
		if (buffManager.AIController != null)
		{
			// Pausing the AI is what keeps the zombie still, and OnBuffEnd unpauses it.
			buffManager.AIController.Paused = true;
		}
		GameObject prefab = Resources.Load("Buff/Buff_Stun") as GameObject;
		if (prefab != null)
		{
			fx = Object.Instantiate(prefab) as GameObject;
			// The effect sits on the Header child when there is one, otherwise on the zombie
			// itself.
			Transform head = buffManager.transform.FindChild("Header");
			fx.transform.parent = head != null ? head : buffManager.transform;
			fx.transform.localPosition = Vector3.zero;
		}
	}

	public override void OnBuffUpdate()
	{
		// Counts down in game time, so the stun waits while the game is paused.
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
		{
			buffManager.RemoveBuff(this);
		}
	}

	public override void OnBuffEnd()
	{
		if (buffManager.AIController != null)
		{
			buffManager.AIController.Paused = false;
		}
		if (fx != null)
		{
			Object.Destroy(fx);
			fx = null;
		}
	}
}
