/*
 * Protobuf-net message carrying a command, a message id, a record count and record string, a point
 * state and a device id.
 */
using ProtoBuf;

namespace VelteLix
{
	[ProtoContract]
	public class GamePointSendBean
	{
		[ProtoMember(1)]
		public string cmd;
		[ProtoMember(2)]
		public string msgid;
		[ProtoMember(3)]
		public int countRecord;
		[ProtoMember(4)]
		public string strRecord;
		[ProtoMember(5)]
		public string pointState;
		[ProtoMember(6)]
		public string deviceID;
	}
}
