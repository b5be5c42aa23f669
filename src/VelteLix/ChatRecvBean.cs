using ProtoBuf;

namespace VelteLix
{
    /// <summary>
    /// Chat reply carrying result, the channel number chanel, and the sender's uid and userName.
    /// </summary>
    [ProtoContract]
    public class ChatRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public string result;
        [ProtoMember(5)]
        public int chanel;
        [ProtoMember(6)]
        public string uid;
        [ProtoMember(7)]
        public string userName;
    }
}
