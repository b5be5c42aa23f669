/*
 * Spawn state. On enable it makes the body kinematic, plays the birth clip at 2.6x speed (or just
 * waits crossFadeLength when there is no clip), puts the zombie on the road at birthPosition,
 * marks it alive and can spawn a ground-hole effect. Update counts the timer down and then
 * switches to Wondering if any Player-tagged object exists, or to Idle otherwise. OnDisable
 * restores physics with rotation frozen, fades the clip out and destroys the hole.
 */
using UnityEngine;

public class ZombieAIBirthState : ZombieAIState {
	public GameObject groundHolePrefab;
	public Vector3 birthPosition;
	private GameObject groundHole;
	
	private float timeCounter;
	
	public float crossFadeLength = 0.4f;
	
	void Awake(){
		Init(ZombieState.Birthing);
	}

	void OnEnable(){
		SendMessage("OnStartBirthState", SendMessageOptions.DontRequireReceiver);
		rigidbody.isKinematic = true;
		if(aiController.birthAnim){
			float animSpeed = 2.6f;
			animation[aiController.birthAnim.name].enabled = true;
			animation[aiController.birthAnim.name].weight = 1;
			animation[aiController.birthAnim.name].speed = animSpeed;
			// The wait is the clip length divided by the speed: a 2.6 s clip gives 1 s.
			timeCounter = aiController.birthAnim.length / animSpeed;
		}else{
			timeCounter = crossFadeLength;
		}
		
		transform.position = CommonFunction.getRoadPosition(birthPosition);
		GetComponent<EnemyStatus>().OnAlive();
		animation.Play(aiController.idleAnim.name);
		
		if(groundHolePrefab){
			groundHole = Instantiate(groundHolePrefab, transform.position, Quaternion.Euler(270, 0, 0)) as GameObject;
		}
	}

	
	void OnDisable(){
		rigidbody.isKinematic = false;
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		if(aiController.birthAnim){
			animation.Blend(aiController.birthAnim.name, 0, crossFadeLength);
		}
		if(groundHole){
			Destroy(groundHole);
			groundHole = null;
		}
		SendMessage("OnEndBirthState", SendMessageOptions.DontRequireReceiver);
	}
	
	void Update(){
		OnStateDecision();
	}
	
	protected override void OnStateDecision(){
		timeCounter -= Time.deltaTime;
		// The state is left with 0.2 s still on the timer, so a 1 s wait ends after about 0.8 s.
		if(timeCounter < 0.2f){
			if(Controller != null){
				GameObject[] obs = FindTag.instance.finds("Player", false);
				if(obs != null && obs.Length > 0)
				{
					Controller.SetState(ZombieState.Wondering);
				}
				else
				{
					Controller.SetState(ZombieState.Idle);
				}
			}
		}
	}
	
	private void SetBirthPos(Vector3 position){
		this.birthPosition = position;
	}
}
