// Stands in for UnityEngine.AudioSource: what is playing and how far it has got (no sound is made).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool playing;
        bool started;
        // What is left of each PlayOneShot sound.
        List<float> oneShots = new List<float>();

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float time;

        // True while the clip or a one-shot sound plays.
        public bool isPlaying
        {
            get { return (playing && clip != null) || oneShots.Count > 0; }
        }

        public void Play()
        {
            started = true;
            playing = clip != null;
            time = 0f;
        }

        public void Stop()
        {
            started = true;
            playing = false;
            time = 0f;
            oneShots.Clear();
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            started = true;
            if (clip != null && clip.length > 0f)
            {
                oneShots.Add(clip.length);
            }
        }

        // Play On Awake starts the clip on the first frame the source is live, unless the code
        // has already played or stopped it.
        internal override void Advance(float deltaTime)
        {
            if (!enabled)
            {
                return;
            }
            if (!started)
            {
                started = true;
                if (playOnAwake && clip != null)
                {
                    Play();
                }
            }
            float step = deltaTime * Mathf.Abs(pitch);
            for (int i = oneShots.Count - 1; i >= 0; i--)
            {
                oneShots[i] -= step;
                if (oneShots[i] <= 0f)
                {
                    oneShots.RemoveAt(i);
                }
            }
            if (!playing || clip == null)
            {
                return;
            }
            time += step;
            if (time >= clip.length)
            {
                if (loop && clip.length > 0f)
                {
                    time %= clip.length;
                }
                else if (!loop)
                {
                    playing = false;
                    time = 0f;
                }
            }
        }

        // A copy starts afresh: Play On Awake applies to it as to a new one.
        internal override void Copied(Component original)
        {
            started = false;
            playing = false;
            time = 0f;
            oneShots.Clear();
        }
    }
}
