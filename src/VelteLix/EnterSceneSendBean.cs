/*
 * Protobuf-net message naming one scene, after the command and message id at tags 1 and 2.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class EnterSceneSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string scene;
    }
}
