// Stands in for UnityEngine.QueueMode: whether a queued animation waits for the others or starts at once.
namespace UnityEngine
{
    public enum QueueMode
    {
        CompleteOthers = 0,
        PlayNow = 2
    }
}
