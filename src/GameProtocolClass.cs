/*
 * Defines the messages and nested records for room, ready, game-start, lobby and player-info
 * traffic, all built on WitProtocol or WitMarshalData. Each message class passes its own fixed
 * number to the WitProtocol base constructor and keeps its payload in public fields. Marshal
 * writes those fields to a WitOctetsStream, Unmarshal reads them back in the same order, and both
 * return the same stream so the caller can keep going. Container messages hand nested records such
 * as RoomInfo and PlayerInfo to the stream as single values. Clone returns a new default-valued
 * instance rather than a copy, and Unmarshal can then fill that instance.
 */
using System.Collections.Generic;
using Wit;

/**
 * @brief (ReqExitRoom)
 */
public class ReqExitRoom : WitProtocol
{
	public uint m_iUserId;
	public uint m_iRoomId;

	/// <summary>
	/// The zero defaults allow an empty instance, which is what Clone builds before Unmarshal
	/// overwrites both ids.
	/// </summary>
	public ReqExitRoom(uint iUserId = 0, uint iRoomId = 0):
		base(1704)
	{
		this.m_iUserId = iUserId;
		this.m_iRoomId = iRoomId;
	}

	/// <summary>
	/// Returns a fresh instance with zero ids and does not copy m_iUserId or m_iRoomId, so a caller
	/// that wants a real copy must set the fields itself.
	/// </summary>
	public override WitProtocol Clone()
	{
		return new ReqExitRoom(0, 0);
	}

	/// <summary>
	/// User id is written before room id. Unmarshal reads in that same order, so reordering only
	/// one of the two methods would swap the values on the receiving side.
	/// </summary>
	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
		rhsOS.Write(this.m_iUserId);
		rhsOS.Write(this.m_iRoomId);

		return rhsOS;
	}

	/// <summary>
	/// Each ref read overwrites the field in place. The returned stream lets a caller continue
	/// reading whatever follows this message.
	/// </summary>
	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
		rhsOS.Read(ref this.m_iUserId);
		rhsOS.Read(ref this.m_iRoomId);

		return rhsOS;
	}
}

/**
 * @brief (退出房间应答)
 */
public class ExitRoomRe : WitProtocol
{
	/// <summary>
	/// The reply carries only the user id; no room id is echoed back.
	/// </summary>
	public uint m_iUserId;

	public ExitRoomRe(uint iUserId = 0):
		base(1705)
	{
		this.m_iUserId = iUserId;
	}

	public override WitProtocol Clone()
	{
		return new ExitRoomRe(0);
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
		rhsOS.Write(this.m_iUserId);

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
		rhsOS.Read(ref this.m_iUserId);

		return rhsOS;
	}
}

/**
 * @brief (玩家请求准备)
 */
public class ReqReady : WitProtocol
{
	public uint m_iUserId;
	public uint m_iRoomId;

	/// <summary>
	/// Uses the same two-id layout as ReqExitRoom and differs only in the number given to the base
	/// constructor.
	/// </summary>
	public ReqReady(uint iUserId = 0, uint iRoomId = 0):
		base(1706)
	{
		this.m_iUserId = iUserId;
		this.m_iRoomId = iRoomId;
	}

	public override WitProtocol Clone()
	{
		return new ReqReady(0, 0);
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
		rhsOS.Write(this.m_iUserId);
		rhsOS.Write(this.m_iRoomId);

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
		rhsOS.Read(ref this.m_iUserId);
		rhsOS.Read(ref this.m_iRoomId);

		return rhsOS;
	}
}

/**
 * @brief (玩家准备应答)
 */
public class ReadyRe : WitProtocol
{
	public uint m_iUserId;

	/// <summary>
	/// Has the same single-id layout as ExitRoomRe under a different base number.
	/// </summary>
	public ReadyRe(uint iUserId = 0):
		base(1707)
	{
		this.m_iUserId = iUserId;
	}

	public override WitProtocol Clone()
	{
		return new ReadyRe(0);
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
		rhsOS.Write(this.m_iUserId);

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
		rhsOS.Read(ref this.m_iUserId);

		return rhsOS;
	}
}

