/*
 * Protobuf-net message carrying a command string, a message id and a string list, under tags one
 * to three.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class ActionSceneSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public List<string> array;
    }
}
