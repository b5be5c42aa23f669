using ProtoBuf;

namespace VelteLix
{
    /// <summary>
    /// One row of the score ranking that qureyRank returns.
    /// </summary>
    [ProtoContract]
    public class ScoreRankBean
    {
        [ProtoMember(1)]
        public string nickName;
        [ProtoMember(2)]
        public int score;
    }
}