/**
 * @brief (玩家请求取消准备)
 */
public class ReqCancelReady : WitProtocol
{
	public uint m_iUserId;
	public uint m_iRoomId;

	/// <summary>
	/// Follows the two-id request layout again. The user id is written before the room id in both
	/// Marshal and Unmarshal.
	/// </summary>
	public ReqCancelReady(uint iUserId = 0, uint iRoomId = 0):
		base(1708)
	{
		this.m_iUserId = iUserId;
		this.m_iRoomId = iRoomId;
	}

	public override WitProtocol Clone()
	{
		return new ReqCancelReady(0, 0);
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
		rhsOS.Write(this.m_iUserId);
		rhsOS.Write(this.m_iRoomId);

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
		rhsOS.Read(ref this.m_iUserId);
		rhsOS.Read(ref this.m_iRoomId);

		return rhsOS;
	}
}

/**
 * @brief (玩家取消准备应答)
 */
public class CancelReadyRe : WitProtocol
{
	public uint m_iUserId;

	/// <summary>
	/// The reply carries just the user id, like the other acknowledgement classes here.
	/// </summary>
	public CancelReadyRe(uint iUserId = 0):
		base(1709)
	{
		this.m_iUserId = iUserId;
	}

	public override WitProtocol Clone()
	{
		return new CancelReadyRe(0);
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
		rhsOS.Write(this.m_iUserId);

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
		rhsOS.Read(ref this.m_iUserId);

		return rhsOS;
	}
}

/**
 * @brief (玩家请求开始游戏)
 */
public class ReqStartGame : WitProtocol
{
	public uint m_iUserId;
	public uint m_iRoomId;

	/// <summary>
	/// Follows the same two-id request layout as the exit, ready and cancel requests.
	/// </summary>
	public ReqStartGame(uint iUserId = 0, uint iRoomId = 0):
		base(1710)
	{
		this.m_iUserId = iUserId;
		this.m_iRoomId = iRoomId;
	}

	public override WitProtocol Clone()
	{
		return new ReqStartGame(0, 0);
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
		rhsOS.Write(this.m_iUserId);
		rhsOS.Write(this.m_iRoomId);

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
		rhsOS.Read(ref this.m_iUserId);
		rhsOS.Read(ref this.m_iRoomId);

		return rhsOS;
	}
}

/**
 * @brief (玩家开始游戏应答)
 */
public class StartGameRe : WitProtocol
{
	/// <summary>
	/// This class declares no fields, so Marshal and Unmarshal leave the stream untouched.
	/// </summary>
	public StartGameRe():
		base(1711)
	{
	}

	public override WitProtocol Clone()
	{
		return new StartGameRe();
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{

		return rhsOS;
	}
}

/**
 * @brief (玩家请求结束游戏)
 */
public class ReqEndGame : WitProtocol
{
	public uint m_iUserId;
	public uint m_iRoomId;

	/// <summary>
	/// Follows the same user-id-then-room-id request layout as the others.
	/// </summary>
	public ReqEndGame(uint iUserId = 0, uint iRoomId = 0):
		base(1712)
	{
		this.m_iUserId = iUserId;
		this.m_iRoomId = iRoomId;
	}

	public override WitProtocol Clone()
	{
		return new ReqEndGame(0, 0);
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
		rhsOS.Write(this.m_iUserId);
		rhsOS.Write(this.m_iRoomId);

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
		rhsOS.Read(ref this.m_iUserId);
		rhsOS.Read(ref this.m_iRoomId);

		return rhsOS;
	}
}

/**
 * @brief (玩家结束游戏应答)
 */
public class EndGameRe : WitProtocol
{
	/// <summary>
	/// This class declares no fields, so its Marshal and Unmarshal both return the stream
	/// unchanged.
	/// </summary>
	public EndGameRe():
		base(1713)
	{
	}

