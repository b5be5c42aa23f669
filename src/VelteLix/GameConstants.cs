/*
 * Shared configuration held as public static fields: server URIs, Unity layer numbers, scene and
 * library names, camera move ranges, goods IDs, colors and tuning values. None of them is
 * readonly, so any code can overwrite them at runtime. Derived fields are computed once, at type
 * initialization, in textual order, so each reads only values declared above it. Later changes to
 * a source field do not reach the values derived from it.
 */
using UnityEngine;

namespace VelteLix
{
    public class GameConstants
	{
        /// <summary>
        /// Everything is static, so no instance is needed.
        /// </summary>
        public GameConstants()
		{
			
		}

        /// <summary>
        /// Every URI below is concatenated from this host at type initialization. Assigning it
        /// later leaves those URIs unchanged.
        /// </summary>
        public static string MAIN_SERVER_HOST = "203.0.113.10";
        public static float GameMaxTime = 360f;
        public static bool StartAndroid = true;
        public static bool UnLockAllScene = false;
        public static string GameEndDate = "2015-2-28";
        public static int UnLockMapBaseDiamond = 20;
        public static float RayBulletMinSpeed = 18f;
        public static float MusicVol = 0.5f;
        public static float SoundVol = 0.2f;
        public static int[] HelpDeadExistMapID = new int[] { 102, 103, 702 };
        public static string mainRoleLibrary = "R_NanJunZhu1";
        public static string powerCrystalLibrary = "R_PowerCrystal";
        public static string[] comSceneObjects = new string[] { "SC_ChengBao", "SC_BingYing", "SC_MinJu", "SC_YingXiongJiTan", "SC_MoFaTa", "SC_PaoTa","SC_TowerLevelUp" };
        public static int maxLandmineCount = 5;
        public static float powerCrystalRange = 4f;
        public static float fightRoleMinDistance = 4f;
        public static float bodyHeight = 1.2f;
        public static int maxOutAttackerCount = 1;
        public static int maxOutDefenceCount = 20;
        public static float changeShotG = -0.7f;
        public static float normalTax = 0.3f;
        public static float taxMaxHappy = 10;
        public static float warMaxHappy = 10f;
        public static bool isPublish = true;
        public static int minDisplayFPS = 20;

        public static int SERVER_PORT = 8800;
        public static int WEB_PORT = 8701;
        public static string redirect_uri = "http://" + MAIN_SERVER_HOST + ":" + WEB_PORT + "/callback.do";
        public static string request_task_uri = "http://" + MAIN_SERVER_HOST + ":" + WEB_PORT + "/request_task.do";
        public static string response_task_uri = "http://" + MAIN_SERVER_HOST + ":" + WEB_PORT + "/response_task.do";

        /// <summary>
        /// The upload and download URIs end with a slash, so appending a name yields a path under
        /// that folder.
        /// </summary>
        public static string pic_uri = "http://" + MAIN_SERVER_HOST + ":" + WEB_PORT + "/embed/upload_image/";
        public static string download_pic_uri = "http://" + MAIN_SERVER_HOST + ":" + WEB_PORT + "/embed/image/";
        public static string voice_uri = "http://" + MAIN_SERVER_HOST + ":" + WEB_PORT + "/embed/upload_voice/";
        public static string download_voice_uri = "http://" + MAIN_SERVER_HOST + ":" + WEB_PORT + "/embed/voice/";

        public static int maxFrameRate = 36;
        public static int NAME_LEN = 6;
        /// <summary>
        /// No port is given, so HTTP uses its default port 80 for WEB_ROOT.
        /// </summary>
        public static string WEB_ROOT = "http://" + MAIN_SERVER_HOST + "/";
        public static int NEED_ZIP_SIZE = 200;
        /// <summary>
        /// 1024 * 100 = 102400.
        /// </summary>
        public static int dataMaxCount = 1024 * 100;
        public static string appid = "YOUR_APP_ID";
        public static string client_secret = "YOUR_CLIENT_SECRET";
        public static string language = Language.cn;
        public static string xorKey = "YOUR_XOR_KEY";

        public static float bigSkillDistance = 20f;
        public static int bigSkillHurt = 120;
        public static string bigSkillName = "e_thunder";
        public static float pathWidth = 20f;
        public static float minDistance = 0.1f;

