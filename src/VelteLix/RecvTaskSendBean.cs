/*
 * Protobuf-net message carrying a command, a message id, an integer task id and a handler.
 */
using ProtoBuf;

namespace VelteLix
{
	[ProtoContract]
	public class RecvTaskSendBean
	{
		[ProtoMember(1)]
		public string cmd;
		[ProtoMember(2)]
		public string msgid;
		[ProtoMember(3)]
		public int taskId;
		[ProtoMember(4)]
		public string handler;
	}
}
