/*
 * Sets up a layered legacy Animation rig and twists the legs toward the direction of travel while
 * the player aims. Awake puts the move clips on layer 1, masked to the leg bones. It also places
 * idle, shoot, reload, run, rest and the death-related clips on higher layers, with shoot and
 * reload masked to the upper body. FixedUpdate measures planar velocity from position change.
 * LateUpdate first runs the current state, which is either the alive state machine or the die
 * state. When both aiming and shoot-moving are on, it then yaws both leg bones. Every state swap
 * calls OnExitState on the old state before OnEnterState on the new one.
 */
using UnityEngine;
using VelteLix;


public class PlayerAnimation : MonoBehaviour {

	public Transform rootBone;
	public Transform upperBodyBone;
	public Transform leftLegBone;
	public Transform rightLegBone;
	public AnimationClip idle;
	public AnimationClip shoot;
	public AnimationClip run;
	public AnimationClip rest;
	public AnimationClip reload;
	public AnimationClip dead;
	public AnimationClip rebirth;
    public AnimationClip gameWin;
	/// <summary>
	/// Each clip plays on layer 1, limited to the legs; each entry's velocity is also summed in
	/// LateUpdate to find where the blended leg animation appears to walk.
	/// </summary>
	public MoveAnimation[] moveAnimations;
	
	[HideInInspector]public float speed;
	[HideInInspector]public float angle;
	/// <summary>
	/// Yaw in degrees added to both leg bones every LateUpdate while aiming; it is smoothed toward
	/// its target rather than set directly.
	/// </summary>
	private float lowerBodyDeltaAngle;
	
	[HideInInspector]public bool rightJoystickActive;
	[HideInInspector]public bool leftJoystickActive;

	public bool isHaveShootMove = true;
	private AliveAnimStateMachine aliveStateMachine;
	private DieAnimState dieState;

	private IState currentState;

    private CharacterStatus charState;

	/// <summary>
	/// Looks the component up again on every access instead of caching it.
	/// </summary>
	public Weapon weapon { 
		get{ return GetComponent<Weapon>();}
	}
	
	void Awake(){
		foreach(MoveAnimation anim in moveAnimations){
			// Clips the Animation component doesn't hold are skipped, so Init and the layer setup
			// only touch states that exist.
			if(animation[anim.clip.name]==null){
				continue;
			}
			anim.Init();
			animation[anim.clip.name].layer = 1;
			animation[anim.clip.name].enabled = true;
			// Mixing transforms limit the clip to these bones and their children, leaving the
			// upper body to the higher layers.
			animation[anim.clip.name].AddMixingTransform(leftLegBone);
			animation[anim.clip.name].AddMixingTransform(rightLegBone);
		}
		
		// Keeps the layer-1 move clips in step by normalized time, so blending forward and
		// sideways walks keeps the footfalls aligned.
		animation.SyncLayer(1);
		
		// In legacy animation, higher layers claim weight first, so dead, rebirth and gameWin on
		// layer 10 override everything once blended in.
		animation[idle.name].layer = 2;
		animation[idle.name].enabled = true;
		animation[idle.name].weight = 1;
		
		animation[run.name].layer = 4;
		animation[run.name].enabled = true;
		animation[run.name].weight = 0;

		animation[shoot.name].layer = 3;
		animation[shoot.name].weight = 0;
		animation[shoot.name].speed = 1;
		animation[shoot.name].enabled = true;
		animation[shoot.name].AddMixingTransform(upperBodyBone);
		
		animation[reload.name].layer = 4;
		animation[reload.name].weight = 0;
		animation[reload.name].enabled = true;
		animation[reload.name].AddMixingTransform(upperBodyBone);
		
		animation[rest.name].layer = 5;
		animation[rest.name].wrapMode = WrapMode.Loop;
		animation[rest.name].enabled = false;
		animation[rest.name].weight = 0;
		
		animation[dead.name].layer = 10;
		animation[dead.name].enabled = false;
		animation[dead.name].weight = 0;
		
		animation[rebirth.name].layer = 10;
		animation[rebirth.name].enabled = false;
		animation[rebirth.name].weight = 0;
        
		// gameWin is optional; playGameWinAnimation returns 0 when it is absent.
		if(gameWin!=null)
		{
			animation[gameWin.name].layer = 10;
			animation[gameWin.name].enabled = false;
			animation[gameWin.name].weight = 0;
		}

		aliveStateMachine = new AliveAnimStateMachine(this);
		dieState = new DieAnimState (this);
		
        charState = GetComponent<CharacterStatus>();
	}
	
	void Start(){
		// Seeds lastPosition so the first FixedUpdate does not measure a jump from the origin.
		lastPosition = transform.position;
	}
	
	void OnEnable(){
		if(aliveStateMachine!=null){
			// Every enable restarts in the alive machine, even if the component was disabled while
			// dying.
			currentState = aliveStateMachine;
			currentState.OnEnterState();
		}
	}
	
	void OnDisable(){
		// Clears the joystick flags so a re-enabled component doesn't resume twisting the legs
		// from stale input.
		rightJoystickActive = false;
		leftJoystickActive = false;
		if(currentState!=null){
			currentState.OnExitState();
		}
	}

	public void OnStartReload(){
		(aliveStateMachine.GetState(StateName.Shoot) as ShootAnimState).OnNeedReload();
	}
	
