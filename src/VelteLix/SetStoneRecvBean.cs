/*
 * Protobuf-net reply marked with OrderBeanInterface, carrying SetStoneSendBean's pet id, level,
 * stone kind and kind one tag later each, plus a success string and an integer error code.
 */
using ProtoBuf;

namespace VelteLix
{
	[ProtoContract]
	public class SetStoneRecvBean : OrderBeanInterface
	{
		[ProtoMember(1)]
		public string cmd;
		[ProtoMember(2)]
		public string success;
		[ProtoMember(3)]
		public int errcode;
		[ProtoMember(4)]
		public string petID;
		[ProtoMember(5)]
		public int level;
		[ProtoMember(6)]
		public string stoneKind;
		[ProtoMember(7)]
		public string kind;
	}
}
