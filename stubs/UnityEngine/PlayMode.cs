// Stands in for UnityEngine.PlayMode: which other animations Animation.Play and CrossFade stop.
namespace UnityEngine
{
    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }
}
