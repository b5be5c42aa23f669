using UnityEngine;

/// <summary>
/// The network view put on networked players and zombies. Zombies get their ids from NextZombieID
/// in the order they are made, which is the same on every client.
/// </summary>
public class NetView : WNetworkViewBase
{
	public const uint FirstZombieID = 10000;

	private static uint nextZombieID = FirstZombieID;

	public static uint NextZombieID()
	{
		return nextZombieID++;
	}

	/// <summary>
	/// The zombie's view; one with the next zombie id is added when it has none.
	/// </summary>
	public static NetView OfZombie(GameObject zombie)
	{
		NetView view = zombie.GetComponent<NetView>();
		if (view == null)
		{
			view = zombie.AddComponent<NetView>();
			view.ViewID = NextZombieID();
		}
		return view;
	}

	/// <summary>
	/// A new battle numbers its zombies from the start again.
	/// </summary>
	public static void ResetZombieIDs()
	{
		nextZombieID = FirstZombieID;
	}
}
