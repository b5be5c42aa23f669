/*
 * Protobuf-net purchase message with the command and message id, then four string fields that
 * start empty rather than null, and an int count at tag 7.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class BuySendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string allKind = string.Empty;

        [ProtoMember(4)]
        public string subKind = string.Empty;

        [ProtoMember(5)]
        public string goodsID = string.Empty;

        [ProtoMember(6)]
        public string info = string.Empty;

        [ProtoMember(7)]
        public int partsCount;
    }
}
