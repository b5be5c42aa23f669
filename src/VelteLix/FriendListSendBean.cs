/*
 * Protobuf-net message that asks by kind and an int page number, which defaults to zero.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class FriendListSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string kind;
        [ProtoMember(4)]
        public int page;
    }
}
