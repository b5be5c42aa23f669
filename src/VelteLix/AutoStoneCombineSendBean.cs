/*
 * Protobuf-net message carrying a command and message id plus a pet id, an integer level and a
 * stone kind.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class AutoStoneCombineSendBean
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string msgid;
		[ProtoMember(3)]
		public string petId;
		/// <summary>
		/// level is an int, so protobuf-net writes it as a varint and leaves it off the wire when
		/// it is zero.
		/// </summary>
		[ProtoMember(4)]
		public int level;
		[ProtoMember(5)]
		public string stoneKind;
    }
}
