// Stands in for UnityEngine.AudioClip: a sound known by name and length (no samples).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        float clipLength;

        // A placeholder asset (Resources.Load) has no samples: its length is 0.
        AudioClip()
        {
        }

        // Stand-in only: a clip made outside a scene is given its length here, as importing it would.
        public AudioClip(string name, float length)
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
