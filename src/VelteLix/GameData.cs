/*
 * Process-wide state as public static fields: scene, camera and UI object references, a shared
 * user record, lookup tables named after XML data, runtime flags and the current payment details.
 * The maps, mainRole and alert are created when the type initializes. Object references, lists and
 * delegates start null until some code assigns them, so readers need null checks. Any code can
 * overwrite any field, and every reader sees the change at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace VelteLix
{
    public class GameData
	{
        public static Sockets socket;
        public static FollowTarget followTarget;
        public static GameObject cameraTarget;

        /// <summary>
        /// Starts at 0 until a scene sets it.
        /// </summary>
        public static int CurrentFocusSceneID = 0;
        public static GameObject iGUIRootGO;
        public static GameObject nguiRootGO;
        public static GameObject ngui2DCamera;
        public static UIRoot nguiRoot;
        public static GameObject directionalLight;
        /// <summary>
        /// Starts as an all-zero Rect.
        /// </summary>
        public static Rect sceneWalkableRange;
        public static string DeviceID = string.Empty;
        public static UIPanel ThreeDTalkPanel = null;
        public static GameObject ThreeDTalkBG = null;
        public static bool isRelease = true;
        public static bool directlyBuyMoney = false;
        public static bool alwaysInScreen = false; //是否开启屏幕保亮
        public static float fps = 0f;
        public static float fpsPercent = 0f;
        public static bool is25D = false;
        public static int dailyTaskRefreshCount = 4;
        public static string version = "1.9.3"; //应用的版本号
        public static long serverTimeDelay = 0L;//服务器和客户端的时间差
        public static int tickCount = 0;
        public static bool enableRightStick = true;
        public static GameObject ui2DAnchorGO = null;
        public static GameObject ui3DAnchorGO = null;
        public static Pathfinding.SimpleSmoothModifier pathSmoothModifier = null;

        /// <summary>
        /// Returns Camera.main on every access, which finds the camera tagged MainCamera. It is not
        /// cached, so it follows camera switches and is null when no such camera exists.
        /// </summary>
        public static Camera camera
        {
            get
            {
                return Camera.main;
            }
        }
        public static GameObject cameraShakeRoot = null;
        public static GameObject cameraChild = null;
        public static Thinksquirrel.Utilities.CameraShake cameraShake = null;
        public static CameraFollow zombieCameraFollow = null;
        public static GameObject zombieBattleCamera = null;
        public static string tickStep = string.Empty;
        public static GameObject cameraArms = null;
        public static GameObject terrainGo = null;
        /// <summary>
        /// Non-null from type initialization. Assigning a new GameUserBean replaces it for every
        /// reader.
        /// </summary>
        public static GameUserBean mainRole = new GameUserBean();
        public static Vector3 fightRoleStartPosition = Vector3.zero;
        public static Vector3 fightRoleDoorPosition = Vector3.zero;
        /// <summary>
        /// Created empty at type initialization. clear() or put() on any of these maps affects all
        /// code that reads it.
        /// </summary>
        public static HashMap petMaxLevelMap = new HashMap();

        public static Alert alert = new Alert();
        public static HashMap towerXMLMap = new HashMap();
        public static HashMap aiXMLMap = new HashMap();
        public static HashMap towerLibraryMap = new HashMap();
        public static HashMap scene2DBuildingMap = new HashMap();
        /// <summary>
        /// A System.Collections.Hashtable, accessed by indexer rather than the get and put of
        /// HashMap.
        /// </summary>
        public static System.Collections.Hashtable sprite2DMap = new System.Collections.Hashtable();
        public static HashMap aniClipMap = new HashMap();
        public static HashMap argsMap = new HashMap();
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public static float[] sinPath = null;
        public static HashMap headLabelXMLMap = new HashMap();
        public static HashMap baseSkillXMLMap = new HashMap();
        public static HashMap skillXMLMap = new HashMap();
        public static HashMap roleXMLMap = new HashMap();
        public static HashMap roleLevelXMLMap = new HashMap();
        public static HashMap cityLevelXMLMap = new HashMap();
        public static HashMap vipLevelXMLMap = new HashMap();
        public static HashMap stoneLevelXMLMap = new HashMap();
        public static HashMap barrierXMLMap = new HashMap();
        public static HashMap shopXMLMap = new HashMap();
        public static HashMap skillLevelUpXMLMap = new HashMap();
        public static HashMap towerLevelUpXMLMap = new HashMap();
        public static HashMap sceneTalkXMLMap = new HashMap();
        public static HashMap stuffXMLMap = new HashMap();
        public static HashMap shopGoodsKindXMLMap = new HashMap();
        public static HashMap shopGoodsListXMLMap = new HashMap();
        public static HashMap goodsLevelXMLMap = new HashMap();
        public static HashMap clientRecvMap = new HashMap();
        public static HashMap clientSendMap = new HashMap();
        public static HashMap webOrderRecvMap = new HashMap();
        public static HashMap attackAniXMLMap = new HashMap();
        public static HashMap aniSoundXMLMap = new HashMap();
        public static HashMap chatCloudXMLMap = new HashMap();
        public static HashMap mainRoleLevelUpXMLMap = new HashMap();
        public static HashMap armyLevelUpXMLMap = new HashMap();
        public static HashMap buildingLevelUpXMLMap = new HashMap();
        public static HashMap gunLevelUpXMLMap = new HashMap();
        public static HashMap gunItemsXMLMap = new HashMap();
        public static HashMap gunUpGridXMLMap = new HashMap();
        public static HashMap defItemsXMLMap = new HashMap();
        public static HashMap defLevelUpXMLLMap = new HashMap();
        public static HashMap gemComposeXMLMap = new HashMap();
        public static HashMap gemLevelUpXMLLMap = new HashMap();
        public static HashMap killZombieXMLLMap = new HashMap();
        public static GameObject cangKuGo = null;

        public static GameObject MainUICameraContainer = null;
        public static GameObject MainUICityCameraContainer = null;
        public static Vector2 minGrid = Vector2.zero;
        public static Vector2 maxGrid = Vector2.zero;
        /// <summary>
        /// A null delegate until assigned, so invoking it needs a null check.
        /// </summary>
        public static Dispatcher.Method newRecvSkillEvent = null;
        public static LoginGiftManager loginGiftManager = null;
        public static YiJiaoRecharge yiJiaoRecharge = null;
        public static OverlayPanelGUI overlayPanelGUI = null;
        public static MoneyPurchasePanel moneyPurchasePanel = null;
        public static EventHandleFunction eventHandleFunction = null;
        public static AchievePanelCenter achievePanelCenter = null;
        public static DailyTaskPanelCenter dailyTaskPanelCenter = null;
        public static ShopNGUI shopNgui = null;
        public static SelectLevelEventHandle seHandle = null;
        public static ShopItemPanelCenter shopItemPanelCenter = null;
        public static EnableSelectHero enableSelectHero = null;
        public static ShopGUI shopGUI = null;
        /// <summary>
        /// Starts as ShopCategory.Null.
        /// </summary>
        public static ShopCategory categoryGlobal = ShopCategory.Null;
        public static bool recvGiftWin = false;
        public static CommonInfoBroad commonInfoBroad = null;
        public static AlertGUIBroad alertGUIBroad = null;
        public static bool decryptXMLFlag = true;
        public static int maxPrompCount = 6;
        /// <summary>
        /// These lists start null, not empty, so iterating them before assignment throws
        /// NullReferenceException.
        /// </summary>
        public static List<AchieveData> AllShowAchieveItem = null;
        public static List<Achievement> achievements = null;
        /// <summary>
        /// Both timestamps start at 0.
        /// </summary>
        public static float lastShowBulletSparkleTime = 0f;
        public static float lastShowBulletBloodTime = 0f;
        public static HeroHome herohome = null;
        public static int achievePageItemCount = 3;

        public static string mapIdLevel = string.Empty;
        public static string itemNameLevel = string.Empty;
        public static string currentLevelBtnParent = string.Empty;
        public static bool backSelectLevel = false;
        public static LevelClick levelClick = null;
        public static bool isEndLessBack = false;
        public static bool currentYiJiaoPack = false;
        public static bool recommendGunPop = false;
        public static int tuijianGunId = 71; //推荐枪
        public static bool payFlag = false;
        public static string PTDesc = string.Empty;
        public static int simiYYS = 1;
        public static bool exitGameFlag = false;

        //当前支付金额
        public static double currentZhiFuMoney;
        /// <summary>
        /// currentCode starts null, while currentZhiFuMoney and currentOperators start at 0.
        /// </summary>
        public static string currentCode;
        public static int currentOperators;
	}
}
