/*
 * Defines the player save-data records that XmlSerializer writes and reads: map progress, tasks,
 * achievements, daily tasks and their refresh order, sound settings, and per-character outfit,
 * skills, items and innate levels. Fields marked XmlAttribute become attributes, while lists and
 * nested objects become child elements. Several records look entries up in static game tables
 * through StaticGameData, so those tables must be loaded before these helpers run.
 * CharacterStoreData can turn itself into an XML string and rebuild itself from one. The
 * achievement and skill lookups are linear scans of their lists.
 */
using UnityEngine;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// Best score for a character's endless mode, kept as a single XML attribute inside
/// CharacterStoreData.
/// </summary>
[System.Serializable]
public class EndlessChallengeRecord
{
	[XmlAttribute]
	public int points;
}

/// <summary>
/// Plain holder for two currency amounts. It has no serialization attributes, and its properties
/// only read and write the backing fields.
/// </summary>
public class BackUpMoney
{
	private int glod;

	public int Glod {
		get {
				return this.glod;
		}
		set {
			this.glod = value;
		}
	}

	private int diamond;

	public int Diamond {
		get {
				return this.diamond;
		}
		set {
			this.diamond = value;
		}
	}
}

[System.Serializable]
public class MapStoreData
{
	[XmlAttribute]
    public int mapID;
    [XmlAttribute]
    public int star;             //星星
    [XmlAttribute]
    public int bestTime;

    /// <summary>
    /// XmlSerializer needs a parameterless constructor; all three fields stay 0.
    /// </summary>
    public MapStoreData()
    {
    }

    /// <summary>
    /// Star count and best time default to 0, so new MapStoreData(5) is map 5 with no progress.
    /// </summary>
    public MapStoreData(int id, int iStar = 0, int iBestTime = 0)
    {
        mapID = id;
        star = iStar;
        bestTime = iBestTime;
    }
}

[System.Serializable]
public class TaskStoreData
{
    [XmlAttribute]
    public bool actived = true;
    [XmlAttribute]
    public string flushTime;  //刷新时间
    [XmlAttribute]
    public int envirTickcount;
    [XmlElement]
    public List<TaskData> taskData = new List<TaskData>();
}

[System.Serializable]
public class TaskData
{
    [XmlAttribute]
    public int MapId;
    [XmlAttribute]
    public int TaskId;
    [XmlAttribute]
    public TaskState State;
    [XmlAttribute]
    public int Arg;
}

[System.Serializable]
public class AchieveStoreData
{
    [XmlAttribute]
    public bool actived = true;
    [XmlElement]
    public List<AchieveData> achieveData = new List<AchieveData>();
	
    /// <summary>
    /// Get-or-create lookup. It returns the first entry with this id, or appends a fresh entry with
    /// default state and Arg 0 and returns it. Calling it for an unknown id therefore grows the
    /// saved list.
    /// </summary>
    public AchieveData GetAchieveData(int id)
    {
        foreach (AchieveData achieveData in achieveData)
        {
            if (achieveData.AchieveId == id)
            {
                return achieveData;
            }
        }

        AchieveData nachieveData = new AchieveData();
        nachieveData.AchieveId = id;
        achieveData.Add(nachieveData);
        return nachieveData;
    }

    /// <summary>
    /// Same scan as GetAchieveData, but returns null instead of adding an entry when the id is
    /// absent.
    /// </summary>
    public AchieveData TryGetAchieveData(int id)
    {
        foreach (AchieveData achieveData in achieveData)
        {
            if (achieveData.AchieveId == id)
            {
                return achieveData;
            }
        }

        return null;
    }
}

