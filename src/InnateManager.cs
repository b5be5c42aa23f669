/*
 * Reads and raises the player's innate attribute bonuses from PlayerStoreData and static innate
 * tables, keyed by CsConst.INNATE_BASEID plus the CharAttr value. Upgrades charge gold or
 * diamonds, advance the stored innate level and notify Counter once the innate reaches max level.
 * A single stored cooldown timestamp gates both upgrade paths, and RemoveCD clears it for
 * diamonds.
 */
using UnityEngine;
using System;
public enum CharAttr
{
	HP = 0,
	ATT = 1,
	DEFENSE = 2,
	LOAD = 3,
	MSPEED = 4,
	CRITODDS = 5
}

public class InnateManager
{
	/// <summary>
	/// Each property passes the CharAttr value plus one, so Hp asks for 1 while HP is 0.
	/// </summary>
	public static float Hp {
		get {
			return PlayerStoreData.Instance.GetAddAttr(1);
		}
	}

	public static float Attack {
		get {
			return PlayerStoreData.Instance.GetAddAttr(2);
		}
	}

	public static float Defense {
		get {
			return PlayerStoreData.Instance.GetAddAttr(3);
		}
	}

	public static float Load {
		get {
            return PlayerStoreData.Instance.GetAddAttr(4);
		}
	}

	public static float MSpeed {
		get {
            return PlayerStoreData.Instance.GetAddAttr(5);
		}
	}

	public static float CritOdds {
		get {
            return PlayerStoreData.Instance.GetAddAttr(6);
		}
	}
	
	public static float GetInnateAttribute(CharAttr innate, int level)
	{
		return StaticGameData.GetInnate(CsConst.INNATE_BASEID + (int)innate, level).AddNumber;
	}

	public static string GetAttrStrById(CharAttr attr)
	{
		// Adds the innate bonus at the player's stored level to the character's base stat for its
		// current level.
		float toatal = GetInnateAttribute (attr, PlayerStoreData.Instance.GetInnateLvl (CsConst.INNATE_BASEID + (int)attr));
		float basic = 0;
		LevelData levelData = StaticGameData.GetCharacterLevelData(PlayerStoreData.Instance.selectedCharID, PlayerStoreData.Instance.Level);
		switch (attr)
		{
			case CharAttr.HP:
				basic = levelData.HP;
				break;
			case CharAttr.ATT:
				basic = levelData.ATK;
				break;
			case CharAttr.DEFENSE:
				basic = levelData.DEF;
				break;
			case CharAttr.LOAD:
				// Load takes a fixed base of 1, so an innate bonus of 0.2 gives 1.2, shown as
				// 120%.
				basic = 1;
				break;
			case CharAttr.MSPEED:
				basic = levelData.MSpeed;
				break;
			case CharAttr.CRITODDS:
				basic = levelData.Crit;
				break;
		}
		float target = toatal + basic;
		switch (attr)
		{
			case CharAttr.LOAD:
				// The 0% format multiplies by 100 and rounds, so 0.25 is shown as 25%.
				return string.Format("{0:0%}", target);
			case CharAttr.CRITODDS:
				return string.Format("{0:0%}", target);
			default:
				return target.ToString();
		}
	}
	
	public static bool IsInCD (int id, int level)
	{
		int leftSecs = GetLeftCDTime ();
		if (leftSecs > 0)
			return true;
		return false;
	}
	
	//升级
	public static bool Upgrade (int id, int level)
	{
		if (IsInCD (id, level))
			return false;
		// A null entry for the next level refuses the upgrade before anything is charged.
		InnateData data = StaticGameData.GetInnate (id, level + 1);
		if (data == null)
			return false;
		// PayType 0 charges data.Gold in gold; any other value charges that same amount in
		// diamonds. Each branch checks the balance and logs the spend before deducting.
		if (data.PayType == 0) {
			if (PlayerStoreData.Instance.Gold < data.Gold){
                return false;
			}
			CommonFunction.gamePointHandle(VelteLix.GamePointState.CONSUME_RECORD_LIST
																   ,data.Gold+"#升级天赋"
			                                                       +data.InnateName+"#金币");
            PlayerStoreData.Instance.Gold -= data.Gold;
        }
		else {
			if (PlayerStoreData.Instance.Diamond < data.Gold){
                return false;
			}
			CommonFunction.gamePointHandle(VelteLix.GamePointState.CONSUME_RECORD_LIST
																   ,data.Gold+"#升级天赋"
			                                                       +data.InnateName+"#钻石");
				
                PlayerStoreData.Instance.Diamond -= data.Gold;
        }
		PlayerStoreData.Instance.UpgradeInnate (id);

        if (PlayerStoreData.Instance.GetInnate(id).IsMaxLevel())
        {
            Counter.OnInnateMaxlvl();
        }

        return true;
	}

    /// <summary>
    /// 跳出等级升级,购买后调用此函数
    /// 不需要金币
    /// </summary>
    public static bool UpgradeIgnoreLv(int id, int level)
    {
        if (IsInCD(id, level))
            return false;
        // Charges BuyIgnoreLv diamonds for the next level instead of the ordinary price.
        InnateData data = StaticGameData.GetInnate(id, level + 1);
        if (data == null)
            return false;
		if (PlayerStoreData.Instance.Diamond < data.BuyIgnoreLv){
            return false;	
		}
		CommonFunction.gamePointHandle(VelteLix.GamePointState.CONSUME_RECORD_LIST
																   ,data.BuyIgnoreLv+"#跳出等级升级天赋"
			                                                       +data.InnateName+"#钻石");
		PlayerStoreData.Instance.Diamond -= data.BuyIgnoreLv;
        PlayerStoreData.Instance.UpgradeInnate(id);
        if (PlayerStoreData.Instance.GetInnate(id).IsMaxLevel())
        {
            Counter.OnInnateMaxlvl();
        }
        return true;
    }

    public static int GetLeftCDTime()
    {
        string cd = PlayerStoreData.Instance.nextInnateCD;
        // No stored timestamp means no cooldown.
        if (cd == null || cd == string.Empty)
            return 0;

		DateTime t = System.DateTime.Now;
        try {
            // Parses the stored local time; an unparsable string is logged and treated as no
            // cooldown.
            t = System.DateTime.Parse(PlayerStoreData.Instance.nextInnateCD);
        }
        catch (Exception e) {
            Debug.Log(e.ToString());
            return 0;
        }
        TimeSpan tspan = t - System.DateTime.Now;
		
		if (tspan.TotalSeconds < 0)
			return 0;
		
		// Truncates fractional seconds, so 59.9 seconds left reports 59.
		return (int)tspan.TotalSeconds;
	}
	
	//花钻石去cd
	public static bool RemoveCD ()
	{
		if (PlayerStoreData.Instance.Diamond < DiamondToRemoveCD) 
			return false;
		
		PlayerStoreData.Instance.Diamond -= DiamondToRemoveCD;
		// Clearing the timestamp makes GetLeftCDTime return 0, which lets the next upgrade
		// through.
		PlayerStoreData.Instance.nextInnateCD = null;
		return true;
	}
	
	public static int DiamondToRemoveCD {
		get {
			// Costs one diamond per started 360 seconds: 360 left costs 1, 361 and 720 cost 2.
			// With no cooldown, -1 / 360 truncates to 0, so the price is still 1.
			return (GetLeftCDTime () - 1) / 360 + 1;
		}
	}
}
