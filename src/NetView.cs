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
	/// A new battle numbers its zombies from the start again.
	/// </summary>
	public static void ResetZombieIDs()
	{
		nextZombieID = FirstZombieID;
	}
}
