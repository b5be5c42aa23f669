/*
 * Protobuf-net message carrying a command, message id and handler, three int values and a long
 * system time.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class TrainSendBean
    {
        [ProtoMember(1)]
        public string cmd;

        [ProtoMember(2)]
        public string msgid;
        
        [ProtoMember(3)]
        public string handler;
		
		[ProtoMember(4)]
		public int timeSpace;
		
		[ProtoMember(5)]
		public int needDiamond;
		
		[ProtoMember(6)]
		public int gainExp;
		
		/// <summary>
		/// systemTime is a long, so it holds values beyond int range; it is written as a varint.
		/// </summary>
		[ProtoMember(7)]
		public long systemTime;
    }
}
