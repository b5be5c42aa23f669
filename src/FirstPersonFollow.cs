/*
 * Places a camera around a target every LateUpdate: it sits _newD behind the target along yaw
 * _rotationY, at target height plus _newH, looks at a point _lookAtH above the target and then
 * turns by the extra yaw _xPlusAngle. setRotation turns the pitch-like _rotationX into _newH and
 * fixes _newD, and mouse input, refresh and the person switches all go through it. refresh and the
 * switches raise refreshNow and call LateUpdate directly, so the camera snaps instead of easing.
 * Separately, a timed shake skews the main camera's projection matrix each frame.
 */
using UnityEngine;

[AddComponentMenu("Game/FirstPersonFollow")]
public class FirstPersonFollow : MonoBehaviour {
	public Transform target;
	private bool refreshNow;
	private float _oldMinDistance;
	private float _xMinLimit;
	private float _rotationX;
	private float _rotationY;
	private float _oldXPlusAngle;
	private float _newH;
	private float _newD;
	/// <summary>
	/// Base matrix that shakeTick perturbs; setRotation recaptures it only while no shake is
	/// running.
	/// </summary>
	private Matrix4x4 _originalProjection;
	private float _shakeTimeLength;
	private float _startShakeTime;
	private Vector3 _amount = Vector3.zero;

	public bool stop = true;

	public bool mouseTest = true;
	
	private float _distance = 0.4f;
	private float _minDistance = 1.9f;
	private float _height = 4f;
	private float _damping = 9f;
	private float _xSpeed = 250f; 
	private float _ySpeed = 250f; 
	private float _xMaxLimit = 180f; 
	private float _xPlusAngle = -8f;
	private float _lookAtH = 1.7f;
	
	void Start() {
		DontDestroyOnLoad(this.gameObject);
		_oldMinDistance = _minDistance;
		_oldXPlusAngle = _xPlusAngle;
	}
	
	public float xPlusAngle {
		get {
			return _xPlusAngle;
		}
	}
	
	void LateUpdate () {
		shakeTick();
		
		// refreshNow lets refresh and the person switches force one placement even while stop is
		// set; the shake above still ticks when stopped.
		if (stop && !refreshNow) {
			return;
		}
		
		if (transform == null || target == null) {
			return;
		}
		
		float rotationAngle = _rotationY;
		float currentHeight = target.position.y + _newH;
		// The yaw offset added at the end of the previous frame is taken back out, so the easing
		// compares like with like.
		float currentRotationAngle = transform.eulerAngles.y - _xPlusAngle;
		float currentHeight2 = transform.position.y;
		
		if (refreshNow) {
			currentRotationAngle = rotationAngle;
			currentHeight2 = currentHeight;
		} else {
			// Eases by a fraction _damping * deltaTime of the gap each frame, e.g. 9 * 0.02 = 0.18
			// at 50 fps.
			currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, rotationAngle, _damping * Time.deltaTime);
			currentHeight2 = Mathf.Lerp(currentHeight2, currentHeight, _damping * Time.deltaTime);
		}
		Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * _newD;
		
		Vector3 tmp = transform.position;
		tmp.y = currentHeight2;
		transform.position = tmp;
		
		Vector3 tmp2 = target.position;
		tmp2.y += _lookAtH;
		transform.LookAt(tmp2);
		
		Vector3 tmp3 = transform.rotation.eulerAngles;
		tmp3.y += _xPlusAngle;
		transform.rotation = Quaternion.Euler(tmp3);
		
