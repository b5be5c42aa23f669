using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// One skill of the Skill table. The per-level arrays are indexed by level - 1: UpgradeLv[1] is
/// the character level needed to reach skill level 2, UpgradePrice[1] its price, and so on.
/// Params holds each level's numbers, levels split by ';' and numbers by ',', e.g. "0.3,5;0.4,6".
/// </summary>
public class SkillData
{
    [XmlAttributeAttribute]
    public int SkillID;
    [XmlAttributeAttribute]
    public int CharID;
    [XmlAttributeAttribute]
    public string SkillName;
    [XmlAttributeAttribute]
    public int SkillType;               //0：被动 1：主动（可拖到技能栏）
    [XmlAttributeAttribute]
    public int MaxSkillLv;
    [XmlAttributeAttribute]
    public int[] UpgradeLv;
    [XmlAttributeAttribute]
    public int[] UpgradePrice;
    [XmlAttributeAttribute]
    public int[] PayType;               //0：金币 1：钻石
    [XmlAttributeAttribute]
    public int[] BuyIgnoreLv;           //越过等级升级的钻石价格
    [XmlAttributeAttribute]
    public float[] CdTime;
    [XmlAttributeAttribute]
    public string Describe;             //描述模板，{0} {1} 为该级的参数
    [XmlAttributeAttribute]
    public string Params;

    public int GetUpgradeLv(int level)
    {
        return At(UpgradeLv, level);
    }

    public int GetUpgradePrice(int level)
    {
        return At(UpgradePrice, level);
    }

    public int GetBuyIgnoreLv(int level)
    {
        return At(BuyIgnoreLv, level);
    }

    public bool UseGold(int level)
    {
        // PayType 0 is gold. Any other value counts as not gold, and a missing list reads as 0,
        // which is gold.
        return At(PayType, level) == 0;
    }

    public float GetCdTime(int level)
    {
        // A skill with no CdTime list has no cooldown.
        if (CdTime == null || CdTime.Length == 0)
        {
            return 0f;
        }
        return CdTime[Index(level, CdTime.Length)];
    }

    public float[] GetParam(int level)
    {
        if (string.IsNullOrEmpty(Params))
        {
            return new float[0];
        }
        string[] levels = Params.Split(';');
        // Empty numbers between commas are dropped, so "0.3,,5" gives two values.
        string[] numbers = levels[Index(level, levels.Length)].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        float[] values = new float[numbers.Length];
        for (int i = 0; i < numbers.Length; i++)
        {
            // Invariant culture makes '.' the decimal point whatever the device locale.
            values[i] = float.Parse(numbers[i].Trim(), CultureInfo.InvariantCulture);
        }
        return values;
    }

    public string GetDescribe(int level)
    {
        if (string.IsNullOrEmpty(Describe))
        {
            return string.Empty;
        }
        float[] values = GetParam(level);
        object[] args = new object[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            args[i] = values[i];
        }
        // Each value fills its {n}. With params "0.3,5", the template "{0} for {1}s" reads 0.3 for
        // 5s, formatted in the current culture.
        return string.Format(Describe, args);
    }

    // Level 0 and levels past the table read the nearest row.
    private static int Index(int level, int length)
    {
        // With 3 rows, levels 0 and 1 read row 0 and level 5 reads row 2.
        int index = level - 1;
        if (index < 0)
        {
            index = 0;
        }
        if (index >= length)
        {
            index = length - 1;
        }
        return index;
    }

    private static int At(int[] values, int level)
    {
        // A missing or empty list reads as 0 at every level.
        if (values == null || values.Length == 0)
        {
            return 0;
        }
        return values[Index(level, values.Length)];
    }

    public static List<SkillData> LoadData(string xmlString)
    {
        // The root is the serializer's default list name, ArrayOfSkillData, with SkillData items.
        // Array attributes are space-separated values.
        XmlSerializer serializer = new XmlSerializer(typeof(List<SkillData>));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(stream) as List<SkillData>;
    }
}
