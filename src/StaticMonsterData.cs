/*
 * Defines XML-serialized rows for experience levels, per-level character and monster stats, charge
 * packs and maps. Static loaders parse a UTF-8 XML string into a list through XmlSerializer.
 * StaticGameData calls these loaders on text assets and indexes the results. The loaders catch
 * nothing, so malformed XML surfaces as an InvalidOperationException from Deserialize.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Linq;
using System.Xml.Serialization;
using JsonFx.Json;
using UnityEngine;

public class LevelExpData
{
    [XmlAttributeAttribute]
    public int level;

    [XmlAttributeAttribute]
    public int exp;

    [XmlAttributeAttribute]
    public int QLevel;

    public static List<LevelExpData> LoadLevelExpData(string xmlString)
    {
        Debug.Log("读取经验配置表格");
        // With no XmlRoot attribute, the root element expected for List<LevelExpData> is
        // ArrayOfLevelExpData, with each row's fields read from attributes.
        XmlSerializer serializer = new XmlSerializer(typeof(List<LevelExpData>));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(stream) as List<LevelExpData>;
    }

}
[Serializable]
public class LevelData {
    [XmlAttributeAttribute]
    public int LV;
    [XmlAttributeAttribute]
    public int HP;                //怪物或人物总血量
    [XmlAttributeAttribute]
    public float ATK;				//怪物或人物攻击力
    [XmlAttributeAttribute]
    public int DEF;				//怪物或人物防御力
    [XmlAttributeAttribute]
    public int Range;				//攻防范围
    [XmlAttributeAttribute]
    public float Hit;				//命中（体现在弹夹中每个子弹的距离中心点的可偏差大小）
    [XmlAttributeAttribute]
    public float Crit;			//武器暴击伤害（预处理）
    [XmlAttributeAttribute]
    public float CritRate;			//武器暴击几率
    [XmlAttributeAttribute]
    public float MSpeed;			//走路快慢系数
    [XmlAttributeAttribute]
    public int Load;				//武器装弹数据
    [XmlAttributeAttribute]
    public int Qleve;				//充值数据对应id：钻石数量

    /// <summary>
    /// Prints only LV, HP, ATK and DEF, one per line.
    /// </summary>
    public override string ToString()
    {
        return "level : " + LV + '\n'
                + "hp : " + HP + '\n'
                + "attack : " + ATK + '\n'
                + "defense : " + DEF + '\n';
    }
};

public class CharacterDataSet
{
    [XmlAttributeAttribute]
    public int CharID;
    [XmlAttributeAttribute]
    public string CharName;

    /// <summary>
    /// StaticGameData reads AllLevels[level - 1], so row order, not the LV value, decides which
    /// stats a level gets.
    /// </summary>
    public List<LevelData> AllLevels;

    /// <summary>
    /// Same deserialization pattern as LoadLevelExpData, with root element ArrayOfCharacterDataSet.
    /// </summary>
    public static List<CharacterDataSet> LoadCharacterDataSet(string xmlString)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(List<CharacterDataSet>));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(stream) as List<CharacterDataSet>;
    }
    public override string ToString()
    {
        // A header line of name and ID, then each level's text appended in order.
        StringBuilder build = new StringBuilder(CharName + " : " + CharID + '\n');
        foreach (LevelData level in AllLevels)
        {
            build.Append(level.ToString());
        }
        return build.ToString();
    }
};

/// <summary>
/// 充值数据
/// </summary>
[Serializable]
public class ChargeData
{
    [XmlAttributeAttribute]
    public string id;           //默认充值金额
    [XmlAttributeAttribute]
    public string packId;

    [XmlAttributeAttribute]
    public int packType;        //充值类型1：月卡，2：游戏内钻石

    public override string ToString()
    {
        return "id : " + id + '\n'
                + "packId : " + packId + '\n'
                + "packType : " + packType;
    }
};

/// <summary>
/// 充值数据库
/// </summary>
public class ChargeDataSet
{
    [XmlAttributeAttribute]
    public int ChargeID;
    [XmlAttributeAttribute]
    public string ChargeName;

    /// <summary>
    /// Searched in order by StaticGameData's charge lookups; GetChargeListIndex reports positions
    /// in this list counted from 1.
    /// </summary>
    public List<ChargeData> ChargeDesc;

    public static List<ChargeDataSet> LoadChargeDataSet(string xmlString)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(List<ChargeDataSet>));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(stream) as List<ChargeDataSet>;
    }
    public override string ToString()
    {
        StringBuilder build = new StringBuilder(ChargeName + " : " + ChargeID + '\n');
        foreach (ChargeData charge in ChargeDesc)
        {
            build.Append(charge.ToString());
        }
        return build.ToString();
    }
};

public class MapData
{
    [XmlAttributeAttribute]
    public int mapID;
    [XmlAttributeAttribute]
    public int GainExp;
    [XmlAttributeAttribute]
    public int GainMoney;
    [XmlAttributeAttribute]
    public int MinTime;
    [XmlAttributeAttribute]
    public int MaxTime;
    [XmlAttributeAttribute]
    public int Level;
    [XmlAttributeAttribute]
    public int[] Recommend;
    [XmlAttributeAttribute]
    public GamePlayMode MapType;

    public static int GetSceneID(int mapID)
    {
        // Integer division drops the map number: 203 gives scene 2, which
        // StaticGameData.GetMapData turns into SceneDatas[1].
        return mapID / 100;
    }
}
