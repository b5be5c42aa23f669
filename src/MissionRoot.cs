using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// The Mission table: &lt;MissionRoot&gt; holding one &lt;Mission&gt; per task.
/// </summary>
[XmlRoot("MissionRoot")]
public class MissionRoot
{
    [XmlElement("Mission")]
    public List<MissionData> Mission = new List<MissionData>();

    /// <summary>
    /// Parses the whole table from one XML string. XmlElement puts each Mission directly under the
    /// root, with no wrapper element.
    /// </summary>
    public static MissionRoot LoadData(string xmlString)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(MissionRoot));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(stream) as MissionRoot;
    }
}
