/*
 * Protobuf-net message with two string lists, soldierTrough and skillTrough, both null until
 * assigned, after the command and id.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class FightChooseSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public List<string> soldierTrough;

        [ProtoMember(4)]
        public List<string> skillTrough;
    }
}
