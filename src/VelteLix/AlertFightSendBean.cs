/*
 * Protobuf-net message carrying a command, a message id and one fight's fight_uid.
 */
using ProtoBuf;

namespace VelteLix
{
	[ProtoContract]
	public class AlertFightSendBean
	{
		[ProtoMember(1)]
		public string cmd;
		[ProtoMember(2)]
		public string msgid;
		[ProtoMember(3)]
		public string fight_uid;
	}
}
