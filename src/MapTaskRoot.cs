using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// The MapTask table: &lt;MapTaskRoot&gt; holding one &lt;MapTask&gt; per map.
/// </summary>
[XmlRoot("MapTaskRoot")]
public class MapTaskRoot
{
    [XmlElement("MapTask")]
    public List<MapTaskData> MapTask = new List<MapTaskData>();

    /// <summary>
    /// Parses the whole table from one XML string. XmlElement puts each MapTask directly under the
    /// root, with no wrapper element.
    /// </summary>
    public static MapTaskRoot LoadData(string xmlString)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(MapTaskRoot));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(stream) as MapTaskRoot;
    }
}
