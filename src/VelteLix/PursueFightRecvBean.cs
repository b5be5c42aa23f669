using ProtoBuf;

namespace VelteLix
{
    /// <summary>
    /// Pursue fight reply. Tags 1 to 3 are the cmd, success, msg head that every reply bean shares.
    /// </summary>
    [ProtoContract]
    public class PursueFightRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public string info;
        [ProtoMember(5)]
        public string error;
        [ProtoMember(6)]
        public string uid;
        [ProtoMember(7)]
        public string fightUid;
        [ProtoMember(8)]
        public string pursueId;
    }
}
