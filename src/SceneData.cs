using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// One chapter of the Map table: the Unity scene its maps are played in, the stars that open it,
/// and its maps in order. Chapters are listed by id, so SceneDatas[id - 1] is chapter id.
/// </summary>
public class SceneData
{
    [XmlAttributeAttribute]
    public int sceneID;
    [XmlAttributeAttribute]
    public string sceneName;
    [XmlAttributeAttribute]
    public int unlockStar;
    [XmlElement("Map")]
    public List<MapData> maps = new List<MapData>();

    public static List<SceneData> LoadData(string xmlString)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(List<SceneData>));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(stream) as List<SceneData>;
    }
}
