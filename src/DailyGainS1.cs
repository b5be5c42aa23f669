using System.Xml.Serialization;

/// <summary>
/// One tier of the top-up rewards: gold, diamonds, a gun (0 for none) and items. GainItemIDs and
/// ItemNum are space separated lists that go in pairs; item id 4 stands for unlocking hero 4.
/// </summary>
public class DailyGainS1
{
    [XmlAttributeAttribute]
    public int GainGold;
    [XmlAttributeAttribute]
    public int GainMoney;
    [XmlAttributeAttribute]
    public int GainWeapon;
    [XmlAttributeAttribute]
    public string GainItemIDs = string.Empty;
    [XmlAttributeAttribute]
    public string ItemNum = string.Empty;
}
