using UnityEngine;

/// <summary>
/// Something a zombie may go for, seen from that zombie: how far it is (to its edge, on the
/// ground plane), which way, and how much the zombie hates it. UpdateValue refreshes them.
/// </summary>
public class AvaliableTarget
{
	public Transform targetTransform;
	public DamagableObject targetInfo;

	private Transform selfTransform;
	private float distance;
	private Vector3 dir = Vector3.forward;

	/// <summary>
	/// A target not yet pointing at anything.
	/// </summary>
	public AvaliableTarget()
	{
	}

	public AvaliableTarget(GameObject target, Transform self)
	{
		targetTransform = target.transform;
		targetInfo = target.GetComponent<DamagableObject>();
		selfTransform = self;
		UpdateValue();
	}

	public float Distance
	{
		get { return distance; }
	}

	/// <summary>
	/// The flat unit direction from the zombie to the target.
	/// </summary>
	public Vector3 toDir
	{
		get { return dir; }
	}

	/// <summary>
	/// Base hate minus the hate coefficient for every unit away, so a nearer target of the same
	/// kind is hated more.
	/// </summary>
	public float HateValue
	{
		get
		{
			if (targetInfo == null)
			{
				return -distance;
			}
			return targetInfo.baseHate - targetInfo.hateCoeff * distance;
		}
	}

	public void UpdateValue()
	{
		if (targetTransform == null || selfTransform == null)
		{
			return;
		}
		Vector3 delta = targetTransform.position - selfTransform.position;
		delta.y = 0;
		float radius = targetInfo != null ? targetInfo.selfRadium : 0;
		distance = Mathf.Max(0, delta.magnitude - radius);
		if (delta.sqrMagnitude > 0.0001f)
		{
			dir = delta.normalized;
		}
	}
}
