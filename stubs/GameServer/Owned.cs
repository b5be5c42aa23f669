// Stands in for the game server's part that keeps what an account owns and spends: its purse, the buildings that
// it places in its city and their tax, and its soldiers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using VelteLix;

namespace GameServer
{
    public partial class Server
    {
        partial class Account
        {
            // When each tax-paying building (by mapID) last paid its tax, or was built.
            public Dictionary<string, DateTime> taxed = new Dictionary<string, DateTime>();
            // One soldier kind each: its goods ID, level and count.
            public List<ShiBingBean> soldiers = new List<ShiBingBean>();
            // The soldier kinds being hired: goods ID and the time of the hire (ms since 1970).
            public Dictionary<string, long> hired = new Dictionary<string, long>();
        }

        // What an account owns and spends. A sign-in (or a redial with its session) ties the account to the
        // connection, and each reply with goldMoney/diamondMoney fields carries its purse. buy takes the goods
        // table's price; up_scene_status keeps the buildings added (their price taken), moved, levelled up (price
        // times 1 + the level's priceAdd) and removed; building_list gives each house the tax due since it last
        // paid (moneyPerMin times 1 + priceAdd, a minute) and the city's road cell, and gc_tax puts the tax in the
        // purse (ClientRecv answers these two orders with a serverReponse); update_shibing_status
        // hires a soldier for its price (employ), adds the hired one (add) and levels one up for the price of the
        // soldier level it reaches (levelup). An order past the purse is refused ("N" and a message).
        partial void Owned(object order, object reply)
        {
            lock (sync)
            {
                ReConnectSendBean redial = order as ReConnectSendBean;
                Account account;
                if (redial != null && accountsByUid.TryGetValue(redial.uid ?? string.Empty, out account) && account.sessionID == redial.sessionID)
                {
                    sessions[connection] = account;
                }
                account = Owner(order);
                Purse(account, reply);
                BuySendBean buy = order as BuySendBean;
                UpSceneStatusSendBean edit = order as UpSceneStatusSendBean;
                GcTaxSendBean tax = order as GcTaxSendBean;
                BuildingListSendBean cityOf = order as BuildingListSendBean;
                BuildingListRecvBean city = reply as BuildingListRecvBean;
                UpdateShiBingStatusSendBean soldierOrder = order as UpdateShiBingStatusSendBean;
                UpdateShiBingStatusRecvBean soldierReply = reply as UpdateShiBingStatusRecvBean;
                if (buy != null && reply is BuyRecvBean)
                {
                    XmlElement goods = Row("shopGoodsList", "goodsID", buy.goodsID);
                    if (goods == null)
                    {
                        Refuse(reply, "没有这个商品");
                    }
                    else
                    {
                        Pay(account, (int)Number(goods, "price"), 0, reply);
                    }
                }
                else if (edit != null && edit.list != null && account != null)
                {
                    foreach (string row in edit.list)
                    {
                        Edit(account, row.Split('#'), reply);
                    }
                }
                else if (tax != null && account != null)
                {
                    foreach (string mapID in new List<string>(account.taxed.Keys))
                    {
                        int money = Tax(account, mapID);
                        if ((tax.mapID == mapID || string.IsNullOrEmpty(tax.mapID)) && money > 0)
                        {
                            account.gold += money;
                            account.taxed[mapID] = DateTime.UtcNow;
                        }
                    }
                }
                else if (city != null && accountsByUid.TryGetValue(cityOf.uid ?? string.Empty, out account))
                {
                    // Each house's row (mapID#goodsID#level#x#y#moneyCount#...) carries the tax it has due.
                    city.sceneList = new List<string>();
                    foreach (string row in account.buildings)
                    {
                        string[] cells = row.Split('#');
                        if (account.taxed.ContainsKey(cells[0]))
                        {
                            cells[5] = Tax(account, cells[0]) + string.Empty;
                        }
                        city.sceneList.Add(string.Join("#", cells));
                    }
                    city.shiBingList = new List<ShiBingBean>(account.soldiers);
                    // The client lays out its city's grid (where buildings go) only from a road list that has a
                    // cell (CityTouchRoadManager.setServerRoadList): the city's one road cell, at the grid's corner.
                    city.roadList = new List<string> { "0#0" };
                }
                else if (soldierOrder != null && soldierReply != null)
                {
                    Soldier(account, soldierOrder, soldierReply);
                }
            }
        }

