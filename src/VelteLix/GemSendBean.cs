/*
 * Protobuf-net message holding only a command, a message id and one handler string.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class GemSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string handler;

    }
}
