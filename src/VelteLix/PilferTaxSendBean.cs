/*
 * Protobuf-net message carrying a command, a message id and a pilfer uid string.
 */
using ProtoBuf;

namespace VelteLix
{
	[ProtoContract]
	public class PilferTaxSendBean
	{
		[ProtoMember(1)]
		public string cmd;
		[ProtoMember(2)]
		public string msgid;
		[ProtoMember(3)]
		public string pilferUid;
	}
}
