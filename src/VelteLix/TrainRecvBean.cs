using ProtoBuf;

namespace VelteLix
{
    /// <summary>
    /// Protobuf matches by tag, so tags 1 to 7 must match what the server sends.
    /// </summary>
    [ProtoContract]
    public class TrainRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public string handler;
        [ProtoMember(5)]
        public int diamondMoney;
        [ProtoMember(6)]
        public int exp;
        [ProtoMember(7)]
        public HeroTrainBean heroTrainBean;
    }
}
