/*
 * Moves and turns a Rigidbody character from a move direction and a face direction. Update turns
 * the transform toward FaceDir, or toward MoveDir while FaceDir is zero. FixedUpdate pushes the
 * rigidbody's velocity toward MoveDir × WalkSpeed. Both direction setters force zero when
 * SceneTalkID forbids moving, and drop nonzero input while the player is dead. The WalkSpeed
 * setter keeps the walk and run clip playback in step with the speed.
 */
using UnityEngine;
using VelteLix;

[RequireComponent (typeof (Rigidbody))]
public class PlayerMovementMoter : MonoBehaviour {
	
	/// <summary>
	/// Holds the last nonzero heading; a zero direction leaves it alone, so the player keeps facing
	/// that way.
	/// </summary>
	private Vector3 lastFaceDir = Vector3.zero;
	private Quaternion lastFaceRotation;
	private bool turning = false;
	
	//the constant angle to turn when we receive doTurnThenRun command
	public float minTurnAngle = 180.0f;
	
	public AnimationClip walkAnim;
	/// <summary>
	/// The movement speed at which the clip plays at normal rate; for example, WalkSpeed 6 with 4
	/// here plays it at 1.5×.
	/// </summary>
	public float walkAnimAdaptSpeed;
	public AnimationClip runAnim;
	public float runAnimAdaptSpeed;
	public PlayerAnimation animController;

    [HideInInspector]
	public bool bLocal = false;
    private SceneTalkID _sceneTalkID;

	public void Start()
    {
        _sceneTalkID = GetComponent<SceneTalkID>();
	}
	
	public void Update(){
		
		Vector3 faceDir = FaceDir;
		if(MathUtil.comparePosition(FaceDir,Vector3.zero) && !MathUtil.comparePosition(MoveDir,Vector3.zero)){
			faceDir = MoveDir;
		}
		
		// A new turn target is taken only when the direction changed and is nonzero.
		if(!MathUtil.comparePosition(faceDir,lastFaceDir)){
            if (!MathUtil.comparePosition(faceDir, Vector3.zero))
            {
                turning = true;
                lastFaceDir = faceDir;
                lastFaceDir.y = 0;
                lastFaceRotation = Quaternion.LookRotation(lastFaceDir);
            }
		}
		
		if(turning){
			float targetRotateAngle = AngleAroundYAxis(transform.forward,lastFaceDir);
			// Turning stops only on an exact 0° reading; until then the Lerp keeps running.
			if(targetRotateAngle == 0){
				turning = false;
                return;
			}
			
			// The factor Time.deltaTime*turnDamp is about 0.33 at 60 fps, so each frame closes
			// about a third of the remaining rotation.
			transform.rotation = Quaternion.Lerp(transform.rotation,lastFaceRotation,Time.deltaTime * turnDamp);
		}
	}
	
	private float _turnDamp = 20;
	private float _moveDamp = 50;
	private float _walkSpeed = 4;
	
	private Vector3 _moveDir = Vector3.zero;
	private Vector3 _faceDir = Vector3.zero;
	
	public float turnDamp{ get {return _turnDamp;} set {_turnDamp = value;}}
	public float moveDamp{ get {return _moveDamp;} set {_moveDamp = value;}}
	public float walkSpeed{ get {return _walkSpeed;} set {_walkSpeed = value;}}

    public SceneTalkID sceneTalkID
    {
        get { return _sceneTalkID; }
    }
	
	public Vector3 MoveDir{ 
		get{ return _moveDir;}
		set{  if (_sceneTalkID != null && !_sceneTalkID.canMove)
                    value = Vector3.zero;
                // While dead, a nonzero direction is ignored, but zero is still accepted so input
                // can be cleared.
                if (!MathUtil.comparePosition(value,Vector3.zero,0.01f) && CommonFunction.isPlayerDead(gameObject))
                    return;
                 // Stored as a unit vector; a zero vector stays zero.
                 _moveDir = value.normalized;}
	}
	public Vector3 FaceDir{ get {return _faceDir;} set{ if (_sceneTalkID != null && !_sceneTalkID.canMove)
                    value = Vector3.zero;
                if (!MathUtil.comparePosition(value,Vector3.zero,0.01f) && CommonFunction.isPlayerDead(gameObject))
                    return;
                if (value == Vector3.zero)
                {
                    _faceDir = value;
                }
                else
                {
                    _faceDir = value.normalized;
                }
            }
        }
	
	public bool IsActive{get { return isActive; } set{isActive = value;}}
	/// <summary>
	/// Clip speeds are rescaled only when the value actually changes.
	/// </summary>
	public float WalkSpeed { get{ return walkSpeed;} set{ if(value != walkSpeed){ walkSpeed = value;  
					if (walkAnim) {
							animation [walkAnim.name].speed = walkSpeed / walkAnimAdaptSpeed;
					}
					if (runAnim) {
							animation [runAnim.name].speed = walkSpeed / runAnimAdaptSpeed;
					}
				}
			}
		}
	
	private bool isActive = true;
	
	void FixedUpdate(){
		if(!IsActive){
			return;
		}
		Vector3 walkVelocity = MoveDir * WalkSpeed;
		Vector3 deltaVelocity = walkVelocity - rigidbody.velocity;
		if (rigidbody.useGravity)
		{
			// With gravity on, vertical velocity is left to physics.
			deltaVelocity.y = 0;
		}
		
		// The force is proportional to the velocity error: an error of 4 with moveDamp 50 gives
		// 200 units/s², which over a 0.02 s step is a change of 4, enough to close the gap in one
		// step.
		rigidbody.AddForce(deltaVelocity * moveDamp, ForceMode.Acceleration);
	}
	
	private static float AngleAroundYAxis(Vector3 dirA,Vector3 dirB){
		dirA.y = 0;
		dirB.y = 0;
		
		float angle = Vector3.Angle(dirA,dirB);
		// The sign comes from the cross product's y part: from forward (0,0,1) to right (1,0,0) it
		// is 1·1−0·0 = 1, giving +90.
		return (dirA.z * dirB.x - dirA.x * dirB.z) > 0 ? angle : -angle;
	}
}
