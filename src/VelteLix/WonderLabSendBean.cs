/*
 * Protobuf-net message with two strings, gunId and type, both starting empty, after the command
 * and id.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class WonderLabSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string gunId = string.Empty;

        [ProtoMember(4)]
        public string type = string.Empty;
    }
}
