using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// One row of the Item table: a battle item (ids 2001 and up). ItemPackData rows (ids above 2100)
/// share these fields.
/// </summary>
public class ItemData
{
    [XmlAttributeAttribute]
    public int ItemID;
    [XmlAttributeAttribute]
    public string ItemName;
    [XmlAttributeAttribute]
    public string ItemDescribe;
    [XmlAttributeAttribute]
    public int Price;
    [XmlAttributeAttribute]
    public int BuyType;                 //0：金币 1：钻石
    [XmlAttributeAttribute]
    public int onSale;                  //1：关卡前推荐
    [XmlAttributeAttribute]
    public float Duration;              //道具效果持续秒数

    public static List<ItemData> LoadData(string xmlString)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(List<ItemData>));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(stream) as List<ItemData>;
    }
}
