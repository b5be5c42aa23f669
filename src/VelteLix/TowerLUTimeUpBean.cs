using ProtoBuf;

namespace VelteLix
{
    // A tower level-up in progress: when it started and how long it takes (ms).
    [ProtoContract]
    public class TowerLUTimeUpBean
    {
        [ProtoMember(1)]
        public string towerId;
        [ProtoMember(2)]
        public long startTime;
        [ProtoMember(3)]
        public long needTime;
    }
}
