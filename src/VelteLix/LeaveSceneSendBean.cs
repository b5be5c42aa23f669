/*
 * Protobuf-net message naming one scene, laid out exactly like the enter-scene message.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class LeaveSceneSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string scene;
    }
}
