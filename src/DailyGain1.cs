using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// What every daily sign-in gives: gold and a list of items.
/// </summary>
public class DailyGain1
{
    public class ItemUnit
    {
        [XmlAttributeAttribute]
        public int ItemId;
        [XmlAttributeAttribute]
        public int ItemNum;
    }

    [XmlAttributeAttribute]
    public int GainGold;
    [XmlElement("Item")]
    public List<ItemUnit> ItemList = new List<ItemUnit>();
}
