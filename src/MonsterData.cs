using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// One zombie kind of the Monster table. HP, Atk, Gold, Exp and Point are base values that
/// EnemyStatus scales by the map level; ModelID picks the prefab Zombie/zombie_&lt;ModelID&gt;.
/// </summary>
public class MonsterData
{
    [XmlAttributeAttribute]
    public int MonsterID;
    [XmlAttributeAttribute]
    public string MonsterName;
    [XmlAttributeAttribute]
    public int ModelID;
    [XmlAttributeAttribute]
    public float HP;
    [XmlAttributeAttribute]
    public float Atk;
    [XmlAttributeAttribute]
    public float Def;                   //减伤百分比
    [XmlAttributeAttribute]
    public float AtkRange;
    [XmlAttributeAttribute]
    public float MSpeed;
    [XmlAttributeAttribute]
    public int Gold;
    [XmlAttributeAttribute]
    public int Exp;
    [XmlAttributeAttribute]
    public int Point;
    [XmlAttributeAttribute]
    public float DropOdds;              //掉落金币的几率
    [XmlAttributeAttribute]
    public float OnHitDmgPer;           //受击硬直所需伤害占血量的比例

    public static List<MonsterData> LoadMonsterData(string xmlString)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(List<MonsterData>));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(stream) as List<MonsterData>;
    }
}
