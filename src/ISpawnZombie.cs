using UnityEngine;

/// <summary>
/// Puts one zombie of a monster type into the battle at a position; the spawners ask through this.
/// </summary>
public interface ISpawnZombie
{
	GameObject SpawnZombie(int zombieID, Vector3 pos);
}
