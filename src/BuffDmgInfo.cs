using UnityEngine;

/// <summary>
/// Damage that does not come from a bullet: explosions, zombie hits, burning. Sent with
/// SendMessage("ApplyDamage", info). A duration above 0 asks the receiver to spread dmg over that
/// many seconds.
/// </summary>
public class BuffDmgInfo
{
	public float dmg;
	public int buff;
	public GameObject applier;
	public DamageType dmgType;
	public float duration;

	public BuffDmgInfo(float dmg, int buff, GameObject applier, DamageType dmgType, float duration = 0)
	{
		this.dmg = dmg;
		this.buff = buff;
		this.applier = applier;
		this.dmgType = dmgType;
		this.duration = duration;
	}
}
