using UnityEngine;

/// <summary>
/// The mine of the mine-zone skill: after armTime it waits for a zombie to come within
/// triggerRange, then blows up, hurting every zombie within radius by up to maxDmg (full at the
/// middle, half at the edge) in the name of setter, and is gone.
/// </summary>
public class Landmine : MonoBehaviour
{
	[HideInInspector]
	public int maxDmg;
	[HideInInspector]
	public float radius = 3;
	[HideInInspector]
	public GameObject setter;

	public float armTime = 0.5f;
	public float triggerRange = 1f;
	public GameObject explosionPrefab;

	private float armLeft;
	private bool exploded;

	public bool Exploded
	{
		get { return exploded; }
	}

	void Start()
	{
		armLeft = armTime;
	}

	void Update()
	{
		if (exploded)
		{
			return;
		}
		if (armLeft > 0)
		{
			armLeft -= Time.deltaTime;
			return;
		}
		foreach (GameObject zombie in LiveZombies())
		{
			if (FlatDistance(zombie.transform.position) <= triggerRange)
			{
				Explode();
				return;
			}
		}
	}

	public void Explode()
	{
		if (exploded)
		{
			return;
		}
		exploded = true;
		foreach (GameObject zombie in LiveZombies())
		{
			float distance = FlatDistance(zombie.transform.position);
			if (distance > radius)
			{
				continue;
			}
			float dmg = maxDmg * (1f - 0.5f * distance / Mathf.Max(radius, 0.01f));
			zombie.SendMessage("ApplyDamage", new BuffDmgInfo(dmg, 1, setter, DamageType.Skill, 0), SendMessageOptions.DontRequireReceiver);
		}
		if (explosionPrefab != null)
		{
			Instantiate(explosionPrefab, transform.position, Quaternion.identity);
		}
		Destroy(gameObject);
	}

	private System.Collections.Generic.List<GameObject> LiveZombies()
	{
		System.Collections.Generic.List<GameObject> list = new System.Collections.Generic.List<GameObject>();
		GameObject[] zombies = FindTag.instance.finds("Zombie", false);
		if (zombies == null)
		{
			return list;
		}
		foreach (GameObject zombie in zombies)
		{
			if (zombie == null || !zombie.activeInHierarchy)
			{
				continue;
			}
			EnemyStatus status = zombie.GetComponent<EnemyStatus>();
			if (status != null && !status.alive)
			{
				continue;
			}
			list.Add(zombie);
		}
		return list;
	}

	private float FlatDistance(Vector3 pos)
	{
		Vector3 delta = pos - transform.position;
		delta.y = 0;
		return delta.magnitude;
	}
}
