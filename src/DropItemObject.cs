using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// What a killed zombie or a broken scene object can drop, from the DropItem table. ObjName is
/// "Zombie" + monster id for zombies; ItemIDs and Odds go in pairs (Odds[i] is the chance of
/// ItemIDs[i], 0 to 1).
/// </summary>
public class DropItemObject
{
    [XmlAttributeAttribute]
    public string ObjName;
    [XmlAttributeAttribute]
    public int[] ItemIDs;
    [XmlAttributeAttribute]
    public float[] Odds;

    public static List<DropItemObject> LoadData(string xmlString)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(List<DropItemObject>));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(stream) as List<DropItemObject>;
    }
}
