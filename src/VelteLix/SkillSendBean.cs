/*
 * Protobuf-net message with a handler and a skillName, plus two ints, level and
 * nextStageMoneyType, at tags 5 and 6.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class SkillSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string handler;

        [ProtoMember(4)]
        public string skillName;

        [ProtoMember(5)]
        public int level;

        [ProtoMember(6)]
        public int nextStageMoneyType;
    }
}
