using UnityEngine;

/// <summary>
/// A pointer on the battle screen to something the player should find (a zombie, a target). While
/// the thing is out of view the pointer sits at the edge of the screen on its side, its "Arrow"
/// child turned towards it; while it is in view the pointer hides. The pointer lives on the NGUI
/// main panel, whose layout is 1024 x 768 with y going down from 0.
/// </summary>
public class InstructedObject
{
	public const float ScreenWidth = 1024f;
	public const float ScreenHeight = 768f;
	// How far from the edge the pointer stays, as a part of the screen.
	public const float EdgeMargin = 0.06f;

	public Transform target;
	public GameObject instructUI;

	protected Transform arrow;

	public InstructedObject(Transform target, GameObject instructUI)
	{
		this.target = target;
		this.instructUI = instructUI;
		if (instructUI != null)
		{
			arrow = instructUI.transform.FindChild("Arrow");
		}
	}

	public virtual void Update()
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
		Vector3 vp = cam.WorldToViewportPoint(target.position);
		bool inView = vp.z > 0 && vp.x > 0 && vp.x < 1 && vp.y > 0 && vp.y < 1;
		Place(vp, inView);
	}

	// Shows the pointer at the edge while the target (at viewport point vp) is out of view.
	protected virtual void Place(Vector3 vp, bool inView)
	{
		instructUI.SetActive(!inView);
		if (!inView)
		{
			PlaceAtEdge(vp);
		}
	}

	/// <summary>
	/// Takes the pointer off the screen for good.
	/// </summary>
	public virtual void RemoveInstructor()
	{
		if (instructUI != null)
		{
			Object.Destroy(instructUI);
			instructUI = null;
		}
	}

	// Puts the pointer where the line from the screen's middle to the target leaves the screen.
	protected void PlaceAtEdge(Vector3 vp)
	{
		Vector2 dir = new Vector2(vp.x - 0.5f, vp.y - 0.5f);
		if (vp.z < 0)
		{
			// Behind the camera the projection is mirrored.
			dir = -dir;
		}
		if (dir.sqrMagnitude < 0.000001f)
		{
			dir = new Vector2(0, -1);
		}
		float half = 0.5f - EdgeMargin;
		float scale = half / Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y));
		Vector2 edge = new Vector2(0.5f, 0.5f) + dir * scale;
		SetScreenPosition(edge);
		if (arrow != null)
		{
			float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
			arrow.localRotation = Quaternion.Euler(0, 0, angle);
		}
	}

	// Viewport point (0..1, y up) to the panel's layout (y down from 0).
	protected void SetScreenPosition(Vector2 viewport)
	{
		instructUI.transform.localPosition = new Vector3(viewport.x * ScreenWidth, -(1f - viewport.y) * ScreenHeight, 0);
	}
}
