using ProtoBuf;

namespace VelteLix
{
    // One row of the task list.
    [ProtoContract]
    public class TaskItemBean
    {
    }
}
