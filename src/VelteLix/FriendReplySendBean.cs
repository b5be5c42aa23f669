/*
 * Protobuf-net message with a friendId and a bool accept, which defaults to false.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class FriendReplySendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string friendId;

        [ProtoMember(4)]
        public bool accept;
    }
}