        // The account that sends the order: the one signed in on this connection, else the one that the order's uid
        // names; null when there is none.
        Account Owner(object order)
        {
            FieldInfo uid = order == null ? null : order.GetType().GetField("uid");
            Account account;
            if (!sessions.TryGetValue(connection, out account) && uid != null && uid.GetValue(order) is string)
            {
                accountsByUid.TryGetValue((string)uid.GetValue(order), out account);
            }
            return account;
        }

        // Takes gold and diamonds from the account's purse and puts the purse in the reply (when the reply has
        // goldMoney/diamondMoney fields); when the purse is short, takes nothing, refuses the reply ("N" with a
        // message) and returns false. A connection with no account signed in has no purse: nothing is taken.
        bool Pay(Account account, int gold, int diamonds, object reply)
        {
            if (account == null)
            {
                return true;
            }
            string missing = account.gold < gold ? "金币不足" : account.diamonds < diamonds ? "钻石不足" : null;
            if (missing != null)
            {
                Refuse(reply, missing);
                return false;
            }
            account.gold -= gold;
            account.diamonds -= diamonds;
            Purse(account, reply);
            return true;
        }

        // Sets the reply's success to "N" (false where it is a bool) and its msg.
        static void Refuse(object reply, string msg)
        {
            if (reply == null)
            {
                return;
            }
            FieldInfo success = reply.GetType().GetField("success");
            FieldInfo text = reply.GetType().GetField("msg");
            if (success != null)
            {
                success.SetValue(reply, success.FieldType == typeof(bool) ? (object)false : "N");
            }
            if (text != null)
            {
                text.SetValue(reply, msg);
            }
        }

        // Puts the account's purse in the reply's goldMoney and diamondMoney fields, where it has them.
        static void Purse(Account account, object reply)
        {
            if (account == null || reply == null)
            {
                return;
            }
            FieldInfo gold = reply.GetType().GetField("goldMoney");
            FieldInfo diamonds = reply.GetType().GetField("diamondMoney");
            if (gold != null && gold.FieldType == typeof(int))
            {
                gold.SetValue(reply, account.gold);
            }
            if (diamonds != null && diamonds.FieldType == typeof(int))
            {
                diamonds.SetValue(reply, account.diamonds);
            }
        }

        // The client's tables (config/NAME.xml in the Resources folder), read once each.
        readonly Dictionary<string, XmlDocument> tables = new Dictionary<string, XmlDocument>();

        XmlDocument Table(string name)
        {
            XmlDocument document;
            if (!tables.TryGetValue(name, out document))
            {
                document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(Path.Combine(resources, "config", name + ".xml"));
                tables[name] = document;
            }
            return document;
        }

        // The first row of config/table/NAME.xml whose attribute has that value, or null.
        XmlElement Row(string table, string attribute, string value)
        {
            foreach (XmlElement row in Table("table/" + table).DocumentElement.GetElementsByTagName("row"))
            {
                if (row.GetAttribute(attribute) == value)
                {
                    return row;
                }
            }
            return null;
        }

        // A number attribute of a row, 0 when it has none.
        static float Number(XmlElement row, string attribute)
        {
            float number;
            return row != null && float.TryParse(row.GetAttribute(attribute), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number) ? number : 0f;
        }

