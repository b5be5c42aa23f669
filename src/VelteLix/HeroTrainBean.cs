using ProtoBuf;

namespace VelteLix
{
    // The hero's training state that train replies carry: the hours chosen, its diamond cost and
    // exp gain, and the server time it started (0 when not training).
    [ProtoContract]
    public class HeroTrainBean
    {
        [ProtoMember(1)]
        public int timeSpace;
        [ProtoMember(2)]
        public int needDiamond;
        [ProtoMember(3)]
        public int gainExp;
        [ProtoMember(4)]
        public long systemTime;
    }
}
