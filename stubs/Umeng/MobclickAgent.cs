// Stands in for MobclickAgent (Umeng analytics): each event the game reports is kept in Recorded; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public static class MobclickAgent
{
    public class Record
    {
        public string EventId;
        public object[] Values;

        public override string ToString()
        {
            return EventId + "(" + string.Join(", ", Values) + ")";
        }
    }

    public static readonly List<Record> Recorded = new List<Record>();

    static MobclickAgent()
    {
        EngineLoop.ResetHandlers += Recorded.Clear;
    }

    static void Add(string eventId, params object[] values)
    {
        Record r = new Record();
        r.EventId = eventId;
        r.Values = values;
        Recorded.Add(r);
    }

    public static void OnBeginMission(int mapId)
    {
        Add("BeginMission", mapId);
    }

    public static void OnEndMission()
    {
        Add("EndMission");
    }

    public static void OnMissionFullStarComplete(int mapId)
    {
        Add("MissionFullStarComplete", mapId);
    }

    public static void OnBuyWeapon(int weaponId, string weaponName, string weaponType)
    {
        Add("BuyWeapon", weaponId, weaponName, weaponType);
    }

    public static void OnBuyItemInShop(int itemId, string itemName)
    {
        Add("BuyItemInShop", itemId, itemName);
    }

    public static void OnBuyResurrection(int deathCount)
    {
        Add("BuyResurrection", deathCount);
    }

    public static void OnPayDiamond(int diamond)
    {
        Add("PayDiamond", diamond);
    }

    public static void OnPlayerUpgrade(int level)
    {
        Add("PlayerUpgrade", level);
    }

    public static void OnUnlockChar(string charName, int playerLevel, bool paid)
    {
        Add("UnlockChar", charName, playerLevel, paid);
    }

    public static void OnUpgradeInnate(string innateName, int level)
    {
        Add("UpgradeInnate", innateName, level);
    }

    public static void OnUseItem(string itemName)
    {
        Add("UseItem", itemName);
    }

    public static void OnUseSkill(string skillName, string charName)
    {
        Add("UseSkill", skillName, charName);
    }
}
