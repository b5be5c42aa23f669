using ProtoBuf;

namespace VelteLix
{
    // One row of the task list.
    [ProtoContract]
    public class TaskItemBean
    {
        [ProtoMember(1)]
        public int taskId;
        [ProtoMember(2)]
        public string taskTarget;
        [ProtoMember(3)]
        public int status;
    }
}
