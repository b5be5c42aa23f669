/*
 * Protobuf-net message for creating a role: command, message id, uid, password, role kind and
 * nickname.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class CreateRoleSendBean
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string msgid;
        /// <summary>
        /// uid and password start initialized rather than null, so these two fields hold a value
        /// even when the caller never sets them.
        /// </summary>
        [ProtoMember(3)]
        public string uid = "";
        [ProtoMember(4)]
        public string password = "";
        [ProtoMember(5)]
        public string roleKind;
        [ProtoMember(6)]
        public string nickName;
    }
}
