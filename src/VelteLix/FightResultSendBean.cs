/*
 * Protobuf-net message reporting a fight result: fight uid, an isWin string and the dead soldiers
 * as a list of strings; FightDeadSoldierBean sits beside it without protobuf attributes.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
	[ProtoContract]
	public class FightResultSendBean
	{
		[ProtoMember(1)]
		public string cmd;
		[ProtoMember(2)]
		public string msgid;
		[ProtoMember(3)]
		public string fightUid;
		[ProtoMember(4)]
		public string isWin;
		[ProtoMember(5)]
		public List<string> deadSoldierList;
	}
	
	/// <summary>
	/// Has no ProtoContract or ProtoMember attributes, so it is not part of FightResultSendBean's
	/// wire layout.
	/// </summary>
	public class FightDeadSoldierBean
	{
		public string soldierKind;
		public string id;
		public string goodsID;
		public float deadPositionX;
		public float deadPositionY;
		public string groupName;
		public string subGroupName;
		public long deadTime;
	}
}
