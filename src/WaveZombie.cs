using System;
using System.Xml.Serialization;

/// <summary>
/// One entry of a wave in the MonsterWave table: how many zombies of a monster type it has.
/// </summary>
[Serializable]
public class WaveZombie
{
	[XmlAttributeAttribute]
	public int zombieID;
	[XmlAttributeAttribute]
	public int num;
}
