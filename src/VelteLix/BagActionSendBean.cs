/*
 * Protobuf-net message describing one bag operation: whose bag (uid), which action, which item,
 * how many (nb), the item type and an integer location.
 */
using ProtoBuf;

namespace VelteLix
{
	[ProtoContract]
	public class BagActionSendBean
	{
		[ProtoMember(1)]
		public string cmd;
		[ProtoMember(2)]
		public string msgid;
		[ProtoMember(3)]
		public string uid;
		[ProtoMember(4)]
		public string action;
		[ProtoMember(5)]
		public string bagItemId;
		/// <summary>
		/// nb and itemLocation are ints; a zero value is not written and reads back as zero.
		/// </summary>
		[ProtoMember(6)]
		public int nb;
		[ProtoMember(7)]
		public string itemType;
		[ProtoMember(8)]
		public int itemLocation;
	}
}
