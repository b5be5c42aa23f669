using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// A tip shown while a level loads (LoadingInfo table); NeedLevel is the hero level from which it
/// may be shown.
/// </summary>
public class LoadingInfo
{
    [XmlAttributeAttribute]
    public int id;
    [XmlAttributeAttribute]
    public int NeedLevel;
    [XmlAttributeAttribute]
    public string Info;

    public static List<LoadingInfo> LoadData(string xmlString)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(List<LoadingInfo>));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(stream) as List<LoadingInfo>;
    }
}
