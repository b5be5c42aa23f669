// Stands in for the game server's arms: an account's towers, guns, heroes, skills and training, from the tables that
// the client reads (config/tower/tower.xml and config/table/*.xml).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using VelteLix;

namespace GameServer
{
    public partial class Server
    {
        partial class Account
        {
            // Levels by towerId; the guns (the first one from gun) with their parts' level and exp by gunId + type;
            // the elements by type + "#" + level; the heroes and the opened skills' levels; the training.
            public Dictionary<string, int> towers = new Dictionary<string, int>();
            public List<string> guns;
            public Dictionary<string, int[]> parts = new Dictionary<string, int[]>();
            public Dictionary<string, int> elements = new Dictionary<string, int>();
            public List<string> heroes;
            public Dictionary<string, int> skills = new Dictionary<string, int>();
            public HeroTrainBean training;
        }

        static readonly string[] partNames = { "火控", "枪管", "瞄准镜", "弹夹" };
        static readonly string[] elementTypes = { "Fire", "GunPipe", "ShotCamera", "Cartridge" };

        // Each order of the arms is answered from the account that signed in on its connection: towerHandler
        // (the four towers' levels, stats and prices; levelUp takes the next level's money), wonderLab_upload,
        // gunParts_query and gunParts_Stre (the guns and their parts; strengthening takes the order's money
        // and elements), skillHandler (the heroes of the hero skills and the opened skills; openSkill,
        // levelUp and nextStage take the skill tables' price) and train (sartTrain takes the order's
        // diamonds). A bought element (goods whose kind is an element type) is kept. Past the purse: "N".
        partial void Arms(object order, object reply)
        {
            lock (sync)
            {
                Account account;
                if (!sessions.TryGetValue(connection, out account))
                {
                    return;
                }
                if (reply is TowerRecvBean)
                {
                    Tower(account, (TowerQuerySendBean)order, (TowerRecvBean)reply);
                }
                else if (reply is WonderLabRecvBean || reply is GunPartsRecvBean || reply is PartStreRecvBean)
                {
                    Lab(account, order, reply);
                }
                else if (reply is SkillRecvBean)
                {
                    Skill(account, (SkillSendBean)order, (SkillRecvBean)reply);
                }
                else if (reply is TrainRecvBean)
                {
                    Train(account, (TrainSendBean)order, (TrainRecvBean)reply);
                }
                else if (reply is BuyRecvBean && ((BuyRecvBean)reply).success == "Y")
                {
                    XmlElement goods = Row("shopGoodsList", "goodsID", ((BuySendBean)order).goodsID);
                    if (goods != null && Array.IndexOf(elementTypes, goods.GetAttribute("goodsKind")) >= 0)
                    {
                        string element = goods.GetAttribute("goodsKind") + "#" + goods.GetAttribute("level");
                        account.elements[element] = ArmsCount(account.elements, element, 0) + Math.Max(1, (int)Number(goods, "partsCount"));
                    }
                }
            }
        }

        void Tower(Account account, TowerQuerySendBean order, TowerRecvBean reply)
        {
            if (order.handler == "levelUp")
            {
                XmlElement next = TowerLevel(order.towerId, ArmsCount(account.towers, order.towerId, 1) + 1);
                if (next == null || order.fatherIndex != 0)
                {
                    Refuse(reply, "已是最高级");
                }
                else if (Pay(account, (int)Number(next, "money"), 0, reply))
                {
                    account.towers[order.towerId] = ArmsCount(account.towers, order.towerId, 1) + 1;
                }
            }
            // Each tower at its level: the stats of its level's skill (named after the level's roleLibName),
            // and the money of the next level (0 at the top).
            reply.towerLevelUpList = new List<TowerLevelUpBean>();
            foreach (XmlElement tower in Table("tower/tower").DocumentElement.GetElementsByTagName("tower"))
            {
                string towerId = tower.GetAttribute("name");
                int level = ArmsCount(account.towers, towerId, 1);
                XmlElement row = TowerLevel(towerId, level);
                XmlElement next = TowerLevel(towerId, level + 1);
                XmlElement skill = row == null ? null : Row("skill", "skillName", row.GetAttribute("roleLibName"));
                if (skill != null)
                {
                    reply.towerLevelUpList.Add(new TowerLevelUpBean { towerId = towerId, level = level, hp = (int)Number(skill, "hpStone"), hurt = (int)Number(skill, "hurtStone"), range = (int)Number(skill, "rangeStone"), speed = (int)Number(skill, "speedStone"), money = next == null ? 0 : (int)Number(next, "money") });
                }
            }
        }

        // The row of tower.xml for that tower and level (a tower not yet levelled is at 1).
        XmlElement TowerLevel(string towerId, int level)
        {
            foreach (XmlElement tower in Table("tower/tower").DocumentElement.GetElementsByTagName("tower"))
            {
                foreach (XmlElement row in tower.GetElementsByTagName("level"))
                {
                    if (tower.GetAttribute("name") == towerId && (int)Number(row, "level") == level)
                    {
                        return row;
                    }
                }
            }
            return null;
        }

