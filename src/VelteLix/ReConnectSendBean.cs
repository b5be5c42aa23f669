/*
 * Protobuf-net message carrying a sessionID and a uid after the command and message id.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class ReConnectSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string sessionID;

        [ProtoMember(4)]
        public string uid;
    }
}
