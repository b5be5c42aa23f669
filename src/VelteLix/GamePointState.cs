/*
 * Names the keys for game tracking points, and each line's own comment gives the player action or
 * record it stands for. The class holds only these key strings and keeps no counts or lists
 * itself, so the empty constructor sets nothing up. Keys ending in Count name counters or totals,
 * and those ending in List name records.
 */
using UnityEngine;

namespace VelteLix
{
    public class GamePointState
    {
        public GamePointState(){}

        /// <summary>
        /// These are static fields rather than const, so each use reads the current value at run
        /// time, and any code can assign a new one.
        /// </summary>
        public static string LOGIN_GAME = "login";//游戏登陆
        public static string ENTER_SHOP_COUNT = "enterShopCount";//进入商店
        public static string GIFT_COUNT = "giftCount";//获取礼包
        public static string ACHIEVEMENT_COUNT = "achievementCount";//点击成就次数
        public static string LUCKY_CHEEL_COUNT = "luckyCheelCount";//点击幸运转盘按钮
        public static string DAILY_TASK_COUNT = "dailyTaskCount";//点击日常任务按钮
        public static string SKILL_COUNT = "skillCount";//玩家技能总数
        public static string INNATE_COUNT = "innateCount";//点击天赋次数
        public static string PROP_COUNT = "propCount";//进入道具界面
        public static string WEAPON_COUNT = "weaponCount";//进入武器界面
        public static string CHANGE_GUN_COUNT = "changeGunCount";//切换武器次数
        public static string APPLY_HP_COUNT = "applyHpCount";//使用回复道具次数
        public static string APPLY_SKILL_COUNT = "applySkillCount";//使用技能次数
        public static string APPLY_PROP_COUNT = "applyPropCount";//使用增益道具次数
        public static string CLICK_GOLD_COUNT = "clickGoldCount";//点击了多少次金币购买
        public static string CLICK_DIAMOND_COUNT = "clickDiamondCount";//点击了多少次钻石购买
        public static string CLICK_LUCKY_CHEEL_COUNT = "clickLuckyCheelCount";//幸运轮盘购买次数
        public static string FINISH_DAILY_COUNT = "finishDailyCount";//完成一次日常任务
        public static string SHOP_DIAMOND_COUNT = "shopDiamondCount";//通过商店购买的人民币金额
        /// <summary>
        /// These three keys name the maps that seed weapons, skills and props, and are not click or
        /// use counts.
        /// </summary>
        public static string INITIAL_WEAPON_COUNT = "initialWeaponCount";//初始化武器Map
        public static string INITIAL_SKILL_COUNT = "initialSkillCount";//初始化技能Map
        public static string INITIAL_PROP_COUNT = "initialPropCount";//初始化道具Map
        public static string ENDLESS_MODUL_COUNT = "endLessmodulCount";//点击无尽模式
        /// <summary>
        /// The List keys from here down name records of events rather than single numbers.
        /// </summary>
        public static string CONSUME_RECORD_LIST = "consumeRecordList";//消费记录
        public static string ENTER_SENCE_LIST = "enterSenceList";//进入副本记录
        public static string FINISH_SENCE_LIST = "finishSenceList";//完成副本记录
        public static string BUY_GOLD_COUNT_LIST = "buyGoldCountList";//金币购买记录
        public static string BUY_DIAMOND_COUNT_LIST = "buyDiamondCountList";//钻石购买记录

    }
}
