using UnityEngine;

namespace VelteLix
{
    // One explosion of a boom configuration: the effect to play, after what delay, and where
    // relative to the exploding object.
    public class PlayBoomBean
    {
        public string libName = string.Empty;
        public float delay;
        public Vector3 offset;
    }
}
