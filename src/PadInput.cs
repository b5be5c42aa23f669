/*
 * Turns two on-screen touch sticks into player movement and aiming. Touch events from TouchControl
 * go to touchDown, touchMove and touchUp, which claim a stick for one finger ID and record the
 * finger position. Update then turns the finger offsets into unit directions, clamps the drawn
 * knob and pushes the directions through the LeftStickDir and RightStickDir setters. The setters
 * forward a direction only when it changes: movement goes to PlayerController.SetMoveDir, and
 * aiming goes to SetFaceDirPriority after auto-aim snapping toward the nearest-angle live zombie.
 * Lifting the aiming finger turns SinglePlayerController.fire off again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VelteLix;


public class PadInput : MonoBehaviour
{
	/// <summary>
	/// One auto-aim candidate: toDir is the unit XZ direction to the enemy and cosAngle is the dot
	/// product with the stick direction, so a larger value means a smaller angle.
	/// </summary>
	private class ShootTarget
	{
		public GameObject target;
		public Vector2 toDir;
		public float cosAngle;
		public ShootTarget(GameObject t, Vector2 dir, float a)
		{
			this.target = t;
			this.toDir = dir;
			this.cosAngle = a;
		}
	}
	
	public Texture2D leftCtrlBG;
	public Texture2D rightCtrlBG;
	
	/// <summary>
	/// Radius around a stick centre in which a touch claims the stick; Start scales it by
	/// CsGUI.YRate and squares it.
	/// </summary>
	public float ctrlButtonActiveRange = 150f;
	/// <summary>
	/// Farthest distance the knob is drawn from the centre; Start scales it by CsGUI.YRate.
	/// </summary>
	public float ctrlButtonMoveRange = 100f;
	
	/// <summary>
	/// Full width of the aim cone in degrees; Start halves it and stores its cosine.
	/// </summary>
	public float autoAimAngleRange = 90f;
	public float autoAimDistanceRange = 10f;
	
	/// <summary>
	/// Stick centres are given at reference size; Start multiplies them by CsGUI.XRate and YRate.
	/// </summary>
	private Vector2 leftCenterPos = new Vector2(113f, 633f);
	private Vector2 rightCenterPos = new Vector2(906f, 656f);

	public bool enableRightStick = true;
	
	public GUISkin mySkin;
	
	[HideInInspector]public UISprite leftJoystick;
	[HideInInspector]public UISprite rightJoystick;
	[HideInInspector]public UISprite fireDirPriorityStick;
	[HideInInspector]public GameObject leftJoystickBg;
	private UISprite  leftJoystickBgSprite;

	[HideInInspector]public GameObject rightJoystickBg;
	
	/// <summary>
	/// -1 means no finger owns the stick; otherwise it holds the touchIndex from the touch events.
	/// </summary>
	protected int leftFingerID = -1;
	protected int rightFingerID = -1;
	
	protected Vector2 leftFingerPos = Vector2.zero;
    protected Vector2 rightFingerPos = Vector2.zero;
	
	/// <summary>
	/// Last directions sent, used by the setters to skip repeated values; exact float equality is
	/// used.
	/// </summary>
	protected Vector2 oldFaceDir = Vector2.zero;
	protected Vector2 oldMoveDir = Vector2.zero;

    protected Vector2 rightButtonPos;
    protected Vector2 leftButtonPos;
	
	protected float actualButtonMoveRange;
	protected float sqrActualButtonMoveRange;
	protected float sqrActualButtonActiveRange;
	protected float autoAimAngleRangeInCos;
	protected float sqrAutoAimDistanceRange;
	
	protected bool leftDrag = false;
	protected bool rightDrag = false;
	
	/// <summary>
	/// Resolves the controller from CommonFunction.getMainPlayer on first use; if no player exists
	/// it returns null without caching, so the next access tries again.
	/// </summary>
	public PlayerController PlayerController
	{
		get
		{
			if (playerController == null)
			{
				GameObject player = CommonFunction.getMainPlayer();
				if (player == null)
					return null;
				playerController = player.GetComponent<PlayerController>();
			}
			return playerController;
		}
		
		set
		{
			playerController = value;
		}
	}
	
	private Vector2 LeftStickDir 
	{
		set
		{
			// Leaves the player and the sprite alone when the direction has not changed; Update
			// assigns this every frame while dragging.
			if (oldMoveDir.x == value.x && oldMoveDir.y == value.y)
				return;
			
			oldMoveDir.x = value.x;
			oldMoveDir.y = value.y;
			
            if (oldMoveDir.x == 0 && oldMoveDir.y == 0)
			{
                // Null-checked because OnEnable sets LeftStickDir before it fetches
                // leftJoystickBgSprite, so on the first enable the sprite is still null here.
                if (leftJoystickBgSprite != null)
				leftJoystickBgSprite.alpha = 1f;
			}
			else
			{
                if (leftJoystickBgSprite != null)
				leftJoystickBgSprite.alpha = 0.7f;
			}
			if (this.PlayerController != null)
			    this.PlayerController.SetMoveDir(ScreenMoveDir2World(value));

		}
	}
	
	private Vector2 RightStickDir
	{
		set
		{
			if (oldFaceDir.x == value.x && oldFaceDir.y == value.y)
				return;
			
			oldFaceDir.x = value.x;
			oldFaceDir.y = value.y;
			
			if (oldFaceDir.x == 0 && oldFaceDir.y == 0)
			{
				rightJoystick.alpha = 1f;
			}
			else
			{
				rightJoystick.alpha = 0.7f;
			}

			// The direction is rotated into world space and may be snapped to an enemy before it
			// reaches SetFaceDirPriority.
			Vector2 newvalue = value;
			
			if (this.PlayerController != null)
			    this.PlayerController.SetFaceDirPriority(ScreenShootDir2World(newvalue));
			
			if (fireDirPriorityStick != null)
			{
				float angle;
				// Rotates the indicator so that screen-down (0,-1) is 0 degrees. Example: (1,0)
				// gives Angle 90, so -90; (-1,0) gives -90 flipped to 90; (0,1) gives -180.
				if(newvalue != Vector2.zero)
				{
					Vector2 normalUp = Vector2.zero;
					normalUp.x = 0;
					normalUp.y = -1;
					angle = -1 * Vector2.Angle(normalUp,newvalue);
					if(newvalue.x < 0)
					{
						angle = -1 * angle;
					}
				}
				else
				{
					angle = 0;
				}
		        fireDirPriorityStick.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
			}
		}
	}
	
	private PlayerController playerController;
	
	// Use this for initialization
	void Start() 
	{
        // Unity calls Start after the first OnEnable, so the centres are scaled here and the knob
        // positions set by OnEnable are set again from the scaled values.
        leftCenterPos.x *= CsGUI.XRate;
        leftCenterPos.y *= CsGUI.YRate;
        rightCenterPos.x *= CsGUI.XRate;
        rightCenterPos.y *= CsGUI.YRate;
		
        rightButtonPos = rightCenterPos;
        leftButtonPos = leftCenterPos;
		
        actualButtonMoveRange = ctrlButtonMoveRange * CsGUI.YRate;
		sqrActualButtonMoveRange = actualButtonMoveRange * actualButtonMoveRange;
		// Only YRate scales both ranges, so the active and move areas stay circular when X and Y
		// rates differ.
		sqrActualButtonActiveRange = ctrlButtonActiveRange * CsGUI.YRate  * ctrlButtonActiveRange* CsGUI.YRate;
		// Defaults give cos(45°) ≈ 0.707, which accepts enemies up to 45° either side of the stick
		// direction; a 10 range squares to 100.
		autoAimAngleRangeInCos = Mathf.Cos(autoAimAngleRange * 0.5f * Mathf.Deg2Rad);
		sqrAutoAimDistanceRange = autoAimDistanceRange * autoAimDistanceRange;
		Input.multiTouchEnabled = true;
	}
	
	/// <summary>
	/// Flips y against Screen.height so that finger positions share the top-down y of the centre
	/// positions.
	/// </summary>
	private static Vector2 ConvertInputPos(Vector2 inputPos)
	{
		return new Vector2(inputPos.x, Screen.height-inputPos.y);
	}
	
	void OnEnable()
	{
		Debug.Log("PadInput Enable");
		TouchControl.instance.addEventListener(Events.TOUCH_DOWN, touchDown);
		TouchControl.instance.addEventListener(Events.TOUCH_UP, touchUp);
		TouchControl.instance.addEventListener(Events.TOUCH_MOVE, touchMove);
		
		leftDrag = false;
		rightDrag = false;
		rightButtonPos = rightCenterPos;
        leftButtonPos = leftCenterPos;
		
		// Clears the stick state so that a stale direction from before the disable is replaced by
		// zero.
		LeftStickDir = Vector2.zero;
		leftJoystickBgSprite = leftJoystickBg.GetComponent(typeof(UISprite)) as UISprite;
		if(enableRightStick)
		{
			RightStickDir = Vector2.zero;
		}
		
		leftFingerID = -1;
		rightFingerID = -1;
	}
	
	void OnDisable () 
	{
		Debug.Log("PadInput Disable");
		TouchControl.instance.removeEventListener(Events.TOUCH_DOWN, touchDown);
		TouchControl.instance.removeEventListener(Events.TOUCH_UP, touchUp);
		TouchControl.instance.removeEventListener(Events.TOUCH_MOVE, touchMove);
		
		leftDrag = false;
		rightDrag = false;
		rightButtonPos = rightCenterPos;
        leftButtonPos = leftCenterPos;
		LeftStickDir = Vector2.zero;
		if(enableRightStick)
		{
			RightStickDir = Vector2.zero;
		}
		
		leftFingerID = -1;
		rightFingerID = -1;
	}
	
	/// <summary>
	/// Carries the stick state over from the PadInput being replaced. Clearing playerController
	/// makes the property look up the main player again. oldMoveDir and oldFaceDir are not copied,
	/// so this instance's own cached values decide whether the Update call at the end forwards the
	/// directions.
	/// </summary>
	public void changeGunRefresh(GameObject player, PadInput oldPadInput)
	{
		FindTag.instance.finds("Player", true);
		playerController = null;
		if (this.PlayerController)
		{
		}
		this.rightButtonPos = oldPadInput.rightButtonPos;
        leftButtonPos = oldPadInput.leftButtonPos;
		actualButtonMoveRange = oldPadInput.actualButtonMoveRange;
		sqrActualButtonMoveRange = oldPadInput.sqrActualButtonMoveRange;
		sqrActualButtonActiveRange = oldPadInput.sqrActualButtonActiveRange;
		autoAimAngleRangeInCos = oldPadInput.autoAimAngleRangeInCos;
		sqrAutoAimDistanceRange = oldPadInput.sqrAutoAimDistanceRange;
		leftDrag = oldPadInput.leftDrag;
		rightDrag = oldPadInput.rightDrag;
		leftFingerID = oldPadInput.leftFingerID;
		rightFingerID = oldPadInput.rightFingerID;
		leftFingerPos = oldPadInput.leftFingerPos;
		rightFingerPos = oldPadInput.rightFingerPos;
		// A finger that was already holding the right stick keeps firing on the new controller
		// without a new touch.
		if(rightDrag)
		{
			SinglePlayerController singlePlayerController = this.PlayerController as SinglePlayerController;
			if(singlePlayerController != null)
			    singlePlayerController.fire = true;
		}
        Update();
	}
	
	void touchDown(Events evt)
	{
		Vector2 screenPosition = (Vector2)evt.data.get("screenPos");
		int touchIndex = (int)evt.data.get("touchIndex");
		
		// Checks the left stick first and records leftFingerID, so the right check below rejects
		// the same touch and one finger never claims both sticks.
		if(!leftDrag  && touchIndex != rightFingerID)
		{
			if(isTouchLeftStick(screenPosition))
			{
				leftDrag = true;
				leftFingerID = touchIndex;
           		leftFingerPos = ConvertInputPos(screenPosition);
			}
		}

		if(!rightDrag && touchIndex != leftFingerID)
        {
            if(isTouchRightStick(screenPosition) )
            {	
                rightDrag = true;
                rightFingerID = touchIndex;
                rightFingerPos = ConvertInputPos(screenPosition);
				SinglePlayerController singlePlayerController = this.PlayerController as SinglePlayerController;
				if(singlePlayerController != null)
				    singlePlayerController.fire = true;
            }
        }
    }
	
	void touchUp(Events evt)
	{
		Vector2 screenPosition = (Vector2)evt.data.get("screenPos");
		int touchIndex = (int)evt.data.get("touchIndex");
		
		if(leftDrag == true && touchIndex == leftFingerID)
		{
			leftFingerID = -1;
            leftDrag = false;
			// Only the left finger position is reset to the centre; the knob returns to centre and
			// movement becomes zero.
			leftFingerPos = leftCenterPos;
            leftButtonPos = leftCenterPos;
			LeftStickDir = Vector2.zero;
		}
		
		if(rightDrag == true && touchIndex == rightFingerID)
        {
			rightFingerID = -1;
            rightDrag = false;
            rightButtonPos = rightCenterPos;
			// The fire flag is cleared even when the right stick is disabled, because touchDown
			// sets it regardless.
			if(enableRightStick)
			{
            	RightStickDir = Vector2.zero;
			}
			SinglePlayerController singlePlayerController = this.PlayerController as SinglePlayerController;
			if(singlePlayerController != null)
			    singlePlayerController.fire = false;			
        }
	}
	
	void touchMove(Events evt)
	{
		Vector2 screenPosition = (Vector2)evt.data.get("screenPos");
		int touchIndex = (int)evt.data.get("touchIndex");
		
		// A finger that lands outside a stick and then slides into its area claims the stick here,
		// as touchDown would. Otherwise only the owning finger updates the position.
		if(!leftDrag && touchIndex != rightFingerID )
		{
			if(isTouchLeftStick(screenPosition) == true)
			{
				leftDrag = true;
				leftFingerID = touchIndex;
				leftFingerPos = ConvertInputPos(screenPosition);	
			}
		}
		else if( touchIndex == leftFingerID)
		{
			leftFingerPos = ConvertInputPos(screenPosition);
		}

		if(!rightDrag && touchIndex != leftFingerID)
		{
			if(isTouchRightStick(screenPosition) == true)
			{						
				rightDrag = true;
				rightFingerID = touchIndex;
				rightFingerPos = ConvertInputPos(screenPosition);
				SinglePlayerController singlePlayerController = this.PlayerController as SinglePlayerController;
				if(singlePlayerController != null)
				    singlePlayerController.fire = true;								
			}
		}
		else if(touchIndex == rightFingerID)
		{
			rightFingerPos = ConvertInputPos(screenPosition);
		}
		
		
	}
	
	void Update()
	{
		// Overwrites the inspector value every frame from GameData.enableRightStick.
		enableRightStick = GameData.enableRightStick;
		bool autoFire = PlayerStoreData.Instance.AutoFire;
		if(fireDirPriorityStick != null)
		{
			// Hides the aim indicator while AutoFire is on and shows it at 0.7 alpha otherwise;
			// each branch assigns only when the alpha differs.
			if( fireDirPriorityStick.alpha != 0.7f && autoFire != true )
			{
				fireDirPriorityStick.alpha = 0.7f;
			}
			else if( fireDirPriorityStick.alpha != 0f && autoFire == true )
			{
				fireDirPriorityStick.alpha = 0f;
			}
		}
		
		Vector2 touchDir = Vector2.zero;
		Vector2 moveDir = Vector2.zero;
		// A zero finger position is treated as no input. Knob example at rate 1: centre (113,633),
		// finger (413,633) gives a squared distance of 90000, which is not below 10000, so the
		// knob is clamped to (1,0)*100+centre = (213,633).
		if(leftDrag && leftFingerPos != Vector2.zero)
		{
			touchDir = (leftFingerPos - leftCenterPos).normalized;
			LeftStickDir = touchDir;
			if (Vector2.SqrMagnitude(leftFingerPos - leftCenterPos ) < sqrActualButtonMoveRange)
			{
				leftButtonPos = leftFingerPos;
			}
			else
		    {
				leftButtonPos = touchDir * actualButtonMoveRange + leftCenterPos;
			}

            // The battle-operation guide advances on left drag while in phase 0 and on right drag
            // while in phase 1.
            GuideProcessBase guide = GuideManager.Instance.GetGuide(GuideIdentifier.BattlePlayOperation);
            if (guide != null && guide.Phase == 0)
                StartCoroutine(WaitToCompleteGuide(guide));
		}
		if(rightDrag && rightFingerPos != Vector2.zero)
		{
			moveDir = (rightFingerPos - rightCenterPos).normalized;
			if(enableRightStick)
			{
				RightStickDir = moveDir;				
			}
			if (Vector2.SqrMagnitude(rightFingerPos - rightCenterPos ) < sqrActualButtonMoveRange)
			{
				rightButtonPos = rightFingerPos;
			}
			else
		    {
				rightButtonPos = moveDir * actualButtonMoveRange + rightCenterPos;
			}

            GuideProcessBase guide = GuideManager.Instance.GetGuide(GuideIdentifier.BattlePlayOperation);
            if (guide != null && guide.Phase == 1)
                StartCoroutine(WaitToCompleteGuide(guide));
		}
		else if (enableRightStick)
		{
			RightStickDir = Vector2.zero;
		}
		if (this.leftJoystick){
			// Divides the rates back out and negates y, turning the scaled, y-down knob position
			// into the sprite's local y-up space.
			this.leftJoystick.transform.localPosition=new Vector3((this.leftButtonPos.x)/CsGUI.XRate,-(this.leftButtonPos.y)/CsGUI.YRate,this.leftJoystick.transform.localPosition.z);
		}
		
	}
	
	/// <summary>
	/// Example at rate 1: centre (113,633) and squared radius 22500; a raw touch at (113,
	/// Screen.height-633) converts to offset (0,0), which is inside.
	/// </summary>
	public bool isTouchLeftStick(Vector2 touchPos)
	{
		touchPos.x = touchPos.x - leftCenterPos.x;
		touchPos.y = Screen.height - touchPos.y - leftCenterPos.y;

		if (touchPos.sqrMagnitude < sqrActualButtonActiveRange)
		{
			return true;
		}
		
		return false;
	}	

	public bool isTouchRightStick(Vector3 touchPos) 
	{
		touchPos.x = touchPos.x - rightCenterPos.x;
		touchPos.y = Screen.height - touchPos.y - rightCenterPos.y;

		if (touchPos.sqrMagnitude < sqrActualButtonActiveRange)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Despite its name it releases both sticks, turning fire off if the right stick was held, and
	/// moves the left knob sprite back to centre at once.
	/// </summary>
	public void resetLeftJoyPosition()
	{
		leftDrag = false;
		if (rightDrag)
		{
			SinglePlayerController singlePlayerController = this.PlayerController as SinglePlayerController;
			if(singlePlayerController != null)
			    singlePlayerController.fire = false;
		}
		rightDrag  = false;
		leftFingerID = -1;
		rightFingerID = -1;
		leftButtonPos = leftCenterPos;
		rightButtonPos = rightCenterPos;
		LeftStickDir = Vector2.zero;
		RightStickDir = Vector2.zero;
		if (this.leftJoystick){
			this.leftJoystick.transform.localPosition=new Vector3((this.leftButtonPos.x)/CsGUI.XRate,-(this.leftButtonPos.y)/CsGUI.YRate,this.leftJoystick.transform.localPosition.z);
		}
	}

    /// <summary>
    /// Reports the guide operation as complete, then calls it again with false one second later.
    /// </summary>
    private IEnumerator WaitToCompleteGuide(GuideProcessBase guide)
    {
        guide.OnOperationComplete(true);
        yield return new WaitForSeconds(1);
        guide.OnOperationComplete(false);
    }
	
	/// <summary>
	/// Stick y grows downward on screen, so it is negated against camera forward: pushing up moves
	/// along the camera's forward. The result is the world XZ, not normalized.
	/// </summary>
	private Vector2 ScreenMoveDir2World(Vector2 leftStickDir)
	{
		if (leftStickDir == Vector2.zero)
		{
			return Vector2.zero;
		}
		
		Vector3 dir = -Camera.mainCamera.transform.forward * leftStickDir.y + Camera.mainCamera.transform.right * leftStickDir.x;

		return new Vector2(dir.x, dir.z);
	}
	
	private Vector2 ScreenShootDir2World(Vector2 rightStickDir)
	{
		if (rightStickDir == Vector2.zero)
		{
			return Vector2.zero;
		}
		
		Vector3 offset = -Camera.mainCamera.transform.forward * rightStickDir.y + Camera.mainCamera.transform.right * rightStickDir.x;
		// Flattens the aim onto the ground plane before the XZ direction is normalized in
		// ShootDirectionAdjustment.
		offset.y = 0;
		
		return ShootDirectionAdjustment(offset);
	}
	
    /// <summary>
    /// Returns the unit XZ direction to the live "Zombie" with the smallest angle from the aim. An
    /// enemy qualifies within the distance range, measured from this component's transform, and
    /// strictly inside the cone. Example with cone cos 0.707 and aim (1,0): an enemy at offset
    /// (3,4) gives cos 0.6 and is rejected; one at (4,3) gives 0.8, so (0.8,0.6) is returned. With
    /// no candidate the normalized aim is returned.
    /// </summary>
    private Vector2 ShootDirectionAdjustment(Vector3 operateDirection)
	{
		List<ShootTarget> targets = new List<ShootTarget>();
		Vector2 dirForCache = new Vector2(operateDirection.x, operateDirection.z).normalized;
		
		EnemyStatus enemyStatus = null;
		GameObject[] zombies = FindTag.instance.finds("Zombie",false);
		foreach (GameObject zombie in zombies)
		{
			enemyStatus = zombie.GetComponent<EnemyStatus>();
			if (enemyStatus == null)
			{
				Debug.Log("enemyStatus is null, zombie:" + zombie.name);
				continue;
			}
			if (!enemyStatus.alive)
				continue;
			
			Vector3 vecToEnemy = zombie.transform.position - transform.position;
			Vector2 dirToEnemy = new Vector2(vecToEnemy.x, vecToEnemy.z);
			// Only enemies beyond the range are skipped, so an enemy exactly at the range still
			// counts.
			if (dirToEnemy.sqrMagnitude > sqrAutoAimDistanceRange)
			{
				continue;
			}
			dirToEnemy.Normalize();
			float cos = Vector2.Dot(dirForCache, dirToEnemy);
			if (cos > autoAimAngleRangeInCos)
			{
				targets.Add(new ShootTarget(zombie, dirToEnemy, cos));
			}
		}
		
		ShootTarget target = null;
		foreach (ShootTarget t in targets)
		{
			// The strict comparison keeps the first enemy found when two have equal angles.
			if (target == null || t.cosAngle > target.cosAngle)
			{
				target = t;
			}
		}
		
		if (target == null)
		{
			return new Vector2(dirForCache.x, dirForCache.y);
		}
		return new Vector2(target.toDir.x, target.toDir.y);
	}

	/// <summary>
	/// Reads the visibility from leftJoystickBg alone; the setter toggles the two knobs, the aim
	/// indicator and the left background, each only if it is set.
	/// </summary>
	public bool ShowUI
	{
        get { return leftJoystickBg.activeSelf; }
		set {
			if (this.leftJoystick)
			{
				this.leftJoystick.gameObject.SetActive(value);
			}
			if(this.rightJoystick)
			{
				this.rightJoystick.gameObject.SetActive(value);
			}
			if(this.fireDirPriorityStick)
			{
				this.fireDirPriorityStick.gameObject.SetActive(value);
			}
            if (leftJoystickBg)
            {
                leftJoystickBg.SetActive(value);
            }
		}
	}
}
