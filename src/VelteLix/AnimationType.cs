namespace VelteLix
{
	/// <summary>
	/// Action names; a role's clip key is its animation role name, "_", then one of these (see
	/// Role.getLinkAniName and config/animation/aniClipData).
	/// </summary>
	public class AnimationType
	{
		public static string DaiJi				= "DaiJi";				//待机
		public static string XiuXian			= "XiuXian";			//休闲
		public static string Pao				= "Pao";				//跑
		public static string GongJi				= "GongJi";				//攻击
		public static string PaoGongJi			= "PaoGongJi";			//跑动攻击
		public static string BeiJi				= "BeiJi";				//被击
		public static string SiWang				= "SiWang";				//死亡
		public static string HouTui				= "HouTui";				//后退
		public static string JiFei				= "JiFei";				//击飞
		public static string LuoDiPaQi			= "LuoDiPaQi";			//落地爬起
		public static string HuanZiDan			= "HuanZiDan";			//换子弹
		public static string PaoHuanZiDan		= "PaoHuanZiDan";		//跑动换子弹
		public static string XiaDun				= "XiaDun";				//下蹲
		public static string ZhanQi				= "ZhanQi";				//站起
		public static string KongZhongBeiJi		= "KongZhongBeiJi";		//空中被击
		public static string KongZhongSanLianJi	= "KongZhongSanLianJi";	//空中三连击
	}
}
