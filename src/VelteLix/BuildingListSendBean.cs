/*
 * Protobuf-net message carrying a command, a message id, a player uid and a scene kind.
 */
using ProtoBuf;

namespace VelteLix
{
	[ProtoContract]
	public class BuildingListSendBean
	{
		[ProtoMember(1)]
		public string cmd;
		[ProtoMember(2)]
		public string msgid;
		[ProtoMember(3)]
		public string uid;
		[ProtoMember(4)]
		public string sceneKind;
	}
}
