/*
 * Serves the static game tables (shop, monsters, maps, skills, weapons, missions, items, innate
 * talents, achievements, daily tasks, sign-in rewards, charge packs) from text assets under
 * Unity's Resources folder. Each table is parsed on the first read of its property and cached in a
 * private static field. Most dictionary properties key rows by an ID taken from the parsed data.
 * Some build on another property, such as WeaponDataSet on WeaponDataList and CharSkillData on
 * CharLevelDataSetList. The API methods at the end only read through these properties, so callers
 * need no explicit load step. Resources.Load returns null for a missing asset, which makes the
 * following txt.text throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using JsonFx.Json;

using UnityEngine;

public static class StaticGameData
{
    /// <summary>
    /// Each cache field stays null until its property is first read, and nothing in the class sets
    /// one back to null, so a successful load is parsed only once.
    /// </summary>
    private static List<CharacterDataSet> charDataSetList;
    private static List<ChargeDataSet> chargeDataSetList;
    private static List<SceneData> sceneDatas;
    private static List<WeaponData> weaponDataList;
    private static List<LoadingInfo> loadingInfoList;
    private static List<MultiMapData> multiMapDataList;

    private static Dictionary<int, MonsterData> monsterDatas;
    private static Dictionary<int, MonsterWaveData> monsterWaves;
    private static Dictionary<int, CharacterShopData> shopWeapons;
    private static Dictionary<int, WeaponData> weaponDataSet;
    private static Dictionary<int, List<SkillData>> skillData;
    private static Dictionary<int, MissionData> missionMap;
    private static Dictionary<int, MapTaskData> mapTaskMap;
    private static Dictionary<int, ItemData> itemMap;
    private static Dictionary<int, ItemCloneData> itemCloneMap;
    private static Dictionary<int, ItemPackData> itemPackMap;
    private static Dictionary<InnateKey, InnateData> innateMap;
    private static Dictionary<string, DropItemObject> dropItemObjMap;

    private static List<Achievement> achievementList;
    /// <summary>
    /// Filled only inside the AchievementList getter, so it is null until that property has run;
    /// GetAchievement reads AchievementList first for this reason.
    /// </summary>
    private static Dictionary<int, Achievement> AchievementDatas;

    private static List<DailyTask> dailyTaskList;
    /// <summary>
    /// Same pairing as AchievementDatas: this map is built only by the DailyTaskList getter.
    /// </summary>
    private static Dictionary<int, DailyTask> DailyTaskDatas;

    private static List<LevelExpData> levelExps = null;

    private static DailyGainsRoot signReward;
    private static DailyGainsSRoot nSignReward;
    /// <summary>
    /// Keyed by charID. When the Shop table has several rows for one charID, the ContainsKey check
    /// keeps the first and drops the rest instead of throwing.
    /// </summary>
    public static Dictionary<int, CharacterShopData> ShopWeapons
    {
        get
        {
            if (shopWeapons == null)
            {
                TextAsset txt = Resources.Load("Shop", typeof(TextAsset)) as TextAsset;
                List<CharacterShopData> tempList = CharacterShopData.LoadCharacterShopData(txt.text);
                shopWeapons = new Dictionary<int, CharacterShopData>();
                foreach (CharacterShopData data in tempList)
                {
                    if (!shopWeapons.ContainsKey(data.charID))
                    {
                        shopWeapons.Add(data.charID, data);
                    }
                }
            }
            return shopWeapons;
        }
    }
    
    /// <summary>
    /// Keyed by mapID, with the same first-row-wins rule for duplicate rows.
    /// </summary>
    public static Dictionary<int, MonsterWaveData> MonsterWaves
    {
        get
        {
            if (monsterWaves == null)
            {
                TextAsset txt = Resources.Load("MonsterWave", typeof(TextAsset)) as TextAsset;
                List<MonsterWaveData> tempList = MonsterWaveData.LoadMonsterWaveData(txt.text);
                monsterWaves = new Dictionary<int, MonsterWaveData>();
                foreach (MonsterWaveData data in tempList)
                {
                    // This reads the MonsterWaves property inside its own getter. It does not
                    // recurse, because monsterWaves was just assigned, so the property returns
                    // that same dictionary.
                    if (!MonsterWaves.ContainsKey(data.mapID))
                    {
                        MonsterWaves.Add(data.mapID, data);
                    }
                }
            }
            return monsterWaves;
        }
    }

    /// <summary>
    /// Keyed by MonsterID, again keeping the first row when IDs repeat.
    /// </summary>
    public static Dictionary<int, MonsterData> MonsterDatas
    {
        get
        {
            if (monsterDatas == null)
            {
                TextAsset txt = Resources.Load("Monster", typeof(TextAsset)) as TextAsset;
                List<MonsterData> tempList = MonsterData.LoadMonsterData(txt.text);
                monsterDatas = new Dictionary<int, MonsterData>();
                foreach (MonsterData data in tempList)
                {
                    if (!monsterDatas.ContainsKey(data.MonsterID))
                    {
                        monsterDatas.Add(data.MonsterID, data);
                    }
                }
            }
            return monsterDatas;
        }
    }

    /// <summary>
    /// Kept as a list because GetMapData indexes it by a position derived from the map ID, so row
    /// order in the Map asset matters.
    /// </summary>
    public static List<SceneData> SceneDatas
    {
        get
        {
            if (sceneDatas == null)
            {
                TextAsset txt = Resources.Load("Map", typeof(TextAsset)) as TextAsset;
                sceneDatas = SceneData.LoadData(txt.text);
            }
            return sceneDatas;
        }
    }

    /// <summary>
    /// Row order matters: GetLevelExp and GetLevelDiamond treat index level - 1 as the row for that
    /// level, regardless of the row's level attribute.
    /// </summary>
    public static List<LevelExpData> LevelExps
    {
        get
        {
            if (levelExps == null)
            {
                TextAsset txt = Resources.Load("Exp", typeof(TextAsset)) as TextAsset;
                levelExps = LevelExpData.LoadLevelExpData(txt.text);
            }
            return levelExps;
        }
    }

    public static List<CharacterDataSet> CharLevelDataSetList
    {
        get
        {
            if (charDataSetList == null)
            {
                TextAsset txt = Resources.Load("Char", typeof(TextAsset)) as TextAsset;
                charDataSetList = CharacterDataSet.LoadCharacterDataSet(txt.text);
            }

            return charDataSetList;
        }
    }

    public static List<ChargeDataSet> ChargeDataSetList
    {
        get
        {
            if (chargeDataSetList == null)
            {
                TextAsset txt = Resources.Load("ChargeItem", typeof(TextAsset)) as TextAsset;
                chargeDataSetList = ChargeDataSet.LoadChargeDataSet(txt.text);
            }
            // Logs on every read, not only on the first load, and each charge lookup below reads
            // this property once per call.
            Debug.Log("chargeDataSetList.count:" + chargeDataSetList.Count);
            return chargeDataSetList;
        }
    }

    /// <summary>
    /// Groups skill rows by CharID. It then gives each CharID of 10 or more in CharLevelDataSetList
    /// that has no rows of its own the entire loaded skill list.
    /// </summary>
    public static Dictionary<int, List<SkillData>> CharSkillData
    {
        get
        {
            if (skillData == null)
            {
                TextAsset txt = Resources.Load("Skill", typeof(TextAsset)) as TextAsset;
                List<SkillData> rst = SkillData.LoadData(txt.text);

                skillData = new Dictionary<int, List<SkillData>>();
                foreach (SkillData data in rst)
                {
                    if (!skillData.ContainsKey(data.CharID))
                    {
                        skillData.Add(data.CharID, new List<SkillData>());
                    }
                    // Rows for one CharID keep the order they have in the Skill asset.
                    skillData[data.CharID].Add(data);
                }
                //暂时没有怪物的技能，使用对应角色的技能代替
                //根据charDataSetList List中的charid判断是角色还是怪物
                foreach (CharacterDataSet data in CharLevelDataSetList)
                {
                    int charid = data.CharID;
                    if (charid >= 10)//怪物的技能
                    {
                        if (!skillData.ContainsKey(charid))
                        {
                            // Every such entry refers to the same rst list instance, which holds
                            // all skill rows, including rows already grouped under other IDs. A
                            // change to that list therefore shows under every one of these keys.
                            // Example: rows for CharIDs 1 and 2, plus CharID 12 in Char with no
                            // rows, gives key 12 both sets of rows.
                            skillData.Add(charid, rst);
                        }
                        else //合并相同的技能列表
                        {
                            skillData[charid].Concat(rst);
                            continue;
                        }
                    }
                }
            }
            return skillData;
        }
    }

    public static List<WeaponData> WeaponDataList
    {
        get
        {
            if (weaponDataList == null)
            {
                TextAsset txt = Resources.Load("WeaponInfo", typeof(TextAsset)) as TextAsset;
                weaponDataList = WeaponData.LoadWeaponData(txt.text);
            }
            return weaponDataList;
        }
    }

    /// <summary>
    /// Built from WeaponDataList and holding the same WeaponData objects. Add throws
    /// ArgumentException if two rows share an id.
    /// </summary>
    public static Dictionary<int, WeaponData> WeaponDataSet
    {
        get
        {
            if (weaponDataSet == null)
            {
                weaponDataSet = new Dictionary<int, WeaponData>();
                foreach (WeaponData data in WeaponDataList)
                {
                    weaponDataSet.Add(data.id, data);
                }
            }
            return weaponDataSet;
        }
    }

    //任务信息
    public static Dictionary<int, MissionData> MissionMap
    {
        // Keyed by Index through Add, so a repeated Index throws ArgumentException.
        get
        {
            if (missionMap == null)
            {
                TextAsset txt = Resources.Load("Mission", typeof(TextAsset)) as TextAsset;
                MissionRoot data = MissionRoot.LoadData(txt.text);
                missionMap = new Dictionary<int, MissionData>();
                foreach (MissionData _data in data.Mission)
                {
                    // ObjValue1 is a comma-separated list of ints that becomes ObjTarget; for
                    // example "101,102" gives [101, 102]. Int32.Parse accepts spaces around a
                    // number, but an empty ObjValue1, or an empty piece as in "101,,", throws
                    // FormatException.
                    string[] _strs = _data.ObjValue1.Split(',');
                    _data.ObjTarget = new List<int>();
                    foreach(string _str in _strs)
                    {
                         _data.ObjTarget.Add(Int32.Parse(_str));
                    }
                    missionMap.Add(_data.Index, _data);
                }
            }
            return missionMap;
        }
    }

    //地图任务信息
    public static Dictionary<int, MapTaskData> MapTaskMap
    {
        get
        {
            if (mapTaskMap == null)
            {
                TextAsset txt = Resources.Load("MapTask", typeof(TextAsset)) as TextAsset;
                MapTaskRoot data = MapTaskRoot.LoadData(txt.text);
                mapTaskMap = new Dictionary<int, MapTaskData>();
                foreach (MapTaskData _data in data.MapTask)
                {
                    _data.m_MissionList = new List<int>();
                    // MissionList is split and parsed the same way as ObjValue1 above, giving
                    // m_MissionList. Map entries are keyed by MapID, which must be unique.
                    string[] _strs = _data.MissionList.Split(',');
                    foreach (string _str in _strs)
                    {
                        _data.m_MissionList.Add(Int32.Parse(_str));
                    }
                    mapTaskMap.Add(_data.MapID, _data);
                }
            }
            return mapTaskMap;
        }
    }
    
    //Item info
    public static Dictionary<int, ItemData> ItemMap
    {
        // Keyed by ItemID via Add, so a repeated ItemID throws. ItemCloneMap and ItemPackMap below
        // follow the same rule.
        get
        {
            if (itemMap == null)
            {
                TextAsset txt = Resources.Load("Item", typeof(TextAsset)) as TextAsset;
                List<ItemData> data = ItemData.LoadData(txt.text);
                itemMap = new Dictionary<int, ItemData>();
                foreach (ItemData _data in data)
                {
                    itemMap.Add(_data.ItemID, _data);
                }
            }
            return itemMap;
        }
    }

    public static Dictionary<int, ItemCloneData> ItemCloneMap
    {
        get
        {
            if (itemCloneMap == null)
            {
                TextAsset txt = Resources.Load("ItemClone", typeof(TextAsset)) as TextAsset;
                List<ItemCloneData> data = ItemCloneData.LoadData(txt.text);
                itemCloneMap = new Dictionary<int, ItemCloneData>();
                foreach (ItemCloneData _data in data)
                {
                    itemCloneMap.Add(_data.ItemID, _data);
                }
            }
            return itemCloneMap;
        }
    }

    /// <summary>
    /// Returns a fresh copy of the map's values on every read, so callers can reorder or trim the
    /// list without touching the cache. The ItemCloneData objects themselves are shared, and their
    /// order follows the dictionary's enumeration.
    /// </summary>
    public static List<ItemCloneData> ItemCloneList
    {
        get
        {
            List<ItemCloneData> dataList = new List<ItemCloneData>(ItemCloneMap.Values);
            return dataList;
        }
    }

    /// <summary>
    /// Same fresh-copy behaviour as ItemCloneList, over ItemMap.
    /// </summary>
    public static List<ItemData> ItemList
    {
        get
        {
            List<ItemData> dataList = new List<ItemData>(ItemMap.Values);
            return dataList;
        }
    }

    //预设背包信息
    public static Dictionary<int, ItemPackData> ItemPackMap
    {
        get
        {
            if (itemPackMap == null)
            {
                TextAsset txt = Resources.Load("ItemPack", typeof(TextAsset)) as TextAsset;
                List<ItemPackData> data = ItemPackData.LoadData(txt.text);
                itemPackMap = new Dictionary<int, ItemPackData>();
                foreach (ItemPackData _data in data)
                {
                    itemPackMap.Add(_data.ItemID, _data);
                }
            }
            return itemPackMap;
        }
    }

    public static List<ItemPackData> ItemPackList
    {
        get
        {
            List<ItemPackData> dataList = new List<ItemPackData>(ItemPackMap.Values);
            return dataList;
        }
    }

    /// <summary>
    /// Scans a copy of all values for a matching ItemID. ItemPackMap is keyed by that same ItemID,
    /// so this finds the entry a key lookup would, and returns null when none matches.
    /// </summary>
    public static ItemPackData getItemPackData(int itemID)
    {
        List<ItemPackData> dataList = new List<ItemPackData>(ItemPackMap.Values);

        foreach (var data in dataList)
        {
            if (data.ItemID == itemID)
            {
                return data;
            }
        }
        return null;
    }
    
    /// <summary>
    /// Keyed by ObjName with the default case-sensitive string comparison; duplicate names throw on
    /// Add.
    /// </summary>
    public static Dictionary<string, DropItemObject> DropItemObjMap
    {
        get
        {
            if (dropItemObjMap == null)
            {
                // Assigned before the asset is loaded, so if loading or an Add throws, later reads
                // return this empty or partly filled map without retrying.
                dropItemObjMap = new Dictionary<string, DropItemObject>();
                TextAsset txt = Resources.Load("DropItem", typeof(TextAsset)) as TextAsset;
                List<DropItemObject> dataList = DropItemObject.LoadData(txt.text);

                foreach (DropItemObject data in dataList)
                {
                    dropItemObjMap.Add(data.ObjName, data);
                }
            }
            return dropItemObjMap;
        }
    }

    /// <summary>
    /// Keyed by an InnateKey built from InnateID and InnateLV, one entry per talent level, so
    /// GetInnate can fetch one talent at one level.
    /// </summary>
    public static Dictionary<InnateKey, InnateData> InnateMap
    {
        get
        {
            if (innateMap == null)
            {
                TextAsset txt = Resources.Load("Innate", typeof(TextAsset)) as TextAsset;
                InnateRoot roots = InnateRoot.LoadData(txt.text);
                innateMap = new Dictionary<InnateKey, InnateData>();
                foreach (InnateData data in roots.Innate)
                {
                    innateMap.Add(new InnateKey(data.InnateID, data.InnateLV), data);
                }
            }
            return innateMap;
        }
    }

    /// <summary>
    /// Collapses the level dimension: keys (1,1), (1,2) and (2,1) give the IDs 1 and 2 once each,
    /// in HashSet order, which is not guaranteed to be sorted.
    /// </summary>
    public static List<int> InnateList
    {
        get
        {
            HashSet<int> idSet = new HashSet<int>();
            foreach (var key in InnateMap.Keys)
            {
                idSet.Add(key.id);
            }
            return new List<int>(idSet);
        }
    }

    /// <summary>
    /// Besides returning the list, the first read builds AchievementDatas keyed by Index cast to
    /// int, keeping the first of any duplicates.
    /// </summary>
    public static List<Achievement> AchievementList
    {
        get
        {
            if (achievementList == null)
            {
                TextAsset txt = Resources.Load("Achievement", typeof(TextAsset)) as TextAsset;
                achievementList = Achievement.LoadData(txt.text);

                AchievementDatas = new Dictionary<int, Achievement>();
                foreach (Achievement data in achievementList)
                {
                    if (!AchievementDatas.ContainsKey((int)data.Index))
                    {
                        AchievementDatas.Add((int)data.Index, data);
                    }
                }
            }

            return achievementList;
        }
    }

    /// <summary>
    /// Mirrors AchievementList: the first read also builds DailyTaskDatas by Index, first duplicate
    /// wins.
    /// </summary>
    public static List<DailyTask> DailyTaskList
    {
        get
        {
            if (dailyTaskList == null)
            {
                TextAsset txt = Resources.Load("DailyTask", typeof(TextAsset)) as TextAsset;
                dailyTaskList = DailyTask.LoadData(txt.text);

                DailyTaskDatas = new Dictionary<int, DailyTask>();
                foreach (DailyTask data in dailyTaskList)
                {
                    if (!DailyTaskDatas.ContainsKey((int)data.Index))
                    {
                        DailyTaskDatas.Add((int)data.Index, data);
                    }
                }
            }

            return dailyTaskList;
        }
    }

    public static List<LoadingInfo> LoadingInfoList
    {
        get
        {
            if (loadingInfoList == null)
            {
                TextAsset txt = Resources.Load("LoadingInfo", typeof(TextAsset)) as TextAsset;
                loadingInfoList = LoadingInfo.LoadData(txt.text);
            }

            return loadingInfoList;
        }
    }

    /// <summary>
    /// Parsed from the DailyGain asset as a single root object; GetSignReward reads its DailyGain
    /// collection.
    /// </summary>
    public static DailyGainsRoot SignReward
    {
        get
        {
            if (signReward == null)
            {
                TextAsset txt = Resources.Load("DailyGain", typeof(TextAsset)) as TextAsset;
                signReward = DailyGainsRoot.LoadData(txt.text);
            }
            return signReward;
        }
    }

    /// <summary>
    /// A second sign-in reward table from the DailyGain1 asset, parsed by NewLoadData rather than
    /// LoadData.
    /// </summary>
    public static DailyGainsSRoot SignRewardS
    {
        get
        {
            if (nSignReward == null)
            {
                TextAsset txt = Resources.Load("DailyGain1", typeof(TextAsset)) as TextAsset;
                nSignReward = DailyGainsSRoot.NewLoadData(txt.text);
            }
            return nSignReward;
        }
    }

    /// <summary>
    /// GetMultiDataByMapId expects the mapID values here to be the regular map ID plus 10000.
    /// </summary>
    public static List<MultiMapData> MultiMapDataList
    {
        get
        {
            if (multiMapDataList == null)
            {
                TextAsset txt = Resources.Load("MultiMap", typeof(TextAsset)) as TextAsset;
                multiMapDataList = MultiMapData.LoadData(txt.text);
            }

            return multiMapDataList;
        }
    }

    private static int countIndex = 0;
    #region API
    /*-----------------API--------------------*/

    public static int GetLevelExp(int level)
    {
        // level is 1-based, so level 1 reads LevelExps[0]. A level of 0, or one past the table's
        // row count, throws ArgumentOutOfRangeException.
        return LevelExps[level - 1].exp;
    }

    public static int GetLevelDiamond(int level)
    {
        // Same 1-based indexing as GetLevelExp, returning the row's QLevel instead of exp.
        return LevelExps[level - 1].QLevel;
    }


    /// <summary>
    /// Uses the first CharacterDataSet with this CharID. It logs and returns null when no set has
    /// it.
    /// </summary>
    public static LevelData GetCharacterLevelData(int charID, int level)
    {
        foreach (CharacterDataSet data in CharLevelDataSetList)
        {
            if (data.CharID == charID)
            {
                // A level above the table is clamped to the last one: with 5 levels, a request for
                // 8 returns AllLevels[4]. A level of 0 or less is not clamped and throws.
                if (data.AllLevels.Count < level)
                {
                    level = data.AllLevels.Count;
                }
                return data.AllLevels[level - 1];
            }
        }
        Debug.Log("No Character Found in XML ( CharID = " + charID + " )");
        return null;
    }

    /// <summary>
    /// 获取对应的充值item的批次编号
    /// </summary>
    /// <param name="ChargeName"></param>
    /// <param name="number"></param>
    /// <returns></returns>
    public static string GetChargeLevelData(string ChargeName, string number)
    {
        // Looks for an entry whose id equals number inside a set named ChargeName and returns its
        // packId. GetChargeID below is the reverse lookup, from packId to id; both give an empty
        // string on a miss.
        foreach (ChargeDataSet data in ChargeDataSetList)
        {
            if (data.ChargeName == ChargeName)
            {
                foreach (ChargeData charge in data.ChargeDesc)
                {
                    if (charge.id == number)
                    {
                        return charge.packId;
                    }
                }
            }
        }
        Debug.Log("GetChargeLevelData No ChargeName Found in XML = ChargeName = " + ChargeName + " number：" + number);
        return string.Empty;
    }

    /// <summary>
    /// 获取对应的充值编号
    /// </summary>
    /// <param name="ChargeName"></param>
    /// <returns></returns>
    public static string GetChargeID(string ChargeName, string number)
    {
        Debug.Log("ChargeName:" + ChargeName + "   number:" + number);
        foreach (ChargeDataSet data in ChargeDataSetList)
        {
            if (data.ChargeName == ChargeName)
            {
                foreach (ChargeData charge in data.ChargeDesc)
                {
                    if (charge.packId == number)
                    {
                        return charge.id;
                    }
                }
            }
        }
        Debug.Log("GetChargeID No ChargeName Found in XML = ChargeName = " + ChargeName + " number：" + number);
        return string.Empty;
    }

    /// <summary>
    /// Returns the 1-based position of the entry whose id equals number, counting entries across
    /// every set named ChargeName in order; for ids "6", "30", "98", number "30" gives 2. With no
    /// match it returns 1, the same value as a match on the first entry.
    /// </summary>
    public static int GetChargeListIndex(string ChargeName, string number)
    {
        int count = 0;
        foreach (ChargeDataSet data in ChargeDataSetList)
        {
            if (data.ChargeName == ChargeName)
            {
                foreach (ChargeData charge in data.ChargeDesc)
                {
                    count++;
                    if (charge.id == number)
                    {
                        return count;
                    }
                }
            }
        }
        Debug.Log("GetChargeType No ChargeName Found in XML = ChargeName = " + ChargeName + " number：" + number);
        return 1;
    }

    /// <summary>
    /// Returns packType for the matching entry, or 0 when no set and entry match.
    /// </summary>
    public static int GetChargeType(string ChargeName, string number)
    {
        foreach (ChargeDataSet data in ChargeDataSetList)
        {
            if (data.ChargeName == ChargeName)
            {
                foreach (ChargeData charge in data.ChargeDesc)
                {
                    if (charge.id == number)
                    {
                        return charge.packType;
                    }
                }
            }
        }
        Debug.Log("GetChargeType No ChargeName Found in XML = ChargeName = " + ChargeName + " number：" + number);
        return 0;
    }

    /// <summary>
    /// Returns null for an unknown gunID instead of the KeyNotFoundException a bare index would
    /// raise.
    /// </summary>
    public static WeaponData GetWeaponData(int gunID)
    {
        if (WeaponDataSet.ContainsKey(gunID))
        {
            return WeaponDataSet[gunID];
        }
        return null;
    }

    /// <summary>
    /// Indexes directly, so an unknown charID throws KeyNotFoundException.
    /// </summary>
    public static CharacterShopData GetCharacterShopData(int charID)
    {
        return ShopWeapons[charID];
    }

    /// <summary>
    /// Maps each weapon ID in the character's shop entry to its WeaponData in the shop's order. An
    /// unknown charID, or a weapon ID absent from WeaponDataSet, throws KeyNotFoundException.
    /// </summary>
    public static List<WeaponData> GetCharacterWeaponData(int charID)
    {
        List<WeaponData> weaponList = new List<WeaponData>();
        foreach (int weaponid in ShopWeapons[charID].weapons)
        {
            weaponList.Add(WeaponDataSet[weaponid]);
        }
        return weaponList;
    }

    public static MapData GetMapData(int mapId)
    {
        // The endless-mode ID skips the arithmetic below and always uses the first map of the last
        // scene in SceneDatas.
        if (mapId == CsConst.EndlessModeMapiD)
        {
            return SceneDatas[SceneDatas.Count - 1].maps[0];
        }

        // The hundreds part picks the scene and the last two digits pick the map within it, both
        // counted from 1: 203 gives SceneDatas[1].maps[2].
        int iSceneIndex = mapId / 100 - 1;
        int iTableIndex = 0;
        // In the scene at index 10 (map IDs 1100 to 1199) the offset is 2 instead of 1, so 1102
        // gives maps[0], while 1101 gives index -1 and throws.
        if (iSceneIndex == 10)
        {
            iTableIndex = mapId % 100 - 2;
        }
        else
        {
            iTableIndex = mapId % 100 - 1;
        }
        return SceneDatas[iSceneIndex].maps[iTableIndex];
    }

    /// <summary>
    /// Linear search over every grouped list. CharIDs of 10 or more may share the whole skill list,
    /// so one SkillData can sit under several keys, and the first hit in dictionary enumeration is
    /// returned. Returns null when no row has skillID.
    /// </summary>
    public static SkillData GetSkillData(int skillID)
    {
        foreach (List<SkillData> dataList in CharSkillData.Values)
        {
            foreach (var data in dataList)
            {
                if (data.SkillID == skillID)
                {
                    return data;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Like GetMapTask, GetItem and GetCloneItem below, returns null for a missing key instead of
    /// throwing.
    /// </summary>
    public static MissionData GetMission(int iMissionId)
    {
        if (MissionMap.ContainsKey(iMissionId))
        {
            return MissionMap[iMissionId];
        }
        return null;
    }

    public static MapTaskData GetMapTask(int iMapId)
    {
        if (MapTaskMap.ContainsKey(iMapId))
        {
            return MapTaskMap[iMapId];
        }
        return null;
    }

    public static ItemData GetItem(int iItemId)
    {
        if (ItemMap.ContainsKey(iItemId))
        {
            return ItemMap[iItemId];
        }
        return null;
    }

    public static ItemCloneData GetCloneItem(int iItemId)
    {
        if (ItemCloneMap.ContainsKey(iItemId))
        {
            return ItemCloneMap[iItemId];
        }
        return null;
    }


    public static InnateData GetInnate(int id, int level)
    {
        // Level 0 has no row of its own: it builds a new InnateData through the (id, name)
        // constructor, borrowing the name from level 1. If level 1 is missing, baseData is null
        // and reading InnateName throws NullReferenceException.
        if (level == 0)
        {
            InnateData baseData = GetInnate(id, level + 1);
            InnateData data = new InnateData(id, baseData.InnateName);
            return data;
        }
        InnateKey key = new InnateKey(id, level);
        if (InnateMap.ContainsKey(key))
        {
            return InnateMap[key];
        }
        // For levels other than 0, a missing (id, level) pair returns null.
        return null;
    }

    public static DailyGain GetSignReward(int day)
    {
        // day goes straight to DailyGain's indexer with no offset, unlike the level - 1 used by
        // GetLevelExp.
        return SignReward.DailyGain[day];
    }

    #region XML通过字符串解析

    //加载成就信息
    public static Achievement GetAchievement(int id)
    {
        if (achievementList == null)
        {
            // The read is only for its side effect of building AchievementDatas, which has no lazy
            // getter of its own; the local list is not used.
            List<Achievement> list = StaticGameData.AchievementList;
        }

        Achievement tempAchi = null;
        // An unknown id raises KeyNotFoundException from the indexer, which is caught and turned
        // into null.
        try
        {
            tempAchi = AchievementDatas[id];
        }
        catch (Exception)
        {
            return null;
        }
        return tempAchi;
    }

    //加载每日任务
    public static DailyTask GetDailyTask(int id)
    {
        if (dailyTaskList == null)
        {
            // Same forced load as in GetAchievement, here to fill DailyTaskDatas.
            List<DailyTask> list = StaticGameData.DailyTaskList;
        }

        DailyTask tempDailyTask = null;
        try
        {
            tempDailyTask = DailyTaskDatas[id];
        }
        catch (Exception)
        {
            return null;
        }
        return tempDailyTask;
    }

    public static MultiMapData GetMultiDataByMapId(int iMapId)
    {
        foreach (var data in MultiMapDataList)
        {
            // Map 203 matches the entry whose mapID is 10203; null when none matches.
            if (data.mapID == iMapId + 10000)
            {
                return data;
            }
        }
        return null;
    }

    public static int GetMapLevel(int iMapID,GameMode mode)
    {
        // GameMode.LANGame and GameMode.InterGame read Level from the multi-map table, and other
        // modes read it from the single map table. A map ID missing from the multi-map table makes
        // GetMultiDataByMapId return null, and the .Level read then throws.
        if (mode == GameMode.LANGame || mode == GameMode.InterGame)
        {
            return GetMultiDataByMapId(iMapID).Level;
        }
        return GetMapData(iMapID).Level;
    }

	#endregion

	#endregion
}
