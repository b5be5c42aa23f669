/*
 * Protobuf-net chat message carrying a target, the text and the int field chanel, after the
 * command and message id.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class ChatSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string target;

        [ProtoMember(4)]
        public string message;

        [ProtoMember(5)]
        public int chanel;
    }
}
