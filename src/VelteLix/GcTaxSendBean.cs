/*
 * Protobuf-net message carrying a command, a message id and a map id.
 */
using ProtoBuf;

namespace VelteLix
{
	[ProtoContract]
	public class GcTaxSendBean
	{
		[ProtoMember(1)]
		public string cmd;
		[ProtoMember(2)]
		public string msgid;
		[ProtoMember(3)]
		public string mapID;
	}
}