	public override WitProtocol Clone()
	{
		return new EndGameRe();
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{

		return rhsOS;
	}
}

/**
 * @brief (玩家请求传输游戏数据)
 */
public class ReqTransmitGame : WitProtocol
{
	/// <summary>
	/// No fields are declared, so nothing is written to or read from the stream here.
	/// </summary>
	public ReqTransmitGame():
		base(1714)
	{
	}

	public override WitProtocol Clone()
	{
		return new ReqTransmitGame();
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{

		return rhsOS;
	}
}

/**
 * @brief (房间总数加一广播给所有玩家)
 */
public class RoomAddOne : WitProtocol
{
	/// <summary>
	/// The user id is the only field, written and read as a single uint.
	/// </summary>
	public uint m_iUserId;

	public RoomAddOne(uint iUserId = 0):
		base(1715)
	{
		this.m_iUserId = iUserId;
	}

	public override WitProtocol Clone()
	{
		return new RoomAddOne(0);
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
		rhsOS.Write(this.m_iUserId);

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
		rhsOS.Read(ref this.m_iUserId);

		return rhsOS;
	}
}

/**
 * @brief (同步所有房间状态)
 */
public class SyncAllRooms : WitProtocol
{
	public uint m_iUserId;
	/// <summary>
	/// After construction this list is never null, because the constructor substitutes an empty
	/// list. Marshal relies on that when it reads Count.
	/// </summary>
	public List<RoomShortInfo> m_sRoomInfo;

	/// <summary>
	/// A non-null list is stored by reference rather than copied, so changes the caller makes later
	/// appear when the message is marshaled.
	/// </summary>
	public SyncAllRooms(uint iUserId = 0, List<RoomShortInfo> sRoomInfo = null):
		base(1716)
	{
		this.m_iUserId = iUserId;
		if( sRoomInfo == null)
			this.m_sRoomInfo = new List<RoomShortInfo>();
		else
			this.m_sRoomInfo = sRoomInfo;
	}

	public override WitProtocol Clone()
	{
		return new SyncAllRooms(0, null);
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
		rhsOS.Write(this.m_iUserId);
		// The count goes out as a uint before the entries so Unmarshal knows how many to read. For
		// three rooms the stream holds 3, followed by the three RoomShortInfo values.
		rhsOS.Write((uint)this.m_sRoomInfo.Count);
		for(int i = 0; i < this.m_sRoomInfo.Count; ++i)
		{
			rhsOS.Write(this.m_sRoomInfo[i]);
		}

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
		rhsOS.Read(ref this.m_iUserId);
		uint vecRoomInfoCount = 0;
		rhsOS.Read(ref vecRoomInfoCount);
		// The int index is compared against the uint count with both widened to long, so the loop
		// runs exactly vecRoomInfoCount times. A count of zero adds nothing.
		for(int i = 0; i < vecRoomInfoCount; ++i)
		{
			// A new RoomShortInfo is needed for each entry because Read fills the object it is
			// given. Reusing one instance would add the same object to the list repeatedly.
			RoomShortInfo sRoomInfo = new RoomShortInfo();
			rhsOS.Read(sRoomInfo);
			// Entries are appended without clearing the list first. Run Unmarshal on a freshly
			// constructed or cloned instance so the list holds only the decoded rooms.
			this.m_sRoomInfo.Add(sRoomInfo);
		}

		return rhsOS;
	}
}

/**
 * @brief (上传玩家信息)
 */
public class UploadPlayerInfo : WitProtocol
{
	public PlayerInfo m_sPlayerInfo;

	/// <summary>
	/// A null argument is replaced with a new PlayerInfo, because Unmarshal reads into the existing
	/// object and cannot create one.
	/// </summary>
	public UploadPlayerInfo(PlayerInfo sPlayerInfo = null):
		base(1718)
	{
		if( sPlayerInfo == null)
			this.m_sPlayerInfo = new PlayerInfo();
		else
			this.m_sPlayerInfo = sPlayerInfo;
	}

