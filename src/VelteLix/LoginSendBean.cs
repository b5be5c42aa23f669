/*
 * Protobuf-net message carrying a command, a message id, a user name and a password.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class LoginSendBean
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string msgid;
        [ProtoMember(3)]
        public string userName;
        [ProtoMember(4)]
        public string password;
    }
}
