using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    /// <summary>
    /// Fight result reply: the attacking and defending soldier lists.
    /// </summary>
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
        public List<ShiBingBean> shiBingList;
        [ProtoMember(5)]
        public List<ShiBingBean> defenceShiBingList;
    }
}