	public override WitProtocol Clone()
	{
		return new UploadPlayerInfo(null);
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
		rhsOS.Write(this.m_sPlayerInfo);

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
		// Read receives the object without ref, so it fills m_sPlayerInfo in place; the field must
		// already be non-null.
		rhsOS.Read(this.m_sPlayerInfo);

		return rhsOS;
	}
}

/**
 * @brief (单独请求一个玩家信息)
 */
public class ReqPlayerInfo : WitProtocol
{
	public uint m_iUserId;

	/// <summary>
	/// Carries only the user id whose PlayerInfo is being asked for.
	/// </summary>
	public ReqPlayerInfo(uint iUserId = 0):
		base(1719)
	{
		this.m_iUserId = iUserId;
	}

	public override WitProtocol Clone()
	{
		return new ReqPlayerInfo(0);
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
		rhsOS.Write(this.m_iUserId);

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
		rhsOS.Read(ref this.m_iUserId);

		return rhsOS;
	}
}

/**
 * @brief (同步玩家角色信息)
 */
public class SyncPlayerInfo : WitProtocol
{
	public PlayerInfo m_sPlayerInfo;

	/// <summary>
	/// Has the same payload layout as UploadPlayerInfo, so the two can be told apart only by the
	/// number passed to the base constructor.
	/// </summary>
	public SyncPlayerInfo(PlayerInfo sPlayerInfo = null):
		base(1720)
	{
		if( sPlayerInfo == null)
			this.m_sPlayerInfo = new PlayerInfo();
		else
			this.m_sPlayerInfo = sPlayerInfo;
	}

	public override WitProtocol Clone()
	{
		return new SyncPlayerInfo(null);
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
		rhsOS.Write(this.m_sPlayerInfo);

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
		rhsOS.Read(this.m_sPlayerInfo);

		return rhsOS;
	}
}

/**
 * @brief (大厅请求添加一个房间)
 */
public class LobbyAddRoom : WitProtocol
{
	public RoomShortInfo m_sRoomInfo;

	/// <summary>
	/// A null argument is replaced with a default RoomShortInfo so that Unmarshal has an object to
	/// read into.
	/// </summary>
	public LobbyAddRoom(RoomShortInfo sRoomInfo = null):
		base(1721)
	{
		if( sRoomInfo == null)
			this.m_sRoomInfo = new RoomShortInfo();
		else
			this.m_sRoomInfo = sRoomInfo;
	}

	public override WitProtocol Clone()
	{
		return new LobbyAddRoom(null);
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
		rhsOS.Write(this.m_sRoomInfo);

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
		rhsOS.Read(this.m_sRoomInfo);

		return rhsOS;
	}
}

/**
 * @brief (大厅请求删除一个房间)
 */
public class LobbySubRoom : WitProtocol
{
	public uint m_iRoomId;

	/// <summary>
	/// Removal carries only the room id, not a full RoomShortInfo.
	/// </summary>
	public LobbySubRoom(uint iRoomId = 0):
		base(1722)
	{
		this.m_iRoomId = iRoomId;
	}

	public override WitProtocol Clone()
	{
		return new LobbySubRoom(0);
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
		rhsOS.Write(this.m_iRoomId);

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
		rhsOS.Read(ref this.m_iRoomId);

		return rhsOS;
	}
}

/**
 * @brief (大厅请求更新一个房间)
 */
public class LobbyUpdateRoom : WitProtocol
{
	public RoomShortInfo m_sRoomInfo;

	/// <summary>
	/// Has the same payload as LobbyAddRoom, and like it always holds a non-null RoomShortInfo
	/// after construction.
	/// </summary>
	public LobbyUpdateRoom(RoomShortInfo sRoomInfo = null):
		base(1723)
	{
		if( sRoomInfo == null)
			this.m_sRoomInfo = new RoomShortInfo();
		else
			this.m_sRoomInfo = sRoomInfo;
	}

	public override WitProtocol Clone()
	{
		return new LobbyUpdateRoom(null);
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
		rhsOS.Write(this.m_sRoomInfo);

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
		rhsOS.Read(this.m_sRoomInfo);

		return rhsOS;
	}
}

/**
 * @brief (请求更新房间)
 */
public class ReqUpdateRoom : WitProtocol
{
	public uint m_iRoomId;
	public byte m_iMode;
	public ushort m_iMap;
	public byte m_iLevel;

