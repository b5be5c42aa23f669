/*
 * Protobuf-net message carrying a command, a message id and a list of strings.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
	[ProtoContract]
	public class SaveRoadSendBean
	{
		[ProtoMember(1)]
		public string cmd;
		[ProtoMember(2)]
		public string msgid;
		[ProtoMember(3)]
		public List<string> list;
	}
}
