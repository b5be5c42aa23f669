using System.Xml.Serialization;

/// <summary>
/// One level of one talent from the Innate table. Talent ids are CsConst.INNATE_BASEID + the
/// CharAttr they raise (plus 1); AddNumber is what that level adds.
/// </summary>
public class InnateData
{
    [XmlAttributeAttribute]
    public int InnateID;
    [XmlAttributeAttribute]
    public int InnateLV;
    [XmlAttributeAttribute]
    public string InnateName;
    [XmlAttributeAttribute]
    public string InnateDes;
    [XmlAttributeAttribute]
    public int NeedCharLV;              //升到该级需要的角色等级
    [XmlAttributeAttribute]
    public int PayType;                 //0：金币 1：钻石
    [XmlAttributeAttribute]
    public int Gold;                    //升到该级的价格
    [XmlAttributeAttribute]
    public int BuyIgnoreLv;             //越过等级升级的钻石价格
    [XmlAttributeAttribute]
    public int InnateCDTime;            //升级后的冷却秒数
    [XmlAttributeAttribute]
    public float AddNumber;

    public InnateData()
    {
    }

    // The unlearned level 0 of a talent: its name, adding nothing.
    public InnateData(int id, string name)
    {
        InnateID = id;
        InnateLV = 0;
        InnateName = name;
        InnateDes = string.Empty;
        AddNumber = 0f;
    }
}
