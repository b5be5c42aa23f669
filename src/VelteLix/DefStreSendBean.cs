/*
 * Protobuf-net message of nine tagged members: strings for types and an id, ints for level change,
 * experience and type, and a string list that starts null.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class DefStreSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string currentDefType;

        [ProtoMember(4)]
        public int levelChange;

        [ProtoMember(5)]
        public int streExp;

        [ProtoMember(6)]
        public string defID;

        [ProtoMember(7)]
        public int defType;

        [ProtoMember(8)]
        public List<string> eleCountList;

        [ProtoMember(9)]
        public string eleType;
    }
}
