/*
 * Protobuf-net message with two id strings and three ints (money, gunUpGrideType and gunStart) at
 * tags 3 to 7.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class GunUpGridSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string id;

        [ProtoMember(4)]
        public int money;

        [ProtoMember(5)]
        public int gunUpGrideType;

        [ProtoMember(6)]
        public int gunStart;

        [ProtoMember(7)]
        public string gunId;
    }
}
