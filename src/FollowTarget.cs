using UnityEngine;

[AddComponentMenu("Game/FollowTarget")]
public class FollowTarget : MonoBehaviour
{
	public Transform target;

	public float distance = 30.0f, height = 30.0f; 
	
	public float maxDistance;																	//目标点检测上限距离
	public float maxHeight;	
	
	public float damping = 6.0f;
	
	private bool _stop;
	private bool _is2DScene = false;
	
	public float lookAtH;
	
	public void stopFollow() {
		_stop = true;
	}
	
	public void startFollow() {
		_stop = false;
	}
	
	public bool isStopFollow() {
		return _stop;
	}
	
	public bool is2DScene {
		get {
			return _is2DScene;
		}
		set {
			_is2DScene = value;
		}
	}

	void LateUpdate () {
		// While stopped, the camera stays wherever it was left.
		if (!target || _stop) return;
		
		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;

		float currentRotationAngle = this.transform.eulerAngles.y;
		float currentHeight = this.transform.position.y;
		// Wanted values overwrite current ones, so the camera snaps with no smoothing.
		currentRotationAngle = wantedRotationAngle;
		currentHeight = wantedHeight;

		// Convert the angle into a rotation
		var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;
		
		// Set the height of the camera
		Vector3 tmp = transform.position;
		tmp.y = currentHeight;
		transform.position = tmp;
		
		// In 2D scenes the camera keeps world rotation instead of aiming.
		if (!_is2DScene) {
			Vector3 tmp2 = target.position;
			tmp2.y += lookAtH;
			transform.LookAt(tmp2);
		} else {
			transform.rotation = Quaternion.Euler(Vector3.zero);
		}
	}
	
	/// <summary>
	/// Same placement on demand, even while stopped. It aims at the target's pivot without lookAtH.
	/// </summary>
	public void setCameraToPosition() {
		if (!target) return;
		
		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;

		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		currentRotationAngle = wantedRotationAngle;
		currentHeight = wantedHeight;

		// Convert the angle into a rotation
		var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;
		
		// Set the height of the camera
		Vector3 tmp = transform.position;
		tmp.y = currentHeight;
		transform.position = tmp;
		
		if (!_is2DScene) {
			// Always look at the target
			transform.LookAt (target);
		} else {
			transform.rotation = Quaternion.Euler(Vector3.zero);
		}
	}

}
