/*
 * Protobuf-net message carrying one sortField string, which starts empty, after the command and
 * id.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class TopLineSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string sortField = string.Empty;
    }
}
