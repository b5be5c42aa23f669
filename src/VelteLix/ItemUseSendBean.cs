/*
 * Protobuf-net message carrying a command, a message id, an item id and name, and a use count.
 */
using ProtoBuf;

namespace VelteLix
{
	[ProtoContract]
	public class ItemUseSendBean
	{
		[ProtoMember(1)]
		public string cmd;
		[ProtoMember(2)]
		public string msgid;
		[ProtoMember(3)]
		public string itemId;
		[ProtoMember(4)]
		public string itemName;
		[ProtoMember(5)]
		public int useCount;
	}
}
