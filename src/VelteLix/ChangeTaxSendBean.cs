/*
 * Protobuf-net message carrying a command, a message id and one float value.
 */
using ProtoBuf;

namespace VelteLix
{
	[ProtoContract]
	public class ChangeTaxSendBean
	{
		[ProtoMember(1)]
		public string cmd;
		[ProtoMember(2)]
		public string msgid;
		/// <summary>
		/// Typed float, so protobuf-net writes it as a fixed 32-bit value under tag 3, unlike the
		/// string uids in the other beans.
		/// </summary>
		[ProtoMember(3)]
		public float pilferUid;
	}
}