	/// <summary>
	/// Mode and level are bytes and map is a ushort, so values must fit in 0 to 255 and 0 to 65535.
	/// A wider value cast down to these types loses its high bits, for example 300 cast to byte
	/// becomes 44.
	/// </summary>
	public ReqUpdateRoom(uint iRoomId = 0, byte iMode = 0, ushort iMap = 0, byte iLevel = 0):
		base(1724)
	{
		this.m_iRoomId = iRoomId;
		this.m_iMode = iMode;
		this.m_iMap = iMap;
		this.m_iLevel = iLevel;
	}

	public override WitProtocol Clone()
	{
		return new ReqUpdateRoom(0, 0, 0, 0);
	}

	/// <summary>
	/// Each Write picks its overload from the field's static type. Changing a field's type, such as
	/// m_iMap from ushort to int, changes what goes on the stream, so both sides must change
	/// together.
	/// </summary>
	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
		rhsOS.Write(this.m_iRoomId);
		rhsOS.Write(this.m_iMode);
		rhsOS.Write(this.m_iMap);
		rhsOS.Write(this.m_iLevel);

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
		rhsOS.Read(ref this.m_iRoomId);
		rhsOS.Read(ref this.m_iMode);
		rhsOS.Read(ref this.m_iMap);
		rhsOS.Read(ref this.m_iLevel);

		return rhsOS;
	}
}

/**
 * @brief (房间信息)
 */
public class RoomInfo : WitMarshalData
{
	public string m_sRoomName;
	public byte m_iMode;
	public ushort m_iMap;
	public byte m_iLevel;
	public byte m_iPlayer;   // 玩家数量
	public byte m_iState;

	/// <summary>
	/// Has no base number because it is not a standalone message. It travels inside RequestRoomRe,
	/// CreateRoom and HostInfo.
	/// </summary>
	public RoomInfo(string sRoomName = "", byte iMode = 0, ushort iMap = 0, byte iLevel = 0, byte iPlayer = 0, byte iState = 0)
	{
		this.m_sRoomName = sRoomName;
		this.m_iMode = iMode;
		this.m_iMap = iMap;
		this.m_iLevel = iLevel;
		this.m_iPlayer = iPlayer;
		this.m_iState = iState;
	}

	public override WitMarshalData Clone()
	{
		return new RoomInfo(string.Empty, 0, 0, 0, 0, 0);
	}

	/// <summary>
	/// Field order here is name, mode, map, level, player count, state. RoomSync sends a similar
	/// set in a different order, so the two layouts are not interchangeable.
	/// </summary>
	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
		rhsOS.Write(this.m_sRoomName);
		rhsOS.Write(this.m_iMode);
		rhsOS.Write(this.m_iMap);
		rhsOS.Write(this.m_iLevel);
		rhsOS.Write(this.m_iPlayer);
		rhsOS.Write(this.m_iState);

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
		// The name is read with ref, so the decoded string replaces m_sRoomName entirely.
		rhsOS.Read(ref this.m_sRoomName);
		rhsOS.Read(ref this.m_iMode);
		rhsOS.Read(ref this.m_iMap);
		rhsOS.Read(ref this.m_iLevel);
		rhsOS.Read(ref this.m_iPlayer);
		rhsOS.Read(ref this.m_iState);

		return rhsOS;
	}
}

/**
 * @brief (请求 主机ip 远端请求主机IP信息)
 */
public class HostInfo : WitMarshalData
{
	public string m_sHost;
	public RoomInfo m_sRoom;

	/// <summary>
	/// A null room is replaced with a default RoomInfo so that Unmarshal has an object to fill in
	/// place. The host string defaults to empty.
	/// </summary>
	public HostInfo(string sHost = "", RoomInfo sRoom = null)
	{
		this.m_sHost = sHost;
		if( sRoom == null)
			this.m_sRoom = new RoomInfo();
		else
			this.m_sRoom = sRoom;
	}

