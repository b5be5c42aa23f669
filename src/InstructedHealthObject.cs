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
		HealthBar.ScaleBar(healthBar, ref fullWidth, health);
	}

	protected override void Place(Vector3 vp, bool inView)
	{
		instructUI.SetActive(true);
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
