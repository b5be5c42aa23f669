using Wit;

/// <summary>
/// A player got a buff: the PlayerBuff as a number, its duration and its value. Written like the
/// other player messages of NKVProto.cs; 364 is the id after PlayerLevelUp's.
/// </summary>
public class PlayerGetBuff : WitProtocol
{
    public uint                     m_iId;
    public byte                     m_iProtoTarget;
    public int                      m_iBuffID;
    public float                    m_fDuration;
    public float                    m_fBuffValue;

	public PlayerGetBuff(uint iId = 0, byte iProtoTarget = 0, int  iBuffID = 0, float  fDuration = 0, float  fBuffValue = 0) : base(364)	{
        m_iId = iId;
        m_iProtoTarget = iProtoTarget;
        m_iBuffID = iBuffID;
        m_fDuration = fDuration;
        m_fBuffValue = fBuffValue;
	}
    #region Wit
	override public WitProtocol Clone()
	{
	    return new PlayerGetBuff();
	}

	override public WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Write(m_iId);
	    rhsOS.Write(m_iProtoTarget);
	    rhsOS.Write(m_iBuffID);
	    rhsOS.Write(m_fDuration);
	    rhsOS.Write(m_fBuffValue);
	    return rhsOS;
	}

	override public WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
	    rhsOS.Read(ref m_iId);
	    rhsOS.Read(ref m_iProtoTarget);
	    rhsOS.Read(ref m_iBuffID);
	    rhsOS.Read(ref m_fDuration);
	    rhsOS.Read(ref m_fBuffValue);
	    return rhsOS;
	}

    #endregion
}
