/*
 * Protobuf-net message saving one pet's state: id, hurt and hp values, remaining level-up points
 * and name, with command and message id.
 */
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class SavePetInfoSendBean
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string msgid;
        [ProtoMember(3)]
        public string petID;
        /// <summary>
        /// hurt, hp and leaveLevelUpPoint are ints; zero values are not written and read back as
        /// zero.
        /// </summary>
        [ProtoMember(4)]
        public int hurt;
        [ProtoMember(5)]
        public int hp;
        [ProtoMember(6)]
        public int leaveLevelUpPoint;
		[ProtoMember(7)]
		public string name;
    }
}
