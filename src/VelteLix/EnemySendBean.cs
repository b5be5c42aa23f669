/*
 * Protobuf-net message carrying a command, a message id, a uid and a fight uid.
 */
using ProtoBuf;

namespace VelteLix
{
	[ProtoContract]
	public class EnemySendBean
	{
		[ProtoMember(1)]
		public string cmd;
		[ProtoMember(2)]
		public string msgid;
		[ProtoMember(3)]
		public string uid = string.Empty;
		[ProtoMember(4)]
		public string fightUid;
	}
}
