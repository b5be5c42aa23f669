using ProtoBuf;

namespace VelteLix
{
    /// <summary>
    /// Reply to deleting a pet, with only success and msg.
    /// </summary>
    [ProtoContract]
    public class DeletePetRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
    }
}
