using UnityEngine;

/// <summary>
/// Endless mode: the map's waves come again and again, each round with zombies one level higher,
/// until the player dies.
/// </summary>
public class ZombieEndlessWaveSpawn : ZombieWaveSpawn
{
	[HideInInspector]
	public int playedWaveCount;

	public override void StartSpawner(ISpawnZombie spawnImp)
	{
		playedWaveCount = 0;
		isKillZombieMode = false;
		base.StartSpawner(spawnImp);
	}

	protected override bool CheckNewWaveInfo()
	{
		if (SpawnManager.waveData.zombieWaves.Count == 0)
		{
			return true;
		}
		if (currentWaveIndex >= SpawnManager.waveData.zombieWaves.Count)
		{
			// A new round: the same waves, stronger zombies.
			currentWaveIndex = 0;
			SpawnManager.zombieLevel++;
		}
		playedWaveCount++;
		return false;
	}
}
