/*
 * Protobuf-net message of ten tagged members: kind and gunGoodsID strings that start empty, an int
 * id, floats x and y, a standMapID string, and the ints buyExp and shiBingLevel.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class UpdateShiBingStatusSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string kind = string.Empty;

        [ProtoMember(4)]
        public int id;

        [ProtoMember(5)]
        public string gunGoodsID = string.Empty;

        [ProtoMember(6)]
        public float x;

        [ProtoMember(7)]
        public float y;

        [ProtoMember(8)]
        public string standMapID;

        [ProtoMember(9)]
        public int buyExp;

        [ProtoMember(10)]
        public int shiBingLevel;
    }
}
