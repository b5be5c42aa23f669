using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One map task of the Mission table. ObjMainType says what is counted (1 a condition checked at
/// the end, 2 pickups, 3 destroyed objects, 4 kills); ObjType narrows it (CompleteType or
/// KillType); ObjValue1 lists the target ids or values, comma separated; ObjValue2 is the count
/// needed.
/// </summary>
public class MissionData
{
    [XmlAttributeAttribute]
    public int Index;
    [XmlAttributeAttribute]
    public string Des;
    [XmlAttributeAttribute]
    public int Image;
    [XmlAttributeAttribute]
    public int ObjMainType;
    [XmlAttributeAttribute]
    public int ObjType;
    [XmlAttributeAttribute]
    public string ObjValue1;
    [XmlAttributeAttribute]
    public int ObjValue2;
    [XmlAttributeAttribute]
    public int ClearFlag;               //1：离开关卡时清空进度
    [XmlAttributeAttribute]
    public int GainGold;
    [XmlAttributeAttribute]
    public int GainExp;

    // ObjValue1 parsed to numbers; StaticGameData fills it on load.
    [XmlIgnore]
    public List<int> ObjTarget;
}
