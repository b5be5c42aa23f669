/// <summary>
/// A map's rule set, read by name from the MapType attribute of the Map table.
/// </summary>
public enum GamePlayMode
{
    KillZombie,
    Survival,
    Defend,
    Escape,
    Escort,
    DestroyObj,
    Collect,
    Gather,
    KillBoss,
    Endless,
}
