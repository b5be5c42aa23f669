/// <summary>
/// Where ZombieSpawnManager.RandomPosition puts a new zombie.
/// </summary>
public enum SpawnStrategy
{
	CloseAround,
	Global,
	Nearby,
}
