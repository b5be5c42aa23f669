// Stands in for UnityEngine.AnimationClip: a named clip with its length and wrap mode (no curves).
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        float clipLength;

        public WrapMode wrapMode = WrapMode.Default;
        public float frameRate = 30f;

        public AnimationClip()
        {
        }

        // Stand-in only: a clip made outside a scene is given its length here, as importing it would.
        public AnimationClip(string name, float length)
        {
            this.name = name;
            clipLength = Mathf.Max(0f, length);
        }

        public float length
        {
            get { return clipLength; }
        }
    }
}
