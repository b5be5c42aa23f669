using ProtoBuf;

namespace VelteLix
{
    // Reply to pvp_status: kind is one of PVPModule's SEND_* codes, uid the player it names (the
    // winner for SEND_WHO_WIN).
    [ProtoContract]
    public class PVPStatusRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public string kind;
        [ProtoMember(5)]
        public string uid;
    }
}
