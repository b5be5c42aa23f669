/*
 * Idle state that plays the idle clip at zero walk speed and switches to Wondering once idleTime
 * seconds have passed.
 */
using UnityEngine;

public class ZombieAIIdleState : ZombieAIState {
	public float idleTime = 1;
	private float timeCount;
	
	void Awake(){
		Init(ZombieState.Idle);
	}

	void OnEnable(){
		animation.CrossFade(aiController.idleAnim.name);
		aiController.motionController.WalkSpeed = 0;
		timeCount = 0;
	}
	
	void OnDisable(){
		animation.Blend(aiController.idleAnim.name, 0);
	}
	
	protected override void OnStateDecision(){
		// The check runs before this frame's delta is added, so the switch comes one frame after
		// idleTime is exceeded.
		if(timeCount > idleTime && Controller != null){
			Controller.SetState(ZombieState.Wondering);
		}
	}
	
	void Update(){
		OnStateDecision();
		timeCount += Time.deltaTime;
	}
}
