using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class FightResultRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public string fightID;
        [ProtoMember(5)]
        public string result;
        [ProtoMember(6)]
        public List<ShiBingBean> shiBingList;
        [ProtoMember(7)]
        public List<ShiBingBean> defenceShiBingList;
    }
}
