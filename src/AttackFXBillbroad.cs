using UnityEngine;

/// <summary>
/// A zombie's attack flash: while enabled it faces the camera.
/// </summary>
public class AttackFXBillbroad : MonoBehaviour
{
	void LateUpdate()
	{
		Camera cam = Camera.mainCamera;
		if (cam == null)
		{
			return;
		}
		transform.rotation = Quaternion.LookRotation(transform.position - cam.transform.position, cam.transform.up);
	}
}
