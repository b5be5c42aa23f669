/*
 * Protobuf-net message with a handler, a gunId, and an inlayList of strings that is null until
 * set.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class InlayGemSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string handler;

        [ProtoMember(4)]
        public string gunId;

        [ProtoMember(5)]
        public List<string> inlayList;
    }
}
