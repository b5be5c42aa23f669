/*
 * Protobuf-net message for buying an item: command, message id, item id, count and a currency
 * flag.
 */
using ProtoBuf;

namespace VelteLix
{
	[ProtoContract]
	public class ItemBuySendBean
	{
		[ProtoMember(1)]
		public string cmd;
		[ProtoMember(2)]
		public string msgid;
		[ProtoMember(3)]
		public string itemId;
		[ProtoMember(4)]
		public int buyCount;
		[ProtoMember(5)]
		public bool useGold; //使用金币购买时为true   使用钻石购买时为false
	}
}
