using System.Collections.Generic;
using System.Globalization;
using System.Xml;

/// <summary>
/// The waves of one map, from the MonsterWave table:
/// &lt;MonsterWaves&gt;&lt;Map mapID="101"&gt;&lt;Wave&gt;&lt;Zombie id="1" num="5"/&gt;...&lt;/Wave&gt;...&lt;/Map&gt;...
/// </summary>
public class MonsterWaveData
{
    public int mapID;
    public List<WaveInfo> zombieWaves = new List<WaveInfo>();

    public static List<MonsterWaveData> LoadMonsterWaveData(string xmlString)
    {
        XmlDocument doc = new XmlDocument();
        // With no resolver, nothing outside the string is fetched while loading.
        doc.XmlResolver = null;
        doc.LoadXml(xmlString);

        List<MonsterWaveData> list = new List<MonsterWaveData>();
        // Element names are not checked. Any element under the root is a map, under a map a wave,
        // and under a wave a zombie. Comments and text are skipped.
        foreach (XmlNode mapNode in doc.DocumentElement.ChildNodes)
        {
            if (mapNode.NodeType != XmlNodeType.Element)
            {
                continue;
            }
            MonsterWaveData data = new MonsterWaveData();
            data.mapID = ReadInt(mapNode, "mapID");
            foreach (XmlNode waveNode in mapNode.ChildNodes)
            {
                if (waveNode.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                WaveInfo wave = new WaveInfo();
                foreach (XmlNode zombieNode in waveNode.ChildNodes)
                {
                    if (zombieNode.NodeType != XmlNodeType.Element)
                    {
                        continue;
                    }
                    WaveZombie zombie = new WaveZombie();
                    zombie.zombieID = ReadInt(zombieNode, "id");
                    zombie.num = ReadInt(zombieNode, "num");
                    wave.zombieList.Add(zombie);
                }
                data.zombieWaves.Add(wave);
            }
            list.Add(data);
        }
        return list;
    }

    private static int ReadInt(XmlNode node, string name)
    {
        XmlAttribute attr = node.Attributes[name];
        // A missing attribute reads as 0. A present attribute must be a plain integer, parsed the
        // same in every culture, or Parse throws.
        return attr == null ? 0 : int.Parse(attr.Value, CultureInfo.InvariantCulture);
    }
}
