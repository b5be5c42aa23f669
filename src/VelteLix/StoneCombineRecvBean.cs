/*
 * Protobuf-net reply marked with OrderBeanInterface, with no success or msg field; it carries a
 * combinable count and old and new op and item strings.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class StoneCombineRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
		[ProtoMember(2)]
		public int canCombineCount;
		[ProtoMember(3)]
		public string oldOp;
		[ProtoMember(4)]
		public string newOp;
		[ProtoMember(5)]
		public string oldItem;
		[ProtoMember(6)]
		public string newItem;
    }
}
