using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A zombie burrow: a breakable target from which zombies of the map's waves crawl out, one every
/// spawnInterval seconds while fewer than maxExistZombieNum are alive, until it is broken.
/// Auto-aim prefers burrows to other targets.
/// </summary>
public class DamagableBurrow : MonoBehaviour
{
	public float spawnInterval = 6f;
	public int maxExistZombieNum = 10;
	public float spawnRange = 1.5f;

	private DamagableItem item;
	private ZombieSpawnManager spawnManager;
	private List<int> zombiePool;
	private float spawnTimer;

	void Start()
	{
		item = GetComponent<DamagableItem>();
		spawnTimer = spawnInterval;
	}

	void Update()
	{
		if (item != null && item.Life <= 0)
		{
			enabled = false;
			return;
		}
		spawnTimer -= Time.deltaTime;
		if (spawnTimer > 0)
		{
			return;
		}
		spawnTimer = spawnInterval;
		SpawnOne();
	}

	private void SpawnOne()
	{
		if (spawnManager == null)
		{
			GameObject spawner = FindTag.instance.find("ZombieSpawner", false);
			spawnManager = spawner != null ? spawner.GetComponent<ZombieSpawnManager>() : null;
			if (spawnManager == null)
			{
				return;
			}
			zombiePool = ZombieContinuousSpawn.WaveZombiePool(spawnManager.waveData);
		}
		if (zombiePool.Count == 0 || spawnManager.CurrentAliveZombieNum >= maxExistZombieNum)
		{
			return;
		}
		Vector2 offset = Random.insideUnitCircle * spawnRange;
		Vector3 pos = transform.position + new Vector3(offset.x, 0, offset.y);
		spawnManager.SpawnZombie(zombiePool[Random.Range(0, zombiePool.Count)], pos);
	}

	// Sent by the DamagableItem beside it when it breaks.
	void OnItemDestroyed()
	{
		enabled = false;
	}
}
