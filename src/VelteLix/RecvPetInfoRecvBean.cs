using ProtoBuf;

namespace VelteLix
{
    /// <summary>
    /// One pet's full record. Tags run from 1 to 18 with no gaps, so a new field takes tag 19.
    /// Sender and receiver must use the same numbers.
    /// </summary>
    [ProtoContract]
    public class RecvPetInfoRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public string id;
        [ProtoMember(5)]
        public string name;
        [ProtoMember(6)]
        public string libName;
        [ProtoMember(7)]
        public int level;
        [ProtoMember(8)]
        public int currentHP;
        [ProtoMember(9)]
        public int hp;
        [ProtoMember(10)]
        public int hurt;
        [ProtoMember(11)]
        public int timeStoneLevel;
        [ProtoMember(12)]
        public int hurtStoneLevel;
        [ProtoMember(13)]
        public int speedStoneLevel;
        [ProtoMember(14)]
        public int rangeStoneLevel;
        [ProtoMember(15)]
        public int hpStoneLevel;
        [ProtoMember(16)]
        public int baseHurtStoneLevel;
        [ProtoMember(17)]
        public int updateCount;
        [ProtoMember(18)]
        public int leaveLevelUpPoint;
    }
}