        void Lab(Account account, object order, object reply)
        {
            if (account.guns == null)
            {
                account.guns = new List<string>();
                if (account.gun != null)
                {
                    account.guns.Add(account.gun);
                }
            }
            PartStreSendBean strengthen = order as PartStreSendBean;
            PartStreRecvBean strengthened = reply as PartStreRecvBean;
            WonderLabSendBean query = order as WonderLabSendBean;
            string gunId = strengthen != null ? strengthen.gunId : (query == null ? string.Empty : query.gunId);
            if (strengthened != null)
            {
                // The order's money and elements ("level#count"); the part gains the order's exp, and a level
                // with levelChange (the exp past the need is kept).
                bool owned = account.guns.Contains(gunId) && strengthen.gunPartType >= 1 && strengthen.gunPartType <= 4;
                string type = owned ? elementTypes[strengthen.gunPartType - 1] : string.Empty;
                foreach (string used in strengthen.partsCountList)
                {
                    string[] cells = used.Split('#');
                    owned = owned && cells.Length == 2 && ArmsCount(account.elements, type + "#" + cells[0], 0) >= int.Parse(cells[1]);
                }
                if (!owned)
                {
                    Refuse(strengthened, "材料不足");
                }
                else if (strengthen.money < 0)
                {
                    Refuse(strengthened, "金币不足");
                }
                else if (Pay(account, strengthen.money, 0, strengthened))
                {
                    foreach (string used in strengthen.partsCountList)
                    {
                        string[] cells = used.Split('#');
                        account.elements[type + "#" + cells[0]] -= int.Parse(cells[1]);
                    }
                    int[] part = Part(account, gunId, strengthen.gunPartType);
                    part[1] += strengthen.streExp;
                    if (strengthen.levelChange == 1)
                    {
                        part[1] = Math.Max(0, part[1] - part[0] * 100);
                        part[0]++;
                    }
                }
                strengthened.gunPartType = strengthen.gunPartType;
                strengthened.gunPartsList = Parts(account, gunId);
                strengthened.gunList = Guns(account);
                strengthened.fireEleList = Elements(account, "Fire");
                strengthened.gunPipeEleList = Elements(account, "GunPipe");
                strengthened.shotCameraEleList = Elements(account, "ShotCamera");
                strengthened.cartridgeEleList = Elements(account, "Cartridge");
                return;
            }
            GunPartsRecvBean parts = reply as GunPartsRecvBean;
            if (parts != null)
            {
                parts.success = account.guns.Contains(gunId) ? "Y" : "N";
                parts.msg = parts.success == "Y" ? string.Empty : "没有这把枪";
                parts.type = query.type;
                parts.gunPartsList = Parts(account, gunId);
                parts.gunUpGridList = new List<GunUpGridBean>();
                parts.fireEleList = Elements(account, "Fire");
                parts.gunPipeEleList = Elements(account, "GunPipe");
                parts.shotCameraEleList = Elements(account, "ShotCamera");
                parts.cartridgeEleList = Elements(account, "Cartridge");
                return;
            }
            ((WonderLabRecvBean)reply).gunList = Guns(account);
        }

        // A part's level and exp (level 1, exp 0 until strengthened); a level takes 100 exp per level.
        static int[] Part(Account account, string gunId, int type)
        {
            int[] part;
            if (!account.parts.TryGetValue(gunId + type, out part))
            {
                part = new int[] { 1, 0 };
                account.parts[gunId + type] = part;
            }
            return part;
        }

        static List<GunPartsBean> Parts(Account account, string gunId)
        {
            List<GunPartsBean> list = new List<GunPartsBean>();
            for (int type = 1; type <= 4; type++)
            {
                int[] part = Part(account, gunId, type);
                list.Add(new GunPartsBean { gunPartName = partNames[type - 1], gunPartType = type, gunPartLevel = part[0], currentExp = part[1], nextExp = part[0] * 100, currentPro = part[0] * 10, nextLevelPro = part[0] * 10 + 10, effect = string.Empty });
            }
            return list;
        }

        // Each gun with the stats of its goods row's skill (attack hurtStone, speed shots a second, volume
        // shotCount, accurate armsRange), each part level past 1 adding 10 to its stat.
        List<GunListBean> Guns(Account account)
        {
            List<GunListBean> list = new List<GunListBean>();
            foreach (string gunId in account.guns)
            {
                XmlElement goods = Row("shopGoodsList", "goodsID", gunId);
                XmlElement skill = goods == null ? null : Row("skill", "skillName", goods.GetAttribute("skillName"));
                float delay = skill == null ? 0f : Number(skill, "delay");
                list.Add(new GunListBean { gunId = gunId, attack = (skill == null ? 0 : (int)Number(skill, "hurtStone")) + Part(account, gunId, 1)[0] * 10 - 10, volume = (goods == null ? 0 : (int)Number(goods, "shotCount")) + Part(account, gunId, 4)[0] * 10 - 10, accurate = (skill == null ? 0 : (int)Number(skill, "armsRange")) + Part(account, gunId, 3)[0] * 10 - 10, speed = (delay > 0 ? (int)(1 / delay) : 0) + Part(account, gunId, 2)[0] * 10 - 10, effect = string.Empty });
            }
            return list;
        }

