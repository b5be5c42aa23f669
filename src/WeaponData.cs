using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// One gun of the WeaponInfo table. The per-grade arrays (dmg, atkRate, loaderSize, power) are
/// indexed by the gun's upgrade grade, 0 to 6; upgradeGold[g] is the price of going from grade g
/// to g + 1.
/// </summary>
public class WeaponData
{
    [XmlAttributeAttribute]
    public int id;
    [XmlAttributeAttribute]
    public string WeaponName;
    [XmlAttributeAttribute]
    public string WeaponDescribe;
    [XmlAttributeAttribute]
    public string modelName;            //枪模型与图标的名字
    [XmlAttributeAttribute]
    public string weaponType;           //角色模型按 charName-weaponType 区分
    [XmlAttributeAttribute]
    public int payType;                 //0：金币 其他：钻石
    [XmlAttributeAttribute]
    public int Price;
    [XmlAttributeAttribute]
    public int ignoreLvPrice;           //越过等级购买的钻石价格
    [XmlAttributeAttribute]
    public int LevelLock;               //购买需要的角色等级
    [XmlAttributeAttribute]
    public int onSale;                  //1：参加促销
    [XmlAttributeAttribute]
    public int discount;                //折扣百分比，30 即减 30%
    [XmlAttributeAttribute]
    public int starGrade;
    [XmlAttributeAttribute]
    public float speed;                 //子弹速度
    [XmlAttributeAttribute]
    public float randomRange;           //散布
    [XmlAttributeAttribute]
    public float angle;                 //散弹枪的扇形角度
    [XmlAttributeAttribute]
    public int roundSize;               //散弹枪每发的子弹数
    [XmlAttributeAttribute]
    public float[] dmg;
    [XmlAttributeAttribute]
    public float[] atkRate;
    [XmlAttributeAttribute]
    public int[] loaderSize;
    [XmlAttributeAttribute]
    public int[] power;
    [XmlAttributeAttribute]
    public int[] upgradeGold;

    // A grade past the table pays the last listed price.
    public int GetUpgradeGold(int grade)
    {
        // With no table, an upgrade costs 0. Example with upgradeGold {100, 200, 400}: grade -1
        // pays 100, and grade 5 pays 400.
        if (upgradeGold == null || upgradeGold.Length == 0)
        {
            return 0;
        }
        if (grade < 0)
        {
            grade = 0;
        }
        if (grade >= upgradeGold.Length)
        {
            grade = upgradeGold.Length - 1;
        }
        return upgradeGold[grade];
    }

    public static List<WeaponData> LoadWeaponData(string xmlString)
    {
        // The root element must be XmlSerializer's default for List<WeaponData>,
        // ArrayOfWeaponData. Any other root makes Deserialize throw InvalidOperationException.
        XmlSerializer serializer = new XmlSerializer(typeof(List<WeaponData>));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(stream) as List<WeaponData>;
    }

    public override string ToString()
    {
        return "weapon " + id + " : " + WeaponName + " (" + weaponType + ")";
    }
}
