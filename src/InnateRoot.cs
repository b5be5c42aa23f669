using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// The Innate table: &lt;InnateRoot&gt; holding one &lt;Innate&gt; per talent level.
/// </summary>
[XmlRoot("InnateRoot")]
public class InnateRoot
{
    [XmlElement("Innate")]
    public List<InnateData> Innate = new List<InnateData>();

    public static InnateRoot LoadData(string xmlString)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(InnateRoot));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(stream) as InnateRoot;
    }
}
