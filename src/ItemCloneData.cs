using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// A row of the ItemClone table: a gift of gold, diamonds and an item count.
/// </summary>
public class ItemCloneData
{
    [XmlAttributeAttribute]
    public int ItemID;
    [XmlAttributeAttribute]
    public string ItemName;
    [XmlAttributeAttribute]
    public int Gold;
    [XmlAttributeAttribute]
    public int Diamond;
    [XmlAttributeAttribute]
    public int Number;

    public static List<ItemCloneData> LoadData(string xmlString)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(List<ItemCloneData>));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(stream) as List<ItemCloneData>;
    }
}