        /// <summary>
        /// These are Unity layer indices in the range 0 to 31. A mask is 1 &lt;&lt; layer; for
        /// example, roleLayer 11 gives 2048. uiLayer and hideLayer both hold 20, so masks built
        /// from either select the same layer.
        /// </summary>
        public static int uiLayer = 20;
        public static int towerBaseLayer = 9;
        public static int touchBoxLayer = 10;
        public static int roleLayer = 11;
        public static int plazaFloorLayer = 12;
        public static int screenRenderLayer = 15;
        public static int walkableLayer = 16;
        public static int hideLayer = 20;
        public static int defaultLayer = 0;
        public static int fightCubeLayer = 13;
        public static int t4mTerrainLayer = 30;

        public static int maxBarrierHP = 20;

        /// <summary>
        /// A 500 × 500 grid of 250,000 ints, allocated zero-filled when the type initializes and
        /// shared by all readers.
        /// </summary>
        public static int[,] worldMap = new int[500,500];

        public static string citySceneName = "Country";
        public static string cityFightSceneName = "Country";
        public static string[] plazaSceneName = new string[] { "Plaza1", "Plaza2" };
        public static string pvpSceneName = "PVP";
        public static int pvpLineCount = 3;
        public static int pvpColumnCount = 4;
        public static int pvpSpaceCount = 1;
        public static float pvpCellWidth = 5;
        /// <summary>
        /// Computed once: 5 * 1.4 = 7. Changing pvpCellWidth later does not update it.
        /// </summary>
        public static float pvpMinRange = pvpCellWidth * 1.4f;

        public static int fieldOfView = 45;
        public static int screenRenderFieldOfView = 150;
        public static int maxEatCount = 4;
        public static long gcTaxDelay = 120L;
        /// <summary>
        /// The reference screen size is 1024 × 768, a 4:3 aspect.
        /// </summary>
        public static float normalScreenW = 1024f;
        public static float normalScreenH = 768f;

        public static long MAX_NOT_SPEAK_PASS_TIME = 600000;

        public static float worldMapFloorWidth = 30f;
        public static float worldMapFloorHeight = 30f;
        public static string CameraPerspective = "Perspective";
        /// <summary>
        /// Unity Rect takes (x, y, width, height). cityMoveRange therefore spans x from 30 to 70
        /// and y from 15 to 105.
        /// </summary>
        public static Rect cityMoveRange = new Rect(30f, 15f, 40f, 90f);
        public static Rect plazaMoveRange = new Rect(-10f, 30f, 50f, 1f);
        /// <summary>
        /// x and y are both 30 * 2 = 60; width and height are 30 * 1000 = 30000. This works only
        /// because the floor sizes are declared above this line.
        /// </summary>
        public static Rect worldMapMoveRange = new Rect(GameConstants.worldMapFloorWidth * 2f, GameConstants.worldMapFloorWidth * 2f, GameConstants.worldMapFloorWidth * 1000f, GameConstants.worldMapFloorHeight * 1000f);
        public static Rect fightMoveRange = new Rect(-40f, -60f, 90f, 120f);
        public static Rect pvpMoveRange = new Rect(-20, -30f, 40f, 60f);
        public static Rect formationMoveRange = new Rect(0, 0, 30f, 20f);

