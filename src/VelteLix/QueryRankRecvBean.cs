using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    /// <summary>
    /// Rank reply. isRankUp is a string, not a bool. scoreRankList starts empty, so a reply without
    /// rows leaves it empty.
    /// </summary>
    [ProtoContract]
    public class QueryRankRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public string isRankUp;
        [ProtoMember(5)]
        public int score;
        [ProtoMember(6)]
        public int rank;
        [ProtoMember(7)]
        public List<ScoreRankBean> scoreRankList = new List<ScoreRankBean>();
    }
}
