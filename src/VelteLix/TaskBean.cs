using ProtoBuf;

namespace VelteLix
{
    // The task shown in the task window: its target and count, and the NPC's text.
    [ProtoContract]
    public class TaskBean
    {
        [ProtoMember(1)]
        public int taskId;
        [ProtoMember(2)]
        public string taskTarget;
        [ProtoMember(3)]
        public int targetCount;
        [ProtoMember(4)]
        public string taskInfo;
    }
}
