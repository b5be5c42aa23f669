using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Zombies without end for the modes that are won another way (escape, collect, gather, destroy,
/// survival): one every spawnCD while fewer than maxExistZombieNum are alive, of the map's wave
/// zombie types (as often as the waves have them), until StopSpawner.
/// </summary>
public class ZombieContinuousSpawn : MonoBehaviour
{
	public float spawnCD = 1.0f;
	public int maxExistZombieNum = 10;
	public SpawnStrategy strategy = SpawnStrategy.Nearby;
	public bool nearByCreateZombie = true;

	[HideInInspector]
	public bool startSpawn;

	private ZombieSpawnManager spawnManager;
	private List<int> zombiePool = new List<int>();

	protected ZombieSpawnManager SpawnManager
	{
		get
		{
			if (!spawnManager)
			{
				spawnManager = GetComponent<ZombieSpawnManager>();
			}
			return spawnManager;
		}
	}

	public int SpawnedCount { get; private set; }

	public void StartSpawner()
	{
		zombiePool = WaveZombiePool(SpawnManager.waveData);
		if (zombiePool.Count == 0)
		{
			Debug.Log("ZombieContinuousSpawn: the map has no wave zombies");
			return;
		}
		SpawnManager.nearByCreateZombie = nearByCreateZombie;
		startSpawn = true;
		StartCoroutine(SpawnTick());
	}

	public void StopSpawner()
	{
		startSpawn = false;
	}

	private IEnumerator SpawnTick()
	{
		while (startSpawn)
		{
			yield return new WaitForSeconds(spawnCD);
			if (!startSpawn)
			{
				yield break;
			}
			if (SpawnManager.CurrentAliveZombieNum < maxExistZombieNum)
			{
				int zombieID = zombiePool[Random.Range(0, zombiePool.Count)];
				SpawnManager.SpawnZombie(zombieID, SpawnManager.RandomPosition(strategy));
				SpawnedCount++;
			}
		}
	}

	/// <summary>
	/// Every zombie type of the waves, once for each zombie the waves have of it.
	/// </summary>
	public static List<int> WaveZombiePool(MonsterWaveData waveData)
	{
		List<int> pool = new List<int>();
		if (waveData == null)
		{
			return pool;
		}
		foreach (WaveInfo wave in waveData.zombieWaves)
		{
			foreach (WaveZombie zombie in wave.zombieList)
			{
				for (int i = 0; i < zombie.num; i++)
				{
					pool.Add(zombie.zombieID);
				}
			}
		}
		return pool;
	}
}
