using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// A map played online (LAN or internet game). Its mapID is the single-player map id plus 10000.
/// </summary>
public class MultiMapData
{
    [XmlAttributeAttribute]
    public int mapID;
    [XmlAttributeAttribute]
    public int Level;
    [XmlAttributeAttribute]
    public int MaxPlayer;
    [XmlAttributeAttribute]
    public GamePlayMode MapType;

    public static List<MultiMapData> LoadData(string xmlString)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(List<MultiMapData>));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(stream) as List<MultiMapData>;
    }
}
