/*
 * Protobuf-net message with a string list, two floats dx and dy, an int uc, and two strings st and
 * sn that start empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class SynSceneSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public List<string> array;

        [ProtoMember(4)]
        public float dx;

        [ProtoMember(5)]
        public float dy;

        [ProtoMember(6)]
        public int uc;

        [ProtoMember(7)]
        public string st = string.Empty;

        [ProtoMember(8)]
        public string sn = string.Empty;
    }
}
