using System.Xml.Serialization;

/// <summary>
/// One entry of a pack: an item id above 2000 with its count, or a gun id (count 1).
/// </summary>
public class PackElement
{
    [XmlAttributeAttribute]
    public int elemID;
    [XmlAttributeAttribute]
    public int num = 1;
}
