using System.Xml.Serialization;

/// <summary>
/// The gift bag of one login day: gold, diamonds and items. GainItemId and ItemNum are space
/// separated lists that go in pairs.
/// </summary>
public class DailyGainS
{
    [XmlAttributeAttribute]
    public int Day;
    [XmlAttributeAttribute]
    public int GainGold;
    [XmlAttributeAttribute]
    public int GainMoney;
    [XmlAttributeAttribute]
    public string GainItemId = string.Empty;
    [XmlAttributeAttribute]
    public string ItemNum = string.Empty;
}
