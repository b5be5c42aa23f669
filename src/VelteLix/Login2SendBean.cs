/*
 * Protobuf-net message carrying a command, a message id, a uid and a session id.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class Login2SendBean
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string msgid;
        [ProtoMember(3)]
        public string uid;
        [ProtoMember(4)]
        public string sessionID;
    }
}
