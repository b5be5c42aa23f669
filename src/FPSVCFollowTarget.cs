/*
 * Runs a third-person follow camera. LateUpdate places the camera _newD behind the target along
 * yaw _rotationY, at height target.y + _newH, looks at a point _lookAtH above the target, then
 * adds _xPlusAngle to the yaw. Nothing moves while stop is true unless forceUpdate sets
 * _refreshNow, which snaps into place instead of easing. setRotation has to run first to fill
 * _newH and _newD, and shakeCamera starts a viewport jitter that shakeTick applies each frame.
 */
using UnityEngine;
using VelteLix;

[AddComponentMenu("Game/FPSVCFollowTarget")]
public class FPSVCFollowTarget: MonoBehaviour
{
	public Transform target;
	public float _distance = 4f;
	public float _height = 1.4f;
	private float _damping = 10;
	
	private float _xMaxLimit = 360f;
	private float _xMinLimit;
	private float _lookAtH = 1.8f;
	
	private float _rotationX = 0;
	private float _rotationY = 0;

	private float _xPlusAngle;
	private float _newH;
	private float _newD;
	private Matrix4x4 _originalProjection;
	private Vector3 _amount = Vector3.zero;
	private float _shakeTimeLength = 0;
	private float _startShakeTime = 0;

	private bool _stop = true;
	private bool _refreshNow = false;

	void Start ()
	{
		Object.DontDestroyOnLoad (this.gameObject);
	}
	
	public float xPlusAngle {
		get{ return _xPlusAngle; }
	}

	public bool stop {
		get{ return _stop; }
		set { _stop = value; }
	}
		
	void LateUpdate ()
	{
		shakeTick ();
		
		if (_stop && !_refreshNow) {
			return;
		}
		
		if (transform == null || target == null) {
			return;
		}
		
		float wantedRotationAngle = _rotationY;
		float wantedHeight = (target.position.y + _newH);
		
		// _xPlusAngle is taken off so the blend happens in the same frame as the wanted angle; it
		// is added back at the end.
		float currentRotationAngle = (transform.eulerAngles.y - _xPlusAngle);
		float currentHeight = transform.position.y;
		
		if (_refreshNow) {
			
			currentRotationAngle = wantedRotationAngle;
			currentHeight = wantedHeight;
			
		} else {
			
			// Moves a fraction _damping * deltaTime of the remaining gap: about 0.17 per frame at
			// 60 fps.
			currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, _damping * Time.deltaTime);
			currentHeight = Mathf.Lerp (currentHeight, wantedHeight, _damping * Time.deltaTime);
		}
		
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * _newD;
		
		Vector3 tmpPos = transform.position;
		tmpPos.y = currentHeight;
		transform.position = tmpPos;
		
			Vector3 targetPos = target.position;
			targetPos.y += _lookAtH;
			transform.LookAt (targetPos);

		Vector3 ea = transform.rotation.eulerAngles;
		ea.y += _xPlusAngle;

		transform.rotation = Quaternion.Euler (ea);
	}

	public void shakeCamera (Vector3 amount, float time)
	{
		// A new shake is ignored while one runs unless its amount.y is larger.
		if (_shakeTimeLength > 0 && amount.y <= _amount.y) {
			return;
		}

		_shakeTimeLength = time;
		_startShakeTime = Time.time;
		_amount = amount;
		_originalProjection = GameData.camera.projectionMatrix;
	}

	private void shakeTick ()
	{
		if (_shakeTimeLength <= 0) {
			return;
		}

		if ((Time.time - _startShakeTime) <= _shakeTimeLength) {

			float amt = 0.005f;
			// Each frame the viewport is offset randomly within ±0.005 on both axes.
			GameData.camera.rect = new Rect (amt * (-1 + 2.0f * Random.value), amt * (-1 + 2.0f * Random.value), 1, 1);

			Matrix4x4 m = _originalProjection;
			m [0, 1] += (Mathf.Sin (Time.time * 120) * _amount.y);
			m [1, 0] += (Mathf.Sin (Time.time * 150) * _amount.y);

		} else {

			// When time runs out, the projection and full viewport are restored once.
			if (_shakeTimeLength > 0) {
				GameData.camera.ResetProjectionMatrix ();
				GameData.camera.rect = new Rect (0, 0, 1, 1);
				_shakeTimeLength = 0;
				_startShakeTime = 0;
			}
		}
	}
	
	public void refresh (float x, float y)
	{
		setRotation (x, y);
		
		forceUpdate ();
		_originalProjection = GameData.camera.projectionMatrix;
	}
	
	public Vector3 startThirdPerson ()
	{	
		setRotation (_rotationX, _rotationY);
		
		forceUpdate ();
		
		Vector3 curAngle = new Vector3 (0, _rotationY, 0);
		return curAngle;
	}
	
	/// <summary>
	/// Runs LateUpdate once with _refreshNow set, so the camera jumps into place even while stop is
	/// true.
	/// </summary>
	private void forceUpdate ()
	{
		_refreshNow = true;
		LateUpdate ();
		_refreshNow = false;
	}

	public void setRotation (float x, float y)
	{
		_rotationX = x;
		_rotationY = y;
		
		// Height scales with |x| / 360: x = 180 gives half of _height, 0.7 with the default 1.4.
		float tmpY = Mathf.Abs (_rotationX / _xMaxLimit);
		_newH = tmpY * _height;
		_newD = _distance;
		
		_originalProjection = GameData.camera.projectionMatrix;
	}
	
	public float xMaxLimit {
		get{ return _xMaxLimit; }
	}

	public float xMinLimit {
		get{ return _xMinLimit ;}
	}
}
