using ProtoBuf;

namespace VelteLix
{
    // Reply to pvp_status: the same kind/uid/gun/item fields as PVPStatusSendBean.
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
        public string kind = string.Empty;
        [ProtoMember(5)]
        public string uid = string.Empty;
        [ProtoMember(6)]
        public string selectGun = string.Empty;
        [ProtoMember(7)]
        public string selectUseItem = string.Empty;
    }
}
