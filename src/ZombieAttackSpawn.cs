using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Defend mode: the zombies come in attacks, one wave of the map every attackInterval seconds (the
/// waves go round), each from anywhere on the map, while fewer than maxExistZombieNum are alive.
/// Runs until StopSpawner.
/// </summary>
public class ZombieAttackSpawn : MonoBehaviour
{
	public float attackInterval = 15f;
	public float spawnCD = 0.3f;
	public int maxExistZombieNum = 15;

	[HideInInspector]
	public bool startSpawn;
	[HideInInspector]
	public int attackCount;

	private ZombieSpawnManager spawnManager;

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

	public void StartSpawner()
	{
		if (SpawnManager.waveData == null || SpawnManager.waveData.zombieWaves.Count == 0)
		{
			Debug.Log("ZombieAttackSpawn: the map has no waves");
			return;
		}
		SpawnManager.nearByCreateZombie = false;
		startSpawn = true;
		attackCount = 0;
		StartCoroutine(AttackTick());
	}

	public void StopSpawner()
	{
		startSpawn = false;
	}

	private IEnumerator AttackTick()
	{
		while (startSpawn)
		{
			List<WaveInfo> waves = SpawnManager.waveData.zombieWaves;
			WaveInfo wave = waves[attackCount % waves.Count];
			attackCount++;
			foreach (WaveZombie zombie in wave.zombieList)
			{
				for (int i = 0; i < zombie.num; i++)
				{
					// Waits while the map is full, so no zombie of the attack is lost.
					while (startSpawn && SpawnManager.CurrentAliveZombieNum >= maxExistZombieNum)
					{
						yield return new WaitForSeconds(spawnCD);
					}
					if (!startSpawn)
					{
						yield break;
					}
					SpawnManager.SpawnZombie(zombie.zombieID, SpawnManager.RandomPosition(SpawnStrategy.Global));
					yield return new WaitForSeconds(spawnCD);
				}
			}
			yield return new WaitForSeconds(attackInterval);
		}
	}
}
