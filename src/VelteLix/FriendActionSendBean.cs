/*
 * Protobuf-net message with three strings, list_kind, act_kind and targetUid, at tags 3 to 5 after
 * the command and id.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class FriendActionSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string list_kind;

        [ProtoMember(4)]
        public string act_kind;

        [ProtoMember(5)]
        public string targetUid;
    }
}
