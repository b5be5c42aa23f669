/*
 * Self-destruct death state. On enable it sets health to 0, takes the enemy's Atk as blast damage,
 * switches off physics and movement, spawns the blast visual and hides its own meshes. It also
 * spawns explosionEffect 1.5 units up with an ExplosionDmg that damages dmgLayer, triggers the
 * drop and moves the body 2 units down. The state moves to UnderGround when the blast animation
 * stops or after 1.567 s, and OnDisable destroys the blast.
 */
using UnityEngine;

public class ZombieAIDeadSuicideState : ZombieAIState {
	public GameObject explosionPrefab;
	private GameObject blast;
	public GameObject explosionEffect;
	public LayerMask dmgLayer;
	
	private float atkDmg;
	private float timeStamp;
	
	void Awake(){
		Init(ZombieState.Dying);
	}
	
	void OnEnable(){
		timeStamp = Time.time;
		EnemyStatus enemyStatus = GetComponent<EnemyStatus>();
		enemyStatus.currentHealth = 0;
		atkDmg = enemyStatus.data.Atk;
		
		rigidbody.isKinematic = true;
		collider.enabled = false;
		aiController.motionController.enabled = false;
		aiController.motionController.WalkSpeed = 0;
		animation.Stop();
		blast = Instantiate(explosionPrefab, transform.position + new Vector3(0, .2f, 0),
			Quaternion.Euler(-90, Random.Range(0, 360), 0)) as GameObject;
		
		foreach(SkinnedMeshRenderer smRender in GetComponentsInChildren<SkinnedMeshRenderer>()){
			smRender.enabled = false;
		}
		GameObject effectObj = Instantiate(explosionEffect) as GameObject;
		effectObj.transform.position = transform.position + new Vector3(0, 1.5f, 0);
		ExplosionDmg expDmg = effectObj.AddComponent<ExplosionDmg>();
		// The damage is attributed to this zombie, with the Atk amount and type Other.
		expDmg.dmgInfo = new BuffDmgInfo(atkDmg, DebuffName.EnemyAtkDmg, gameObject, DamageType.Other, 0f);
		
		expDmg.dmgObjectLayer = dmgLayer;
		
		Controller.OnDeadDrop();
		
		transform.position += new Vector3(0, -2, 0);
	}
	
	void OnDisable(){
		Destroy(blast);
	}
	
	void Update(){
		OnStateDecision();
	}
	
	protected override void OnStateDecision(){
		if(!blast.animation.isPlaying || Time.time - timeStamp > 1.567f){
			if(Controller != null){
				Controller.SetState(ZombieState.UnderGround);
			}
		}
	}
}
