using ProtoBuf;

namespace VelteLix
{
    /// <summary>
    /// Nickname save reply. error is a field separate from msg.
    /// </summary>
    [ProtoContract]
    public class SaveNickNameRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public string error;
    }
}
