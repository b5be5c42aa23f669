using ProtoBuf;

namespace VelteLix
{
    // A plain acknowledgement: type names the order it answers ("mail", "itemBuy").
    [ProtoContract]
    public class ServerReponseRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public bool success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public string type;
    }
}
