/*
 * Drives a third-person shooter camera and the role it follows, using a lazily created singleton
 * that also dispatches its own per-frame events. start subscribes to ENTER_FRAME and to touch-drag
 * events from TouchControl, and stop unsubscribes them. Each frame, enterFrame feeds joystick axes
 * into checkVirtualControl, which moves the role's rigidbody and switches run or idle animation,
 * then calls rotationCamera, which raycasts along the camera view to pick an aim target and place
 * the crosshair. Drags on the right part of the screen change the rotation values passed to
 * FPSVCFollowTarget. changeGun swaps the gun's skill module and AI, and most methods share
 * _followCameraRole, _rigidBody and _gunSkillModule.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace VelteLix {

	/// <summary>
	/// Subclasses EventDispatcher so that start and stop can register enterFrame on this instance's
	/// own ENTER_FRAME events.
	/// </summary>
	public class FPSVCCameraManager : EventDispatcher {
		
		/// <summary>
		/// Changed only by vertical drags and kept within _minRotationX.._maxRotationX there; the
		/// starting 390 lies inside that range.
		/// </summary>
		private float _rotationX = 390f;
		private float _rotationY = 0f;
		
		/// <summary>
		/// Copies taken in init; start restores _rotationX and _rotationY from them, so each start
		/// begins from the initial rotation.
		/// </summary>
		private float _staticRotationY = 0f;
		private float _staticRotationX = 0f;
		
		private float _minRotationX = 130f;
		private float _maxRotationX = 800f;
		
		private Vector2 _lastScreenPos = Vector2.zero;
		/// <summary>
		/// True only between an accepted drag start and the end event for the same finger, whose
		/// touch index is kept in _touchMoveFinger.
		/// </summary>
		private bool _touchMoving;
		private int _touchMoveFinger;
		private bool _isStart;
		
		private Role _followCameraRole;
		#region  static instance
		
		private static FPSVCCameraManager _instance = null;
		/// <summary>
		/// The first access runs init, which reads the FPSVCFollowTarget component from
		/// GameData.camera, so the camera must exist before this getter is first used.
		/// </summary>
		public static FPSVCCameraManager instance
		{
			
        		get{
				if(_instance == null){
					_instance = new FPSVCCameraManager();
				}
				
				return _instance;
			}
		}

		public FPSVCCameraManager(){
			init();
		}
		#endregion
		
		
		
		private bool _gunPointVisible;
		private Transform _followCameraRoleTransform;
		private OtherUserBean _followCameraUserBean;
		
		private Dispatcher.Method _changeShotCompleteMethod;
		private ShopGoodsListBean _gunGoodsListBean;
		private SkillModule _gunSkillModule;
		/// <summary>
		/// Filled by getHitGameObject with the hits sorted nearest first; getRaycastHitList returns
		/// it.
		/// </summary>
		private RaycastHit[] _rayCastHitList;
		
		private RaycastHit _hit;
		private bool _standUp;
		
		private FPSVCFollowTarget _followTarget;
		
		/// <summary>
		/// Leaves the follow target stopped. Only an accepted drag or the start branch of
		/// checkVirtualControl sets stop back to false.
		/// </summary>
		private void init(){
			_followTarget = GameData.camera.GetComponent<FPSVCFollowTarget>();
			_followTarget.stop = true;
			
			_staticRotationY = _rotationY;
			_staticRotationX = _rotationX;
			
			_followTarget.refresh (_rotationX, _rotationY);
			
			// Goes through the property setter, which also hides the crosshair module.
			gunPointVisible = false;
			
			_activeRoleList = new List<Role> ();
		}
		
		private Vector3 _oldAcceleration = new Vector3 (0f, -1f, 0f);
		
		/// <summary>
		/// Ignores null, dead or sprite-less roles and never adds a duplicate. getNoUpDownShotRole
		/// later prunes roles that die or lose their sprite.
		/// </summary>
		public void addRole(Role role){
			if(role == null || role.isDead || role.sprite == null){
				return;
			}
			
			if(!_activeRoleList.Contains(role)){
				_activeRoleList.Add(role);
			}
		}
		
		public void removeRole(Role role){
			if(role == null)
			{
				return ;
			}
			_activeRoleList.Remove(role);
		}
		
		/// <summary>
		/// Accepts a drag only when it starts beyond 55% of the screen width. With a width of 1000
		/// the threshold is 550: a touch at x=600 starts a drag, one at x=400 is ignored.
		/// </summary>
		private void touchMoveStartEvent (Events evt){
			if(evt == null || evt.data == null || _followCameraRole == null || _followCameraRole.isDead || _followCameraRole.sprite == null){
				return;
			}
			
			Vector2 screenPos = (Vector2)evt.data.get ("screenPos");
			int touchIndex = (int)evt.data.get ("touchIndex");
			
			float per = 0.45f;
			

			// Only after this test passes does the drag take ownership of the finger and release
			// the follow target.
			if(screenPos.x > Screen.width * (1 - per))
			{
				_followTarget.stop = false;
				_touchMoving = true;
				
				
				_lastScreenPos = screenPos;
				_touchMoveFinger = touchIndex;
			}
		}

		
		/// <summary>
		/// Turns the pointer delta into rotation. On a 1000x500 screen, a 100 px move to the right
		/// gives f=0.28, so _rotationY grows by 50.4. A 25 px move with positive y gives f=0.5, so
		/// _rotationX falls by 90 and is then clamped to 130..800.
		/// </summary>
		private void touchMoveEvent (Events evt){
			if(evt == null || evt.data == null || _followCameraRole == null || _followCameraRole.isDead || _followCameraRole.sprite == null || !_touchMoving)
			{
				return;
			}
			
			Vector2 screenPos = (Vector2)evt.data.get ("screenPos");
			Vector2 offset;
			
			int touchIndex = (int)evt.data.get ("touchIndex");
			
			// Moves from other fingers are ignored, so joystick touches do not turn the camera.
			if(_touchMoveFinger != touchIndex){
				return;
			}
			
			float w = Screen.width,h = Screen.height;
			
			float f;

			offset = screenPos - _lastScreenPos;
			_lastScreenPos = screenPos;
			
			float length1 = 2.8f;
			float length2  = 10.0f;
			
			f = offset.x / w * length1;
			
			_rotationY += 180.0f * f;
			// C# % keeps the sign, so dragging left can leave _rotationY negative, for example -30
			// rather than 330.
			_rotationY = _rotationY % 360f;
			
			f = offset.y / h * length2;
			_rotationX += 180.0f * -f;
			
			if(_rotationX < _minRotationX){
				_rotationX = _minRotationX;
			}
			
			if(_rotationX > _maxRotationX){
				_rotationX = _maxRotationX;
			}
			
			_followTarget.setRotation (_rotationX, _rotationY);
			
			// Updates aim and crosshair at once instead of waiting for the next frame.
			rotationCamera ();
		}
		
		/// <summary>
		/// Matches only on touch index, not on _touchMoving. An end event for the recorded finger
		/// stops the follow target even if no drag was accepted.
		/// </summary>
		private void touchMoveEndEvent (Events evt){
			if(evt == null || evt.data == null){
				return;
			}
			 
			int touchIndex = (int)evt.data.get ("touchIndex");

			if(_touchMoveFinger != touchIndex){
				return;
			}
			 
			_followTarget.stop = true;
			
			_touchMoving = false;
			_lastScreenPos = Vector2.zero;
			
		}

		
		/// <summary>
		/// Scales the velocity error into an acceleration. If any axis of the result reaches
		/// _maxForce, no force is applied that frame.
		/// </summary>
		private float _moveDamp = 50f;
		private float _maxForce = 600f;
		
		private Rigidbody _rigidBody;
		private int _shotCount;
		//
		// axis[-1~1]
		//
		private void checkVirtualControl(float axisX, float axisY){
			if(_followCameraRole == null || _followCameraRole.isDead || _followCameraRole.isFree){
				return ;
			}
			
			//在不能移动的时间
			if(!_followCameraRole.canMove){
				return;
			}
			
			float leftAngleMin = 30;
			float upAndDownAngleMin = 60;
			
			float moveAngleMin = 0.1f;
			
			
			float upDownAngleMin = 0.3f;
			
			float vx,vy;
			Vector2 v;
			

			vx = axisX;
			vy = axisY;
			
			// Tests the raw axes before the dead zones are applied. Input inside a dead zone is
			// handled by the stop branch further down instead.
			if(vx == 0 && vy == 0 && _isWalking){
			
				_isWalking = false;
				
				if(_followCameraRole.isWalking()){
					_followCameraRole.idle();
				}
				
				if(_rigidBody != null && !_rigidBody.isKinematic)
				{
					_rigidBody.velocity = Vector3.zero;
				}
			}
			if(Mathf.Abs(vx) <= moveAngleMin)
			{
				vx = 0;
			}
			if(Mathf.Abs(vy) <= upDownAngleMin){
				vy = 0;
			}
			
			v = new Vector2(vx, vy);

			string method = string.Empty;
			Vector2 vTemp = new Vector2();
			
			bool isLeft,isRight,isUp,isDown;
			
			isLeft = false;
			isRight = false;
			isUp = false;  
			isDown = false;
			
			// Recomputes the four angles only when the filtered axes change; otherwise the values
			// cached from an earlier call are reused.
			if(_oldJoyX != vx || _oldJoyY != vy){
				_oldJoyX = vx;
				_oldJoyY = vy;

				vTemp.x = Vector3.left.x;
				vTemp.y = Vector3.left.y;
				_leftAngle = Vector2.Angle (vTemp, v);
				
				vTemp.x = Vector3.right.x;
				vTemp.y = Vector3.right.y;
				_rightAngle = Vector2.Angle (vTemp, v);
				
				vTemp.x = Vector3.up.x;
				vTemp.y = Vector3.up.y;
				_upAngle = Vector2.Angle (vTemp, v);
				
				vTemp.x = Vector3.down.x;
				vTemp.y = Vector3.down.y;
				_downAngle = Vector2.Angle (vTemp, v);			
			}
			

			if(_leftAngle < leftAngleMin){
				isLeft = true;
			}
			
			if(_rightAngle < leftAngleMin){
				isRight = true;
			}
			
			if(_upAngle < upAndDownAngleMin){
				isUp = true;
			}
			
			if(_downAngle < upAndDownAngleMin){
				isDown = true;
			}
			
			//重设移动
			if(vx == 0 && vy == 0){
				isLeft = false;
				isRight = false;
				isUp = false;
				isDown = false;
			}
			
			// Rescales x after the dead zone, for example 0.55 becomes (0.55-0.1)/0.9 = 0.5 and 1
			// stays 1.
			if(Mathf.Abs(vx) >= moveAngleMin)
			{
				vx = (vx - moveAngleMin) / (1 - moveAngleMin);
			}else {
				vx = 0;
			}
	
			// Snaps y to -1, 0 or 1.
			vy = vy < 0 ? -1 : vy;
			vy = vy > 0 ? 1 : vy;
	  
			float moveX,moveY;
			
			// These values only decide between the run animation and idle. The applied force comes
			// from the raw axes through getForward.
			moveX = isLeft || isRight ? vx : 0;
			moveY = isUp || isDown ? vy : 0;
			
			method = string.Empty;

			// Input while the follow target is stopped only selects start, which releases the
			// target. Force is first applied on the next frame, through move.
			if(vx == 0 && vy == 0 	&& !_followTarget.stop && !_touchMoving){
				method = "stop";
			}else if( (vx != 0 || vy != 0) 	&& _followTarget.stop){
				method = "start";
			}else if ((vx != 0 || vy != 0) && !_followTarget.stop){
				method = "move";
			}
		
			
			if(method == "start")
			{
				if(!_followCameraRole.isDead){
					_followTarget.target = _followCameraRole.sprite.getTransform();
					_followTarget.stop = false;
				}
				
				_isWalking = true;
				 
			}else if(method == "stop"){

				_followTarget.stop = true;
				
				_isWalking = false;

				//停止后站立
				if(_followCameraRole.isWalking()){
					_followCameraRole.idle();
				}
				
				if(_rigidBody != null && !_rigidBody.isKinematic)
				{
					_rigidBody.velocity = Vector3.zero;
				}

			}else if(method == "move"){
				if(moveY != 0 || moveX != 0){
					if(!_followCameraRole.isWalking()){
						_followCameraRole.addAnimationTask(AnimationType.Pao);
					}
				}else {
					if(_followCameraRole.isWalking()){
						_followCameraRole.idle();
					}
				}

				//axisX　axisY是真的轴，而非左右前后的轴
				Vector3 f  = getForward(axisX, axisY);	

				
				Vector3 velocityAddForce = f * _followCameraRole.speed;
				
				
				// Velocity error between the wanted and current velocity. With speed 5, f=(0,0,1)
				// and a velocity of (0,0,2), the error is (0,0,3) and times 50 gives 150, which is
				// applied. From rest at speed 15 it would be 750, which reaches 600, so nothing is
				// applied that frame.
				Vector3 needAddForce = velocityAddForce - _rigidBody.velocity;
				
				if(_rigidBody.useGravity){
					// With gravity on, the vertical component is left to physics.
					needAddForce.y = 0;
				}
				
				needAddForce *= _moveDamp;					
				
				if (Mathf.Abs (needAddForce.x) < _maxForce
					&& Mathf.Abs (needAddForce.y) < _maxForce
					&& Mathf.Abs (needAddForce.z) < _maxForce) {
					
 
					_rigidBody.AddForce (needAddForce, ForceMode.Acceleration);
					_isWalking = true;
				}
				
				// Turns the role to face a point 10 units along the movement direction.
				Vector3 lookAtPos = _followCameraRole.sprite.position + f * 10;
 
				_followCameraRole.lookAt (lookAtPos);
			}
		}
		
		
		private bool _isWalking;
		//是否在行走
		public bool isWalking{
			 
			get { return _isWalking; }
		}
		
		private float _oldJoyX;
	  	private float _oldJoyY;

		/// <summary>
		/// Builds a horizontal direction by adding the joystick angle to the camera's yaw. It sets
		/// the camera rotation for a moment, reads forward, and restores the original Euler angles.
		/// With the camera facing +x (yaw 90) and a joystick of (1,0) (angle 90), the final yaw is
		/// 180 and the result is (0,0,-1).
		/// </summary>
		private Vector3 getForward(float axisX, float axisY){
			Vector3 originEuler = GameData.camera.transform.rotation.eulerAngles;
			
			Vector3 f = Vector3.zero;
			
			f.x = axisX;
			f.z = axisY;
			
			Vector3 cameraForward = GameData.camera.transform.forward;
			cameraForward.y = 0;
			float cameraForwardAngle = Vector3.Angle(Vector3.forward, cameraForward);
			if (cameraForward.x < 0) {
				cameraForwardAngle =  - cameraForwardAngle;
			}

			float joyForwardAngle = Vector3.Angle(Vector3.forward, f);
			if(f.x < 0){
				joyForwardAngle = -joyForwardAngle;
			}
			
			float finalAngle = (cameraForwardAngle + joyForwardAngle) % 360;
			
			GameData.camera.transform.rotation = Quaternion.AngleAxis(finalAngle, Vector3.up);
			
			f = GameData.camera.transform.forward;
			
			GameData.camera.transform.rotation = Quaternion.Euler(originEuler);
			
			return f;
		}
		
		private float _leftAngle;
		private float _rightAngle;
		private float _upAngle;
		private float _downAngle;
		
		/// <summary>
		/// Caches the role's transform and rigidbody; a null role clears the rigidbody. When a user
		/// bean is given, its gun is equipped through changeGun.
		/// </summary>
		public void setFollowCameraRole(Role role, OtherUserBean userBean){
			_followCameraRole = role;
			_followCameraUserBean = userBean;
			
			if(role != null && role.sprite != null && role.sprite.unityGO != null){
				_followCameraRoleTransform = role.sprite.unityGO.transform;
			}
			
			if(_followCameraRole != null && _followCameraRole.sprite != null){
				_rigidBody = _followCameraRole.sprite.unityGO.GetComponent<Rigidbody>();
			}else{
				_rigidBody = null;
			}

			if(userBean != null){
				changeGun(userBean.gun);	
			}
		}
		
		public Role getFollowCameraRole(){
			return _followCameraRole;
		}
		
		/// <summary>
		/// Passes the shake to the follow target when one exists.
		/// </summary>
		public void shakeCamera(Vector3 amount, float time){
			if(_followTarget != null){
				_followTarget.shakeCamera(amount, time);
			}
		}

		/// <summary>
		/// Changes the gun.
		/// 传入buyGun的id
		/// </summary>
		/// <param name="goodsID">Goods I.</param>
		public void changeGun(string goodsID){
			ShopGoodsListBean goodsBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get (goodsID);
			
			if(goodsBean == null){
				Debug.Log ("Gun GoodsID is null, goodsID:" + goodsID);
				return ;
			}
			
			if(_gunSkillModule != null){
				_gunSkillModule.skillActiveStop();
			}
			
			_gunGoodsListBean = goodsBean;
			_gunSkillModule = getRoleSkillModule();
			
			if(_followCameraUserBean != null){
				_followCameraUserBean.gun = goodsID;
			}
			
			if(_followCameraRole != null){
				_followCameraRole.gunGoodsID = goodsID;
			}
			
			if(_gunSkillModule != null){
				_gunSkillModule.skillActiveStart();
			}
			
			// The AI is replaced only if the role already has one. The new class is created by
			// name from the goods bean, keeps the old findRoleMethod, and is started before the
			// old AI is stopped and freed.
			if(_gunSkillModule != null && _followCameraRole != null && _followCameraRole.ai != null){
				AiInterface ai = null;
				AiInterface oldAi = null;
				
				oldAi = _followCameraRole.ai;
				
				ai = (AiInterface)ClassUtil.getClass(goodsBean.ai);
				
				// On failure the old AI stays in place and the final log is skipped, although the
				// new skill module is already running.
				if(ai == null){
					Debug.Log ("ai class is null, ai:" + goodsBean.ai + " role:" + _followCameraRole.libraryName);
					return ;
				}

				ai.role = _followCameraRole;
				ai.isRole = true;
				ai.findRoleMethod = oldAi.findRoleMethod;
				
				_followCameraRole.ai = ai;
				
				if(!ai.isStart){
					ai.start();
				}
				
				if(oldAi != null){
					oldAi.stop();
					oldAi.free();
					
					oldAi = null;
				}
			}
			
			Debug.Log ("ChangeGun : " + goodsBean.goodsID + " " + goodsBean.goodsName);
		}  
		
		/// <summary>
		/// Returns 0 when no gun is equipped.
		/// </summary>
		public int getMaxShotCount(){
			if(_gunGoodsListBean == null){
				return 0;
			}
			return _gunGoodsListBean.shotCount;
		} 
		public int shotCount{
			get{
				return _shotCount;
			}
			// Clamps the value to 0..max. With a max of 30, setting 35 gives 30 and -2 gives 0.
			// With no gun the max is 0, so the count stays 0.
			set{
				_shotCount = value;
				if(_shotCount < 0){
					_shotCount = 0;
				}
				
				if(_shotCount > getMaxShotCount()){
					_shotCount = getMaxShotCount();
				}
			}
		}
		
		/// <summary>
		/// Looks up a child object named "QiangKou" under the role; logs and returns null if the
		/// role or that child is missing.
		/// </summary>
		public GameObject getQiangKou(){
			if(_followCameraRole == null || _followCameraRoleTransform == null){
				Debug.Log ("_followCameraRole is null");
				return null;
			}
			
			GameObject qiangKouGo = GameObjectUtil.findChild(_followCameraRoleTransform.gameObject,"QiangKou");	
			
			if(qiangKouGo == null){
				Debug.Log ("qiangKouGo is null");
			}
			
			return qiangKouGo;
		}

		/// <summary>
		/// Starts the third person camera.
		/// </summary>
		public void startThirdPersonCamera(){
			if(_followCameraRole == null || _followCameraUserBean == null){
				return;
			}
			
			if(_followCameraRole.isDead || _followCameraRole.isFree){
				return;
			}
			
			GameObjectUtil.changeLayer(_followCameraRole.sprite.unityGO, GameConstants.defaultLayer);
			
			
			if(_followCameraRole.sprite != null && _followCameraRole.sprite.unityGO != null && _followCameraRole.sprite.unityGO.GetComponent<Collider>() != null){
				GameUtil.disabledCollider(_followCameraRole.sprite.unityGO);
			}
			
			_followTarget.target = _followCameraRole.sprite.getTransform();
			Vector3 v = _followTarget.startThirdPerson();
			
			_rotationY = v.y;
		}

		public bool standUp{
			get{
				return _standUp;
			}
			// Also pushes the value to the current role, if there is one.
			set{
				_standUp = value;
				if(_followCameraRole != null){
					_followCameraRole.standUp = _standUp;
				}
			}
		}
		
		public bool isStart{
			get{
				return _isStart;
			}
		}
		/// <summary>
		/// Start 如果start遇到异常，请查找执行了stop, 然后start
		/// </summary>　
		public void start(){
			_isStart = true;
			
			_rotationX = _staticRotationX;
			_rotationY = _staticRotationY;
			
			addEventListener (Events.ENTER_FRAME, enterFrame);
			
			TouchControl.instance.addEventListener (Events.TOUCH_MOVE_START, touchMoveStartEvent);
			TouchControl.instance.addEventListener (Events.TOUCH_MOVE, touchMoveEvent);
			TouchControl.instance.addEventListener (Events.TOUCH_MOVE_END, touchMoveEndEvent);
			
			SkillModule skillModule = getRoleSkillModule();
			
			if(skillModule != null){
				skillModule.skillActiveStart();
			}
			
			startThirdPersonCamera();
			
			standUp = true;
			
			VCManager.instance.start();
		}
		
		/// <summary>
		/// Stop 如果stop遇到异常，请查找执行了stop, 然后start
		/// </summary>
		public void stop(){
			_isStart = false;
			removeEventListener (Events.ENTER_FRAME, enterFrame);
			
			TouchControl.instance.removeEventListener (Events.TOUCH_MOVE_START, touchMoveStartEvent);
			TouchControl.instance.removeEventListener (Events.TOUCH_MOVE, touchMoveEvent);
			TouchControl.instance.removeEventListener (Events.TOUCH_MOVE_END, touchMoveEndEvent);

			gunPointVisible = false;
			
			SkillModule skillModule = getRoleSkillModule();
			
			if(skillModule != null){
				skillModule.skillActiveStop();
			}
			
			if(_followCameraRole != null){
				_followCameraRole = null;
			}
			
			
			if(_followTarget != null){
				_followTarget.stop = true;
			}
 
			VCManager.instance.stop();
		}
		
		public VCManager joy{
			get{
				return VCManager.instance;
			}
		}
		
		private float _axisX = 0;
		private float _axisY = 0;
		
		/// <summary>
		/// Maps WASD to unit axes, checking A, S, D and W in that order. It leaves the axes
		/// unchanged when no key is held.
		/// </summary>
		private void keyCodeControl(){
			if(Input.GetKey (KeyCode.A)){
				_axisX = -1.0f;
				_axisY = 0.0f;	
			}
			else if(Input.GetKey (KeyCode.S)){
				_axisX = 0.0f;
				_axisY = -1.0f;	
			}
			else if(Input.GetKey (KeyCode.D)){
				_axisX = 1.0f;
				_axisY = 0.0f;
			}
			else if(Input.GetKey (KeyCode.W)){
				_axisX = 0.0f;
				_axisY = 1.0f;	
			}

		}
		
		/// <summary>
		/// Runs only for a live role with a sprite while started and while fighting AI is enabled.
		/// It shows the crosshair on the first such frame.
		/// </summary>
		private void enterFrame (Events evt) {
			
		
			if(_followCameraRole == null || _followCameraRole.isDead || _followCameraRole.sprite == null){

				return ;
			}

			if(!_isStart || !AiInterface.FightRoleAIStart){

				return ;
			}

			if(!gunPointVisible){

				gunPointVisible = true;
			}
			
			// The axes are cleared and then always taken from the joystick manager.
			_axisX = 0.0f;
			_axisY = 0.0f;
			 
			if(_axisX == 0 && _axisY == 0 && joy != null){
				_axisX = joy.axisX;
				_axisY = joy.axisY;
			}
 
			checkVirtualControl(_axisX, _axisY);

			rotationCamera ();
			// Runs the gun skill's AI update each frame that the role may attack.
			if(_followCameraRole.canAttack){
				SkillModule skillModule = getRoleSkillModule();
				if(skillModule != null){
					skillModule.activeAIUpdate();
				}
			}
		}
		
		
		/// <summary>
		/// Only re-applies the stored rotation to the follow target.
		/// </summary>
		public void shot(){
			if(_followCameraRole == null || !_isStart){
				return;
			}
			
			_followTarget.refresh (_rotationX, _rotationY);

		}
		
		private  bool _isChangeShot = false;
		/// <summary>
		/// 换子弹
		/// </summary>
		public void changeShot(Dispatcher.Method changeShotCompleteMethod){
			if(_followCameraRole == null || !_isStart || _isChangeShot){
				return;
			}
			 
			_changeShotCompleteMethod = changeShotCompleteMethod;
			_isChangeShot = true;
			
			_followCameraRole.huanZiDan();
			
			string url = "Sound/killer2/bronson_reload_" + MathUtil.randomInt(1, 2);
			
			SoundManager.instance.play(url);
		
			BatchManager.instance.addTask(null, changeShotDelay, 0.5f);
		}
		
		private void changeShotDelay(Events evt){
			// If the camera was stopped or lost its role during the delay, the callback is not run
			// and _isChangeShot is cleared.
			if(_followCameraRole == null || !_isStart){
				_isChangeShot = false;
				return;
			} 
			
			if(_changeShotCompleteMethod != null){
				_changeShotCompleteMethod(null);
			}
			
			// Cleared only after the callback, so isChangeShot is still true while the callback
			// runs.
			_isChangeShot = false;
		}
		
		/// <summary>
		/// When the camera is at the default field of view it narrows to 30; any other value goes
		/// back to the default.
		/// </summary>
		public void zoom(){
			//如果开镜了，就恢复原先的
			bool zoom = false;
			
			if(GameConstants.fieldOfView == GameData.camera.fieldOfView)
			{
				GameData.camera.fieldOfView = 30;
				zoom = false;
			}else{
				GameData.camera.fieldOfView = GameConstants.fieldOfView;
				
				zoom = true;
			}
		}

		/// <summary>
		/// Rounds each coordinate up to the next integer before the grid lookup: 2.3 becomes 3,
		/// -2.5 becomes -2 (the cast truncates toward zero), and 4.0 stays 4.
		/// </summary>
		private bool isWalkable(Vector3 pos){
			
			float x = pos.x;
			float z = pos.z;
			
			if(pos.x > (int)pos.x){
				//如果是负的
				if(pos.x < 0){
					x -= 1;
				}else{
					x += 1;
				}
				
			}
			
			if(pos.z > (int)pos.z){
				//如果是负的
				if(pos.z < 0){
					z -= 1;
				}else{
					z += 1;
				}
				
			}
			
			return AStarManager.instance.isWalkable((int)x, (int)z);
		}
		
		
		public float rotationY{
			get{
				return _rotationY;
			}
			set{
				_rotationY = value;
			}
		}
		
		/// <summary>
		/// Every set shows or hides the crosshair module, even when the value is unchanged.
		/// </summary>
		public bool gunPointVisible{
			get{
				return _gunPointVisible;
			}
			set{
				_gunPointVisible = value;
				
				if(_gunPointVisible){
					//在这里显示准星
					PVPGunPointModule.instance.show();
				}else{
					PVPGunPointModule.instance.hide();
				}
				 
			}
		}
		
		/// <summary>
		/// Reset on each rotationCamera call; it holds a role only when the view ray hits a living
		/// enemy in range that has an attack skill.
		/// </summary>
		private Role _lastFindShotRole;
		public Role getShotRole(){
			return _lastFindShotRole;
		}
		
		/// <summary>
		/// 旋转相机
		/// </summary>
		private void rotationCamera(){
			
			Transform tr  = GameData.camera.transform;
	 
			Role target = null;
			
			_lastFindShotRole = null;
			
			Vector3 direction = tr.TransformDirection (Vector3.forward)*5;
 			
			RaycastHit hitGameObject = getHitGameObject(direction, 50.0f);

			if(hitGameObject.transform != null){
				target = GameUtil.getRole (hitGameObject.transform.gameObject);	
			}

			if(target != null){
				if(target.isDead || target.isFree){
					target = null;
				}
			}
			
			if(!_followCameraRole.canAttack){
				target = null;
			}
			
			//如果是射击范围之外，不能射击
			if(target != null && _gunSkillModule != null && _gunSkillModule.skillBean.armsRange < MathUtil.getSimpleDistance(_followCameraRole.sprite.position, target.sprite.position)){
				PVPGunPointModule.instance.alert("超出射击范围");
				target = null;
			}
			
			if(target != null && target.isHaveAttackSkill() && target.groupName != _followCameraRole.groupName){
				_lastFindShotRole = target;
			} 
			
			//控制准星的位置
			if(gunPointVisible){
				Vector3 gunPointPosition = GameData.camera.WorldToScreenPoint(hitGameObject.point);
				
				Vector3 uiScreen = GameUtil.screenToUI(gunPointPosition);
    
     			PVPGunPointModule.instance.setGunPointPosition(uiScreen);
			}


            // A role picked by the screen-space test takes priority for facing. Only
            // _lastFindShotRole turns the crosshair red.
            Role tempTarget = getNoUpDownShotRole();

		    if(tempTarget == null){
		 		 tempTarget = _lastFindShotRole;
			}
			
			//如果没有瞄准，判断是否有
			if(tempTarget == null || tempTarget.sprite == null){
				
				PVPGunPointModule.instance.changeColor( _noShotColor );

			}else {
				
				if(_lastFindShotRole != null){
					PVPGunPointModule.instance.changeColor( Color.red );
				}else{
					PVPGunPointModule.instance.changeColor( _noShotColor );
				}

				// Turns the role toward a point 10 units ahead of the camera, flattened to the
				// role's height so it does not tilt.
				Ray ray=new Ray(GameData.camera.transform.position, GameData.camera.transform.forward);
				Vector3 lookAtPos = ray.GetPoint(10);
				
				lookAtPos.y = _followCameraRole.sprite.position.y;
			
				_followCameraRole.lookAt(lookAtPos); 	 
			}  
		}
		
		
		/// <summary>
		/// White at 25% alpha, the crosshair colour when no hittable enemy is aimed at.
		/// </summary>
		private Color _noShotColor = new Color(1.0f, 1.0f,1.0f,0.25f);
		
		//射线按照首碰原则碰到物体
		private RaycastHit getHitGameObject(Vector3 dir,float distance){
			Transform tr = GameData.camera.transform;
			Ray ray = new Ray(tr.position, dir);
			
			
 			GameObject go = null;
			float goDistance = 1000.0f;  //目标距离
			
			int layer;

			//模拟碰碰撞，取最近碰撞的物体
			List<HitGameObjectBean> hitList = new List<HitGameObjectBean>();
			HitGameObjectBean bean;
			
			Vector3 goPos = GameData.camera.transform.position;

			_rayCastHitList = null;
			float hitX;   //离相机的距离
 
			RaycastHit[] hits = Physics.RaycastAll (ray, distance);

				if (hits != null) {
						for (int i = 0; i < hits.Length; i++) {
								RaycastHit tempHit = hits [i];
				
								if (tempHit.transform == null) {
										continue;
								}
 
								layer = tempHit.transform.gameObject.layer;

								//如果碰到ｕｉ就不放
								if (layer == GameConstants.uiLayer) {
										continue;
								}
                 


								hitX = Vector3.Distance (goPos, tempHit.point);
				
								if (go == null) {
										go = tempHit.transform.gameObject;
										
										goDistance = hitX;
										
										_hit = tempHit;
								} else {
										if (goDistance > hitX) {
												go = tempHit.transform.gameObject;
												goDistance = hitX;
						
												_hit = tempHit;
										}
								}	
								//加入list
								bean = new HitGameObjectBean();
								bean.d = hitX;
								bean.go = tempHit.transform.gameObject;
								bean.hit = tempHit;
					
								hitList.Add(bean);
						}
				}

        
		    	// With no usable hit in range, an unlimited raycast decides the result. On a miss,
		    	// a hit with no transform is made at the point distance along the ray.
		    	if(go == null)
				{
					RaycastHit rayHit;
					if(!Physics.Raycast(ray, out rayHit)){
 
						//表示什么都没碰到
						_hit = rayHit;
						_hit.point = ray.GetPoint(distance);
						
						_rayCastHitList = new RaycastHit[1];
						_rayCastHitList[0] = _hit;
						
						return _hit;
					}else if(rayHit.transform == null){
						//第二种都什么都没碰到
						_hit = rayHit;
						_hit.point = ray.GetPoint(distance);
						
						_rayCastHitList = new RaycastHit[1];
						_rayCastHitList[0] = _hit;
						
						return _hit;
					}else {
						_hit = rayHit;
					} 
				}  
			
				if(hitList.Count > 0)
				{
					_rayCastHitList = new RaycastHit[hitList.Count];
					hitList = hitList.OrderBy(HitGameObjectBean =>HitGameObjectBean.d).ToList();
					
					for (int i = 0; i < hitList.Count; i++) {
						_rayCastHitList[i] = hitList[i].hit;
					}
				}
				
				// Only UI hits, or only a hit beyond range, leave hitList empty, so the list then
				// holds just _hit.
				if(_rayCastHitList == null || _rayCastHitList.Length <= 0){
					_rayCastHitList = new RaycastHit[1];
					_rayCastHitList[0] = _hit;
				}
			
			return _hit;
		}
		
		public RaycastHit hit{
			get { return _hit; }
		}
		
		/// <summary>
		/// Reflects the most recent getHitGameObject call, nearest hit first.
		/// </summary>
		public RaycastHit[] getRaycastHitList(){
			return _rayCastHitList;
		}
		
		public Vector3 getRotation(){
			return _oldAcceleration;
		}

		private List<Role> _activeRoleList;
		
		/// <summary>
		/// Finds the enemy nearest the player, in XZ, whose projected horizontal span overlaps a
		/// band of plus or minus 10% of the screen width around the centre. Vertical screen
		/// position is not checked.
		/// </summary>
		public Role getNoUpDownShotRole(){
			if(_activeRoleList == null || _activeRoleList.Count == 0){
				return null;
			}
	 
			bool isShot = false;
			
			Role role,lastRole = null;
			
			Camera camera = GameData.camera;
			if(camera == null){
				Debug.Log ("camera is null");
				return null;
			}
			
			Vector3 leftPos,rightPos,screenLeftPos,screenRightPos,pos;
			
			float roleWidth;
		  
			float sightRadius = 0.7f;//射击半径  
			
			// Integer division, so a width of 1001 gives a centre of 500.
			float screenCenterX = Screen.width/2;
			
			float width1,width2;
			
			float bugRange = 1;
			
			//过滤物体按照相机所看见的
			float sightCriteriaRange = Screen.width*0.1f;
			
			float cameraDistance;
			
			//直接使用平面距离，不使用开方
			if(_followCameraRole == null || _followCameraRole.isDead){
				Debug.Log ("_followCameraRole is null");
				return null;
			}
			
			Vector3 myPos = _followCameraRole.sprite.position;
			cameraDistance = MathUtil.distanceXZ(myPos, camera.transform.position);

			//分组
			string groupName = _followCameraRole.groupName;	
			
			float shotDistance = 1000;
			int count = _activeRoleList.Count;
			
			for (int i = 0; i < count; i++) {
				role = _activeRoleList[i];
				
				if(role == null){
					continue;
				}
				
				if(role.isDead || role.sprite == null){
					// Removes the dead role and steps i back so that the role shifted into this
					// slot is still checked.
					_activeRoleList.Remove(role);
					
					count = _activeRoleList.Count; 
					i--;
					
					continue;
				} 
				
				
				if(role.groupName == groupName || role == _followCameraRole){
					continue;
				}
	   
				pos = role.sprite.position;

				roleWidth = role.sprite.getRect().width;
				
				// Narrow roles are treated as 0.7 wide, so there is always some span to project.
				if(roleWidth <= sightRadius){
					roleWidth = sightRadius;
				}
				
				leftPos = new Vector3(pos.x - roleWidth/2, pos.y, pos.z);
				rightPos = new Vector3(pos.x + roleWidth/2, pos.y, pos.z);
			 
				screenLeftPos = camera.WorldToScreenPoint(leftPos);
				screenRightPos = camera.WorldToScreenPoint(rightPos);
				
				width1 = screenRightPos.x;
				width2 = screenLeftPos.x;
				
				if(width1 < width2){
					width1 = screenLeftPos.x;
					width2 = screenRightPos.x;
				}
				
				// A projected span under 1 pixel is widened by half its own size on each side.
				if(Mathf.Abs(width1 - width2) < bugRange){
					float t = Mathf.Abs(width1 - width2) / 2;
					
					width1 += t;
					width2 -= t;
				}
				
				isShot = true;
				
				//左右判断
				if(width1 <= screenCenterX - sightCriteriaRange || 
				   width2 >= screenCenterX + sightCriteriaRange	){
				    
					isShot = false;
				}
				
				if(!isShot){
					continue;
				}

				float dd = MathUtil.distanceXZ(camera.transform.position, pos);
				// Skips roles nearer to the camera than the player is, in XZ.
				if(dd < cameraDistance ){
					continue;
				}

    
				float d = MathUtil.distanceXZ(pos, myPos);
				
				if(lastRole == null){
					lastRole = role;
					
					shotDistance = d;
				}
				  
				if(shotDistance > d){
					lastRole  = role;
					
					shotDistance = d;
				}
			}

			return lastRole;
		}
		
		/// <summary>
		/// True while the role reports a reload or this manager's reload delay is pending; false
		/// with no role.
		/// </summary>
		public bool isChangeShot{
			get{
				if(_followCameraRole == null){
					return false;
				}
				
				return _followCameraRole.isChangeShot || _isChangeShot ;
			}
		}
		
		/// <summary>
		/// Returns null when there is no role or no gun. Otherwise asks the role to play the gun's
		/// skill, passing false, and returns the resulting module.
		/// </summary>
		private SkillModule getRoleSkillModule(){
			SkillModule skillModule = null;
			
			if(_followCameraRole != null && _gunGoodsListBean != null){
				skillModule = _followCameraRole.playSkill(_gunGoodsListBean.skillName, false);
			}
			return skillModule;
		}
	}
}
