/*
 * Defines fixed-layout network messages for a zombie battle and a room-based lobby, plus the
 * vector and room records nested inside some of them. Each message class passes its own number to
 * the WitProtocol base, keeps its data in public fields, and mirrors those fields in Marshal and
 * Unmarshal. Both methods walk the fields in the same order and return the stream they were given,
 * so calls can be chained. Clone returns a fresh default instance for Unmarshal to fill. Records
 * deriving from WitMarshalData travel inside messages through a WitMarshal cast.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Wit;


/// <summary>
/// Message 358: an id, a one-byte target and a signed gold amount, sent in that order as uint, byte
/// and int.
/// </summary>
public class PlayerGetGold : WitProtocol
{
    /// <summary>
    /// m_iId and m_iProtoTarget open the field list of every battle message from here through
    /// ZombieWonderDir, always in this order; several classes spell the first one m_iID.
    /// </summary>
    public uint                     m_iId;
    public byte                     m_iProtoTarget;
    public int                      m_iGoldAmount;

	/// <summary>
	/// Every parameter defaults to zero, so the parameterless call made by Clone produces an
	/// all-zero message.
	/// </summary>
	public PlayerGetGold(uint iId = 0, byte iProtoTarget = 0, int  iGoldAmount = 0) : base(358)	{
        m_iId = iId;
        m_iProtoTarget = iProtoTarget;
        m_iGoldAmount = iGoldAmount;
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    // Returns a new blank PlayerGetGold, not a copy of this instance's fields, so the result
	    // serves as an empty target for Unmarshal.
	    return new PlayerGetGold();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    // The write order is the wire layout. Unmarshal must read the same three fields with the
	    // same types in the same order, or every later field would be misread.
	    rhsOS.Write(m_iId);
	    rhsOS.Write(m_iProtoTarget);
	    rhsOS.Write(m_iGoldAmount);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    // Each Read fills its field through ref and consumes the data in the order Marshal wrote
	    // it.
	    rhsOS.Read(ref m_iId);
	    rhsOS.Read(ref m_iProtoTarget);
	    rhsOS.Read(ref m_iGoldAmount);
	    return rhsOS;
	}

    #endregion
}

/// <summary>
/// Message 359 has the same uint, byte, int layout as PlayerGetGold, with the int holding a heal
/// amount.
/// </summary>
public class PlayerGetHeal : WitProtocol
{
    public uint                     m_iId;
    public byte                     m_iProtoTarget;
    public int                      m_iHealAmount;

	public PlayerGetHeal(uint iId = 0, byte iProtoTarget = 0, int  iHealAmount = 0) : base(359)	{
        m_iId = iId;
        m_iProtoTarget = iProtoTarget;
        m_iHealAmount = iHealAmount;
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    // Like every Clone in this file, this creates a default instance rather than a copy.
	    return new PlayerGetHeal();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write(m_iId);
	    rhsOS.Write(m_iProtoTarget);
	    rhsOS.Write(m_iHealAmount);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read(ref m_iId);
	    rhsOS.Read(ref m_iProtoTarget);
	    rhsOS.Read(ref m_iHealAmount);
	    return rhsOS;
	}

    #endregion
}

/// <summary>
/// Message 360: the two header fields, then a float damage, an int effect and a uint applier id.
/// </summary>
public class PlayerHurt : WitProtocol
{
    public uint                     m_iId;
    public byte                     m_iProtoTarget;
    public float                    m_fDamage;
    public int                      m_iEffect;
    public uint                     m_iApplierID;

	/// <summary>
	/// Zero defaults also cover m_fDamage, so a cloned PlayerHurt carries 0 damage until Unmarshal
	/// runs.
	/// </summary>
	public PlayerHurt(uint iId = 0, byte iProtoTarget = 0, float  fDamage = 0, int  iEffect = 0, uint  iApplierID = 0) : base(360)	{
        m_iId = iId;
        m_iProtoTarget = iProtoTarget;
        m_fDamage = fDamage;
        m_iEffect = iEffect;
        m_iApplierID = iApplierID;
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    return new PlayerHurt();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write(m_iId);
	    rhsOS.Write(m_iProtoTarget);
	    // m_fDamage goes through the stream's float overload directly, so its fractional part is
	    // not scaled or truncated the way WitVector3's components are.
	    rhsOS.Write(m_fDamage);
	    rhsOS.Write(m_iEffect);
	    rhsOS.Write(m_iApplierID);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read(ref m_iId);
	    rhsOS.Read(ref m_iProtoTarget);
	    rhsOS.Read(ref m_fDamage);
	    rhsOS.Read(ref m_iEffect);
	    rhsOS.Read(ref m_iApplierID);
	    return rhsOS;
	}

    #endregion
}

/// <summary>
/// Message 361 carries only the id and target header, with no body fields.
/// </summary>
public class PlayerStartDying : WitProtocol
{
    public uint                     m_iId;
    public byte                     m_iProtoTarget;

	public PlayerStartDying(uint iId = 0, byte iProtoTarget = 0) : base(361)	{
        m_iId = iId;
        m_iProtoTarget = iProtoTarget;
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    return new PlayerStartDying();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write(m_iId);
	    rhsOS.Write(m_iProtoTarget);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read(ref m_iId);
	    rhsOS.Read(ref m_iProtoTarget);
	    return rhsOS;
	}

    #endregion
}

/// <summary>
/// Message 362 adds one signed int, m_iGainExp, after the header.
/// </summary>
public class PlayerKillZombie : WitProtocol
{
    public uint                     m_iId;
    public byte                     m_iProtoTarget;
    public int                      m_iGainExp;

	public PlayerKillZombie(uint iId = 0, byte iProtoTarget = 0, int  iGainExp = 0) : base(362)	{
        m_iId = iId;
        m_iProtoTarget = iProtoTarget;
        m_iGainExp = iGainExp;
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    return new PlayerKillZombie();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write(m_iId);
	    rhsOS.Write(m_iProtoTarget);
	    rhsOS.Write(m_iGainExp);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read(ref m_iId);
	    rhsOS.Read(ref m_iProtoTarget);
	    rhsOS.Read(ref m_iGainExp);
	    return rhsOS;
	}

    #endregion
}

/// <summary>
/// Message 363 adds one signed int, m_iLevel, after the header.
/// </summary>
public class PlayerLevelUp : WitProtocol
{
    public uint                     m_iId;
    public byte                     m_iProtoTarget;
    public int                      m_iLevel;

	public PlayerLevelUp(uint iId = 0, byte iProtoTarget = 0, int  iLevel = 0) : base(363)	{
        m_iId = iId;
        m_iProtoTarget = iProtoTarget;
        m_iLevel = iLevel;
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    return new PlayerLevelUp();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write(m_iId);
	    rhsOS.Write(m_iProtoTarget);
	    rhsOS.Write(m_iLevel);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read(ref m_iId);
	    rhsOS.Read(ref m_iProtoTarget);
	    rhsOS.Read(ref m_iLevel);
	    return rhsOS;
	}

    #endregion
}

/// <summary>
/// A three-float record sent as fixed-point integers in hundredths. It is not a message itself, so
/// it passes no number to a base and only travels nested inside messages such as
/// ZombieTransformSync and ZombieBulletHurt.
/// </summary>
public class WitVector3 : WitMarshalData
{
    public float                    m_fX;
    public float                    m_fY;
    public float                    m_fZ;

	/// <summary>
	/// All components default to zero; constructors elsewhere in this file call it with explicit
	/// zeros to make placeholder vectors.
	/// </summary>
	public WitVector3(float  fX = 0, float  fY = 0, float  fZ = 0) 	{
        m_fX = fX;
        m_fY = fY;
        m_fZ = fZ;
	}
    #region Wit
	override public WitMarshalData Clone()
	{
	    return new WitVector3();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    // Each axis is multiplied by 100 and cast to int, which truncates toward zero. For
	    // example, 1.239 becomes 123 and reads back as 1.23, and -0.019 becomes -1 and reads back
	    // as -0.01. Anything finer than 0.01 is lost on the round trip.
	    rhsOS.Write((int)(m_fX * 100));
	    rhsOS.Write((int)(m_fY * 100));
	    rhsOS.Write((int)(m_fZ * 100));
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
   	    // The values are read into int locals because the wire holds the scaled integers, not
   	    // floats. The fields change only after all three reads have run.
   	    int re0 = 0;
	    int re1 = 0;
	    int re2 = 0;
	    rhsOS.Read(ref re0);
	    rhsOS.Read(ref re1);
	    rhsOS.Read(ref re2);
	    // Multiplying by 0.01f undoes the scaling: 250 gives 2.5, up to float rounding.
	    m_fX = re0 * 0.01f;
	    m_fY = re1 * 0.01f;
	    m_fZ = re2 * 0.01f;
	    return rhsOS;
	}

    #endregion
}

/// <summary>
/// Message 301: the header followed by a uint player view id.
/// </summary>
public class FinishLoading : WitProtocol
{
    public uint                     m_iId;
    public byte                     m_iProtoTarget;
    public uint                     m_iPlayerViewId;

	public FinishLoading(uint iId = 0, byte iProtoTarget = 0, uint  iPlayerViewId = 0) : base(301)	{
        m_iId = iId;
        m_iProtoTarget = iProtoTarget;
        m_iPlayerViewId = iPlayerViewId;
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    return new FinishLoading();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write(m_iId);
	    rhsOS.Write(m_iProtoTarget);
	    rhsOS.Write(m_iPlayerViewId);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read(ref m_iId);
	    rhsOS.Read(ref m_iProtoTarget);
	    rhsOS.Read(ref m_iPlayerViewId);
	    return rhsOS;
	}

    #endregion
}

/// <summary>
/// Message 302 is header-only, like 303 and 304 below.
/// </summary>
public class StartBattle : WitProtocol
{
    public uint                     m_iId;
    public byte                     m_iProtoTarget;

	public StartBattle(uint iId = 0, byte iProtoTarget = 0) : base(302)	{
        m_iId = iId;
        m_iProtoTarget = iProtoTarget;
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    return new StartBattle();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write(m_iId);
	    rhsOS.Write(m_iProtoTarget);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read(ref m_iId);
	    rhsOS.Read(ref m_iProtoTarget);
	    return rhsOS;
	}

    #endregion
}

/// <summary>
/// Message 303: the id and target header only.
/// </summary>
public class FinishGame : WitProtocol
{
    public uint                     m_iId;
    public byte                     m_iProtoTarget;

	public FinishGame(uint iId = 0, byte iProtoTarget = 0) : base(303)	{
        m_iId = iId;
        m_iProtoTarget = iProtoTarget;
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    return new FinishGame();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write(m_iId);
	    rhsOS.Write(m_iProtoTarget);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read(ref m_iId);
	    rhsOS.Read(ref m_iProtoTarget);
	    return rhsOS;
	}

    #endregion
}

/// <summary>
/// Message 304: the id and target header only.
/// </summary>
public class FailedGame : WitProtocol
{
    public uint                     m_iId;
    public byte                     m_iProtoTarget;

	public FailedGame(uint iId = 0, byte iProtoTarget = 0) : base(304)	{
        m_iId = iId;
        m_iProtoTarget = iProtoTarget;
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    return new FailedGame();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write(m_iId);
	    rhsOS.Write(m_iProtoTarget);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read(ref m_iId);
	    rhsOS.Read(ref m_iProtoTarget);
	    return rhsOS;
	}

    #endregion
}
/// <summary>
/// Message 305: the header plus a single byte, m_iPlayerSID.
/// </summary>
public class PlayerDisconnected : WitProtocol
{
    public uint                     m_iId;
    public byte                     m_iProtoTarget;
    /// <summary>
    /// m_iPlayerSID is a byte, so only values 0 to 255 can be carried.
    /// </summary>
    public byte                     m_iPlayerSID;

	public PlayerDisconnected(uint iId = 0, byte iProtoTarget = 0, byte  iPlayerSID = 0) : base(305)	{
        m_iId = iId;
        m_iProtoTarget = iProtoTarget;
        m_iPlayerSID = iPlayerSID;
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    return new PlayerDisconnected();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write(m_iId);
	    rhsOS.Write(m_iProtoTarget);
	    rhsOS.Write(m_iPlayerSID);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read(ref m_iId);
	    rhsOS.Read(ref m_iProtoTarget);
	    rhsOS.Read(ref m_iPlayerSID);
	    return rhsOS;
	}

    #endregion
}

/// <summary>
/// Message 401: the header, a nested WitVector3 position and a float m_fEularY, in that order.
/// </summary>
public class ZombieTransformSync : WitProtocol
{
    public uint                     m_iId;
    public byte                     m_iProtoTarget;
    public WitVector3               m_sPosition;
    public float                    m_fEularY;

	/// <summary>
	/// A null sPosition is replaced with a new zero vector, so Marshal and Unmarshal always have an
	/// object to work on. A non-null vector is stored by reference, so the caller and this message
	/// share it.
	/// </summary>
	public ZombieTransformSync(uint iId = 0, byte iProtoTarget = 0, WitVector3  sPosition = null, float  fEularY = 0) : base(401)	{
	    if (sPosition == null)
	    {
	        m_sPosition = new WitVector3(0,0,0);
	    }
	    else
	    {
	        m_sPosition = sPosition;
	    }
        m_iId = iId;
        m_iProtoTarget = iProtoTarget;
        m_fEularY = fEularY;
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    return new ZombieTransformSync();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write(m_iId);
	    rhsOS.Write(m_iProtoTarget);
	    // The cast selects the stream's WitMarshal overload for the nested vector, which sits
	    // between the target byte and m_fEularY on the wire.
	    rhsOS.Write((WitMarshal)m_sPosition);
	    rhsOS.Write(m_fEularY);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read(ref m_iId);
	    rhsOS.Read(ref m_iProtoTarget);
	    // This reads into the existing m_sPosition object instead of replacing it, which is why
	    // the constructor never leaves that field null.
	    rhsOS.Read((WitMarshal)m_sPosition);
	    rhsOS.Read(ref m_fEularY);
	    return rhsOS;
	}

    #endregion
}

/// <summary>
/// Message 402: the header plus a signed int m_iState.
/// </summary>
public class ZombieStateChange : WitProtocol
{
    public uint                     m_iId;
    public byte                     m_iProtoTarget;
    public int                      m_iState;

	public ZombieStateChange(uint iId = 0, byte iProtoTarget = 0, int  iState = 0) : base(402)	{
        m_iId = iId;
        m_iProtoTarget = iProtoTarget;
        m_iState = iState;
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    return new ZombieStateChange();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write(m_iId);
	    rhsOS.Write(m_iProtoTarget);
	    rhsOS.Write(m_iState);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read(ref m_iId);
	    rhsOS.Read(ref m_iProtoTarget);
	    rhsOS.Read(ref m_iState);
	    return rhsOS;
	}

    #endregion
}

/// <summary>
/// Message 403: the header, then float damage, int effect, a nested WitVector3 direction and a uint
/// applier id.
/// </summary>
public class ZombieBulletHurt : WitProtocol
{
    public uint                     m_iId;
    public byte                     m_iProtoTarget;
    public float                    m_fDamage;
    public int                      m_iEffect;
    public WitVector3               m_sBulletDir;
    public uint                     m_iApplierID;

	/// <summary>
	/// As in ZombieTransformSync, a null direction becomes a fresh zero vector, and a supplied one
	/// is kept by reference.
	/// </summary>
	public ZombieBulletHurt(uint iId = 0, byte iProtoTarget = 0, float  fDamage = 0, int  iEffect = 0, WitVector3  sBulletDir = null, uint  iApplierID = 0) : base(403)	{
	    if (sBulletDir == null)
	    {
	        m_sBulletDir = new WitVector3(0,0,0);
	    }
	    else
	    {
	        m_sBulletDir = sBulletDir;
	    }
        m_iId = iId;
        m_iProtoTarget = iProtoTarget;
        m_fDamage = fDamage;
        m_iEffect = iEffect;
        m_iApplierID = iApplierID;
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    return new ZombieBulletHurt();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write(m_iId);
	    rhsOS.Write(m_iProtoTarget);
	    rhsOS.Write(m_fDamage);
	    rhsOS.Write(m_iEffect);
	    // The direction is written between m_iEffect and m_iApplierID, so the applier id starts
	    // only after the vector's encoded components.
	    rhsOS.Write((WitMarshal)m_sBulletDir);
	    rhsOS.Write(m_iApplierID);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read(ref m_iId);
	    rhsOS.Read(ref m_iProtoTarget);
	    rhsOS.Read(ref m_fDamage);
	    rhsOS.Read(ref m_iEffect);
	    // The read order matches Marshal exactly. The vector is filled in place before
	    // m_iApplierID is read.
	    rhsOS.Read((WitMarshal)m_sBulletDir);
	    rhsOS.Read(ref m_iApplierID);
	    return rhsOS;
	}

    #endregion
}

/// <summary>
/// Message 404: like PlayerHurt, plus a signed int m_iDuration placed before the applier id.
/// </summary>
public class ZombieBuffHurt : WitProtocol
{
    public uint                     m_iId;
    public byte                     m_iProtoTarget;
    public float                    m_fDamage;
    public int                      m_iEffect;
    public int                      m_iDuration;
    public uint                     m_iApplierID;

	public ZombieBuffHurt(uint iId = 0, byte iProtoTarget = 0, float  fDamage = 0, int  iEffect = 0, int  iDuration = 0, uint  iApplierID = 0) : base(404)	{
        m_iId = iId;
        m_iProtoTarget = iProtoTarget;
        m_fDamage = fDamage;
        m_iEffect = iEffect;
        m_iDuration = iDuration;
        m_iApplierID = iApplierID;
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    return new ZombieBuffHurt();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write(m_iId);
	    rhsOS.Write(m_iProtoTarget);
	    rhsOS.Write(m_fDamage);
	    rhsOS.Write(m_iEffect);
	    // m_iDuration comes after m_iEffect and before m_iApplierID, and Unmarshal keeps that same
	    // position.
	    rhsOS.Write(m_iDuration);
	    rhsOS.Write(m_iApplierID);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read(ref m_iId);
	    rhsOS.Read(ref m_iProtoTarget);
	    rhsOS.Read(ref m_fDamage);
	    rhsOS.Read(ref m_iEffect);
	    rhsOS.Read(ref m_iDuration);
	    rhsOS.Read(ref m_iApplierID);
	    return rhsOS;
	}

    #endregion
}

/// <summary>
/// Message 405: the header, a uint target id and a bool decoy flag, with the flag last.
/// </summary>
public class ZombieSetTarget : WitProtocol
{
    public uint                     m_iID;
    public byte                     m_iProtoTarget;
    public uint                     m_iTargetID;
    public bool                     m_bIsDecoy;

	public ZombieSetTarget(uint iID = 0, byte iProtoTarget = 0, uint  iTargetID = 0, bool  bIsDecoy = false) : base(405)	{
        m_iID = iID;
        m_iProtoTarget = iProtoTarget;
        m_iTargetID = iTargetID;
        m_bIsDecoy = bIsDecoy;
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    return new ZombieSetTarget();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write(m_iID);
	    rhsOS.Write(m_iProtoTarget);
	    rhsOS.Write(m_iTargetID);
	    rhsOS.Write((bool)m_bIsDecoy);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read(ref m_iID);
	    rhsOS.Read(ref m_iProtoTarget);
	    rhsOS.Read(ref m_iTargetID);
	    // The flag is read last, matching its position in Marshal.
	    rhsOS.Read(ref m_bIsDecoy);
	    return rhsOS;
	}

    #endregion
}

/// <summary>
/// Message 406: the header, a one-byte m_iBuffType, then a float m_fBuffValue.
/// </summary>
public class ZombieAddBuff : WitProtocol
{
    public uint                     m_iID;
    public byte                     m_iProtoTarget;
    public byte                     m_iBuffType;
    public float                    m_fBuffValue;

	public ZombieAddBuff(uint iID = 0, byte iProtoTarget = 0, byte  iBuffType = 0, float  fBuffValue = 0) : base(406)	{
        m_iID = iID;
        m_iProtoTarget = iProtoTarget;
        m_iBuffType = iBuffType;
        m_fBuffValue = fBuffValue;
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    return new ZombieAddBuff();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write(m_iID);
	    rhsOS.Write(m_iProtoTarget);
	    // m_iBuffType is a byte, so it comes before the float on the wire and is limited to 0 to
	    // 255.
	    rhsOS.Write(m_iBuffType);
	    rhsOS.Write(m_fBuffValue);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read(ref m_iID);
	    rhsOS.Read(ref m_iProtoTarget);
	    rhsOS.Read(ref m_iBuffType);
	    rhsOS.Read(ref m_fBuffValue);
	    return rhsOS;
	}

    #endregion
}

/// <summary>
/// Message 407: the header followed by a nested WitVector2 m_sFaceDir.
/// </summary>
public class ZombieWonderDir : WitProtocol
{
    public uint                     m_iID;
    public byte                     m_iProtoTarget;
    public WitVector2               m_sFaceDir;

	/// <summary>
	/// A null sFaceDir becomes a new WitVector2 built with two zeros, so Unmarshal always has an
	/// object to read into. A supplied one is kept by reference.
	/// </summary>
	public ZombieWonderDir(uint iID = 0, byte iProtoTarget = 0, WitVector2  sFaceDir = null) : base(407)	{
	    if (sFaceDir == null)
	    {
	        m_sFaceDir = new WitVector2(0,0);
	    }
	    else
	    {
	        m_sFaceDir = sFaceDir;
	    }
        m_iID = iID;
        m_iProtoTarget = iProtoTarget;
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    return new ZombieWonderDir();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write(m_iID);
	    rhsOS.Write(m_iProtoTarget);
	    rhsOS.Write((WitMarshal)m_sFaceDir);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read(ref m_iID);
	    rhsOS.Read(ref m_iProtoTarget);
	    // As with the vector fields above, the nested object is filled in place rather than
	    // reassigned.
	    rhsOS.Read((WitMarshal)m_sFaceDir);
	    return rhsOS;
	}

    #endregion
}
///////////////////////////////////////////////////////////////////////
/// NK
/// CS Agent服务器和大厅服务器交互的协议
public class ErrNotify : WitProtocol
{
    /// <summary>
    /// m_iErrId (ushort) and m_iMode (byte) are the whole body of message 1098. Unlike the battle
    /// messages, it has no m_iId or m_iProtoTarget header.
    /// </summary>
    public ushort                   m_iErrId;
    public byte                     m_iMode;

	/// <summary>
	/// m_iMode defaults to 1, the only non-zero numeric default in this file, so a cloned ErrNotify
	/// holds mode 1 and error 0 until Unmarshal overwrites both.
	/// </summary>
	public ErrNotify(ushort iErrId = 0, byte iMode = 1) : base(1098)	{
        m_iErrId = iErrId;
        m_iMode = iMode;
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    return new ErrNotify();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write(m_iErrId);
	    rhsOS.Write(m_iMode);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read(ref m_iErrId);
	    rhsOS.Read(ref m_iMode);
	    return rhsOS;
	}

    #endregion
}

///////////////////////////////////////////////////////////////////////
/// 大厅协议
///////////////////////////////////////////////////////////////////////
public class EnterGame : WitProtocol
{
    /// <summary>
    /// Message 1200 carries just these two strings, written in this order through the stream's
    /// string overloads.
    /// </summary>
    public string                   m_sUserName;
    public string                   m_sPassword;

	/// <summary>
	/// Both strings default to empty rather than null, so a default instance still has two string
	/// values to write.
	/// </summary>
	public EnterGame(string  sUserName = "", string  sPassword = "") : base(1200)	{
        m_sUserName = sUserName;
        m_sPassword = sPassword;
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    return new EnterGame();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write(m_sUserName);
	    rhsOS.Write(m_sPassword);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read(ref m_sUserName);
	    rhsOS.Read(ref m_sPassword);
	    return rhsOS;
	}

    #endregion
}

/// <summary>
/// A seven-field room summary nested in CreateRoomRe. It is a WitMarshalData record, not a message,
/// and has no protocol number.
/// </summary>
public class RoomShortInfo : WitMarshalData
{
    public uint                      m_iRoomId;             // 房间号
    public string                    m_sRoomName;           // 房间名
    public byte                      m_iMode;               // 游戏模式
    public ushort                    m_iMap;                // 游戏地图
    public byte                      m_iLevel;              // 游戏难度等级
    public byte                      m_iPlayer;             // 房间上的玩家数
    public byte                      m_iState;              // 房间的状态

	/// <summary>
	/// String parameters default to empty, and the numeric ones to zero.
	/// </summary>
	public RoomShortInfo(uint  iRoomId = 0, string  sRoomName = "", byte  iMode = 0, ushort  iMap = 0, byte  iLevel = 0, byte  iPlayer = 0, byte  iState = 0) 	{
        m_iRoomId = iRoomId;
        m_sRoomName = sRoomName;
        m_iMode = iMode;
        m_iMap = iMap;
        m_iLevel = iLevel;
        m_iPlayer = iPlayer;
        m_iState = iState;
	}
    #region Wit
	override public WitMarshalData Clone()
	{
	    return new RoomShortInfo();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write(m_iRoomId);
	    // The room name is written second, so a reader has to get past the string before reaching
	    // mode, map, level, player count and state.
	    rhsOS.Write(m_sRoomName);
	    rhsOS.Write(m_iMode);
	    rhsOS.Write(m_iMap);
	    rhsOS.Write(m_iLevel);
	    rhsOS.Write(m_iPlayer);
	    rhsOS.Write(m_iState);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read(ref m_iRoomId);
	    // The read order matches Marshal field for field; swapping any two of the byte fields
	    // would still read without error but would give wrong values.
	    rhsOS.Read(ref m_sRoomName);
	    rhsOS.Read(ref m_iMode);
	    rhsOS.Read(ref m_iMap);
	    rhsOS.Read(ref m_iLevel);
	    rhsOS.Read(ref m_iPlayer);
	    rhsOS.Read(ref m_iState);
	    return rhsOS;
	}

    #endregion
}

/// <summary>
/// A room record with a variable-length user list, nested in JoinRoomRe. The list goes on the wire
/// as a uint count followed by that many uint entries.
/// </summary>
public class INTER_RoomInfo : WitMarshalData
{
    public uint                      m_iRoomId;
    public byte                      m_iState;
    public uint                      m_iLearderId;
    public byte                      m_iMode;
    public ushort                    m_iMap;
    public byte                      m_iLevel;
    /// <summary>
    /// After construction this list is never null, because the constructor fills it in when given
    /// none.
    /// </summary>
    public System.Collections.Generic.List<uint> m_vUser;

	public INTER_RoomInfo(uint  iRoomId = 0, byte  iState = 0, uint  iLearderId = 0, byte  iMode = 0, ushort  iMap = 0, byte  iLevel = 0, System.Collections.Generic.List<uint>  vUser = null) 	{
        m_iRoomId = iRoomId;
        m_iState = iState;
        m_iLearderId = iLearderId;
        m_iMode = iMode;
        m_iMap = iMap;
        m_iLevel = iLevel;
	    // A null vUser gets a new empty list. A supplied list is kept by reference, so later
	    // changes by the caller show up when this record is marshalled.
	    if (vUser == null)
	    {
	        m_vUser = new System.Collections.Generic.List<uint>();
	    }
	    else
	    {
	        m_vUser = vUser;
	    }
	}
    #region Wit
	override public WitMarshalData Clone()
	{
	    return new INTER_RoomInfo();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write(m_iRoomId);
	    rhsOS.Write(m_iState);
	    rhsOS.Write(m_iLearderId);
	    rhsOS.Write(m_iMode);
	    rhsOS.Write(m_iMap);
	    rhsOS.Write(m_iLevel);
        // The count is written before the entries so the reader knows how many to read. For
        // example, users {7, 9} go out as 2, 7, 9, and an empty list goes out as a single 0.
        rhsOS.Write((uint)m_vUser.Count);
	    for (int i = 0; i < m_vUser.Count; ++i)
	    {
	        rhsOS.Write(m_vUser[i]);
	    }
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read(ref m_iRoomId);
	    rhsOS.Read(ref m_iState);
	    rhsOS.Read(ref m_iLearderId);
	    rhsOS.Read(ref m_iMode);
	    rhsOS.Read(ref m_iMap);
	    rhsOS.Read(ref m_iLevel);
        // re0 holds the count prefix that Marshal wrote. re1 is reused as the landing spot for
        // each entry in turn.
        uint re0 = 0;
	    rhsOS.Read(ref re0);
	    uint re1 = 0;
	    for (int i = 0; i < re0; ++i)
	    {
	        rhsOS.Read(ref re1);
	        // Each entry is appended to the current list without clearing it first. Reading into a
	        // fresh instance from Clone therefore yields exactly the sent users, while reading
	        // twice into the same instance keeps the earlier entries as well.
	        m_vUser.Add(re1);
	    }
	    return rhsOS;
	}

    #endregion
}


/// <summary>
/// Message 1700: a uint user id followed by mode, map and level, using the same byte, ushort, byte
/// types as those fields in RoomShortInfo.
/// </summary>
public class ReqCreateRoom : WitProtocol
{
    public uint                     m_iUserId;
    public byte                     m_iMode;
    public ushort                   m_iMap;
    public byte                     m_iLevel;

	/// <summary>
	/// All fields default to zero, so Clone yields a request with user 0 and mode, map and level 0.
	/// </summary>
	public ReqCreateRoom(uint iUserId = 0, byte iMode = 0, ushort iMap = 0, byte iLevel = 0) : base(1700)	{
        m_iUserId = iUserId;
        m_iMode = iMode;
        m_iMap = iMap;
        m_iLevel = iLevel;
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    return new ReqCreateRoom();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write(m_iUserId);
	    rhsOS.Write(m_iMode);
	    rhsOS.Write(m_iMap);
	    rhsOS.Write(m_iLevel);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read(ref m_iUserId);
	    rhsOS.Read(ref m_iMode);
	    rhsOS.Read(ref m_iMap);
	    rhsOS.Read(ref m_iLevel);
	    return rhsOS;
	}

    #endregion
}
/// <summary>
/// Message 1701: its entire body is one nested RoomShortInfo.
/// </summary>
public class CreateRoomRe : WitProtocol
{
    public RoomShortInfo            m_sRoomInfo;

	public CreateRoomRe(RoomShortInfo  sRoomInfo = null) : base(1701)	{
	    if (sRoomInfo == null)
	    {
	        // When no room is supplied, a zeroed room with a string.Empty name is built, so
	        // Unmarshal has an object to fill.
	        m_sRoomInfo = new RoomShortInfo(0,string.Empty,0,0,0,0,0);
	    }
	    else
	    {
	        m_sRoomInfo = sRoomInfo;
	    }
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    return new CreateRoomRe();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write((WitMarshal)m_sRoomInfo);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    // This reads into the existing m_sRoomInfo, so it depends on the constructor having
	    // created one.
	    rhsOS.Read((WitMarshal)m_sRoomInfo);
	    return rhsOS;
	}

    #endregion
}

/// <summary>
/// Message 1702: a uint user id followed by a uint room id.
/// </summary>
public class ReqJoinRoom : WitProtocol
{
    public uint                     m_iUserId;
    public uint                     m_iRoomId;

	public ReqJoinRoom(uint iUserId = 0, uint iRoomId = 0) : base(1702)	{
        m_iUserId = iUserId;
        m_iRoomId = iRoomId;
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    return new ReqJoinRoom();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write(m_iUserId);
	    rhsOS.Write(m_iRoomId);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read(ref m_iUserId);
	    rhsOS.Read(ref m_iRoomId);
	    return rhsOS;
	}

    #endregion
}
/// <summary>
/// Message 1703: a nested INTER_RoomInfo followed by a one-byte seat number.
/// </summary>
public class JoinRoomRe : WitProtocol
{
    public INTER_RoomInfo           m_sRoomInfo;
    public byte                     m_iRoomSeatNo;

	public JoinRoomRe(INTER_RoomInfo  sRoomInfo = null, byte  iRoomSeatNo = 0) : base(1703)	{
	    if (sRoomInfo == null)
	    {
	        // Passing null for the user list makes INTER_RoomInfo create its own empty list, which
	        // Unmarshal then appends to.
	        m_sRoomInfo = new INTER_RoomInfo(0,0,0,0,0,0,null);
	    }
	    else
	    {
	        m_sRoomInfo = sRoomInfo;
	    }
        m_iRoomSeatNo = iRoomSeatNo;
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    return new JoinRoomRe();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write((WitMarshal)m_sRoomInfo);
	    // The seat number follows the whole room record, including its count-prefixed user list,
	    // so its position depends on how many users were sent.
	    rhsOS.Write(m_iRoomSeatNo);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read((WitMarshal)m_sRoomInfo);
	    // m_iRoomSeatNo can be read only after the room record has been read in full, including
	    // every user entry.
	    rhsOS.Read(ref m_iRoomSeatNo);
	    return rhsOS;
	}

    #endregion
}