[System.Serializable]
public class AchieveData
{
    [XmlAttribute]
    public int AchieveId;
    [XmlAttribute]
    public TaskState State;
    [XmlAttribute]
    public int Arg;
    [XmlAttribute]
    public string FinishTime;
    [XmlAttribute]
    public int receiveGift;
}
//日常任务数组重置
[System.Serializable]
public class DailyTaskRefreshData
{
    [XmlAttribute]
    public int index;
    [XmlAttribute]
    public int refreshCount;
}
[System.Serializable]
public class DailyTaskStoreData
{
    [XmlAttribute]
    public bool actived = true;
    [XmlAttribute]
    public string flushDailyTaskTime;//刷新时间
    [XmlElement]
    public List<DailyTaskData> dailyTaskData = new List<DailyTaskData>();
    [XmlElement]
    public List<DailyTaskRefreshData> dailyTaskRefreshList = new List<DailyTaskRefreshData>();

    /// <summary>
    /// Seeds one refresh entry per task in StaticGameData.DailyTaskList, each with count 0, but
    /// only when the list has no entries. A populated list is left unchanged even if the static
    /// table has changed size.
    /// </summary>
    public void checkDailyTaskRefreshData()
    {
        if (null == dailyTaskRefreshList || 0 == dailyTaskRefreshList.Count)
        {
            List<DailyTask> listDailyTask = StaticGameData.DailyTaskList;
            DailyTaskRefreshData newData = null;
            for (int i = 0; i < listDailyTask.Count; i++)
            {
                newData = new DailyTaskRefreshData();
                newData.index = listDailyTask[i].Index;
                newData.refreshCount = 0;
                dailyTaskRefreshList.Add(newData);
            }
        }
    }
    /// <summary>
    /// Ages each entry that has already started: a positive count goes up by one, and once it
    /// passes 4 it wraps to 0. Entries at 0 stay at 0. For example, counts [0, 2, 4] become [0, 3,
    /// 0].
    /// </summary>
    public void orderDailyTaskRefreshData()
    {
        for (int i = 0; i < dailyTaskRefreshList.Count; i++)
        {
            if (dailyTaskRefreshList[i].refreshCount > 0)
            {
                dailyTaskRefreshList[i].refreshCount += 1;
                if (dailyTaskRefreshList[i].refreshCount > 4)
                {
                    dailyTaskRefreshList[i].refreshCount = 0;
                }
            }
        }

        // OrderBy is a stable sort, so entries with equal counts keep their relative order, and
        // count-0 entries move to the front. The list is replaced with a new List rather than
        // sorted in place.
        dailyTaskRefreshList = dailyTaskRefreshList.OrderBy(DailyTaskRefreshData => DailyTaskRefreshData.refreshCount).ToList();
        
    }
    /// <summary>
    /// Same ageing as the overload above, limited to entries whose static daily task has this
    /// MoneyType. The sort afterwards still covers every entry. StaticGameData.GetDailyTask is
    /// called for each stored index.
    /// </summary>
    public void orderDailyTaskRefreshData(int moneyType)
    {
        for (int i = 0; i < dailyTaskRefreshList.Count; i++)
        {
            if(StaticGameData.GetDailyTask(dailyTaskRefreshList[i].index).MoneyType==moneyType)
            {
                if (dailyTaskRefreshList[i].refreshCount > 0)
                {
                    dailyTaskRefreshList[i].refreshCount += 1;
                    if (dailyTaskRefreshList[i].refreshCount > 4)
                    {
                        dailyTaskRefreshList[i].refreshCount = 0;
                    }
                }
            }
        }

        dailyTaskRefreshList = dailyTaskRefreshList.OrderBy(DailyTaskRefreshData => DailyTaskRefreshData.refreshCount).ToList();

    }
    /// <summary>
    /// Matches on AchieveId and returns null when no entry is found. It never adds an entry, unlike
    /// AchieveStoreData.GetAchieveData, and it behaves exactly like TryGetDailyTaskData.
    /// </summary>
    public DailyTaskData GetDailyTaskData(int id)
    {
        foreach (DailyTaskData dailyTaskData in dailyTaskData)
        {
            if (dailyTaskData.AchieveId == id)
            {
                return dailyTaskData;
            }
        }
        return null;
    }
    public DailyTaskData TryGetDailyTaskData(int id)
    {
        foreach (DailyTaskData dailyTaskData in dailyTaskData)
        {
            if (dailyTaskData.AchieveId == id)
            {
                return dailyTaskData;
            }
        }

        return null;
    }
}

