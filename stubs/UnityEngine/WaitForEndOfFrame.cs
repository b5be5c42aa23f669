// Stands in for UnityEngine.WaitForEndOfFrame: a coroutine goes on at the end of the frame.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
