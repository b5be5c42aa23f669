/*
 * Opens a zombie's attack hitbox and its effects only while this component is enabled. It deals
 * one hit per enable to the first collider it touches that is tagged Player or ZombieTarget.
 */
using UnityEngine;
//在Mecanim动画上加上此攻击脚本：有些僵尸的打击时间不同步
public class ZombieAttackFX : MonoBehaviour {
	public AttackFXBillbroad attackFx;
	public GameObject particleFX;
	[HideInInspector]
	public float AtkDmg=5;
	
	private bool hasAppliedDmg;
	
	void Awake () {
		// Starts disabled so the hitbox and effects stay off until something enables this
		// component.
		enabled=false;
		collider.enabled=false;
		if(attackFx) {
			attackFx.gameObject.SetActive(false);
			attackFx.enabled=false;
		}
		if(particleFX) {
			particleFX.SetActive(false);
		}
	}
	
	void OnEnable () {
		collider.enabled=true;
		// Reset on every enable so each attack window can land exactly one hit.
		hasAppliedDmg=false;
		if(attackFx) {
			attackFx.gameObject.SetActive(true);
			attackFx.enabled=true;
		}
		if(particleFX) {
			particleFX.SetActive(true);
		}
	}
	
	void OnDisable () {
		collider.enabled=false;
		if(attackFx) {
			attackFx.gameObject.SetActive(false);
			attackFx.enabled=false;
		}
		if(particleFX) {
			particleFX.SetActive(false);
		}
	}
	
	void OnTriggerEnter (Collider other) {
		if(!hasAppliedDmg) {
			if(other.gameObject.tag=="Player"|| other.gameObject.tag=="ZombieTarget") {
				other.SendMessage("ApplyDamage",
                    new BuffDmgInfo(AtkDmg, 0, transform.root.gameObject, DamageType.Other, 0), 
                    SendMessageOptions.DontRequireReceiver);

                hasAppliedDmg = true;
            }
        }
    }
}
