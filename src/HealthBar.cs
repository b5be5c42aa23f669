using UnityEngine;

/// <summary>
/// A pooled health bar that floats over a zombie's head: it follows followTransform, faces the
/// camera, and its bar shrinks with the health.
/// </summary>
public class HealthBar : MonoBehaviour
{
	// The part that is scaled along x with the health.
	public Transform bar;
	public Vector3 offset = new Vector3(0, 0.3f, 0);

	[HideInInspector]
	public Transform followTransform;

	private float health = 1f;
	private float fullWidth = -1f;

	public float Health
	{
		get { return health; }
	}

	/// <summary>
	/// Health as a part of the maximum, 0 to 1.
	/// </summary>
	public void SetHealth(float percentage)
	{
		health = Mathf.Clamp01(percentage);
		ScaleBar(bar, ref fullWidth, health);
	}

	/// <summary>
	/// Scales bar along x to health (0 to 1) of its full width, which is taken the first time
	/// (while fullWidth is below 0).
	/// </summary>
	public static void ScaleBar(Transform bar, ref float fullWidth, float health)
	{
		if (bar == null)
		{
			return;
		}
		if (fullWidth < 0)
		{
			fullWidth = bar.localScale.x;
		}
		Vector3 scale = bar.localScale;
		scale.x = fullWidth * health;
		bar.localScale = scale;
	}

	void LateUpdate()
	{
		if (followTransform == null)
		{
			return;
		}
		transform.position = followTransform.position + offset;
		Camera cam = Camera.mainCamera;
		if (cam != null)
		{
			transform.rotation = cam.transform.rotation;
		}
	}
}
