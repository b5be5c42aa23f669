/*
 * Protobuf-net message with a kind string and a raw byte array _data at tag 4.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class PursueQuerySendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string kind;

        [ProtoMember(4)]
        public byte[] _data;
    }
}
