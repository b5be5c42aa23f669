/*
 * Normal death state. On enable it turns on HitFlash with a 3.6 s delay, switches off physics, the
 * collider and movement, plays the death sound, blends the death clip in from weight 0, and
 * triggers the drop and a death voice line. Update starts sinking the body at burySpeed once both
 * waits below have passed. When the body is below y -2, the flash stops and the state changes to
 * UnderGround.
 */
using UnityEngine;
using VelteLix;

public class ZombieAIDeadState : ZombieAIState {
	public float burySpeed;
	public float force = 40;	//飞出去的力
	HitFlash _hitFlash;
	
    float _startDeadTime;
	
	private float timeStamp;
	
	void Awake(){
		_hitFlash = GetComponent<HitFlash>();
		Init(ZombieState.Dying);
	}
	
	void OnEnable(){
        if (_hitFlash != null)
        {
            _hitFlash.delayTime = 3.6f;
            _hitFlash.enabled = true;
        }
         _startDeadTime = Time.time;

        SendMessage("OnStartDyingState", SendMessageOptions.DontRequireReceiver);
		rigidbody.isKinematic = true;
		collider.enabled = false;
		aiController.motionController.enabled = false;
		aiController.motionController.WalkSpeed = 0;
		aiController.PlayZombieSound(aiController.dieSound);
		animation.Stop();
		animation[aiController.deadAnim.name].weight = 0;
		animation.Blend(aiController.deadAnim.name, 1, .1f);
		timeStamp = Time.time;
		
		Controller.OnDeadDrop();
		
		RoleTalkManager.instance.play(RoleTalkKind.ZombieDead);
	}
	
	void OnDisable(){
        if (_hitFlash != null)
        {
            _hitFlash.enabled = false;
        }
		animation.Blend(aiController.deadAnim.name, 0);
	}
	
	protected override void OnStateDecision(){
		if(transform.position.y < -2){
		    if (_hitFlash != null)
            {
                _hitFlash.enabled = false;
            }
			if(Controller != null){

                Controller.SetState(ZombieState.UnderGround);
			}
		}
	}
	
	void Update(){
		OnStateDecision();
        if (Time.time - _startDeadTime > 2)
        {
            // Both timestamps are taken at enable, so sinking starts at the later of 2 s and the
            // clip length: a 1.5 s clip starts at 2 s, a 3 s clip at 3 s. Leaving the state
            // depends on burySpeed being positive.
            if (Time.time - timeStamp > aiController.deadAnim.length)
            {
                    transform.position += -Vector3.up * Time.deltaTime * burySpeed;
            }
        }
	}
}
