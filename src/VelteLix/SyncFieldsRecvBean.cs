using ProtoBuf;

namespace VelteLix
{
    // opration names the method that syncFields invokes, with this bean, on the main role or on
    // the pet petId (objType "pet"); field and value carry what that method sets.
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
        [ProtoMember(5)]
        public string field;
        [ProtoMember(6)]
        public string value;
    }
}
