using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// The guns one hero may use and buy, in shop order (Shop table).
/// </summary>
public class CharacterShopData
{
    [XmlAttributeAttribute]
    public int charID;
    [XmlAttributeAttribute]
    public int[] weapons;

    public static List<CharacterShopData> LoadCharacterShopData(string xmlString)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(List<CharacterShopData>));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(stream) as List<CharacterShopData>;
    }
}
