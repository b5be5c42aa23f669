/*
 * Protobuf-net message of eleven tagged members: string ids and types, a partsCountList that
 * starts null, and ints for money, experience, level change, part type and part level.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class PartStreSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string gunEleType;

        [ProtoMember(4)]
        public int money;

        [ProtoMember(5)]
        public List<string> partsCountList;

        [ProtoMember(6)]
        public string gunAndPartsID;

        [ProtoMember(7)]
        public int streExp;

        [ProtoMember(8)]
        public int levelChange;

        /// <summary>
        /// Only gunId among the strings starts empty; the others start null.
        /// </summary>
        [ProtoMember(9)]
        public string gunId = string.Empty;

        [ProtoMember(10)]
        public int gunPartType;

        [ProtoMember(11)]
        public int gunPartLevel;
    }
}
