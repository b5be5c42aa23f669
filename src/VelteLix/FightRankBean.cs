/*
 * Protobuf message for one power-ranking row; ProtoMember numbers 1 to 3 are its wire tags.
 */
using ProtoBuf;

namespace VelteLix
{
	/// <summary>
	/// 战力排行
	/// </summary>
	[ProtoContract]
	public class FightRankBean
	{
		[ProtoMemberAttribute(1)]
		public int fighting;

		[ProtoMemberAttribute(2)]
		public string uid;

		[ProtoMemberAttribute(3)]
		public string nickName;//玩家名称
	}
}
