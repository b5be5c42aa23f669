using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    /// <summary>
    /// Protobuf reads members by tag number, not by name. Tags 1 to 9 must stay as the server sends
    /// them.
    /// </summary>
    [ProtoContract]
    public class UpdateShiBingStatusRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public string kind;
        [ProtoMember(5)]
        public int goldMoney;
        [ProtoMember(6)]
        public int militaryMoney;
        [ProtoMember(7)]
        public List<string> soidlerEmployeTime;
        [ProtoMember(8)]
        public List<ShiBingBean> shiBingList;
        [ProtoMember(9)]
        public ShiBingBean shiBingBean;
    }
}