	public override WitMarshalData Clone()
	{
		return new HostInfo(string.Empty, null);
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
		rhsOS.Write(this.m_sHost);
		// The nested RoomInfo is written directly after the host string, and Unmarshal reads it
		// back in that position into the existing m_sRoom.
		rhsOS.Write(this.m_sRoom);

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
		rhsOS.Read(ref this.m_sHost);
		rhsOS.Read(this.m_sRoom);

		return rhsOS;
	}
}

/**
 * @brief (玩家角色信息)
 */
public class PlayerInfo : WitMarshalData
{
	public uint m_iId;
	public int m_iSlot;
	public string m_sName;
	public int m_iLv;
	public int m_iCharID;
	public int m_iGunID;
	public int m_iGunGrade;
	/// <summary>
	/// This list is variable-length and is encoded as a uint count followed by each int.
	/// </summary>
	public List<int> m_vInnates;

	/// <summary>
	/// Every parameter defaults, so Clone can build an empty record. A supplied innates list is
	/// kept by reference, and null becomes an empty list.
	/// </summary>
	public PlayerInfo(
		uint iId = 0,
		int iSlot = 0,
		string sName = "",
		int iLv = 0,
		int iCharID = 0,
		int iGunID = 0,
		int iGunGrade = 0,
		List<int> vInnates = null)
	{
		this.m_iId = iId;
		this.m_iSlot = iSlot;
		this.m_sName = sName;
		this.m_iLv = iLv;
		this.m_iCharID = iCharID;
		this.m_iGunID = iGunID;
		this.m_iGunGrade = iGunGrade;
		if( vInnates == null)
			this.m_vInnates = new List<int>();
		else
			this.m_vInnates = vInnates;
	}

	public override WitMarshalData Clone()
	{
		return new PlayerInfo(0, 0, string.Empty, 0, 0, 0, 0, null);
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
		rhsOS.Write(this.m_iId);
		rhsOS.Write(this.m_iSlot);
		rhsOS.Write(this.m_sName);
		rhsOS.Write(this.m_iLv);
		rhsOS.Write(this.m_iCharID);
		rhsOS.Write(this.m_iGunID);
		rhsOS.Write(this.m_iGunGrade);
		// For innates [4, 9] the stream gets 2, then 4, then 9, after the seven fixed fields.
		rhsOS.Write((uint)this.m_vInnates.Count);
		for(int i = 0; i < this.m_vInnates.Count; ++i)
		{
			rhsOS.Write(this.m_vInnates[i]);
		}

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
		rhsOS.Read(ref this.m_iId);
		rhsOS.Read(ref this.m_iSlot);
		rhsOS.Read(ref this.m_sName);
		rhsOS.Read(ref this.m_iLv);
		rhsOS.Read(ref this.m_iCharID);
		rhsOS.Read(ref this.m_iGunID);
		rhsOS.Read(ref this.m_iGunGrade);
		uint vecInnatesCount = 0;
		rhsOS.Read(ref vecInnatesCount);
		// One int variable is reused for every item, which works because Add copies its current
		// value into the list.
		int vecInnatesItem = 0;
		for(int i = 0; i < vecInnatesCount; ++i)
		{
			rhsOS.Read(ref vecInnatesItem);
			// Values are appended to whatever m_vInnates already holds, so decoding into a reused
			// instance would keep the earlier entries.
			this.m_vInnates.Add(vecInnatesItem);
		}

		return rhsOS;
	}
}

/**
 * @brief (请求房间)
 */
public class RequestRoom : WitProtocol
{
	/// <summary>
	/// Carries no payload, so Marshal and Unmarshal are no-ops.
	/// </summary>
	public RequestRoom():
		base(201)
	{
	}

	public override WitProtocol Clone()
	{
		return new RequestRoom();
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{

		return rhsOS;
	}
}

/**
 * @brief (请求房间应答)
 */
public class RequestRoomRe : WitProtocol
{
	public RoomInfo m_sRoom;

