using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    /// <summary>
    /// Building list reply: the same first eleven members as the attack reply, then levelUpMapID
    /// and levelUpTime. Member numbers must stay fixed.
    /// </summary>
    [ProtoContract]
    public class BuildingListRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public string uid;
        [ProtoMember(5)]
        public string roleKind;
        [ProtoMember(6)]
        public string screenName;
        [ProtoMember(7)]
        public int level;
        [ProtoMember(8)]
        public List<string> sceneList;
        [ProtoMember(9)]
        public List<string> roadList;
        [ProtoMember(10)]
        public List<ShiBingBean> shiBingList;
        [ProtoMember(11)]
        public List<ShiBingBean> defenceShiBingList;
        [ProtoMember(12)]
        public string levelUpMapID;
        [ProtoMember(13)]
        public long levelUpTime;
    }
}
