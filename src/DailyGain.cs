using System.Xml.Serialization;

/// <summary>
/// The diamond bonus of one of the first seven sign-ins (DailyGain table, in day order).
/// </summary>
public class DailyGain
{
    [XmlAttributeAttribute]
    public int Day;
    [XmlAttributeAttribute]
    public int GainMoney;
}
