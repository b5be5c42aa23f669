using ProtoBuf;

namespace VelteLix
{
    // opration names the method that syncFields invokes, with this bean, on the main role or on
    // the pet petId (objType "pet").
    [ProtoContract]
    public class SyncFieldsRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string opration;
        [ProtoMember(3)]
        public string objType;
        [ProtoMember(4)]
        public string petId;
    }
}
