using UnityEngine;

/// <summary>
/// Spawns zombies in a single-player battle: straight through the spawn manager beside it.
/// </summary>
public class LocalSpawnZombieImp : MonoBehaviour, ISpawnZombie
{
	private ZombieSpawnManager spawnManager;

	public GameObject SpawnZombie(int zombieID, Vector3 pos)
	{
		if (spawnManager == null)
		{
			spawnManager = GetComponent<ZombieSpawnManager>();
		}
		return spawnManager.SpawnZombie(zombieID, pos);
	}
}
