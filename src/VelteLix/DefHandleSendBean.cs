/*
 * Protobuf-net message with two strings that start empty, then an int gunPartType at tag 5, after
 * the command and id.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class DefHandleSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;
        [ProtoMember(3)]
        public string handleType = string.Empty;

        [ProtoMember(4)]
        public string queryEleListType = string.Empty;

        [ProtoMember(5)]
        public int gunPartType;
    }
}