        public static string CameraOrthographic = "Orthographic";
        public static string towerAddRoleGoName = "ZhanLiDian";
        public static string towerAddArmsGoName = "arms";
        public static int roleIconWidth = 40;
        public static int requestServerMaxDelay = 5;
        /// <summary>
        /// Five labels, indexed 0 to 4.
        /// </summary>
        public static string[] starLevelTitle = new string[] { "渺小的战役", "轻微的战役", "漂亮的战役", "重创的战役", "伟大的战役" };
        public static string starIconPath = "resource/texture/ui/ngui/star/";
        public static int maxHeroCount = 30;
        public static float buyPetPercent = 100f;
        public static string pvpAttack = "attack";
        public static string pvpDefence = "defence";
        public static string pvpPeace = "peace";
        public static string pvpNormal = string.Empty;
        public static string ogre = "ogre";
        /// <summary>
        /// attack and defence hold the same strings as pvpAttack and pvpDefence, so comparing
        /// strings cannot tell them apart.
        /// </summary>
        public static string attack = "attack";
        public static string defence = "defence";
        public static string shiBing = "shiBing";
        public static string pingMin = "pingMin";
        public static string mainSoldier = "main";
        public static string followSoldier = "follow";
        /// <summary>
        /// alphaZeroColor is fully transparent. The three-argument Color constructor sets alpha to
        /// 1, so normalColor is opaque white. bingDongColor and duColor are blue and green tints.
        /// </summary>
        public static Color alphaZeroColor = new Color(0f, 0f, 0f, 0f);
        public static Color normalColor = new Color(1f, 1f, 1f);
        public static Color bingDongColor = new Color(0.3f, 0.3f, 1f);
        public static Color duColor = new Color(0.3f, 1f, 0.3f);
        public static float outArmyDelay = 50f;
        public static string[] shiBingArray = new string[] { "R_XueYuXiongRen", "R_ZhongJiShiBing", "R_YingYongShengQiShi", "R_MoJiShengQiShi" };
        public static int outShiBingCount = 3;
        public static float shiBingRane = 5f;
        public static string NullGameObject = "NullGameObject";
        public static float walkabldSceneWidth = 50f;
        public static float bigCellWidth = 2f;
        public static float bigSceneWidth = 60f;
        public static float cellWidth = 0.4f;
        public static int pathGridRows = 50;
        public static int walkableYes = 0;
        public static int walkableNo = 1;
        public static int walkableBridge = 2;
        public static int walkableRoad = 5;
        public static float cityWidth = 20f;

        public static float maxLookAtAngle = 90f;
        /// <summary>
        /// A slash-separated hierarchy path from Bip01 down to Bip01 Spine1, in the form
        /// Transform.Find accepts.
        /// </summary>
        public static string upBodyRootBipName = "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1";
        public static float tweenCameraMoveSpeed = 3;
        public static float sanLianJiDistance = 1f;
        public static float tileW = 60;
        public static float tileH = 30;
        public static float depthW = 400;
        public static float scene2DWidth = 4000;
        public static float scene2DHeight = 3600;
        public static int scene2DFloorLayer = 1;
        public static int scene2DSmallStoneLayer = 2;
        public static int scene2DBuildingLayer = 3;
        public static int scene2DFlyLayer = 4;
        public static int scene2DSkyLayer = 5;
        public static string citySceneKind = "city";
        public static string fightSceneKind = "fight";
        public static float fightWalkableBoxHeight = 1f;
        public static bool showDebugGrid = false;
        public static string ChengBaoLibName = "TKB_ChengBao";
        public static string leftArmsBipName = "Bip01 Prop1";
        public static string rightArmsBipName = "Bip01 Prop2";
        public static string bingYingGoodsID = "S1002";
        public static string tongJiLingGoodsID = "S1004";
        public static string junFeiGoodsID = "S1007";
        public static string keJiSuoGoodsID = "S1008";
        public static string towerLevelUpGoodsID = "S1006";
        public static string biSaiGuangChangGoodsID = "S1009";
        public static float normalRoleBoxWidth = 1f;
        public static long PURSUE_FIGHT_TIME = 120000L;
        /// <summary>
        /// A zero time in hh:mm:ss form.
        /// </summary>
        public static string INIT_TIME = "00:00:00";
        public static string NPC_NAME = "R_GeChangJia";
        public static float sleepVelocity = 0.5f;
        public static float sleepAngularVelocity = 5f;
        public static long taskUpdateTime = 1200000L;
        public static string[] allSkillArray = new string[] { "格拉斯_流星风暴", "英勇护盾", "神圣骑士团", "十字风暴" };
        public static int callHeroCount = 4;
        public static string callHeroGoodsID = "SB1013";
        public static int skillNextStageCount = 3;
        public static string kuang = "empty";
        public static string selectKuang = "selectKuang";

        public static string levelUpQuickID = "2114";//快速升级
        public static string fuHuoID = "2113";//复活
        public static string newPlayerPackage = "2115";//新手礼包
        public static string SlayerGiftID = "2116";//屠人者礼包

        public static int UMGamePayUnicomID = 6;
        public static int UMGamePayMobileID = 5;
        public static int UMGamePayJalvoliaID = 7;  //电信E充值点
	}
}