		if (mouseTest) {
			mouseTestTick();
		}
	}
	
	public void shakeCamera(Vector3 amount, float time) {
		// A new shake replaces a running one only if its y amplitude is larger; shakeTick reads
		// only the y component.
		if (_shakeTimeLength > 0 && amount.y <= _amount.y) {
			return;
		}
		 
		_shakeTimeLength = time;
		_startShakeTime = Time.time;
		_amount = amount;
		_originalProjection = VelteLix.GameData.camera.projectionMatrix;
	}
	
	private void shakeTick() {
		if (_shakeTimeLength <= 0) {
			return;
		}
		
		if (Time.time - _startShakeTime <= _shakeTimeLength) {
	        Matrix4x4 m = _originalProjection;
	        // Two sines at 120 and 150 rad/s on the off-diagonal terms skew the view; once time
	        // runs out, the else branch resets the projection and clears the timer.
	        m.m01 += Mathf.Sin(Time.time * 120) * _amount.y;
	        m.m10 += Mathf.Sin(Time.time * 150) * _amount.y;
	        VelteLix.GameData.camera.projectionMatrix = m;	
		} else if (_shakeTimeLength > 0) {
			VelteLix.GameData.camera.ResetProjectionMatrix();
			_shakeTimeLength = 0;
			_startShakeTime = 0;
		}
	}
	
	private void mouseTestTick() {
		if (!mouseTest) {
			return;
		}
		
		_rotationX -= Input.GetAxis("Mouse Y") * _xSpeed * 0.02f;
		_rotationY += Input.GetAxis("Mouse X") * _ySpeed * 0.02f;
		
		_rotationX = clampAngle(_rotationX, _xMinLimit, _xMaxLimit);
		
		setRotation(_rotationX, _rotationY);
	}
	
	public void refresh(float x, float y) {
		setRotation(x, y);
		refreshNow = true;
		LateUpdate();
		refreshNow = false;
		_originalProjection = VelteLix.GameData.camera.projectionMatrix;
	}
	
	public Vector3 startFirstPerson() {
		float oldD = 0;
		float newD = _oldXPlusAngle;
		// Rescales the camera distance from the current zoom (_minDistance) to zero while keeping
		// the same aimed point, then adopts _minDistance 0 so _newD becomes just _distance.
		refreshLookAt(_minDistance, oldD, _xPlusAngle, newD);
		_minDistance = oldD;
		_xPlusAngle = newD;
		setRotation(_rotationX, _rotationY);
		
		refreshNow = true;
		LateUpdate();
		refreshNow = false;
		return new Vector3(_rotationX, _rotationY, 0);
	}
	
	public Vector3 startThirdPerson() {
		float oldD = _oldMinDistance;
		float newD = _oldXPlusAngle;
		refreshLookAt(_minDistance, oldD, _xPlusAngle, newD);
		_minDistance = oldD;
		_xPlusAngle = newD;
		setRotation(_rotationX, _rotationY);
		
		refreshNow = true;
		LateUpdate();
		refreshNow = false;
		return new Vector3(_rotationX, _rotationY, 0);
	}
	
	private void refreshLookAt(float oldD, float newD, float oldAngle, float newAngle) {
		if (target == null || transform == null) {
			return;
		}
		
		oldD += _distance;
		newD += _distance;
		
		Ray ray = new Ray(transform.position, transform.TransformDirection(Vector3.forward) * 10);
		RaycastHit hitt = new RaycastHit();
		Vector3 p = Vector3.zero;
		// The aimed point is whatever the camera hits within 100 units, or the point 100 units
		// ahead if nothing is hit.
		if (Physics.Raycast(ray, out hitt, 100)) {
			p = hitt.point;
		} else {
			p = ray.GetPoint(100);
		}
		
		Vector3 oldAngles = transform.eulerAngles;
		Vector3 oldPos = transform.position;
		
		Vector3 tempTargetPos = target.position;
		tempTargetPos.y += _lookAtH;
		Vector3 dirVector = oldPos - tempTargetPos;
		Ray ray2 = new Ray(tempTargetPos, dirVector);
		float distance;
		if (newD > oldD) {
			float od = Vector3.Distance(tempTargetPos, transform.position);
			// Scales the camera's distance from the eye point by newD/oldD, e.g. third to first
			// person: 0.4 / 2.3 ≈ 0.17 of the old distance.
			distance = od * (newD / oldD);
		} else {
			float od = Vector3.Distance(tempTargetPos, transform.position);
			distance = od * (newD / oldD);
		}
		Vector3 newPos = ray2.GetPoint(distance);
		
		float h = Mathf.Abs(newPos.y - target.position.y);
		tempTargetPos = target.position;
		tempTargetPos.y = newPos.y;
		
		newD = Vector3.Distance(tempTargetPos, newPos);
		// Inverse of setRotation's height mapping: height above the target h gives _rotationX = h
		// / 4 * 180, e.g. h 2 gives 90.
		float p1 = h / _height;
		float value = p1 * _xMaxLimit;
		_rotationX = value;
		
		tempTargetPos = target.position;
		transform.position = newPos;
		transform.LookAt(p);
		Vector3 newAngles = transform.eulerAngles;
		
		transform.position = tempTargetPos;
		
		float _dXPlusAngle = oldAngles.y - oldAngle;
		float _nXPlusAngle = newAngles.y - newAngle;
		// Shifts yaw by how much facing the aimed point from the new spot differs from the old
		// view, each taken net of its angle offset.
		_rotationY += (_nXPlusAngle - _dXPlusAngle);
	}
	
	public void setRotation(float x, float y) {
		_rotationX = x; 	// up/down
		_rotationY = y; 	// left/right
		
		// E.g. _rotationX 90 gives p 0.5, _newH 2 and _newD 1.9 + 0.4 = 2.3.
		float p = Mathf.Abs(_rotationX / _xMaxLimit);
		_newH = p * _height;
		
		_newD = _minDistance + _distance;
		
		if (_shakeTimeLength <= 0) {
			_originalProjection = VelteLix.GameData.camera.projectionMatrix;
		}
	}
	
	public float xMaxLimit {
		get {
			return _xMaxLimit;
		} 
	}
	
	public float xMinLimit {
		get {
			return _xMinLimit;
		}
	}
	
	private float clampAngle(float angle, float min, float max) {
		if (angle < -360) {
			angle += 360;
		}
		if (angle > 360) {
			angle -= 360;
		}
		
		// Wraps once by 360 when beyond ±360, then clamps; e.g. -20 with limits 0..180 becomes 0.
		return Mathf.Clamp(angle, min, max) % 360;
	}
}
