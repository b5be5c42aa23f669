/*
 * Protobuf-net message of a command, a message id and a string list that starts null.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class DressSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public List<string> array;
    }
}
