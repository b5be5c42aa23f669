/*
 * Explosion variant that adds a stun buff with value 3 to zombies it touches and deals dmg, living
 * for 1.5 seconds.
 */
using UnityEngine;
using VelteLix;

public class RebirthAOE : ExplosionDmg 
{
	public GameObject player;
	public float dmg = 200;
	
	private GameObject colliderObj;

	void Awake()
	{
		dmgInfo = new BuffDmgInfo(dmg, 1, player, DamageType.Other, 0f);
	}
	
	/// <summary>
	/// This does not call the base Start, so the collider is left as it is, no coroutine runs, and
	/// the inherited Update destroys the object after 1.5 seconds. dmgInfo is rebuilt here so a
	/// player or dmg set after Awake is used.
	/// </summary>
	override protected void Start () 
	{
		time = 1.5f;
		dmgInfo = new BuffDmgInfo(dmg, 1, player, DamageType.Other, 0f);
		Debug.Log("[RebirthAOE] Start Rebirth");
	}
	
	override protected void AffectZombie(GameObject zombie)
	{
		// Without a player, neither the stun nor the damage is applied.
		if (player == null)
			return ;
		
		Debug.Log("[RebirthAOE] Affect " + zombie.name);
		ZombieState state = zombie.GetComponent<ZombieAIStateController>().CurrentState;
		// Zombies that are underground or dying get no stun but still take the base damage.
		if (state != ZombieState.UnderGround &&
			state != ZombieState.Dying &&
			state != ZombieState.DieBlasting)
		{
			StunBuff buff = new StunBuff(zombie.GetComponent<ZombieBuffManager>());
			buff.buffValue = 3;
			
			zombie.GetComponent<ZombieBuffManager>().AddBuff(buff);
		}
		
		base.AffectZombie(zombie);
	}
}
