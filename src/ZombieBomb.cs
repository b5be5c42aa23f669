/*
 * A thrown bomb that spins while moving and flashes red and white for its fuse time. It then
 * spawns an explosion carrying damage records for both target and applier, and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class ZombieBomb : MonoBehaviour {
	[HideInInspector]
	public float dmg;
	[HideInInspector]
	public GameObject target;	
    [HideInInspector]
    public GameObject applier;	
	public LayerMask dmgMask;
	
	public GameObject explosionPrefab;
	
	public float time;
	
	private bool redColor;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(Bomb());
	}
	
	void FixedUpdate() {
       // Spin speed is a fifth of the squared speed and is skipped below 0.1. For example, speed 1
       // gives 0.2 and spins, while speed 0.5 gives 0.05 and does not.
       float angularVelocityMag= rigidbody.velocity.sqrMagnitude*0.2f;
       if(angularVelocityMag>0.1f)
         transform.RotateAroundLocal(Vector3.right, angularVelocityMag*Time.deltaTime);
    }
	
	private IEnumerator Bomb() {
		// Ticks every 0.12 s while time stays positive, so a time of 1 runs nine ticks, about 1.08
		// s.
		while(time>0) {
			yield return new WaitForSeconds(0.12f);
			renderer.material.color=redColor?Color.red:Color.white;
			redColor=!redColor;
			time-=0.12f;
		}
		
		GameObject explosion=Instantiate(explosionPrefab) as GameObject;
		explosion.transform.position=transform.position;
		ExplosionDmg script=explosion.AddComponent<ExplosionDmg>();
		
		script.dmgObjectLayer=dmgMask;
        script.dmgInfo = new BuffDmgInfo(dmg, 1, target, DamageType.Other, 0);//实际攻击对象
        script.playerDmgInfo = new BuffDmgInfo(dmg, 1, applier, DamageType.Other, 0);//施加攻击者

		//拆掉自己
		Destroy(gameObject);
	}
}
