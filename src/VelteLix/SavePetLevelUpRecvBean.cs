using ProtoBuf;

namespace VelteLix
{
    /// <summary>
    /// Pet level-up reply carrying the pet's level, leaveLevelUpPoint and expPool as ints.
    /// </summary>
    [ProtoContract]
    public class SavePetLevelUpRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public string petID;
        [ProtoMember(5)]
        public int level;
        [ProtoMember(6)]
        public int leaveLevelUpPoint;
        [ProtoMember(7)]
        public int expPool;
    }
}
