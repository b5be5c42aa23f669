// Stands in for UnityEngine.KeyCode: the keys that the scripts ask about.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        A = 97,
        B = 98,
        D = 100,
        S = 115,
        W = 119
    }
}
