using ProtoBuf;

namespace VelteLix
{
    // Reply to pvp_status.
    [ProtoContract]
    public class PVPStatusRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
    }
}
