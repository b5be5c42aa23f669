using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// One level of one achievement, from the Achievement table. Index is ShowID * 10 + Level, so the
/// levels of one achievement line up (ShowID 3 has 31, 32, 33...). MainType and Type say what is
/// counted (see AchieveModule); Value1 is a threshold or target id and Value2 the count needed.
/// GainMoney is paid in diamonds.
/// </summary>
public class Achievement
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
    public bool HideFlag;               //隐藏成就：完成后才显示

    public static List<Achievement> LoadData(string xmlString)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(List<Achievement>));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(stream) as List<Achievement>;
    }
}
