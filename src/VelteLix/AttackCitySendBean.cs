/*
 * Protobuf-net message carrying a command, a message id, the attacked player's uid and a scene
 * kind.
 */
using ProtoBuf;

namespace VelteLix
{
	[ProtoContract]
	public class AttackCitySendBean
	{
		[ProtoMember(1)]
		public string cmd;
		[ProtoMember(2)]
		public string msgid;
		[ProtoMember(3)]
		public string attackedUid;
		[ProtoMember(4)]
		public string sceneKind;
	}
}
