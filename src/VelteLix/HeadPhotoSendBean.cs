/*
 * Protobuf-net message pairing a uid with a headUrl string, after the command and message id.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContractAttribute()]
    public class HeadPhotoSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;

        [ProtoMember(3)]
        public string uid;

        [ProtoMember(4)]
        public string headUrl;
    }
}