[System.Serializable]
public class DailyTaskData
{
    [XmlAttribute]
    public int AchieveId;
    [XmlAttribute]
    public TaskState State;
    [XmlAttribute]
    public int Arg;
    [XmlAttribute]
    public string FinishTime;
    [XmlAttribute]
    public int receiveGift;
    [XmlAttribute]
    public int moneyType;
}

public class RankingData
{
    public int RankingId;
    public string PlayerName;
    public string KillPoint;

}

[System.Serializable]
public class GameSetting
{
	/// <summary>
	/// New settings start from the GameConstants volumes. XmlSerializer also runs this constructor,
	/// so a file that lacks an attribute keeps the default for it.
	/// </summary>
	public GameSetting()
	{
        music = VelteLix.GameConstants. MusicVol;
        sound = VelteLix.GameConstants.SoundVol;
	}

    [XmlAttribute]
	public float music;
    [XmlAttribute]
	public float sound;

    /// <summary>
    /// Mutes both channels by setting each stored volume to 0.
    /// </summary>
    public void setVoiceZero()
    {
        music = 0;
        sound = 0;
    }
}

[System.Serializable]
public class CharacterEquipmentData
{
    [XmlAttribute]
    public int goodsID;

    [XmlAttribute]
    public int num;
}

[System.Serializable]
public class CharacterArmData
{
    [XmlAttribute]
    public int id;

    [XmlAttribute]
    public int grade;

    public CharacterArmData()
    {
        id = 0;
        grade = 0;
    }

    public CharacterArmData(int id, int grade)
    {
        this.id = id;
        this.grade = grade;
    }
}

[System.Serializable]
public class CharacterOutfitData
{
    [XmlAttribute]
    public int currentGunID;

    [XmlAttribute]
    public int[] currentSkill;//技能栏

    /// <summary>
    /// Used by XmlSerializer; the five skill slots start at 0 before any saved values replace them.
    /// </summary>
    public CharacterOutfitData()
    {
        currentGunID = 0;
        currentSkill = new int[5];
    }

    /// <summary>
    /// A fresh outfit fills all five skill slots with -1, whereas the parameterless constructor
    /// leaves them at 0.
    /// </summary>
    public CharacterOutfitData(int gunID)
    {
        currentGunID = gunID;
        currentSkill = new int[5]; 
        for (int i = 0; i < 5; ++i)
        {
            currentSkill[i] = -1;
        } 
    }
}

[System.Serializable]
public class CharacterSkillData
{
    [XmlAttribute]
    public int skillID;

    [XmlAttribute]
    public int skillLevel;

    public CharacterSkillData()
    {
    }

    public CharacterSkillData(int id, int level)
    {
        skillID = id;
        skillLevel = level;
    }

    /// <summary>
    /// Exact equality with the table's MaxSkillLv, so a level above the maximum reports false. It
    /// requires a skill entry for skillID in StaticGameData.
    /// </summary>
    public bool IsMaxLvl()
    {
		return skillLevel==StaticGameData.GetSkillData(skillID).MaxSkillLv;
    }
}

[System.Serializable]
public class CharacterItemData
{
    [XmlAttribute]
    public int itemID;

    [XmlAttribute]
    public int number;

    public CharacterItemData()
    {
    }

    public CharacterItemData(int id, int num)
    {
        itemID = id;
        number = num;
    }
}
 
[System.Serializable]
public class CharacterInnateData
{
    [XmlAttribute]
    public int innateId;
    [XmlAttribute]
	public int level;

	public CharacterInnateData()
	{}

