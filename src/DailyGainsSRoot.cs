using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// The gift table (DailyGain1): the login gift bags by day, then the top-up reward tiers.
/// </summary>
[XmlRoot("DailyGainsSRoot")]
public class DailyGainsSRoot
{
    [XmlElement("DailyGainS")]
    public List<DailyGainS> DailyGainS = new List<DailyGainS>();
    [XmlElement("DailyGainS1")]
    public List<DailyGainS1> DailyGainS1 = new List<DailyGainS1>();

    public static DailyGainsSRoot NewLoadData(string xmlString)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(DailyGainsSRoot));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(stream) as DailyGainsSRoot;
    }
}
