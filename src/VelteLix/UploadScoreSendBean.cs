/*
 * Protobuf-net message pairing an int score with a name, after the command and message id.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class UploadScoreSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public int score;

        [ProtoMember(4)]
        public string name;
    }
}
