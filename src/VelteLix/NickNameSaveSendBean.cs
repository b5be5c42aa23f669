/*
 * Protobuf-net message pairing an id with a name string, after the command and message id.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class NickNameSaveSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string id;

        [ProtoMember(4)]
        public string name;
    }
}
