/*
 * Protobuf-net message with a handler, a towerId and an int fatherIndex at tags 3 to 5.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class TowerQuerySendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string handler;

        [ProtoMember(4)]
        public string towerId;

        [ProtoMember(5)]
        public int fatherIndex;
    }
}
