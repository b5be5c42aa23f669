/*
 * Protobuf-net message carrying a command, a message id and defenceShiBingList, a list of strings.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
	[ProtoContract]
	public class SaveDefenceSoliderSendBean
	{
		[ProtoMember(1)]
		public string cmd;
		[ProtoMember(2)]
		public string msgid;
		
		[ProtoMember(3)]
		public List<string> defenceShiBingList;
	}
}
