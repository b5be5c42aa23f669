/*
 * Protobuf message giving a level, count and type, sent under wire tags 1 to 3.
 */
using ProtoBuf;

namespace VelteLix
{
	/// <summary>
	/// 治具镶嵌str元素石
	/// </summary>
	[ProtoContract]
	public class GunEleListBean
	{
		[ProtoMember(1)]
		public int gunEleLevel;

		[ProtoMember(2)]
		public int gunEleCount;

		[ProtoMember(3)]
		public string gunEleType;
	}
}
