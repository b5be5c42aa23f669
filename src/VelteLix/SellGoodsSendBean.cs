/*
 * Protobuf-net message with a kind string plus goodsCount and price as floats, so fractional
 * amounts can be sent.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class SellGoodsSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string kind = string.Empty;

        [ProtoMember(4)]
        public float goodsCount;

        [ProtoMember(5)]
        public float price;
    }
}
