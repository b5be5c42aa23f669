/*
 * Protobuf-net message carrying a command and message id with a user name and password.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class CreateUidSendBean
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
