using ProtoBuf;

namespace VelteLix
{
    // Task refresh state: getFlag is 1 once the refreshed tasks were taken, and updateTime the
    // time (ms) of the last refresh.
    [ProtoContract]
    public class TaskUpdateBean
    {
        [ProtoMember(1)]
        public int getFlag;
        [ProtoMember(2)]
        public long updateTime;
    }
}
