// Stands in for UnityEngine.Handheld: the phone's own functions; there is no device, so nothing happens.
namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate()
        {
        }
    }
}
