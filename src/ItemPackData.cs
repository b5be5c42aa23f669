using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// A pack of the ItemPack table: guns and items sold together. Its elements are item ids above
/// 2000 with a count, or gun ids.
/// </summary>
public class ItemPackData : ItemData
{
    [XmlAttributeAttribute]
    public string Describe;
    [XmlAttributeAttribute]
    public int discountRate;            //折扣百分比
    [XmlAttributeAttribute]
    public int levelLock;               //购买需要的角色等级
    [XmlAttributeAttribute]
    public string money;                //礼包的人民币价格，购买成功后返回给支付
    [XmlElement("Element")]
    public List<PackElement> elements = new List<PackElement>();

    public static new List<ItemPackData> LoadData(string xmlString)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(List<ItemPackData>));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(stream) as List<ItemPackData>;
    }
}
