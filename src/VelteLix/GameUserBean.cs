using System.Collections.Generic;

namespace VelteLix
{
	/// <summary>
	/// The logged-in player (GameData.mainRole), filled from the server's replies. A new one has
	/// empty text and empty lists, so the windows can read it before the first reply.
	/// </summary>
	public class GameUserBean
	{
		//身份
		public string uid = string.Empty;
		public string sessionID = string.Empty;
		public string screenName = string.Empty;
		public string roleKind = string.Empty;
		public string sign = string.Empty;
		public int level = 0;
		public string fightID = string.Empty;

		//货币
		public int goldMoney = 0;
		public int diamondMoney = 0;
		public int gloryMoney = 0;
		public int militaryMoney = 0;
		public int expPool = 0;

		//城市
		public int tax = 0;
		public int happy = 0;
		public string happyInfo = string.Empty;
		public int bingYingLevel = 0;
		/// <summary>
		/// Each building is a row of strings rather than a bean, and the list starts empty.
		/// </summary>
		public List<string[]> buildingList = new List<string[]>();
		/// <summary>
		/// Created with the role, so the windows never find the warehouse null.
		/// </summary>
		public CangKuBean cangKu = new CangKuBean();

		//装扮
		public string hat = string.Empty;
		public string hair = string.Empty;
		public string glass = string.Empty;
		public string face = string.Empty;
		public string beard = string.Empty;
		public string top = string.Empty;
		public string trousers = string.Empty;
		public string shoes = string.Empty;
		public string gun = string.Empty;
		public List<string> photoList = new List<string>();

		//士兵、英雄、技能
		public List<ShiBingBean> shiBingList = new List<ShiBingBean>();
		public List<ShiBingBean> defenceShiBingList = new List<ShiBingBean>();
		public List<string> soldierList = new List<string>();
		public List<string> soldierTrough = new List<string>();
		public List<FightSkillBean> skillTrough = new List<FightSkillBean>();
		public List<FightSkillBean> fightSkillList = new List<FightSkillBean>();
		public List<HeroBean> heroList = new List<HeroBean>();
		/// <summary>
		/// Unlike the other members, this starts null rather than empty, so readers must check it
		/// before use.
		/// </summary>
		public SkillNewBean skillNewBean = null;
		public List<PetBean> petList = new List<PetBean>();

		//武器研究所
		public List<GunListBean> gunsList = new List<GunListBean>();
		public List<DefenseListBean> defenseList = new List<DefenseListBean>();
		public List<GunEleListBean> fireEleList = new List<GunEleListBean>();
		public List<GunEleListBean> cartridgeEleList = new List<GunEleListBean>();
		public List<GunEleListBean> gunPipeEleList = new List<GunEleListBean>();
		public List<GunEleListBean> shotCameraEleList = new List<GunEleListBean>();

		//背包、任务
		public List<BagItemBean> bagItemsList = new List<BagItemBean>();
		public List<TaskUpdateBean> taskUpdateList = new List<TaskUpdateBean>();

		//好友、追杀、排行
		public int friendReqCount = 0;
		/// <summary>
		/// Held as text, unlike friendReqCount. It stays an empty string until a reply sets it.
		/// </summary>
		public string noReadMailCount = string.Empty;
		public List<OtherUserBean> haoYouList = new List<OtherUserBean>();
		public List<OtherUserBean> heiMingDanList = new List<OtherUserBean>();
		public List<OtherUserBean> haoYouQingQiuList = new List<OtherUserBean>();
		public List<OtherUserBean> enemyList = new List<OtherUserBean>();
		public List<string> noRunAwayOgre = new List<string>();
		public List<string> pursueList = new List<string>();
		public List<string> myEntrustlList = new List<string>();
		public List<string> ownerEntrustList = new List<string>();
		public List<FightRankBean> fightRankList = new List<FightRankBean>();
	}
}
