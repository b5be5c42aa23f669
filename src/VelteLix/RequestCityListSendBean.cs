/*
 * Protobuf-net message carrying a command, a message id and a list of ints.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
	[ProtoContract]
	public class RequestCityListSendBean
	{
		[ProtoMember(1)]
		public string cmd;
		[ProtoMember(2)]
		public string msgid;
		/// <summary>
		/// Each int is written as its own tag 3 entry; a null or empty list writes nothing.
		/// </summary>
		[ProtoMember(3)]
		public List<int> citys;
	}
}
