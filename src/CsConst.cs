/*
 * Holds game-wide settings as static fields: network endpoints, scene names, unlock thresholds,
 * store price and reward tables, and download settings. It also has formulas for enemy attack,
 * enemy health and clear rewards. The download classes build the bundle URL from
 * WEB_SERVER_ROOT_URL, PlatformPrefix and PackageName. ScreenRect is computed from CsGUI scaling
 * on its first read.
 */
using UnityEngine;

public class CsConst
{
    #region NetWork const
    public static readonly int MAX_CONNECTION = 4;  // 服务器报告时传回的值
    public static readonly bool USE_NAT = false;    // NAT
    public const int UDP_PORT = 9696;
    public const int HOST_PORT = 9697;

    public const int TEST_INTERNET_SERVER_PORT = 8009; // internet server port.
    public readonly static string TEST_INTERNET_SERVER_IP = "192.168.0.109";	// internet server ip.

    public const int PUBLIC_INTERNET_SERVER_PORT = 8009; // internet public server port.
    public readonly static string PUBLIC_INTERNET_SERVER_IP = "203.0.113.18";	// internet public server ip.

    /// <summary>
    /// These two alias the public entries, so those are the values in effect; the test entries take
    /// effect only if these two are pointed at them.
    /// </summary>
    public const int INTERNET_SERVER_PORT = PUBLIC_INTERNET_SERVER_PORT;
    public readonly static string INTERNET_SERVER_IP = PUBLIC_INTERNET_SERVER_IP;

    public readonly static string CHECK_URL = "127.0.0.1";
    public readonly static float CHECK_TIMEOUT = 3.0f; // 3 second


    public readonly static string TIME_HOST = "202.120.2.101";     // 主机
    public readonly static string[] NTP_HOST_LIST = { "202.120.2.101", "202.112.10.60" };
    public readonly static int NTP_PORT = 123;
    public readonly static int TIME_TIMEOUT = 3;

    public const int REFRESH_COUNT = 10;
    #endregion

    public static readonly float PROCESS_NOTIFY_LAST = 1.5f;
    public static readonly float FINISH_NOTIFY_LAST = 1.5f;

    public static readonly string LOBBY_SCENE = "Lobby";
    public static readonly string BATTLE_SCENE = "testMultiplayerScene";
    
    public static readonly int INNATE_BASEID = 6000;
    public static readonly int INNATE_MAXID = 6007; // 防止先天技能跳过技能使用限制.
    public static readonly int BALANCE_ANIM = 150;
    public static readonly string NOTIFY_OBJNAME = "NotifyReceiver";

    public static readonly int ResurrectionDiamond = 20; // 游戏中途复活价格(钻石)

    /// <summary>
    /// ENDLESS_MAPID and EndlessModeMapiD hold the same value in separate fields, so changing one
    /// leaves the other as it is.
    /// </summary>
    public static readonly int ENDLESS_MAPID = 1101;  //无尽地图ID

    public static readonly int BASE_RESURRECTION_COST = 3;

    public static readonly int BASE_GOLD_PRICE = 4258;

    public static readonly int BASE_DIAMOND_PRICE = 2371;

