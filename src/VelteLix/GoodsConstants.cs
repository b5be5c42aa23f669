/*
 * Static timing values and names for the faMuChang, fengChe, mianBaoFang, xiaoMaiNongChang and
 * yeLianChang buildings, plus building and library names. Cycle totals are computed from the step
 * delays at type initialization, in declaration order. Each input must be declared above the total
 * that uses it; otherwise it is read as 0.
 */
using UnityEngine;

namespace VelteLix
{
    public class GoodsConstants
	{
		public GoodsConstants()
		{
		}

        //商品系统
        public static int CityKindNormal = 0;
        public static int CityKindTreeMore = 1;
        public static int CityKindFarmMore = 2;
        public static int CityKindMetalMore = 3;
        public static float zouLuDelay = 5f;   //移动的延时时间
        public static long treeGrowTime = 4 * 60; //树成长的时间
        //发姆厂造姆的时间
        public static float faMuDelay = 15f;
        public static float juMuTouDelay = 15f;
        public static float fangMuBanDelay = 2f;
        public static float huiFaMuChangXiuXiDelay = 3f;
        public static int faMuTimesOneTree = 3; //一棵树能造木板的次数
        /// <summary>
        /// (long)(15 + 15 + 2 + 3 + 5) = 40, so faMuChangFaMuTime is 3 × 40 = 120.
        /// </summary>
        public static long faMuOneceDelay = (long)(faMuDelay + juMuTouDelay + fangMuBanDelay + huiFaMuChangXiuXiDelay + zouLuDelay);
        public static long faMuChangFaMuTime = (long)faMuTimesOneTree * faMuOneceDelay;
        public static int oneTreeYuanMuCount = 100;//一棵树大概能造的原木的数量
        //卖粉厂卖粉的时间
        public static float fengCheCangKuDelay = 2f;  //小卖粉进出仓库的延时时间
        public static float moMianFenDelay = 25f;
        public static float oneTimeXiaoMaiCount = 1f;
        /// <summary>
        /// (long)(2 × 2 + 25 + 5) = 34. mianBaoFangOnceDelay works out to 34 the same way. The cast
        /// drops any fraction, so 34.9 would give 34.
        /// </summary>
        public static long fengCheOnceDelay = (long)(2 * fengCheCangKuDelay + moMianFenDelay + zouLuDelay);
        //面包坊造面包时间
        public static float mianBaoFangCangKuDelay = 2f;
        public static float kaoMianBaoDelay = 25f;
        public static float oneTimeMianFenCount = 1f;
        public static long mianBaoFangOnceDelay = (long)(2 * mianBaoFangCangKuDelay + kaoMianBaoDelay + zouLuDelay);
        public static string[] treeNameArray = new string[] { "SongShu1", "SongShu2"};
        //小麦农场
        public static float xiaoMaiCount = 28f;  //题目要求一次种子28个
        public static float xiaoMaiShengZhangOneStepDelay = 20f; //小麦的成长时间
        public static float cangKuDaiJiDelay = 2f;   //仓库待机的时间
        public static float xiaoMaiGrowTotalTime = 180f;  //小麦成长的总时间
        public static float nongChangBaoXiaoMaiOnceTimeDelay = 12f;
        /// <summary>
        /// 12 × 28 = 336, so the full cycle on the next total is 180 + 336 + 60 = 576.
        /// </summary>
        public static float baoXiaoMaiTotalTime = nongChangBaoXiaoMaiOnceTimeDelay * xiaoMaiCount; //包小麦的总时间
        public static float chuDiDelay = 60f;
        public static float xiaoMaiNongChangOnceTotalTime = xiaoMaiGrowTotalTime + baoXiaoMaiTotalTime + chuDiDelay;  //一次小麦农场周期完整的过程时间
        public static float yelianTime = 30f;  //炼小铜的时间
        public static float yeLianCangKuDaiJiTime = 2f;  //仓库待机时间
        /// <summary>
        /// 30 + 2 + 5 = 37.
        /// </summary>
        public static float yeLianChangOnceTime = yelianTime + yeLianCangKuDaiJiTime + zouLuDelay; 
        public static string cangKuName = "CangKu";
        public static string faMuChangName = "FaMuChang";
        public static string fengCheName = "FengChe";
        public static string mianBaoFangName = "MianBaoFang";
        public static string xiaoMaiNongChangName = "XiaoMaiNongChang";
        public static string yeLianChangGoodsID = "30016";
        public static string yeLianChangJianSheDianName = "YeLianChangJianSheDian";
        public static string yeLianChangName = "YeLianChang";
        public static string yeLianChangJianCheDianLibName = "TKB_YeLianChangJianSheDian";
        public static string yeLianChangLibName = "TKB_YeLianChang";
    }
}
