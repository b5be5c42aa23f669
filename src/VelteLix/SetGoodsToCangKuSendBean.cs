/*
 * Protobuf-net message carrying a command, a message id, a list of strings named array and a scene
 * kind.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
	[ProtoContract]
	public class SetGoodsToCangKuSendBean
	{
		[ProtoMember(1)]
		public string cmd;
		[ProtoMember(2)]
		public string msgid;
		
		[ProtoMember(3)]
		public List<string> array;
		[ProtoMember(4)]
		public string sceneKind;
	}
}
