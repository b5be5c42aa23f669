using ProtoBuf;

namespace VelteLix
{
    // The task that a task reply carries.
    [ProtoContract]
    public class TaskBean
    {
    }
}
