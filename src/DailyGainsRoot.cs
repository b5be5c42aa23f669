using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// The sign-in table (DailyGain): the day bonuses in order, then the everyday reward.
/// </summary>
[XmlRoot("DailyGainsRoot")]
public class DailyGainsRoot
{
    [XmlElement("DailyGain")]
    public List<DailyGain> DailyGain = new List<DailyGain>();
    [XmlElement("DailyGain1")]
    public DailyGain1 DailyGain1;

    public static DailyGainsRoot LoadData(string xmlString)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(DailyGainsRoot));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(stream) as DailyGainsRoot;
    }
}
