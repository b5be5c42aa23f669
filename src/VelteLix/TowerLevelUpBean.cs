using ProtoBuf;

namespace VelteLix
{
    // The state of one tower in a tower reply: its level and the stats the level-up window shows.
    [ProtoContract]
    public class TowerLevelUpBean
    {
        [ProtoMember(1)]
        public string towerId;
        [ProtoMember(2)]
        public int fatherIndex;
        [ProtoMember(3)]
        public int level;
        [ProtoMember(4)]
        public int hp;
        [ProtoMember(5)]
        public int hurt;
        [ProtoMember(6)]
        public int range;
        [ProtoMember(7)]
        public int speed;
        [ProtoMember(8)]
        public int money;
    }
}
