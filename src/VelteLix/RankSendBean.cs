/*
 * Protobuf-net message with only the command and message id fields.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class RankSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;
    }
}
