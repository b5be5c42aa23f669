using UnityEngine;

/// <summary>
/// A pointer that also shows the life of what it points at (the defended turret, a helper): it is
/// always shown, over the thing while in view and at the screen edge otherwise. Its "HealthBar"
/// child is scaled along x with the life.
/// </summary>
public class InstructedHealthObject : InstructedObject
{
	private Transform healthBar;
	private float fullWidth = -1f;
	private float health = 1f;

	public InstructedHealthObject(Transform target, GameObject instructUI)
		: base(target, instructUI)
	{
		if (instructUI != null)
		{
			healthBar = instructUI.transform.FindChild("HealthBar");
		}
	}

	public float Health
	{
		get { return health; }
	}

	public void SetHealth(float percentage)
	{
		health = Mathf.Clamp01(percentage);
		if (healthBar != null)
		{
			if (fullWidth < 0)
			{
				fullWidth = healthBar.localScale.x;
			}
			Vector3 scale = healthBar.localScale;
			scale.x = fullWidth * health;
			healthBar.localScale = scale;
		}
	}

	public override void Update()
	{
		if (instructUI == null)
		{
			return;
		}
		Camera cam = Camera.mainCamera;
		if (target == null || cam == null)
		{
			instructUI.SetActive(false);
			return;
		}
		instructUI.SetActive(true);
		Vector3 vp = cam.WorldToViewportPoint(target.position);
		bool inView = vp.z > 0 && vp.x > 0 && vp.x < 1 && vp.y > 0 && vp.y < 1;
		if (inView)
		{
			SetScreenPosition(new Vector2(vp.x, vp.y));
			if (arrow != null)
			{
				arrow.localRotation = Quaternion.Euler(0, 0, -90);
			}
		}
		else
		{
			PlaceAtEdge(vp);
		}
	}
}