	public float playRestAnimation(){
		// Returns the clip length so the caller can time what follows the rest pose.
		animation.Blend(rest.name,1f);
		return rest.length;
	}

    public float playGameWinAnimation()
    {
		if(gameWin == null)
			return 0.0f;
        animation.Blend(gameWin.name, 1f);
        return gameWin.length;
    }
	
	public void OnStartDying(){
		currentState.OnExitState ();
		currentState = dieState ;
		currentState.OnEnterState();
	}
	
	public void OnAlive(){
		currentState.OnExitState ();
		currentState = aliveStateMachine;
		currentState.OnEnterState();
		
		// Resets lastPosition so a respawn teleport is not read as a huge velocity on the next
		// physics step.
		lastPosition = transform.position ;
	}
	
	private void PlayFootStepSound()
	{
		// The footstep sound plays only once the run clip outweighs 0.2, so faint blends stay
		// silent.
		if(animation[run.name].weight > 0.2f)
		{
			charState.PlayCharSoundFX(charState.adiRun);
		}
	}
	
	private Vector3 lastPosition = Vector3.zero;
	private Vector3 velocity = Vector3.zero;
	private Vector3 localVelocity = Vector3.zero;
	private Vector3 lowerBodyForwardTarget = Vector3.forward;
	private Vector3 lowerBodyForward = Vector3.forward;
	
	void FixedUpdate(){
		// Inside FixedUpdate, Time.deltaTime is the fixed step: 0.08 units moved in 0.02 s gives 4
		// units/s.
		velocity = (transform.position-lastPosition)/Time.deltaTime;
		localVelocity = transform.InverseTransformDirection(velocity);
		localVelocity.y = 0;
		speed = localVelocity.magnitude;
		angle = HorizontalAngle(localVelocity);
		lastPosition = transform.position;
	}
	
	void LateUpdate(){
		
		// LateUpdate runs after the Animation component has posed the bones, so the leg rotation
		// below stacks on this frame's pose.
		currentState.StateUpdate();
		
		if(!rightJoystickActive || !isHaveShootMove)
			return;

		float relaxThreshold = 0.5f;
		float restoreThreshold = 2.0f;
		
		// Gives 1 at speed ≤ 0.5 and 0 at speed ≥ 2; for example, speed 1.25 gives 0.5. Any value
		// below 1 counts as moving.
		float lowerBodyWeight = 1 - Mathf.InverseLerp(relaxThreshold,restoreThreshold,speed);
		if(lowerBodyWeight < 1){
			Vector3 anySpaceVelocity = Vector3.zero;
			foreach(MoveAnimation anim in moveAnimations){
				if(animation[anim.clip.name]==null || animation[anim.clip.name].weight==0)
					continue;
				// Clips pointing away from the actual motion are ignored, so opposite clips don't
				// cancel out the sum.
				if(Vector3.Dot(anim.velocity,localVelocity)<=0)
					continue;
				
				anySpaceVelocity+= anim.velocity * animation[anim.clip.name].weight;
			}
			// The signed angle from the animated walk direction (rotated into world space) to the
			// real world velocity; for example, animation heading 0° and motion 90° gives 90.
			float targetLowerBodyDeltaAngle = Mathf.DeltaAngle(HorizontalAngle(transform.rotation * anySpaceVelocity),HorizontalAngle(velocity));
			
			// The factor Time.deltaTime*10 is about 0.17 at 60 fps, so the twist closes about a
			// sixth of the gap each frame.
			lowerBodyDeltaAngle = Mathf.LerpAngle(lowerBodyDeltaAngle,targetLowerBodyDeltaAngle,Time.deltaTime*10);
			// The target is refreshed while moving so that, once stopped, the legs unwind toward
			// where the body last faced.
			lowerBodyForwardTarget = transform.forward;
			lowerBodyForward = Quaternion.Euler(0,lowerBodyDeltaAngle,0)*lowerBodyForwardTarget;
		}else{
			
			// While standing, the legs turn at up to 540 degrees per second toward the target.
			lowerBodyForward = Vector3.RotateTowards(lowerBodyForward,lowerBodyForwardTarget,Time.deltaTime*540*Mathf.Deg2Rad,1);
			
			lowerBodyDeltaAngle = Mathf.DeltaAngle(HorizontalAngle(transform.forward),HorizontalAngle(lowerBodyForward));
			// Once the legs lag the body by more than 60°, the target jumps to the body's forward,
			// so the legs catch up in steps.
			if(Mathf.Abs(lowerBodyDeltaAngle)>60){
				lowerBodyForwardTarget = transform.forward;
			}
		}
		
		Quaternion relaxRotation = Quaternion.Euler(0,lowerBodyDeltaAngle,0);
		// Pre-multiplying applies the yaw about the world vertical axis on top of each leg's
		// animated rotation.
		leftLegBone.rotation = relaxRotation * leftLegBone.rotation;
		rightLegBone.rotation = relaxRotation * rightLegBone.rotation;
	}
	
	public static float HorizontalAngle(Vector3 direction){
		// Atan2(x,z) gives forward 0, right 90, left -90 and back 180, in degrees from -180 to
		// 180.
		return Mathf.Atan2(direction.x,direction.z)*Mathf.Rad2Deg;
	}
}