	/// <summary>
	/// Holds a RoomInfo that is never null after construction, so Unmarshal can fill it in place.
	/// </summary>
	public RequestRoomRe(RoomInfo sRoom = null):
		base(202)
	{
		if( sRoom == null)
			this.m_sRoom = new RoomInfo();
		else
			this.m_sRoom = sRoom;
	}

	public override WitProtocol Clone()
	{
		return new RequestRoomRe(null);
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
		rhsOS.Write(this.m_sRoom);

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
		rhsOS.Read(this.m_sRoom);

		return rhsOS;
	}
}

/**
 * @brief (创建房间)
 */
public class CreateRoom : WitProtocol
{
	public RoomInfo m_sRoom;

	/// <summary>
	/// Has the same payload as RequestRoomRe, a single RoomInfo, under its own base number.
	/// </summary>
	public CreateRoom(RoomInfo sRoom = null):
		base(203)
	{
		if( sRoom == null)
			this.m_sRoom = new RoomInfo();
		else
			this.m_sRoom = sRoom;
	}

	public override WitProtocol Clone()
	{
		return new CreateRoom(null);
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
		rhsOS.Write(this.m_sRoom);

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
		rhsOS.Read(this.m_sRoom);

		return rhsOS;
	}
}

/**
 * @brief (关闭房间)
 */
public class CloseRoom : WitProtocol
{
	/// <summary>
	/// This class declares no fields, so only the number passed to the base constructor separates
	/// it from the other empty messages.
	/// </summary>
	public CloseRoom():
		base(204)
	{
	}

	public override WitProtocol Clone()
	{
		return new CloseRoom();
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{

		return rhsOS;
	}
}

/**
 * @brief (房间刷新)
 */
public class RoomSync : WitProtocol
{
	public byte m_iPlayerCount;
	public byte m_iState;
	public byte m_iMode;
	public ushort m_iMap;
	public byte m_iLevel;

	/// <summary>
	/// Uses the same room fields as RoomInfo except the name, but in a different order: player
	/// count and state come first.
	/// </summary>
	public RoomSync(byte iPlayerCount = 0, byte iState = 0, byte iMode = 0, ushort iMap = 0, byte iLevel = 0):
		base(205)
	{
		this.m_iPlayerCount = iPlayerCount;
		this.m_iState = iState;
		this.m_iMode = iMode;
		this.m_iMap = iMap;
		this.m_iLevel = iLevel;
	}

	public override WitProtocol Clone()
	{
		return new RoomSync(0, 0, 0, 0, 0);
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
		// The write order is player count, state, mode, map, level. Unmarshal below reads in the
		// same order, and the two methods must stay aligned.
		rhsOS.Write(this.m_iPlayerCount);
		rhsOS.Write(this.m_iState);
		rhsOS.Write(this.m_iMode);
		rhsOS.Write(this.m_iMap);
		rhsOS.Write(this.m_iLevel);

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
		rhsOS.Read(ref this.m_iPlayerCount);
		rhsOS.Read(ref this.m_iState);
		rhsOS.Read(ref this.m_iMode);
		rhsOS.Read(ref this.m_iMap);
		rhsOS.Read(ref this.m_iLevel);

		return rhsOS;
	}
}

/**
 * @brief (请求ＩＰ地址)
 */
public class RequestIP : WitProtocol
{
	/// <summary>
	/// Has no fields, so nothing is written or read.
	/// </summary>
	public RequestIP():
		base(206)
	{
	}

	public override WitProtocol Clone()
	{
		return new RequestIP();
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{

		return rhsOS;
	}
}

/**
 * @brief (返回IP)
 */
public class RespondIpRequest : WitProtocol
{
	public string m_strIP;

	/// <summary>
	/// If the argument is omitted, m_strIP holds an empty string rather than null.
	/// </summary>
	public RespondIpRequest(string strIP = ""):
		base(207)
	{
		this.m_strIP = strIP;
	}

	public override WitProtocol Clone()
	{
		return new RespondIpRequest(string.Empty);
	}

	public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
	{
		rhsOS.Write(this.m_strIP);

		return rhsOS;
	}

	public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
	{
		rhsOS.Read(ref this.m_strIP);

		return rhsOS;
	}
}
