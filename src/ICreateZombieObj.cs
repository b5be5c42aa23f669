using UnityEngine;

/// <summary>
/// Makes a new zombie object for a monster type with the controller of its side attached; the
/// caller places it.
/// </summary>
public interface ICreateZombieObj
{
	GameObject InstantiateNewZombie(int zombieTypeID);
}
