/*
 * Protobuf-net message with three gem strings that start empty, and a list gemCopeList that stays
 * null until the caller creates it.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class CpeGemSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string gemType = string.Empty;

        [ProtoMember(4)]
        public string gemNumber = string.Empty;

        [ProtoMember(5)]
        public string gemLevel = string.Empty;

        [ProtoMember(6)]
        public List<string> gemCopeList;
    }
}
