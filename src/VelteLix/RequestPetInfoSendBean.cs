/*
 * Protobuf-net message carrying a command, a message id, a long update count and a pet id.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class RequestPetInfoSendBean
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string msgid;
        [ProtoMember(3)]
        public long updateCount;
		[ProtoMember(4)]
		public string petID;
    }
}
