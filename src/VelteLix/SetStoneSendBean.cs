/*
 * Protobuf-net message carrying a command, a message id, a pet id, an integer level, a stone kind
 * and a kind.
 */
using ProtoBuf;

namespace VelteLix
{
	[ProtoContract]
	public class SetStoneSendBean
	{
		[ProtoMember(1)]
		public string cmd;
		[ProtoMember(2)]
		public string msgid;
		[ProtoMember(3)]
		public string petID;
		[ProtoMember(4)]
		public int level;
		[ProtoMember(5)]
		public string stoneKind;
		[ProtoMember(6)]
		public string kind;
	}
}
