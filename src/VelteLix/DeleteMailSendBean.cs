/*
 * Protobuf-net message naming a kind and a mail id, after the command and message id.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class DeleteMailSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string kind;

        [ProtoMember(4)]
        public string mailID;
    }
}
