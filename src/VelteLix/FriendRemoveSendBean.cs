/*
 * Protobuf-net message carrying one friendId string after the command and message id.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class FriendRemoveSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string friendId;
    }
}
