/*
 * Protobuf-net message holding only a command and a message id.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class NoRunAwayOgreListSendBean
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string msgid;
    }
}
