/*
 * A lazily created singleton that drives the game camera's FirstPersonFollow component for a
 * followed Role, plus a separate gun Role parented under the camera arms. start registers frame
 * and touch listeners and replays standUp and moveEnabled; stop removes the listeners, frees the
 * gun and clears the role. Touch drags turn screen deltas into the _rotationX/_rotationY angles,
 * which are bounded around the face direction and then handed to the follow component. Each frame
 * it tracks walking, raycasts from the camera to place the aim point and re-seats the gun. The
 * standUp setter switches between first and third person, and changeShot chains two timed steps
 * around a reload.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VelteLix;

namespace VelteLix
{
/// <summary>
/// 第一人称控制器
/// </summary>
public class FirstPersonCameraManager : EventDispatcher {
	
	/// <summary>
	/// _follow gates the per-frame raycast in enterFrame; touch down clears it, and touch up or a
	/// rotating drag sets it.
	/// </summary>
	private bool _follow = true;
	private RaycastHit _hit;
	
	/// <summary>
	/// _rotationX is the pitch given to the follow component, and faceDir resets it to
	/// _srcRotationX.
	/// </summary>
	private float _rotationX = 80f;
	private float _srcRotationX = 80f;
	
	/// <summary>
	/// These tighter pitch bounds apply to drags only while standing, which means first person.
	/// </summary>
	private float _minRotationX = 60f;
	private float _maxRotationX = 100f;

	private bool _moveEnabled = false;
	private Vector2 _downScreenPos = Vector2.zero;
	private Vector2 _lastScreenPos = Vector2.zero;
	/// <summary>
	/// This stays empty until the current drag is classified; "R" marks a drag that rotates the
	/// camera.
	/// </summary>
	private string _dragKind = string.Empty;
	
	private FirstPersonFollow _followTarget;
	
	public FirstPersonCameraManager() {
		// init reads GameData.camera, so that camera must carry a FirstPersonFollow before
		// instance is first read.
		init();
	}
	
	private static FirstPersonCameraManager _instance = null;
	public static FirstPersonCameraManager instance
	{
		get {
			if (_instance == null) {
				_instance = new FirstPersonCameraManager();
			}
			return _instance;
		}
	}
	
	private void init() {
		_followTarget = GameData.camera.GetComponent<FirstPersonFollow>();
		_followTarget.stop = true;
		_followTarget.mouseTest = false;
		// This hands the starting angles, pitch 80 and yaw 0, to the follow component while it is
		// stopped.
		_followTarget.refresh(_rotationX, _rotationY);
		gunPointVisible = false;
	}
	
	/// <summary>
	/// 设置相机的面朝方向，上下左右
	/// </summary>
	/// <value>
	/// The face dir.
	/// </value>
	public Vector3 faceDir 
	{
		get {
			return _faceDir;
		}
		set {
			// Only the four horizontal axes are stored; any other value keeps the old direction
			// but still resets the angles. Yaw is the axis heading minus xPlusAngle, e.g. right
			// with xPlusAngle 10 gives 80, and pitch returns to _srcRotationX.
			if (value == Vector3.forward || value == Vector3.back
			     || value == Vector3.right || value == Vector3.left) {
				_faceDir = value;
			}
			Vector3 vec = Vector3.zero;
			if (_faceDir == Vector3.forward){vec.y = 0f;}
			else if (_faceDir == Vector3.right){vec.y = 90f;}
			else if (_faceDir == Vector3.back){vec.y = 180f;}
			else if (_faceDir == Vector3.left){vec.y = 270f;}
			
			//修改视角
			vec.y -= _followTarget.xPlusAngle;
			_rotationY = vec.y;
			_rotationX = _srcRotationX;
			_followTarget.refresh(_rotationX, _rotationY);
		}
	}

	
	/// <summary>
	/// 是否开启拖拽
	/// </summary>
	public bool moveEnabled
	{
		get {
			return _moveEnabled;
		}
		set {
			// The setter registers or removes the three drag listeners on TouchControl. start
			// reassigns the stored value to register them again, and stop removes them without
			// changing the value.
			_moveEnabled = value;
			
			if (_moveEnabled) {
				startMoveEnabled();
			} else {
				stopMoveEnabled();
			}
		}
	}
	/// <summary>
	/// 开启移动事件
	/// </summary>
	private void startMoveEnabled() {
		TouchControl.instance.addEventListener(Events.TOUCH_MOVE_START, touchMoveStartEvent);
		TouchControl.instance.addEventListener(Events.TOUCH_MOVE, touchMoveEvent);
		TouchControl.instance.addEventListener(Events.TOUCH_MOVE_END, touchMoveEndEvent);
	}
	/// <summary>
	/// 关闭移动事件
	/// </summary>
	private void stopMoveEnabled() { 
		TouchControl.instance.removeEventListener(Events.TOUCH_MOVE_START, touchMoveStartEvent);
		TouchControl.instance.removeEventListener(Events.TOUCH_MOVE, touchMoveEvent);
		TouchControl.instance.removeEventListener(Events.TOUCH_MOVE_END, touchMoveEndEvent);
	}
	void touchMoveStartEvent(Events evt) {
		if (evt == null || evt.data == null) {
			return ;
		}
		// The data must hold a Vector2 under "screenPos", or the unboxing cast fails.
		Vector2 screenPos = (Vector2)evt.data.get("screenPos");

		// stop clears the role, so a drag before setFollowCameraRole is called again moves nothing.
		if (_followCameraRole != null && !_followCameraRole.isDead) {
			_followTarget.target = _followCameraRole.sprite.getTransform();
			_followTarget.stop = false;
		}
		
		// Both points reset, so the first move measures its delta from the touch-down position.
		_downScreenPos = screenPos;
		_lastScreenPos = screenPos;
		
		_dragKind = string.Empty;
	}
	
	void touchMoveEvent(Events evt) {
		if (evt == null || evt.data == null) {
			return ;
		}
		Vector2 screenPos = (Vector2)evt.data.get("screenPos");
		Vector2 diff;
		float f;
		float l1 = 0f;
		
		// l1 is 0, so any move that has travelled a nonzero distance from the down point marks the
		// drag as "R", whatever the screen size.
		if (_dragKind == string.Empty) {
			//判断类型
			float l2 = Vector2.Distance(_downScreenPos, screenPos);
			if (l1 < l2 / Screen.width || l1 < l2 / Screen.height) {
				_dragKind = "R";
			}
		}
		// Rotation is skipped while the role walks; enterFrame keeps _isWalking current.
		if (_dragKind == "R" && !_isWalking) {
			//拖拽人物
			diff = screenPos - _lastScreenPos;
			_lastScreenPos = screenPos;
			
			float screenWidth = Screen.width;
			float screenHeight = Screen.height;
			
			// A full screen-width swipe turns yaw by 180 * 1.5 = 270 degrees. In first person tanY
			// is halved, so a full-height swipe changes pitch by 135 instead of 270.
			float tanX = 1.5f;
			float tanY = 1.5f;
			if (standUp) {
				tanY = tanY / 2;
			}
			
			// Adjust to screen size and multiply with speed
			f = diff.x / screenWidth * tanX;
			_rotationY += 180 * f;
			_rotationY = _rotationY % 360;
			
			f = diff.y / screenHeight * tanY;
			// The minus sign makes a positive screen-y delta lower _rotationX.
			_rotationX += 180 * -f;
			_rotationX = _rotationX % 360;
			
			//修正角度
			Vector3 vec = Vector3.zero;
			if (_faceDir == Vector3.forward){vec.y = 0f;}
			else if (_faceDir == Vector3.right){vec.y = 90f;}
			else if (_faceDir == Vector3.back){vec.y = 180f;}
			else if (_faceDir == Vector3.left){vec.y = 270f;}
			
			//修改视角
			vec.y -= _followTarget.xPlusAngle;
			
			//修改机位
			float tmpAngle = Mathf.Abs(Mathf.DeltaAngle(_rotationY, vec.y));
			// This keeps yaw within 115 degrees of the face heading. A larger gap moves yaw by the
			// excess plus one degree, in the direction that brings it back inside, e.g. a 120
			// degree gap moves it by 6 degrees.
			float maxAngle = 115f;
			float paddingAngle = 0f;
			if (tmpAngle > maxAngle) {
				paddingAngle = tmpAngle - maxAngle + 1 ;
				tmpAngle =  Mathf.Abs(Mathf.DeltaAngle(_rotationY - paddingAngle, vec.y));
				if (tmpAngle <= maxAngle) {
					_rotationY = _rotationY - paddingAngle;
				} else {
					_rotationY = _rotationY + paddingAngle;	
				}
			}
			
			// Pitch is first clamped to the follow component's limits, then, when standing, to
			// 60..100.
			_rotationX = clampAngle(_rotationX, _followTarget.xMinLimit, _followTarget.xMaxLimit);
			if (this.standUp) {
				if (_rotationX < _minRotationX) {_rotationX = _minRotationX;}
				if (_rotationX > _maxRotationX) {_rotationX = _maxRotationX;}
			} else {
				
			}
			_followTarget.setRotation(_rotationX, _rotationY);
			
			_follow = true;
		}
	}
	
	/// <summary>
	/// The angle wraps once into -360..360, is clamped to min..max, then takes the remainder by
	/// 360; e.g. 370 with limits -20..80 becomes 10 and stays 10.
	/// </summary>
	private float clampAngle(float angle, float min, float max)
	{
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;

		return Mathf.Clamp(angle, min, max) % 360;
	}
	
	void touchMoveEndEvent(Events evt) {
		if (evt == null || evt.data == null) {
			return ;
		}	
		// The follow component is restarted by the next drag start or by walking in enterFrame.
		_followTarget.stop = true;
		_downScreenPos = Vector2.zero;
		_lastScreenPos = Vector2.zero;
		_dragKind = string.Empty;
	}
	
	/// <summary>
	/// The ray runs 20 units along the camera's forward axis; the factor 5 only scales the
	/// direction. When the aim point is visible, the chosen hit point is projected to screen space
	/// and then to UI space for PVPGunPointModule.
	/// </summary>
	private void rotationCamera() {
		Transform t = GameData.camera.transform;
		Vector3 dir = t.TransformDirection(Vector3.forward) * 5;
		RaycastHit hit = getHitGameObject(dir, 20f);
		if (gunPointVisible) {
			Vector3 worldPoint = GameData.camera.WorldToScreenPoint(hit.point);
			Vector3 uiPoint = GameUtil.screenToUI(worldPoint);
			
			PVPGunPointModule.instance.setGunPointPosition(uiPoint);
		}
	}
	
	private Role _followCameraRole = null;
	private Role _followCameraGun = null;
	private bool _gunPointVisible = false;
	private OtherUserBean _followCameraUserBean = null;
	
	/// <summary>
	/// 设置跟随相机的角色
	/// </summary>
	/// <param name="role">Role.</param>
	public void setFollowCameraRole(Role role, OtherUserBean userBean) {
		_followCameraRole = role;
		_followCameraUserBean = userBean;
		// A null userBean keeps whatever gun already exists, and a non-null one builds the gun
		// named by userBean.gun at once.
		if (userBean != null) {
			changeGun(userBean.gun);
		}
	}
	/// <summary>
	/// 获取跟随相机的角色
	/// </summary>
	/// <returns>The follow camera role.</returns>
	public Role getFollowCameraRole() {
		return _followCameraRole;
	}
	/// <summary>
	/// 摇动相机
	/// </summary>
	/// <param name="amount">Amount.</param>
	/// <param name="time">Time.</param>
	public void shakeCamera(Vector3 amount, float time) {
		if (_followTarget != null) {
			_followTarget.shakeCamera(amount, time);
		}
	}
	/// <summary>
	/// 改变观察相机的枪
	/// </summary>
	/// <param name="goodsID">Goods I.</param>
	public void changeGun(string goodsID) {
		// The old gun is freed before the lookup, so an unknown goodsID leaves no gun and logs the
		// id. On success a Role is built from the entry's libName, placed at the camera arms'
		// origin, tagged with the id on bean, role and gun, and the aim point is shown.
		if (_followCameraGun != null) {
			_followCameraGun.free();
			_followCameraGun = null;
		}
		
		ShopGoodsListBean listBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(goodsID);
		if (listBean == null) {
			Debug.Log("Gun GoodsID is null, goodsID:" + goodsID);
			return ;
		}
		_gunGoodsListBean = listBean;
		_followCameraGun = new Role(listBean.libName, null, null);
		_followCameraGun.sprite.show();
		_followCameraGun.start();
		Transform t =  _followCameraGun.sprite.getTransform();
		if (t != null) {
			t.parent = GameData.cameraArms.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.Euler(Vector3.zero);
		}
		
		if (_followCameraUserBean != null) {
			_followCameraUserBean.gun = goodsID;
		}
		if (_followCameraRole != null) {
			_followCameraRole.gunGoodsID = goodsID;
		}
		if (_followCameraGun != null) {
			_followCameraGun.gunGoodsID = goodsID;
		}
		
		gunPointVisible = true;
	}
	
	private ShopGoodsListBean _gunGoodsListBean;
	
	/// <summary>
	/// 获取最大弹药量
	/// </summary>
	/// <returns>The max shot count.</returns>
	public int getMaxShotCount() {
		// With no gun entry the maximum is 0.
		if (_gunGoodsListBean == null) {
			return 0;
		}
		return _gunGoodsListBean.shotCount;
	}
	
	private int _shotCount = 0;
	/// <summary>
	/// 弹夹中的子弹
	/// </summary>
	/// <value>
	/// The shot count.
	/// </value>
	public int shotCount {
		get {
			return _shotCount;
		}
		set {
			// The value is clamped to 0..getMaxShotCount(); e.g. 35 with a maximum of 30 becomes
			// 30, and with no gun every value becomes 0.
			_shotCount = value;
			if (_shotCount < 0) {
				_shotCount = 0;
			}
			
			if (_shotCount > getMaxShotCount()) {
				_shotCount = getMaxShotCount();
			}
		}
	}
	
	/// <summary>
	/// 得到枪坑
	/// </summary>
	/// <returns>The qiang kou.</returns>
	public GameObject getQiangKou() {
		// This returns the gun's child named QiangKou, or null when there is no gun object.
		if (_followCameraGun == null || _followCameraGun.sprite == null || _followCameraGun.sprite.unityGO == null) {
			return null;
		}
		GameObject go = GameObjectUtil.findChild(_followCameraGun.sprite.unityGO, "QiangKou");
		return go;
	}
	/// <summary>
	/// 开启第一人称相机
	/// </summary>
	public void startFirstPersonCamera() {
		// Role, gun and user bean must all exist and be alive and not freed; otherwise nothing
		// changes here. This moves the role to the hidden layer and the gun to the default layer,
		// turns off the role's collider, and adopts the angles the follow component returns.
		if (_followCameraRole == null || _followCameraGun == null || _followCameraUserBean == null) {
			return ;
		}
		if (_followCameraRole.isDead || _followCameraRole.isFree || _followCameraGun.isDead || _followCameraGun.isFree) {
			return ;
		}
		
		GameObjectUtil.changeLayer(_followCameraRole.sprite.unityGO, GameConstants.hideLayer);
		GameObjectUtil.changeLayer(_followCameraGun.sprite.unityGO, GameConstants.defaultLayer);
		GameUtil.disabledCollider(_followCameraRole.sprite.unityGO);
				
		Vector3 vec = _followTarget.startFirstPerson();
		_rotationX = vec.x;
		_rotationY = vec.y;
		
		_standUp = true;
		if (_followCameraRole != null) {
			_followCameraRole.standUp = _standUp;
		}
		if (_followCameraGun != null) {
			_followCameraRole.standUp = _standUp;
		}
	}
	/// <summary>
	/// 开启第三人称相机
	/// </summary>
	public void startThirdPersonCamera() {
		if (_followCameraRole == null || _followCameraGun == null || _followCameraUserBean == null) {
			return ;
		}
		if (_followCameraRole.isDead || _followCameraRole.isFree || _followCameraGun.isDead || _followCameraGun.isFree) {
			return ;
		}

		// Third person shows the role and hides the gun, and unlike first person it also retargets
		// the follow component at the role.
		GameObjectUtil.changeLayer(_followCameraRole.sprite.unityGO, GameConstants.defaultLayer);
		GameObjectUtil.changeLayer(_followCameraGun.sprite.unityGO, GameConstants.hideLayer);
		
		if (_followCameraRole.sprite != null && _followCameraRole.sprite.unityGO != null && _followCameraRole.sprite.unityGO.collider != null) {
			GameUtil.disabledCollider(_followCameraRole.sprite.unityGO);
		}
		_followTarget.target = _followCameraRole.sprite.getTransform();
		Vector3 vec = _followTarget.startThirdPerson();
		_rotationX = vec.x;
		_rotationY = vec.y;
		
		_standUp = false;
		if (_followCameraRole != null) {
			_followCameraRole.standUp = _standUp;
		}
		if (_followCameraGun != null) {
			_followCameraRole.standUp = _standUp;
		}
	}
	
	private bool _standUp = false;
	/// <summary>
	/// 是否站起来， true=第一人称， false=第三人称
	/// </summary>
	/// <value>
	/// <c>true</c> if stand up; otherwise, <c>false</c>.
	/// </value>
	public bool standUp {
		get {
			return _standUp;
		}
		set {
			// The view switch runs before _standUp is stored, and the flag is copied to role and
			// gun even if the switch returned early.
			if (value) {
				startFirstPersonCamera();
			} else {
				startThirdPersonCamera();
			}
			_standUp = value;
			if (_followCameraRole != null) {
				_followCameraRole.standUp = _standUp;
			}
			if (_followCameraGun != null) {
				_followCameraGun.standUp = _standUp;
			}
		}
	}
	
	private bool _isStart = false;
	/// <summary>
	/// 是否启用
	/// </summary>
	public bool isStart {
		get {
			return _isStart;
		}
	}
	/// <summary>
	/// 开启第一人称控制器
	/// </summary>
	public void start() {
		// Reassigning standUp and moveEnabled replays the stored values, which applies the view
		// and registers the drag listeners again.
		_isStart = true;
		addEventListener(Events.ENTER_FRAME, enterFrame);
		TouchControl.instance.addEventListener(Events.TOUCH_DOWN, touchEvent);
		TouchControl.instance.addEventListener(Events.TOUCH_UP, touchEvent);
		TouchControl.instance.addEventListener(Events.TOUCH_CLICK, touchClickEvent);
		standUp = _standUp;
		moveEnabled = _moveEnabled;
	}
	/// <summary>
	/// 关闭第一人称控制器
	/// </summary>
	public void stop() {
		// The gun is freed and the role dropped, so setFollowCameraRole must be called again
		// before views can switch. Clearing _isChangeShot abandons a running reload, and its
		// pending steps return early because _isStart is false.
		_isStart = false;
		removeEventListener(Events.ENTER_FRAME, enterFrame);
		TouchControl.instance.removeEventListener(Events.TOUCH_DOWN, touchEvent);
		TouchControl.instance.removeEventListener(Events.TOUCH_UP, touchEvent);
		TouchControl.instance.removeEventListener(Events.TOUCH_CLICK, touchClickEvent);
		gunPointVisible = false;
		
		if (_moveEnabled) {
			stopMoveEnabled();
		}
		
		if (_followCameraGun != null) {
			_followCameraGun.free();
			_followCameraGun = null;		
		}
		
		if (_followCameraRole != null) {
			_followCameraRole = null;
		}
		
		if (_followTarget != null) {
			_followTarget.stop = true;
		}
		_isChangeShot = false;
	}
	
	void touchClickEvent(Events evt) {
	}
	void touchEvent(Events evt) {
		// Touch down pauses the per-frame raycast and touch up resumes it.
		if (evt.type == Events.TOUCH_DOWN) {
			stopFollow();
		} else if (evt.type == Events.TOUCH_UP) {
			startFollow();		
		}
	}

	private void enterFrame(Events evt) {
		// Only transitions matter here: entering walking starts the follow component and leaving
		// it stops it, and _isWalking also blocks drag rotation.
		if (_followCameraRole != null && _followCameraRole.isWalking()) {
			if (!_isWalking) {
				_isWalking = true;
				_followTarget.stop = false;
			} else {
				
			}
		} else {
			if (_isWalking) {
				_followTarget.stop = true;
				_isWalking = false;
			}
		}
				
		if (_follow) {
			rotationCamera();
		}
		// While the gun object is active, it is put back at the camera arms' origin every frame.
		refreshGunPosition();
	}
	
	/// <summary>
	/// 射击
	/// </summary>
	public void shot()
	{
		if (_followCameraGun == null || _followCameraRole == null || !_isStart) {
			return ;
		}
		// Each shot lowers pitch by 0.04 degrees, e.g. 80 becomes 79.96.
		_rotationX -= 0.04f;
		_followTarget.refresh(_rotationX, _rotationY);
	}
	
	private bool _isChangeShot = false;
	private Dispatcher.Method _changeShotCompleteMethod = null;
	
	/// <summary>
	/// 换弹夹
	/// </summary>
	/// <param name="changeShotCompleteMethod">ChangeShotCompleteMethod.</param>
	public void changeShot(Dispatcher.Method changeShotCompleteMethod)
	{
		if (_followCameraGun == null || _followCameraRole == null || !_isStart) {
			return ;
		}
		// A second call while a reload runs is ignored. The reload drops to third person, has the
		// role defend after 1.2 s, then returns to first person after another 1.2 s and calls the
		// callback with null.
		if (_isChangeShot) {
			return ;
		}
		
		_changeShotCompleteMethod = changeShotCompleteMethod;
		_isChangeShot = true;
		if (standUp) {
			standUp = false;
		}
		BatchManager.instance.addTask(null, new Dispatcher.Method(changeShotDelay1), 1.2f);
	}
	private void changeShotDelay1(Events evt) {
		if (_followCameraGun == null || _followCameraRole == null || !_isStart) {
			return ;
		}
		_followCameraRole.defend(true);
		
		BatchManager.instance.addTask(null, new Dispatcher.Method(changeShotDelay2), 1.2f);
		//播放换弹夹音效
		string soundClip = "Sound/killer2/bronson_reload_" + MathUtil.randomInt(1, 2);
		SoundManager.instance.play(soundClip, 1f);
	}
	private void changeShotDelay2(Events evt) {
		if (_followCameraGun == null || _followCameraRole == null || !_isStart) {
			return ;
		}
		// First person is restored even if the view was third person before changeShot.
		standUp = true;	
		_isChangeShot = false;
		if (_changeShotCompleteMethod != null) {
			_changeShotCompleteMethod(null);
		}
	}
	
	/// <summary>
	/// 放大镜
	/// </summary>
	public void zoom()
	{
		bool flag = false;
		// At the default GameConstants.fieldOfView the view narrows to 30; at any other value it
		// returns to the default.
		if (GameConstants.fieldOfView == GameData.camera.fieldOfView) {
			GameData.camera.fieldOfView = 30;
			flag = false;
		} else {
			GameData.camera.fieldOfView = GameConstants.fieldOfView;
			flag = true;
		}
	}
	
	/// <summary>
	/// 判断是否在换拿了
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is change shot; otherwise, <c>false</c>.
	/// </value>
	public bool isChangeShot {
		get {
			return _isChangeShot;
		}
	}

	/// <summary>
	/// 刷新枪的位置
	/// </summary>
	private void refreshGunPosition() {
		if (_followCameraGun == null) {
			return ;
		}
		Transform t = _followCameraGun.sprite.getTransform();
		if (t == null || !t.gameObject.activeSelf) {
			return ;
		}
		t.parent = GameData.cameraArms.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.Euler(Vector3.zero);
	}
	
	private bool isWalkable(Vector3 pos) {
		float x = pos.x;
		float z = pos.z;
		
		// A positive fractional coordinate is raised by one before truncation, so x 2.3 maps to
		// cell 3, while 2.0 stays 2.
		if (pos.x > (int)pos.x) {
			x = pos.x < 0 ? x - 1 : x + 1;
		}
		if (pos.z > (int)pos.z) {
			z = pos.z < 0 ? z - 1 : z + 1;
		}
		
		return AStarManager.instance.isWalkable((int)x, (int)z);
	}
	
	private float _rotationY = 0f;
	/// <summary>
	/// Y坐标
	/// </summary>
	/// <value>The rotation Y.</value>
	public float rotationY {
		get {
			return _rotationY;
		}
		set {
			_rotationY = value;
		}
	}
	
	/// <summary>
	/// 屏幕瞄点
	/// </summary>
	/// <value>
	/// <c>true</c> if gun point visible; otherwise, <c>false</c>.
	/// </value>
	public bool gunPointVisible {
		get {
			return _gunPointVisible;
		}
		set {
			// Each assignment calls show or hide on PVPGunPointModule, even when the value is
			// unchanged.
			_gunPointVisible = value;
			if (_gunPointVisible) {
				PVPGunPointModule.instance.show();
			} else {
				PVPGunPointModule.instance.hide();
			}
		}
	}
	
	/// <summary>
	/// 第一人称走路
	/// </summary>
	private bool _isWalking = false;
	
	/// <summary>
	/// 摄像机旋转暂停
	/// </summary>
	public void stopFollow() {
		_follow = false;
	}
	
	/// <summary>
	/// 开始跟随
	/// </summary>
	public void startFollow() {
		_follow = true;
	}
	
	/// <summary>
	/// 根据距离排序
	/// </summary>
	/// <returns>The hit game object.</returns>
	/// <param name="dir">Dir.</param>
	/// <param name="distance">Distance.</param>
	private RaycastHit getHitGameObject(Vector3 dir, float distance) {
		// This collects every hit except those on the UI layer, keeps the nearest in _hit, and
		// fills _rayCastHitList with the hits sorted nearest first.
		Transform t = GameData.camera.transform;
		Ray ray = new Ray(t.position, dir);
		List<HitGameObjectBean> hitGameObjectBeanList = new List<HitGameObjectBean>();
		Vector3 cameraPos = GameData.camera.transform.position;
		_rayCastHitList = null;
		GameObject tempGo = null;
		float tempD = 1000f;
		RaycastHit hitRx;
		RaycastHit[] hitRxs = Physics.RaycastAll(ray, distance);
		if (hitRxs != null) {
			for (int i = 0; i < hitRxs.Length; i++) {
				hitRx = hitRxs[i];
				if (hitRx.transform == null) {
					continue;
				}
				int layer = hitRx.transform.gameObject.layer;
				if (layer == GameConstants.uiLayer) {
					continue;
				}
				float d = Vector3.Distance(cameraPos, hitRx.point);
				if (tempGo == null) {
					tempGo = hitRx.transform.gameObject;
					tempD = d;
					_hit = hitRx;
				} else if (tempD > d) {
					tempGo = hitRx.transform.gameObject;
					tempD = d;
					_hit = hitRx;
				}
				HitGameObjectBean hitGameObjectBean = new HitGameObjectBean();
				hitGameObjectBean.d = d;
				hitGameObjectBean.go = hitRx.transform.gameObject;
				hitGameObjectBean.hit = hitRx;
				hitGameObjectBeanList.Add(hitGameObjectBean);
			}
		}
		
		
		// With no usable hit from RaycastAll, a single unbounded Raycast is tried. When that
		// misses, the returned hit's point is set to the ray point at the given distance, so
		// callers still get a point to aim at.
		if (tempGo == null) {
			bool isHit = Physics.Raycast(ray, out hitRx);
			if (isHit) {
				if (hitRx.transform != null) {
					_hit = hitRx;
				} else {
					_hit = hitRx;
					_hit.point = ray.GetPoint(distance);
					
					_rayCastHitList = new RaycastHit[1];
					_rayCastHitList[0] = _hit;
					return _hit;
				}
			} else {
				_hit = hitRx;
				_hit.point = ray.GetPoint(distance);
				
				_rayCastHitList = new RaycastHit[1];
				_rayCastHitList[0] = _hit;
				return _hit;
			}
		}
		
		if (hitGameObjectBeanList.Count > 0) {
			_rayCastHitList = new RaycastHit[hitGameObjectBeanList.Count];
			hitGameObjectBeanList = Enumerable.ToList(Enumerable.OrderBy(hitGameObjectBeanList, hitGameObjectBean => hitGameObjectBean.d));
			for (int i = 0; i < hitGameObjectBeanList.Count; i++) {
				_rayCastHitList[i] = hitGameObjectBeanList[i].hit;
			}
		}
		
		// This guarantees at least a one-element list holding _hit.
		if (_rayCastHitList == null || _rayCastHitList.Length <= 0) {
			_rayCastHitList = new RaycastHit[1];
			_rayCastHitList[0] = _hit;
		}
		
		return _hit;
	}
	
	/// <summary>
	/// Every getHitGameObject call rebuilds this, which happens each frame while _follow is set.
	/// </summary>
	RaycastHit[] _rayCastHitList = null;
	
	/// <summary>
	/// 得到相交的碰撞信息
	/// </summary>
	/// <returns>The raycast hit list.</returns>
	public RaycastHit[] getRaycastHitList() {
		return _rayCastHitList;
	}
	
	private Vector3 _oldAcceleration = new Vector3(0.0f, -1.0f, 0.0f);
	/// <summary>
	/// _faceDir starts at forward and changes only to one of the four horizontal axes through
	/// faceDir.
	/// </summary>
	private Vector3 _faceDir = Vector3.forward;
	
	public Vector3 getRotation() {
		return _oldAcceleration;
	}
}
}
