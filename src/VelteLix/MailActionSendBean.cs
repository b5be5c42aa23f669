/*
 * Protobuf-net message with three strings, uid, mailId and selectKing, at tags 3 to 5 after the
 * command and id.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class MailActionSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string uid;

        [ProtoMember(4)]
        public string mailId;

        [ProtoMember(5)]
        public string selectKing;
    }
}
