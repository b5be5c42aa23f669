using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class RankRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        // Empty, not null, when the reply carries none: protobuf sends no empty list.
        public List<FightRankBean> fightRankList = new List<FightRankBean>();
    }
}