        // One row of up_scene_status (kind#mapID#goodsID#x#z#data#level) applied to the account's city.
        void Edit(Account account, string[] cells, object reply)
        {
            XmlElement goods = Row("shopGoodsList", "goodsID", cells[2]);
            int index = account.buildings.FindIndex(row => row.StartsWith(cells[1] + "#"));
            if (goods == null)
            {
                return;
            }
            if (cells[0] == "add" && index < 0 && Pay(account, (int)Number(goods, "price"), 0, reply))
            {
                int number = 1;
                while (account.buildings.Exists(row => row.StartsWith("M" + number + "#")))
                {
                    number++;
                }
                account.buildings.Add("M" + number + "#" + cells[2] + "#1#" + cells[3] + "#" + cells[4] + "#0#1#");
                if (Number(goods, "moneyPerMin") > 0)
                {
                    account.taxed["M" + number] = DateTime.UtcNow;
                }
            }
            else if (cells[0] == "update" && index >= 0)
            {
                string[] kept = account.buildings[index].Split('#');
                int level = int.Parse(cells[6]);
                if (level > int.Parse(kept[2]) && Pay(account, (int)(Number(goods, "price") * (1 + Number(Row("buildingLevelUp", "level", cells[6]), "priceAdd"))), 0, reply))
                {
                    kept[2] = cells[6];
                }
                kept[3] = cells[3];
                kept[4] = cells[4];
                account.buildings[index] = string.Join("#", kept);
            }
            else if (cells[0] == "remove" && index >= 0)
            {
                account.buildings.RemoveAt(index);
                account.taxed.Remove(cells[1]);
            }
        }

        // The tax that a building has due: its moneyPerMin times 1 + its level's priceAdd, for each minute since it
        // last paid.
        int Tax(Account account, string mapID)
        {
            string[] cells = account.buildings.Find(row => row.StartsWith(mapID + "#")).Split('#');
            float perMinute = Number(Row("shopGoodsList", "goodsID", cells[1]), "moneyPerMin") * (1 + Number(Row("buildingLevelUp", "level", cells[2]), "priceAdd"));
            return (int)(perMinute * (DateTime.UtcNow - account.taxed[mapID]).TotalMinutes);
        }

        // The barracks: employ hires a soldier of the kind for its goods price (the stand-in has no hiring time, so
        // the hire is due at once), add joins the hired one, levelup raises the kind's level for the price of the
        // level it reaches (armyLevelUp). The reply carries the soldier, the soldiers and the hires.
        void Soldier(Account account, UpdateShiBingStatusSendBean order, UpdateShiBingStatusRecvBean reply)
        {
            XmlElement goods = Row("shopGoodsList", "goodsID", order.gunGoodsID);
            if (account == null)
            {
                return;
            }
            if (goods == null || goods.GetAttribute("goodsKind") != "ShiBing")
            {
                Refuse(reply, "没有这种士兵");
                return;
            }
            ShiBingBean soldier = account.soldiers.Find(bean => bean.gunGoodsID == order.gunGoodsID);
            if (soldier == null)
            {
                soldier = new ShiBingBean { id = account.soldiers.Count + 1, gunGoodsID = order.gunGoodsID, level = 1 };
            }
            XmlElement next = Row("armyLevelUp", "level", soldier.level + 1 + string.Empty);
            if (order.kind == "employ" && Pay(account, (int)Number(goods, "price"), 0, reply))
            {
                account.hired[order.gunGoodsID] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            }
            else if (order.kind == "add" && account.hired.Remove(order.gunGoodsID))
            {
                soldier.count++;
            }
            else if (order.kind == "levelup" && next == null)
            {
                Refuse(reply, "已是最高等级");
            }
            else if (order.kind == "levelup" && Pay(account, (int)Number(next, "price"), 0, reply))
            {
                soldier.level++;
            }
            else if (reply.success == "Y")
            {
                Refuse(reply, "没有雇佣的士兵");
            }
            if (reply.success != "Y")
            {
                return;
            }
            if (!account.soldiers.Contains(soldier))
            {
                account.soldiers.Add(soldier);
            }
            // Each hire: goodsID#hire time#hiring time#buyExp#level#0#0 (the last the count still needed).
            reply.soidlerEmployeTime = new List<string>();
            foreach (KeyValuePair<string, long> hire in account.hired)
            {
                int level = account.soldiers.Find(bean => bean.gunGoodsID == hire.Key).level;
                reply.soidlerEmployeTime.Add(hire.Key + "#" + hire.Value + "#0#" + Number(Row("armyLevelUp", "level", level + string.Empty), "buyExp") + "#" + level + "#0#0");
            }
            reply.shiBingBean = soldier;
            reply.shiBingList = account.soldiers;
        }
    }
}
