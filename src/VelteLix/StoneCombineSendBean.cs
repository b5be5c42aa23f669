/*
 * Protobuf-net message carrying a command, a message id, an integer level, a stone kind and a
 * count.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class StoneCombineSendBean
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string msgid;
		[ProtoMember(3)]
		public int level;
		[ProtoMember(4)]
		public string stoneKind;
		[ProtoMember(5)]
		public int count;
    }
}
