using System.Collections.Generic;

/// <summary>
/// One wave of a map: which zombies come and how many of each.
/// </summary>
public class WaveInfo
{
    public List<WaveZombie> zombieList = new List<WaveZombie>();
}
