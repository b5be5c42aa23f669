using ProtoBuf;

namespace VelteLix
{
    /// <summary>
    /// Purchase reply with the goods and the gold and diamond amounts. Member numbers must stay
    /// fixed.
    /// </summary>
    [ProtoContract]
    public class BuyRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public string allKind;
        [ProtoMember(5)]
        public string subKind;
        [ProtoMember(6)]
        public string goodsID;
        [ProtoMember(7)]
        public int goldMoney;
        [ProtoMember(8)]
        public int diamondMoney;
    }
}
