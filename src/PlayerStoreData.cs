/*
 * Holds the player's whole save state: currencies, levels, per-hero progress, weapons, items,
 * innates, maps, guides and flags. It loads as a lazy singleton from an XML file under
 * Application.persistentDataPath and is written back through SaveData. Gold, diamond and level
 * live at run time in ObscuredInt fields from the CodeStage AntiCheat library, while the plain int
 * fields gold, diamond and level are what gets written to the file. setObsValue copies plain to
 * obscured after a load, and setNewCoins copies obscured to plain before a save. Gold and diamond
 * are also mirrored into a separate static backup record kept in a second XML file, and on load
 * the backup values override the ones read from the main file.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;
using VelteLix;
using NetTime;

[Serializable]
public class PlayerStoreData
{

#region XmlIgnore
    
	[XmlIgnore]
	public int Level 
	{ 
		// The getter reads through the ObscuredInt's implicit conversion to int; the plain level
		// field is only brought up to date by setNewCoins at save time.
		get
		{
			return levelbsInt;
		} 
		set
		{
			// Subscribers to onLevelChanged hear about every assignment, including one that leaves
			// the value unchanged and each step of the level-up loop in AddExp.
			levelbsInt = value;
			if (onLevelChanged != null)
					onLevelChanged(value);
		}
	}
	
	[XmlIgnore]
	public int Exp
	{
		get
		{
			return exp;
		}
		set
		{
			// Listeners are told on every write, so AddExp, which subtracts and adds in a loop,
			// can raise this event several times in one call.
			exp = value;
			if (onExpChanged != null)
					onExpChanged(value);
		}
	}

	[XmlIgnore]
	public int MaxLevel
	{
		get
		{
			return maxLevel;
		}
		set
		{
			Debug.Log("maxLevel is changed");
			// Counter.OnCharLvlup is reported only when the value rises above the stored maximum.
			// Reading Instance here can trigger LoadData if the singleton is not loaded yet.
			if(value > maxLevel && Instance != null)
			{
				Counter.OnCharLvlup(value);
			}
            maxLevel = value;
		}
	}
	
	[XmlIgnore]
	public int CokenLevel
	{
		get
		{
			return cokenLevel;
		}
		set
		{
			Debug.Log ("cokenLevel is changed");
			cokenLevel = value;
		}
	}

    [XmlIgnore]
    public int CokenExp
	{
		get
		{
            return cokenExp;
		}
		set
		{
            cokenExp = value;
        }
	}

	[XmlIgnore]
	public int BernardLevel
	{
		get
		{
			return bernardLevel;
		}
		set
		{
			Debug.Log ("bernardLevel is changed");
			bernardLevel = value;
		}
	}	

    [XmlIgnore]
    public int BernardExp
    {
        get
        {
            return bernardExp;
        }
        set
        {
            bernardExp = value;
        }
    }

	[XmlIgnore]
	public int RoyLevel
	{
		get
		{
			return royLevel;
		}
		set
		{
			Debug.Log ("royLevel is changed");
			royLevel = value;
		}
	}
	
    [XmlIgnore]
    public int RoyExp
    {
        get
        {
            return royExp;
        }
        set
        {
            royExp = value;
        }
    }


	[XmlIgnore]
	public int RubyLevel
	{
		get
		{
			return rubyLevel;
		}
		set
		{
			Debug.Log ("rubyLevel is changed");
			rubyLevel = value;
		}
	}
	 
    [XmlIgnore]
    public int RubyExp
    {
        get
        {
            return rubyExp;
        }
        set
        {
            rubyExp = value;
        }
    }

    [XmlIgnore]
	public int Gold
    {
        get
        {
            return goldObsInt;
        }
        set
        {
            // this.Gold is read before goldObsInt is overwritten, so only increases are reported,
            // by the difference: gold 100 set to 150 reports 50, while 150 set to 100 reports
            // nothing.
            if (value > this.Gold) 
            {
                Counter.OnGetGold(value - this.Gold);
            }
            // The static backup is updated before the live field. The backup object must already
            // exist, which is why LoadData creates one before its first write to these setters.
            PlayerStoreData.backUpMoneyData.Glod = value;
            goldObsInt =  value;
            if (onGoldChanged != null)
                onGoldChanged(value);
        }
    }

    [XmlIgnore]
    public int Diamond
    {
        get
        {
            return diamondObsInt;
        }
        set
        {
            // Only logs the zero case; the value is still stored, backed up and announced below.
            if (0 == value)
            {
                Debug.Log("~~~~~~~~~~~~~当前钻石数量：" + value);
            }
                PlayerStoreData.backUpMoneyData.Diamond = value;
            diamondObsInt = value;
            if (onDiamondChanged != null)
                onDiamondChanged(value);
        }
    }
    
	[XmlIgnore]
	public float ExpPercentage
	{
		get
		{
			// The cast to float avoids integer division: Exp 50 with GetLevelExp(Level) = 200
			// gives 0.25, where int division would give 0.
			return (float)Exp/StaticGameData.GetLevelExp(Level);
		}
	}

    [XmlIgnore]
    public CharacterStoreData SelectedChar
    {
        get
        {
            // This relies on charData being laid out by id, as initCharData places each character
            // at index charID-1, so id 1 is index 0. An id of 0 or one past the array length
            // throws.
            return charData[selectedCharID-1];
        }
    }

    public CharacterStoreData getCharData(int charID)
    {
        // Linear search by charID that does not depend on array position; returns null when no
        // entry matches.
        for (int i = 0; i < charData.Length; i++)
        {
            if (charData[i].charID == charID)
            {
                return charData[i];
            }
        }
        return null;
    }

    void codeStageExample()
    {
        // Shows that an ObscuredInt mixes with plain int arithmetic through implicit conversion:
        // 500 - 100 logs a remainder of 400.
        int regularCoins = 500;
        ObscuredInt aFoundCoins = 100;
        int coinsLeft = regularCoins - aFoundCoins;
 
        Debug.Log("~~~~~~~~~~~~~~~~Coins collected: " + aFoundCoins + ", left: " + coinsLeft);
    }

#endregion
    /// <summary>
    /// All four change events share this signature and receive the new value after it has been
    /// stored.
    /// </summary>
    public delegate void OnPlayerValueChanged(int value);
    public event OnPlayerValueChanged onExpChanged;
    public event OnPlayerValueChanged onLevelChanged;
    public event OnPlayerValueChanged onGoldChanged;
    public event OnPlayerValueChanged onDiamondChanged;

	[XmlAttribute] public string cryptgold = string.Empty;
	[XmlAttribute] public string cryptdiamond = string.Empty;
    /// <summary>
    /// The plain level and exp fields are the serialized form. Other classes are meant to use the
    /// matching properties, which log, fire events or report level-ups.
    /// </summary>
    [XmlAttribute][Obsolete("Use Exp Instead (for other class)")] public int exp;
	[XmlAttribute][Obsolete("Use Level Instead (for other class)")] public int level = 1;
	[XmlAttribute][Obsolete("Use Level Instead (for other class)")] public int maxLevel = 1;
	[XmlAttribute][Obsolete("Use Level Instead (for other class)")] public int cokenLevel = 1;
	[XmlAttribute][Obsolete("Use Exp Instead (for other class)")] public int cokenExp;
	[XmlAttribute][Obsolete("Use Level Instead (for other class)")] public int bernardLevel = 1;
	[XmlAttribute][Obsolete("Use Exp Instead (for other class)")] public int bernardExp;
	[XmlAttribute][Obsolete("Use Level Instead (for other class)")] public int royLevel = 1;
	[XmlAttribute][Obsolete("Use Exp Instead (for other class)")] public int royExp;
	[XmlAttribute][Obsolete("Use Level Instead (for other class)")] public int rubyLevel = 1;
	[XmlAttribute][Obsolete("Use Exp Instead (for other class)")] public int rubyExp;

	/// <summary>
	/// The plain gold and diamond fields are written to XML. While the game runs they can be stale,
	/// since the Gold and Diamond properties read and write the obscured fields instead.
	/// </summary>
	[XmlAttribute] public int diamond;
	[XmlAttribute] public int gold;
	[XmlAttribute] public byte specSignCount;
	/// <summary>
	/// A 1-based id used both as an array index (charData[selectedCharID-1]) and as a switch key,
	/// where 1 to 4 select the Coken, Roy, Bernard and Ruby fields.
	/// </summary>
	[XmlAttribute] public int selectedCharID = 1;
	[XmlAttribute] public string playerName = string.Empty;
	[XmlAttribute] public string nickName = string.Empty;
	[XmlAttribute] public string heroNickName = string.Empty;
	[XmlAttribute] public string lastSignTime = string.Empty;
	[XmlAttribute] public bool firstPlayGame = true;
	[XmlAttribute] public bool endlessModeUnlocked = false;
	[XmlAttribute] public int latestShowUnlockAlertSceneID = 1;
	[XmlAttribute] public int maxFinishedMapID= 0;
    [HideInInspector][XmlAttribute] public int maxFinishedMapIDForSelectLevel = 0;

	/// <summary>
	/// Inventory slots holding item ids, where -1 means an empty slot. A fresh save creates two
	/// slots, and RefreshItemPack resets a slot to -1 when its item is used up.
	/// </summary>
	[XmlAttribute] public int[] itemPackage;
    public List<int> UnLockMapIDs = new List<int>();
    
	
	public GameSetting settings;
	public CharacterStoreData[] charData;
	public List<MapStoreData> mapData;

	public TaskStoreData taskData;
	public AchieveStoreData achieveData;
	public DailyTaskStoreData dailyTaskData;

	public bool AutoFire = true;

	//Innate
	public string nextInnateCD;
	public List<CharacterInnateData> innateList;

	//Arm
	public List<CharacterArmData> gunPack;
	public List<CharacterItemData> itemsList;

	//GuideData
	public List<int> remainGuides;
	public List<int> avaliableLoadingInfoIDs;

	//对应info.bin,每进入战斗加1
	public int EnterBattleCount = 0;
	public int EnterStartCount = 0;
	
	//飞7sdk防作弊相关
	public ObscuredInt goldObsInt = 0;
	public ObscuredInt diamondObsInt = 0;
	public ObscuredInt levelbsInt = 1; //level
	
	[XmlAttribute] public bool[] AddUpGetPrizeStates = new bool[6];  
	[XmlAttribute] public bool[] PrizeHaveOrNo = new bool[6];
	
	public List<CharacterInnateData> cokenInnateList;
	public List<CharacterInnateData> royInnateList;
	public List<CharacterInnateData> bernardInnateList;
	public List<CharacterInnateData> rubyInnateList;
	
	//首充状态
	[XmlAttribute] public bool HasFirstCharge = false;
	[XmlAttribute] public bool PrizeLingQuState =  false;
	[XmlAttribute] public bool PrizeLingQuSixtyState = false;
	
	//首充档位已经选择
	[XmlAttribute] public bool SelectLevelState = false;
	
	//关卡选择界面要用到的
	[XmlAttribute] public int LocateItem = - 1;
	[XmlAttribute] public bool CanCreateBoxWeapon = true;
	//累计充值
	[XmlAttribute] public int CumulaRecharge = 0;

    [XmlAttribute] public int CumulaFinal = 0;
    [XmlAttribute] public int getLianXuGain = 0;
	
	/// <summary>
	/// Static, so it is shared by all instances and lives outside the serialized object.
	/// GetBackUpMoneyData fills it from its own file, and the Gold and Diamond setters keep it
	/// current.
	/// </summary>
	public static BackUpMoney backUpMoneyData;

    //增加已经下载过续装包的标记
    [XmlAttribute] public bool HasDownloadExtendPackage = false;
    [XmlAttribute] public bool HasDownloadNewPackage = false;   //是否下载了特供新包

    [XmlAttribute] public bool EndlessHasUnlock = false;
    [XmlAttribute] public bool AssignSceneUnLock = false;
    //挑战界面上可以快速闯关的关卡的次数，每天初始化为0；参考EndlessMapUIController.cs
    [XmlAttribute] public int ChallengeEndlessTimes = 0;
    //记录每天进入的的次数  参考EndlessGameModeUIContrl.cs
    [XmlAttribute]  public int EndlessTimesToday = 0;

    [XmlAttribute]  public bool isNewTask = false;//有新的黄金大渗透任务
    [XmlAttribute]  public bool isNewAchieve = false;//有新的白金成就任务
    [XmlAttribute] public bool isYiJiaoRecharge = true;//是否代理商伊教充值

    /// <summary>
    /// A lazy index of mapData grouped by scene id, built on first use of MapAccess. Maps added
    /// later reach it only if added to both collections, as UnlockMap does.
    /// </summary>
    private Dictionary<int, List<MapStoreData>> mapAccess;

    private Dictionary<int, List<MapStoreData>> MapAccess
	{
		get
		{
			// Built once: it reads mapData at that moment and assumes mapData is non-null, which
			// both a fresh save and a deserialized file provide.
			if(mapAccess==null)
			{
				mapAccess = new Dictionary<int, List<MapStoreData>>();
				foreach(MapStoreData m in mapData)
				{
					int sceneID = MapData.GetSceneID(m.mapID);
					if(!mapAccess.ContainsKey(sceneID))
					{
						mapAccess.Add(sceneID, new List<MapStoreData>());
					}
					mapAccess[sceneID].Add(m);
				}
			}
			return mapAccess;
		}
	}

	private static PlayerStoreData m_StoredData;
	/// <summary>
	/// The first access loads the file or creates a fresh save. A file that cannot be parsed is
	/// replaced by a fresh save.
	/// </summary>
	public static PlayerStoreData Instance
	{
		get
		{
			if (m_StoredData == null)
			{
                LoadData();
            }
            return m_StoredData;
        }
    }

	/// <summary>
	/// Serializes this object to FilePath and then writes the backup money file. See
	/// EncryptAndSerialize for the steps.
	/// </summary>
	public void SaveData()
	{

        Debug.Log("SaveData");
        
        EncryptAndSerialize(FilePath);
	}

   
    private void ShowDiamondZero()
    {
        // Unity's immediate-mode GUI.Label only draws when called during OnGUI, so this and the
        // two similar helpers below must be called from there.
        GUI.Label(CsGUI.CRect(245, 250, 525, 175), StaticGameScripts.GetSceneScript("CommonDesc").GetScript("diamondZero"), CommonFunction.getGUIStyle());
    }



    private static void ShowDiamondZeroTwo()
    {
        GUI.Label(CsGUI.CRect(245, 250, 525, 175), StaticGameScripts.GetSceneScript("CommonDesc").GetScript("diamondZero"), CommonFunction.getGUIStyle());
    }

	/// <summary>
	/// Loads the singleton from disk or builds a new save. Any exception in the outer block is only
	/// logged, leaving m_StoredData null so the next Instance access retries.
	/// </summary>
	static void LoadData()
	{
        try
        {
            if (File.Exists(FilePath))
            {
                try
                {
                    // A parse failure is only logged, leaving m_StoredData null so the fresh-save
                    // branch below runs.
                    m_StoredData = DecryptAndDeserialize(FilePath);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
                // The backup record wins over the main file: a file saying 500 diamonds with a
                // backup of 300 ends with 300. Going through the setters re-fires the change
                // events and rewrites the backup with the same value.
                if (m_StoredData != null && m_StoredData.Diamond != backUpMoneyData.Diamond)
                    m_StoredData.Diamond = backUpMoneyData.Diamond;
                if (m_StoredData != null && m_StoredData.Gold != backUpMoneyData.Glod)
                    m_StoredData.Gold = backUpMoneyData.Glod;
            }

            Debug.Log("FilePath:" + FilePath + " m_StoredData:" + m_StoredData);

            if (m_StoredData == null)
            {
                // The backup object is created before Diamond is assigned below, because the
                // Diamond setter writes into backUpMoneyData.
                backUpMoneyData = new BackUpMoney();
                    m_StoredData = new PlayerStoreData();
                    // If initCharData fails it returns null, and the new save is built without
                    // character data.
                    m_StoredData.charData = initCharData();

                    m_StoredData.itemPackage = new int[2];
                    m_StoredData.itemPackage[0] = -1;
                    m_StoredData.itemPackage[1] = -1;


                    m_StoredData.settings = new GameSetting();

                    m_StoredData.innateList = new List<CharacterInnateData>();
                    m_StoredData.itemsList = new List<CharacterItemData>();
                    m_StoredData.mapData = new List<MapStoreData>();
                    m_StoredData.mapData.Add(new MapStoreData(101, 0, 0));
                    m_StoredData.taskData = new TaskStoreData();
                    m_StoredData.achieveData = new AchieveStoreData();
                    m_StoredData.dailyTaskData = new DailyTaskStoreData();
                    m_StoredData.gunPack = new List<CharacterArmData>();
                    m_StoredData.gunPack.Add(new CharacterArmData(71, 0));//枪type = 7, itemId=1,ArmID=71
                    m_StoredData.Diamond = CommonFunction.GetInitDiamond();

                    

                    Debug.Log("FilePath:" + FilePath + " Diamond:" + m_StoredData.Diamond);

                m_StoredData.remainGuides = new List<int>();
                    // Every guide id from 0 to 9 starts out pending, and RunGuide removes each one
                    // as it is shown.
                    for(int i=0; i<10; i++)
                        m_StoredData.remainGuides.Add(i);

                    m_StoredData.avaliableLoadingInfoIDs = new List<int>();
                    m_StoredData.UnLockMapIDs = new List<int>();
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
	}

	static CharacterStoreData[] initCharData()
	{
		try {
			Debug.Log("entry initCharData Function~!");
			// The concatenation turns the loaded "Char" asset into its string form for XmlDocument
			// to parse.
			string charStr = string.Empty + Resources.Load("Char");
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(charStr);

			List<CharacterStoreData> data = new List<CharacterStoreData>();

			// Thirty placeholder entries are created first so each XML node can be written at
			// index CharID-1. Slots no node mentions stay as default CharacterStoreData objects
			// with charID left unset.
			for (int i=0; i<30; i++) {
				CharacterStoreData charData = new CharacterStoreData();
				data.Add(charData);
			}

			XmlNodeList nodeList = doc.DocumentElement.ChildNodes;

			foreach (XmlNode son in nodeList) {
			
				// Every node must carry all six attributes. A missing one, or a CharID outside 1
				// to 30, throws, and the catch below returns null for the whole array.
				int charID = StringUtil.chgInt(son.Attributes["CharID"].Value);
				string charName = StringUtil.chgSpace(son.Attributes["EnCharName"].Value);
				int gunID = StringUtil.chgInt(son.Attributes["GunID"].Value);
				bool isLocked = StringUtil.chgBool(son.Attributes["IsLocked"].Value);
				bool useDiamond = StringUtil.chgBool(son.Attributes["UseDiamond"].Value);
                int unLockMoney = StringUtil.chgInt(son.Attributes["UnlockMoney"].Value);

				CharacterStoreData charData = data[charID-1];
				charData.charID = charID;
				charData.charName = charName;
				charData.isLocked = isLocked;
				
				charData.outfit = new CharacterOutfitData(gunID);
				
				charData.endlessRecord = new EndlessChallengeRecord();
				
				charData.obtainedSkillList = new List<CharacterSkillData>();

                charData.useDiamond = useDiamond;
                charData.unlockMoney = unLockMoney;

				Debug.Log("CharID:"+charID + " EnCharName:" +charName+ " GunID:" + gunID+ " IsLocked:" + isLocked+ " UseDiamond:" + useDiamond+ " UnlockMoney:"+unLockMoney);
			}
			return data.ToArray ();
		} catch (Exception e) {
			Debug.Log(e.Message+"\n"+e.StackTrace);
		}
		return null;
	}
	
	static void initInnate()
	{
	}

	//用来解读读取的文件。
	static PlayerStoreData DecryptAndDeserialize(string filename)
	{
        Debug.Log("ReadFile:" + filename);

        // This blank instance is what gets returned when the file reads as empty, so LoadData then
        // sees a non-null object and skips its fresh-save setup.
        PlayerStoreData playerStoreData = new PlayerStoreData();


        // Filling backUpMoneyData here, before the main file is parsed, is what lets LoadData
        // compare against it right after this method returns.
        GetBackUpMoneyData();

        XmlSerializer serializer = new XmlSerializer(typeof(PlayerStoreData));
        string str = CommonFunction.ReadFile(filename);
        // An empty read clears decryptXMLFlag and deletes the data directory, but execution
        // continues to return the blank instance.
        if ("" == str)
        {
            Debug.Log("解密文件出错，需要删除配置文件重新启动游戏~~~");
            GameData.decryptXMLFlag = false;
            CommonFunction.deleteFile(Application.persistentDataPath);
        }
        else
        {
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            // With a null resolver the reader does not fetch external DTDs or entities the
            // document may reference.
            readerSettings.XmlResolver = null;
            playerStoreData = serializer.Deserialize(XmlReader.Create(new StringReader(str), readerSettings)) as PlayerStoreData;
            if(playerStoreData == null)
            {
                Debug.Log("解密文件出错，需要删除配置文件重新启动游戏~~~");
                CommonFunction.deleteFile(Application.persistentDataPath);
                return null;
            }
            // Deserialization fills only the plain fields, so the obscured fields behind Gold,
            // Diamond and Level must be copied in here, or those properties would return their
            // initial values.
            setObsValue(playerStoreData);
        }
        return playerStoreData;
	}

    static void setObsValue(PlayerStoreData playerStoreData)
    {
        playerStoreData.goldObsInt = playerStoreData.gold;
        playerStoreData.diamondObsInt = playerStoreData.diamond;
        playerStoreData.levelbsInt = playerStoreData.level;
        Debug.Log("goldObsInt:" + playerStoreData.goldObsInt + "    diamondObsInt:" + playerStoreData.diamondObsInt + "      levelbsInt:" + playerStoreData.levelbsInt);
    }

	/// <summary>
	/// The order matters: setNewCoins copies the obscured values into the plain fields that
	/// XmlSerializer writes, then the main file is written, then the backup.
	/// </summary>
	void EncryptAndSerialize(string filename)
	{
        Debug.Log("SaveFile:" + filename);
        if (Diamond == 0)
        {
            Debug.Log("~~~~~~~~钻石被重置为0了~~~~~~~~~~~~");
        }
        setNewCoins();


        // The whole object, including nested lists and settings, is first rendered to an in-memory
        // string, which CommonFunction.WriteFile then stores.
        TextWriter textWriter = new StringWriter();
        XmlSerializer serializer = new XmlSerializer(typeof(PlayerStoreData));
        serializer.Serialize(textWriter, this);

        CommonFunction.WriteFile(filename, textWriter.ToString());

        SaveBackUpMoneyToXml(backUpMoneyData);
	}

    /// <summary>
    /// The reverse of setObsValue: this must run before every serialization, or the file keeps the
    /// gold, diamond and level values from the last load.
    /// </summary>
    void setNewCoins()
    {
        gold = this.Gold;
        diamond = this.Diamond;
        level = this.Level;
        Debug.Log("gold:" + gold + "    diamond:" + diamond + "    level:" + level);
    }

    /// <summary>
    /// Writes a one-element document of the form BackUpMoneys/BackUpMoney with Gold and Diamond
    /// attributes, which is the shape GetBackUpMoneyData reads back. It returns true without
    /// checking the write.
    /// </summary>
    public bool SaveBackUpMoneyToXml(BackUpMoney backUpMoney)
    {
        XmlDocument doc = new XmlDocument();
        doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
        XmlElement elem0 = doc.CreateElement("BackUpMoneys");
        doc.AppendChild(elem0);

        XmlElement elem = doc.CreateElement("BackUpMoney");
        XmlAttribute attr = doc.CreateAttribute("Gold");
        attr.Value = backUpMoney.Glod.ToString();
        elem.Attributes.Append(attr);

        XmlAttribute attr2 = doc.CreateAttribute("Diamond");
        attr2.Value = backUpMoney.Diamond.ToString();
        elem.Attributes.Append(attr2);

        elem0.AppendChild(elem);

        CommonFunction.WriteFile(BackUpMoneyFliePath, doc.InnerXml);

        return true;
    }

    private static bool GetBackUpMoneyData()
    {
        backUpMoneyData = new BackUpMoney();
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;

        try
        {
            string str = CommonFunction.ReadFile(BackUpMoneyFliePath);
            // An empty backup read deletes the data directory and asks the application to quit.
            // Application.Quit has no effect in the editor, so execution continues with the
            // default backup values.
            if ("" == str)
            {
                Debug.Log("解密文件出错，需要删除配置文件重新启动游戏~~~");
                CommonFunction.deleteFile(Application.persistentDataPath);
                Application.Quit();
                return false;
            }
            doc.LoadXml(str);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message + "\n" + e.StackTrace);
            return false;
        }

        // Only the first BackUpMoney node is used. The int.Parse calls sit outside the try, so a
        // missing node or non-numeric attribute throws to the caller; on the load path LoadData's
        // catch logs it.
        XmlNodeList xnl = doc.SelectNodes("//BackUpMoneys/BackUpMoney");

        backUpMoneyData.Glod = int.Parse(xnl[0].Attributes["Gold"].Value);
        backUpMoneyData.Diamond = int.Parse(xnl[0].Attributes["Diamond"].Value);

        Debug.Log("~~~~~~~gold:" + backUpMoneyData.Glod + "~~~~~~diamond:" + backUpMoneyData.Diamond);

        return true;
    }

    private static void ShowNeedGold()
    {
        GUI.Label(CsGUI.CRect(245, 250, 525, 175), StaticGameScripts.GetSceneScript("Shop").GetScript("NoGold"), CommonFunction.getGUIStyle());
    }

	public static string FilePath
	{

        get {
            return Application.persistentDataPath+"/PlayerData.xml";
        }
	}

    public static string BackUpMoneyFliePath
    {
        get
        {
            return Application.persistentDataPath + "/BackUpMoneyData.xml";
        }
    }

    /// <summary>
    /// Builds a battle snapshot of the selected character with the current gun's grade and the
    /// player's six innate levels, for innate ids INNATE_BASEID+1 through INNATE_BASEID+6.
    /// </summary>
    public GamingCharData GetGamingCharData()
    {
        GamingCharData gamingCharData = new GamingCharData();
        gamingCharData.charName = playerName;
        gamingCharData.charID = selectedCharID;
        gamingCharData.level = Level;
        gamingCharData.gunID = SelectedChar.outfit.currentGunID;
        gamingCharData.gunGrade = this.GetGun(SelectedChar.outfit.currentGunID).grade;

        gamingCharData.InnateLevel = new int[6];
        for (int i = 0; i < 6; i++)
        {
            gamingCharData.InnateLevel[i] = GetInnateLvl(CsConst.INNATE_BASEID + i + 1);
        }

        return gamingCharData;
    }

    /// <summary>
    /// Same snapshot for a chosen gun. If the gun is not in gunPack, only a log line is written and
    /// the grade stays 0.
    /// </summary>
    public GamingCharData GetGamingCharData(int gunId)
    {
        int grade = 0;
        CharacterArmData data = this.GetGun(gunId);
        if (data == null)
        {
            Debug.Log("CharacterArmData is null, gunId : " + gunId);
        }
        else
        {
            grade = data.grade;
        }

        GamingCharData gamingCharData = new GamingCharData();
        gamingCharData.charName = playerName;
        gamingCharData.charID = selectedCharID;
        gamingCharData.level = Level;
        gamingCharData.gunID = gunId;
        gamingCharData.gunGrade = grade;

        gamingCharData.innateLevel = new int[6];
        for (int i = 0; i < 6; i++)
        {
            gamingCharData.innateLevel[i] = GetInnateLvl(CsConst.INNATE_BASEID + i + 1);
        }

        return gamingCharData;
    }


    /// <summary>
    /// Builds a snapshot for any name, id, level and gun. If the gun is not owned, a new
    /// CharacterArmData(gunId, level) supplies the grade; 71 is used only if data stays null.
    /// Innate levels always come from this player's own innateList.
    /// </summary>
    public GamingCharData GetGamingCharData(string name, int charID, int level, int gunId,int hp)
    {
        int grade = 71;
        CharacterArmData data = this.GetGun(gunId);
        if (data == null)
		{
			data = new CharacterArmData(gunId, level);
			if (data == null)
			{
            	Debug.Log("CharacterArmData is null, gunId : " + gunId + " charID:" + charID + " name:" + name);
			}
		}
		if (data != null)
		{
			grade = data.grade;
		}

        GamingCharData gamingCharData = new GamingCharData();
        gamingCharData.charName = name;
        gamingCharData.charID = charID;
        gamingCharData.level = level;
        gamingCharData.gunID = gunId;
		gamingCharData.hp = hp;
        
		gamingCharData.gunGrade = grade;

        gamingCharData.innateLevel = new int[6];
        for (int i = 0; i < 6; i++)
        {
            gamingCharData.innateLevel[i] = GetInnateLvl(CsConst.INNATE_BASEID + i + 1);
        }

        return gamingCharData;
    }


	public bool AddExp(int iExp)
	{
		// At CsConst.MaxLevel the experience is dropped entirely and neither the player nor the
		// hero totals change.
		if (Level == CsConst.MaxLevel)
		{
			return false;
		}
        // The selected hero receives the same experience as the player, and addHeroLevel later
        // takes the same thresholds off it, so both totals move in step.
        addHeroExp(iExp);
        Exp += iExp;
		bool levelUp = false;

		// Can level up more than once per call. With Exp 80, GetLevelExp(1) = 100 and
		// GetLevelExp(2) = 200, adding 250 gives 330, then 230 at level 2, then 30 at level 3, and
		// the method returns true.
		while(Exp >= StaticGameData.GetLevelExp(Level))
		{
            Exp -= StaticGameData.GetLevelExp(Level);
            // The threshold is read before Level++, so the hero loses the same amount the player
            // just lost.
            addHeroLevel(StaticGameData.GetLevelExp(Level));
			Level++;
			setMaxLevel(Level);
			levelUp = true;
			Debug.Log("当前最大等级："+maxLevel);
		}

		return levelUp;
	}
	
    /// <summary>
    /// Selected ids 1 to 4 map to Coken, Roy, Bernard and Ruby, matching addHeroLevel and
    /// addHeroLevelFast. Any other id leaves the hero totals alone.
    /// </summary>
    void addHeroExp(int iExp)
    {
        switch (selectedCharID)
        {
            case 1:
                CokenExp += iExp;
                break;

            case 2:
                RoyExp += iExp;
                break;

            case 3:
                BernardExp += iExp;
                break;

            case 4:
                RubyExp += iExp;
                break;

            default:
                break;
        }
    }

    void addHeroLevel(int levelExp)
    {
        switch (selectedCharID)
        {
            case 1:
                CokenExp -= levelExp;
                CokenLevel += 1;
                Debug.Log("CokenLevel:" + CokenLevel);
                break;

            case 2:
                RoyExp -= levelExp;
                RoyLevel += 1;
                Debug.Log("RoyLevel:" + RoyLevel);
                break;

            case 3:
                BernardExp -= levelExp;
                BernardLevel += 1;
                Debug.Log("BernardLevel:" + BernardLevel);
                break;

            case 4:
                RubyExp -= levelExp;
                RubyLevel += 1;
                Debug.Log("RubyLevel:" + RubyLevel);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Compares against the diamond cost of the current level. This method and fastLevel do not
    /// subtract diamonds themselves.
    /// </summary>
    public bool fastLevelNeedDiamond()
    {
        if (Diamond < StaticGameData.GetLevelDiamond(Level))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public bool fastLevel()
    {
        bool levelUp = false;

        // Discards the player's current experience and the selected hero's, then raises both by
        // exactly one level.
        Exp = 0;
        addHeroLevelFast();
        Level++;
        setMaxLevel(Level);
        levelUp = true;
        // GetLevelDiamond is read after Level++, so the recorded amount is the cost looked up for
        // the new level.
        CommonFunction.gamePointHandle(VelteLix.GamePointState.CONSUME_RECORD_LIST, StaticGameData.GetLevelDiamond(Level) + "#快速升级英雄" + SelectedChar.charName + "#钻石");
        Debug.Log("当前最大等级：" + maxLevel);

        return levelUp;
    }

    void addHeroLevelFast()
    {
        switch (selectedCharID)
        {
            case 1:
                CokenExp = 0;
                CokenLevel += 1;
                break;

            case 2:
                RoyExp = 0;
                RoyLevel += 1;
                break;

            case 3:
                BernardExp = 0;
                BernardLevel += 1;
                break;

            case 4:
                RubyExp = 0;
                RubyLevel += 1;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Keeps maxLevel from ever going down and routes each raise through the MaxLevel setter, which
    /// reports it.
    /// </summary>
    void setMaxLevel(int level)
    {
		if(maxLevel < level)
		{
				MaxLevel = level;
		}
    }

    public bool CanUseGun(int gunID)
    {
        // Allowed guns come from the shop list indexed by selectedCharID, not from what the player
        // owns; HasGun checks ownership.
        foreach (int gun in StaticGameData.ShopWeapons[selectedCharID].weapons)
        {
            if (gun == gunID)
            {
                return true;
            }
        }
        return false;
    }  

    public bool HasGun(int gunID)
    {
        foreach (CharacterArmData gun in gunPack)
        {
            if (gun.id == gunID)
            {
                return true;
            }
        }

        return false;
    }

    public CharacterArmData GetGun(int gunID)
    {
        foreach (CharacterArmData gun in gunPack)
        {
            if (gun.id == gunID)
            {
                return gun;
            }
        }

        return null;
    }

	public void BuyGun(int gunID)
	{
        // Buying a gun that is already owned does nothing, so gunPack never holds two entries for
        // one id.
        if (!HasGun(gunID))
        {
            gunPack.Add(new CharacterArmData(gunID, 0));
        }
	}

	public bool checkGetGift()
	{
        try
        {
            // A player who has never signed may claim right away.
            if (string.IsNullOrEmpty(PlayerStoreData.Instance.lastSignTime))
            {
                return true;
            }

            DateTime currentTime = DateTime.Parse(PlayerStoreData.Instance.lastSignTime);

            DateTime lastlogintime = NTPTimeClient.GetInternetTime();
            // The saved sign time is compared with network time by day of year only. With the last
            // sign on day 100, day 101 at 05:00 qualifies but 03:00 does not, because Hour - 3
            // must exceed 0, meaning 04:00 or later. Any parse or network exception gives false.
            if (Mathf.Abs(currentTime.DayOfYear - lastlogintime.DayOfYear) >= 1)
            {
                if (lastlogintime.Hour - 3 > 0)
                {
                    return true;
                }
            }
        }
        catch
        {
            Debug.Log("nohasTime");
        }
		return false;
	}
	
	public void RemoveGun(int gunID)
	{
		if (HasGun(gunID))
		{
			for (int i=0; i<gunPack.Count; i++)
			{	if (gunPack[i].id == gunID)
				{
					// Every matching entry is removed and the save is written after each removal.
					gunPack.Remove(gunPack[i]);
					SaveData();
				}
			}
		}
	}

	public void UpgradeGun(int gunID, int grade)
	{
		// Sets the grade directly rather than adding to it, and only on the first matching gun; an
		// unowned id is ignored.
		foreach(CharacterArmData gun in gunPack)
		{
			if (gun.id==gunID)
			{
				gun.grade = grade;
				break;
			}
		}
	}

	public bool HasItem(int itemID)
	{
		foreach(CharacterItemData item in itemsList)
		{
			if (item.itemID == itemID)
				return true;
		}
		
		return false;
	}
	public CharacterItemData GetItem(int itemID)
	{
		foreach(CharacterItemData item in itemsList)
		{
			if (item.itemID ==itemID)
				return item;
		}
		
		return null;
	}
	public int GetItemNum(int itemID)
	{
		foreach(CharacterItemData item in itemsList)
		{
			if (item.itemID ==itemID)
            {
				return item.number;
            }
		}
		
		return 0;
	}
	
	public void BuyItem(int itemID, int num = 1)
	{
		CharacterItemData item = GetItem(itemID);
        if (item!=null)
		{
			 // Adds to an existing stack. Otherwise it creates one entry, so each item id appears
			 // at most once in itemsList.
			 item.number+= num;
		} else
		{
			itemsList.Add(new CharacterItemData(itemID, num));
		}
	}
	
	public void UseItem(int itemID)
	{
		CharacterItemData item = GetItem(itemID);
        // The count stops at zero. An emptied item stays in itemsList until RefreshItemPack
        // removes it.
        if (item!=null && item.number>0)
		{
			item.number--;
		}
	}
	
	//删除包里物品数量为0的
	public void RefreshItemPack()
	{
		int i=0;
		// Works on the singleton's itemPackage, with i tracking the slot index, so the right slot
		// is cleared even though foreach yields only the ids.
		foreach(int itemid in PlayerStoreData.Instance.itemPackage)
		{
			CharacterItemData item = GetItem(itemid);
			// Only empty items that sit in a package slot are removed. An empty item in no slot
			// stays in itemsList.
			if (item != null && item.number == 0 ) {
				itemsList.Remove(item);
				PlayerStoreData.Instance.itemPackage[i]=-1;
			}
            // The health potion's slot is cleared whatever its count, and the potion stays in
            // itemsList.
            if (item != null && item.itemID == PlayerItemSkill.HealthPotionID)
            {
                PlayerStoreData.Instance.itemPackage[i] = -1;
            }
			i++;
		}
	}
	
	public bool AddInnate(int id)
	{
		if (GetInnate(id) != null)
		{
			return false;
		} else
		{
			CharacterInnateData innate = new CharacterInnateData();
			innate.innateId = id;
			innate.level = 1;
			innateList.Add(innate);
			// Starting an innate at level 1 also starts its cooldown: nextInnateCD becomes the
			// local time plus InnateCDTime seconds, stored as text.
			InnateData data = StaticGameData.GetInnate(id, innate.level);
			DateTime date = System.DateTime.Now.AddSeconds(data.InnateCDTime);
			PlayerStoreData.Instance.nextInnateCD = date.ToString();
			return true;
		}
	}

	public bool UpgradeInnate(int id)
	{
		CharacterInnateData innate = GetInnate (id);
		if (innate == null) {
			AddInnate(id);
		}
		else if (innate.level != GetNextInnateLvl(id))
		{
			innate.level++;
			InnateData data = StaticGameData.GetInnate (id, innate.level);
			DateTime date = System.DateTime.Now.AddSeconds (data.InnateCDTime);
			MobclickAgent.OnUpgradeInnate(data.InnateName,innate.level);
			PlayerStoreData.Instance.nextInnateCD = date.ToString ();
		}

		updateHeroInnate ();
		return true;
	}

    /// <summary>
    /// Assigns the same List object to the hero field, not a copy, so the hero's list and
    /// innateList then share every later change.
    /// </summary>
    void updateHeroInnate()
    {
        switch (selectedCharID)
        {
		case 1:
			cokenInnateList = innateList;
			break;
		case 2:
			royInnateList = innateList;
			break;
		case 3:
			bernardInnateList = innateList;
			break;
		case 4:
			rubyInnateList = innateList;
			break;
        }
    }
	
	public CharacterInnateData GetInnate(int id)
	{
		// A list that is null, for example from a file without innates, is replaced by an empty
		// one here, so later lookups and the Add in AddInnate do not fail.
		if (innateList == null) {
			innateList = new List<CharacterInnateData>();
		}
		foreach(CharacterInnateData innate in innateList)
		{
			if (innate.innateId ==id)
			{
				return innate;
			}
		}
		
		return null;
	}
	
	public int GetInnateLvl(int id)
	{
		CharacterInnateData innate = GetInnate(id);
		if (innate != null)
		{
			return innate.level;
		}
		
		return 0;
	}
	
	public int GetNextInnateLvl(int id)
	{
		// With level 3, returns 4 if StaticGameData has data for level 4, and 3 otherwise. An
		// unlearned innate starts from 0 and asks about level 1.
		int nextlvl = GetInnateLvl(id) + 1;
		InnateData data = StaticGameData.GetInnate(id, nextlvl);
		if (data == null)
		{
			return nextlvl - 1;
		} else
		{
			return nextlvl;
		}
	}
	
	public float GetAddAttr(int attr)
	{
		int innateID = CsConst.INNATE_BASEID+attr;
		// Looks up the attribute bonus at the innate's current level, which is 0 when it has not
		// been learned.
		InnateData data = StaticGameData.GetInnate(innateID, GetInnateLvl(innateID));
		return data.AddNumber;
	}

	public bool IsSceneAccessable(int sceneID)
	{
		int mapID = 0;
		// A scene counts as open when its entry map is unlocked. Scene 11 uses map 1102; every
		// other scene uses map sceneID*100+1, so scene 3 checks 301.
		if (sceneID == 11) {
			mapID = (sceneID)*100 + 2;
		} else {
			mapID = (sceneID)*100 + 1;
		}
		return IsMapAccessable(mapID);
	}
	
	public bool IsMapAccessable(int mapID)
	{
		int sceneID = MapData.GetSceneID (mapID);
		// Scenes that have no unlocked map yet have no key in the index, so the key is checked
		// before it is read.
		if(!MapAccess.ContainsKey(sceneID))
			return false;
		
		foreach(MapStoreData m in MapAccess[sceneID])
		{
			if (m.mapID==mapID)
				return true;
		}
		return false;
	}
	public bool IsMapFinished (int mapID)
	{
		int sceneID = MapData.GetSceneID (mapID);
		if(!MapAccess.ContainsKey(sceneID))
			return false;
		
		foreach(MapStoreData m in MapAccess[sceneID])
		{
			// Finished means the map is unlocked and has at least one star.
			if (m.mapID == mapID && m.star > 0)
				return true;
		}
		return false;
	}
	
	public int UnlockScene(int sceneID)
	{
		int mapID = 0;
		if (IsSceneAccessable(sceneID))
		{
			// Returns -1 when the scene is already open; otherwise it unlocks the entry map chosen
			// the same way IsSceneAccessable picks it.
			return -1;
		} else
		{
			if (sceneID == 11) {
				mapID = (sceneID)*100 + 2;
			} else {
			mapID = (sceneID)*100 + 1;
			}
			return UnlockMap(mapID);
		}
	}
	
	public int UnlockMap(int mapID)
	{
		Debug.Log("UnlockMap ="+ mapID);
		if (IsMapAccessable(mapID))
		{
			return -1;
		}
		int sceneID = MapData.GetSceneID (mapID);
		if(!MapAccess.ContainsKey(sceneID))
			MapAccess.Add(sceneID, new List<MapStoreData>());
		MapStoreData data = new MapStoreData(mapID, 0, 0);
		// The new map is added to both mapData (the saved form) and the index, keeping
		// IsMapAccessable consistent without a rebuild. It starts with no stars or best time, then
		// tasks are generated for it.
		mapData.Add(data);
		MapAccess[sceneID].Add(data);
		TaskModule.Instance.RandomTaskByMapId (mapID);
		return data.mapID;
	}
	
	public void CheckStarUnlock()
	{

		int score = GetTotalStar();
		// Scene i+1 is unlocked when map i*100+4 of scene i (i*100+5 when i is 11) has a star and
		// the total stars reach SceneDatas[i].unlockStar. For example, scene 3 needs map 204
		// finished. Scenes already open are skipped.
		for(int i=1; i<CsConst.SCENE_COUNT; i++)
		{
			int scene = i+1;
			if (IsSceneAccessable(scene))
				continue;
			
			int map;
			if(i == 11)
				map = i*100 + 5;
			else
				map = i*100 + 4;
			if (IsMapFinished(map))
			{
				if (score >= StaticGameData.SceneDatas[i].unlockStar)
				{
					UnlockScene(scene);
				}
			}
		}
	}

	public void SetMapScore(int mapID, int star, int best)
	{
		Debug.Log("set Map Scroe: mapID:" + mapID + " star:" + star + " best:" + best);
		foreach(MapStoreData m in mapData)
		{
			// Overwrites star and bestTime even when the new result is worse. An id not in mapData
			// changes nothing, but the unlock check below still runs.
			if(m.mapID == mapID)
			{
				m.star = star;
				m.bestTime = best;
			}
		}
		CheckStarUnlock();
	}
	
	public int GetMapScore(int mapID)
	{
		foreach(MapStoreData m in mapData)
		{
			if (m.mapID == mapID)
			{
				return m.star;
			}
		}
		return 0;
	}
	
	public int GetTotalStar()
	{
		// The sum over every unlocked map, used as the score that CheckStarUnlock compares with
		// each scene's unlockStar.
		int score = 0;
		foreach(MapStoreData m in mapData)
		{
			score += m.star;
		}
		return score;
	}

	public int GetMapBesttime(int mapID)
	{
		foreach(MapStoreData m in mapData)
		{
			if (m.mapID == mapID)
			{
				return m.bestTime;
			}
		}
		return 0;
	}
	
	public bool HasGuide(int guideID)
	{
		foreach(int guide in remainGuides)
		{
			if (guide == guideID)
				return true;
		}
		return false;
	}
	
	public void RunGuide(int guideID)
	{
		foreach (int guide in remainGuides)
		{
			// Removes only the first match, and the break is required because changing a List
			// while a foreach is enumerating it throws on the next step.
			if (guide == guideID)
			{
				remainGuides.Remove(guide);
				break;
			}
		}
	}
	
	public bool HasLoadingInfo(int infoID)
	{
		// A plain membership test. Nothing in this class adds to avaliableLoadingInfoIDs, which a
		// fresh save starts empty.
		foreach(int info in avaliableLoadingInfoIDs)
		{
			if (info == infoID)
				return true;
		}
		return false;
	}
	
}