        // Every element kept, a used-up one at 0: the client keeps its old list where a reply leaves one out.
        static List<GunEleListBean> Elements(Account account, string type)
        {
            List<GunEleListBean> list = new List<GunEleListBean>();
            foreach (KeyValuePair<string, int> element in account.elements)
            {
                string[] cells = element.Key.Split('#');
                if (cells[0] == type)
                {
                    list.Add(new GunEleListBean { gunEleType = type, gunEleLevel = int.Parse(cells[1]), gunEleCount = element.Value });
                }
            }
            return list;
        }

        void Skill(Account account, SkillSendBean order, SkillRecvBean reply)
        {
            if (account.heroes == null)
            {
                // A new account has the heroes of the hero skills (GameConstants.allSkillArray), none opened.
                account.heroes = new List<string>();
                foreach (string name in GameConstants.allSkillArray)
                {
                    XmlElement row = Row("skill", "skillName", name);
                    if (row != null && !account.heroes.Contains(row.GetAttribute("heroKind")))
                    {
                        account.heroes.Add(row.GetAttribute("heroKind"));
                    }
                }
            }
            XmlElement skill = Row("skill", "skillName", order.skillName);
            int level = ArmsCount(account.skills, order.skillName ?? string.Empty, 0);
            XmlElement levelRow = Row("skillLevelUp", "level", level.ToString());
            bool opened = account.skills.ContainsKey(order.skillName ?? string.Empty);
            if (order.handler == "openSkill")
            {
                if (skill == null || opened)
                {
                    Refuse(reply, "技能已开启");
                }
                else if (Pay(account, 0, (int)Number(skill, "unlockMoney"), reply))
                {
                    account.skills[order.skillName] = 1;
                }
            }
            else if (order.handler == "levelUp" || order.handler == "nextStage")
            {
                // levelUp takes the level's gold (levelUpMoney); nextStage its diamonds (type 0) or glory, of
                // which the stand-in keeps none.
                bool stage = order.handler == "nextStage";
                bool glory = stage && order.nextStageMoneyType != 0;
                int price = levelRow == null ? 0 : (int)Number(levelRow, stage ? (glory ? "evolutionGlory" : "evolutionDiamond") : "levelUpMoney");
                if (!opened || Row("skillLevelUp", "level", (level + 1).ToString()) == null)
                {
                    Refuse(reply, "已是最高级");
                }
                else if (glory && price > 0)
                {
                    Refuse(reply, "荣耀不足");
                }
                else if (Pay(account, stage ? 0 : price, stage && !glory ? price : 0, reply))
                {
                    account.skills[order.skillName] = level + 1;
                }
            }
            reply.heroList = new List<HeroBean>();
            foreach (string hero in account.heroes)
            {
                reply.heroList.Add(new HeroBean { heroKind = hero });
            }
            reply.fightSkillList = new List<FightSkillBean>();
            foreach (KeyValuePair<string, int> kept in account.skills)
            {
                reply.fightSkillList.Add(new FightSkillBean { skillName = kept.Key, level = kept.Value });
            }
        }

        // queryTrain answers the training (a finished one is over); sartTrain starts the order's hours for
        // its diamonds; stopTrain ends it.
        void Train(Account account, TrainSendBean order, TrainRecvBean reply)
        {
            if (account.training != null && account.training.systemTime + account.training.timeSpace * 3600000L <= order.systemTime)
            {
                account.training = null;
            }
            if (order.handler == "sartTrain")
            {
                if (account.training != null)
                {
                    Refuse(reply, "训练中");
                }
                else if (order.needDiamond <= 0)
                {
                    Refuse(reply, "钻石不足");
                }
                else if (Pay(account, 0, order.needDiamond, reply))
                {
                    account.training = new HeroTrainBean { timeSpace = order.timeSpace, needDiamond = order.needDiamond, gainExp = order.gainExp, systemTime = order.systemTime };
                }
            }
            else if (order.handler == "stopTrain")
            {
                account.training = null;
            }
            reply.heroTrainBean = account.training ?? new HeroTrainBean();
        }

        // A kept count or level, or none's where nothing is kept.
        static int ArmsCount(Dictionary<string, int> counts, string key, int none)
        {
            int count;
            return counts.TryGetValue(key, out count) ? count : none;
        }
    }
}