	public CharacterInnateData(int _innateId,int _level)
    {
		innateId=_innateId;
        level = _level;
    }

    /// <summary>
    /// A level counts as maximum when the static table has no entry for the next level. For
    /// example, level 3 with no innate row for level 4 returns true.
    /// </summary>
    public bool IsMaxLevel()
    {
        InnateData bufInnateData = StaticGameData.GetInnate(innateId,level+1);
        if (bufInnateData == null)
        {
            return true;
        }
        return false;
    }

}

[System.Serializable]
public class CharacterStoreData
{
    [XmlAttribute]
    public int charID;

    [XmlAttribute]
    public string charName;

    [XmlAttribute]
    public bool isLocked;

    [XmlAttribute]
    public bool useDiamond;

    [XmlAttribute]
    public int unlockMoney;

	public CharacterOutfitData outfit;

    public EndlessChallengeRecord endlessRecord;
    public List<CharacterSkillData> obtainedSkillList;

	/// <summary>
	/// Used by XmlSerializer. outfit, endlessRecord and obtainedSkillList remain null unless the
	/// XML supplies them.
	/// </summary>
	public CharacterStoreData()
	{
	}

    /// <summary>
    /// Creates the nested outfit, endless record and an empty skill list. unlockMoney and
    /// useDiamond keep their defaults of 0 and false.
    /// </summary>
    public CharacterStoreData(int id, string name, int defaultGunID, bool locked)
    {
        charID = id;
        charName = name;
        isLocked = locked;
        outfit = new CharacterOutfitData(defaultGunID);
        endlessRecord = new EndlessChallengeRecord();
        obtainedSkillList = new List<CharacterSkillData>();
    }

    /// <summary>
    /// Serializes this record to an XML string. A serialization exception is logged through
    /// Debug.LogException rather than rethrown.
    /// </summary>
    public string Serialized()
    {
        TextWriter writer = null;
        try
        {
            writer = new StringWriter();
            XmlSerializer serializer = new XmlSerializer(typeof(CharacterStoreData));
            serializer.Serialize(writer, this);
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
        finally
        {
            if (writer != null)
            {
                writer.Close();
            }
        }
        return writer.ToString();
    }

    /// <summary>
    /// Parses XML back into a record. It returns null when parsing fails, after logging the
    /// exception, so callers must handle a null result.
    /// </summary>
    public static CharacterStoreData Deserialized(string xml)
    {
        TextReader reader = null;
        CharacterStoreData storeData = null;
        try
        {
            reader = new StringReader(xml);
            XmlSerializer serializer = new XmlSerializer(typeof(CharacterStoreData));
            storeData = serializer.Deserialize(reader) as CharacterStoreData;
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
        finally
        {
            if (reader != null)
            {
                reader.Close();
            }
        }
        return storeData;
    }

    /// <summary>
    /// Scans obtainedSkillList for the id, so the list must be non-null.
    /// </summary>
    public bool HasSkill(int skillID)
    {
        foreach (CharacterSkillData i in obtainedSkillList)
        {
            if (i.skillID == skillID)
            {
                return true;
            }
        }
        return false;
    }

    public CharacterSkillData GetSkill(int skillID)
    {
        foreach (CharacterSkillData i in obtainedSkillList)
        {
            if (i.skillID == skillID)
            {
                return i;
            }
        }
        return null;
    }


    /// <summary>
    /// Sets the level of an owned skill and calls Counter.OnSkillMaxlvl when that level equals the
    /// table maximum. An unowned skill is appended at the given level without that maximum check.
    /// </summary>
    public void UpgradeSkill(int skillID, int level)
    {
        foreach (CharacterSkillData i in obtainedSkillList)
        {
            if (i.skillID == skillID)
            {
                i.skillLevel = level;

                if (i.IsMaxLvl())
                    Counter.OnSkillMaxlvl();

                return;
            }
        }

        obtainedSkillList.Add(new CharacterSkillData(skillID, level));
    }
}
