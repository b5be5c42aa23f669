using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// One daily task, from the DailyTask table. It counts like an Achievement (MainType, Type,
/// Value1, Value2) and pays GainMoney in gold (MoneyType 0) or diamonds (MoneyType 1).
/// </summary>
public class DailyTask
{
    [XmlAttributeAttribute]
    public int Index;
    [XmlAttributeAttribute]
    public int ShowID;
    [XmlAttributeAttribute]
    public int Level;
    [XmlAttributeAttribute]
    public string Name;
    [XmlAttributeAttribute]
    public string Des;
    [XmlAttributeAttribute]
    public int Image;
    [XmlAttributeAttribute]
    public int MainType;
    [XmlAttributeAttribute]
    public int Type;
    [XmlAttributeAttribute]
    public int Value1;
    [XmlAttributeAttribute]
    public int Value2;
    [XmlAttributeAttribute]
    public int GainMoney;
    [XmlAttributeAttribute]
    public int MoneyType;
    [XmlAttributeAttribute]
    public bool HideFlag;

    public static List<DailyTask> LoadData(string xmlString)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(List<DailyTask>));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(stream) as List<DailyTask>;
    }
}