    /// <summary>
    /// 获取平台的前缀
    /// </summary>
    public static string PlatformPrefix
    {
        get
        {
            // Only the four listed platforms get a name; any other falls back to "unknown", which
            // then appears as a folder in the bundle URL.
            string prefix = "unknown";
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    prefix = "Android";
                    break;
                case RuntimePlatform.IPhonePlayer:
                    prefix = "iPhone";
                    break;
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                    prefix = "StandaloneWindows";
                    break;
            }
            return prefix;
        }
    }

    public static readonly string WEB_SERVER_ROOT_URL = "www.norsalio.example/WebServerRoot_Code_3";


    public static readonly int MIN_EXTERN_SCENE_ID = 4;
    public static readonly int SCENE_COUNT = 15;
    /// <summary>
    /// File name appended after the platform folder when the download code builds the bundle URL.
    /// </summary>
    public static readonly string PackageName = "packedScene4-15.unity";
    public static readonly bool AddScene = false ;      // 仅在内测打包阶段，设置为true.

    public readonly static string IAppPayAppKey = "YOUR_IAPPPAY_APP_KEY";
    public readonly static string IAppPayAppID = "YOUR_IAPPPAY_APP_ID";//AppID填写应用的AppID
    public static readonly int MaxLevel = 70;

    public static readonly float DropItemInSce = 20f;               //生物掉落物在场景中停留的时长
    public static readonly string ExperienceWeaponName = "firegun_2";   //新手体验武器的名称
    public static readonly string ExperienceWeaponType = "firegun"; //新手体验武器的种类
    public static readonly int DurationTime = 12;                   //新手体验武器的限制时长
    public static readonly int ExperienceWeaponId = 22;             //新手体验武器的ID
    public static readonly int ExperienceWeaponDmg = 200;           //新手体验武器的限制伤害
    public static readonly int ReimburseGold = 500;                 //玩家使用新手体验武器死亡后赠送的金豆数量

    public static readonly int ProperMapId = 203;                   //推荐关卡的ID

    public static readonly int UnLockBernardStars = 26;             //解锁贝尔纳需要的星星数量
    public static readonly int UnLockRubyStars = 34;                //解锁鲁比需要的星星数量
    /// <summary>
    /// Entries 0 and 1 need zero stars; entries 2 and 3 take the two constants above.
    /// </summary>
    public static readonly int[] UnLockStr = new int[] { 0, 0, UnLockBernardStars, UnLockRubyStars };      //解锁角色所需星星数量的集合


    /// <summary>
    /// readonly fixes only the array reference; its single element can still be changed at run
    /// time.
    /// </summary>
    public static readonly int[] CommodityMoney = new int[1];   //玩家购买物品的花费总数
    public static readonly string EndlessModeLevel = "scene_11";    //无尽模式的场景
    public static readonly int EndlessModeMapiD = 1101;             //无尽模式的地图编号

    //钻石充值相关-----------------------------------------------------------------
    public readonly static int[] PayDiamondForGold = { 2, 4, 9, 19, 29 };           //该Android独有
    /// <summary>
    /// These price, diamond, gold and bonus tables have five entries each.
    /// </summary>
    public readonly static int[] CommodityMoneyCh = { 2, 4, 9, 19, 29 };            //国内从客户端发起对应商品在ios中，支付所需要的以美刀为单位的金额（各个商品对应的直接价格） 
    public readonly static float[] CommodityMoneyEn = { 0.99f, 3.99f, 9.99f, 19.99f, 41.99f };   //国外从客户端发起对应商品在iOS中，支付所需要的以美刀为单位的金额（各个商品对应的直接价格） 
    public readonly static int[] CommodityDiamondNum = { 20, 48, 140, 320, 540 };     //各种商品对应钻石的数量，IAppPay中用到此参数 
    public readonly static int[] CommodityGoldNum = { 2000, 4800, 16800, 38400, 64800 };              //各种商品对应金币的数量，ios中使用该参数为模拟器测试使用。
    public readonly static int[] AddUpDiamondNum = { 20, 48, 140, 320, 540 };     //玩家得到的钻石数为当前购买的数值加上赠送的钻石数，如果优惠为0，则CommodityDiamondNum的值等于AddUpDiamondNum 中所对应的值。
    public readonly static int[] CommodityPreferential = { 0, 15, 40, 110, 260 }; //充值过程中赠送的钻石数
    public readonly static double newGuideMoney = 0.1;      //新手指南的描述
    public readonly static double bornAgainMoney = 2;       //继续游戏的价格
    public readonly static double levelUpQuicklyMoney = 1;  //升级装备的强化
    public readonly static double slayerGiftMoney = 5;
    //--------------------------------------------------------------------------------

    public readonly static string[] CommodityNameStoreKit = {"zombie_buy1","zombie_buy5","zombie_buy6","zombie_buy7","zombie_buy8","zombie_buy9"};                         //AppStore中物品的ID，在iOS中使用
    public readonly static uint[] CommodityIDIAppPay = { 1, 2, 3, 4};                                 //IAppPay中物品的ID，在IAppPay中使用

    public readonly static string UmengAppKey = "YOUR_UMENG_APP_KEY";    //用于在Android和iOS上设置Umeng的AppKkey值 
    public readonly static string UmengChannelName = "AppStore";               //用于在Android和iOS上设置Umeng的渠道名称 

    #region ScreenRect
    static private Rect screenRect = new Rect();

    static public Rect ScreenRect
    {
        get
        {
            // A zero width marks the rect as not yet built, so it is computed once from CsGUI.CX
            // and CsGUI.CY and then reused.
            if (screenRect.width == 0)
            {
                screenRect = new Rect(CsGUI.CX(200), CsGUI.CY(200), CsGUI.CX(500), CsGUI.CY(300));
            }
            return screenRect;
        }
    }
    #endregion

    /// <summary>
    /// 计算在不同的等级下，妖怪的攻击力，末级的攻击力应该在80-90
    /// </summary>
    /// <param name="baseDmg">基础攻击力</param>
    /// <param name="level">等级</param>
    /// <returns></returns>
    public static int CalculateZombieAtkDmg(float baseDmg, int level)
    {
        // Cubic multiplier on base damage. Level 1 gives 0.00039 - 0.0037 + 0.118 + 0.584 =
        // 0.69869, and level 70 gives about 124.48.
        float atkdmg = 0.00039f * level * level * level - 0.0037f * level * level + 0.118f * level + 0.584f;

        // Max keeps the damage at 1 or more before truncation; baseDmg 10 at level 1 gives 6.9869,
        // returned as 6.
        return (int)Mathf.Max((baseDmg * atkdmg), 1);
    }
    public static int CalculateZombieHealth(float baseHp, int level, float coeff = 0.8f)
    {
        // Expects level 1 or higher because the log term needs a positive argument. With baseHp 10
        // at level 1, the result is 6 + 120 × 5.03 × 0.0199, which is about 18.
        return (int)(6 + (baseHp * 12) * (Mathf.Pow((0.3f * level), 2.9f) + 4 * level + 1) * (0.09f * Mathf.Log(0.8f * level) + 0.04f));
    }

    /// <summary>
    /// 计算通关奖励的钻石
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public static int AwardDiamond(int level)
    {
        // Float division, then truncation: level 1 gives 5, level 6 gives 7, and level 70 gives
        // 32.6, returned as 32.
        return (int)(5 + (level - 1) / 2.5f);
    }

    // 刷新通知推送
    public static void RefreshNotificationPush()
    {
    }

    public static void AdaptScreenOrientation()
    {
    }

}
