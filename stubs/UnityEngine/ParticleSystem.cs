// Stands in for UnityEngine.ParticleSystem: whether it plays and how far through its duration (no particles are drawn).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing;
        bool paused;
        bool started;

        public float duration = 5f;
        public bool loop = true;
        public bool playOnAwake = true;
        public float playbackSpeed = 1f;
        public float time;

        public bool isPlaying
        {
            get { return playing && !paused; }
        }

        public bool isPaused
        {
            get { return paused; }
        }

        public bool isStopped
        {
            get { return !playing; }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.started = true;
                if (!system.playing)
                {
                    system.time = 0f;
                }
                system.playing = true;
                system.paused = false;
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.started = true;
                system.playing = false;
                system.paused = false;
                system.time = 0f;
            }
        }

        public void Pause()
        {
            Pause(true);
        }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.started = true;
                system.paused = system.playing;
            }
        }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
        }

        // Play On Awake starts it on the first frame it is live; a system that does not loop stops
        // after its duration.
        internal override void Advance(float deltaTime)
        {
            if (!started)
            {
                started = true;
                if (playOnAwake)
                {
                    playing = true;
                    time = 0f;
                }
            }
            if (!playing || paused)
            {
                return;
            }
            time += deltaTime * playbackSpeed;
            if (time >= duration)
            {
                if (loop && duration > 0f)
                {
                    time %= duration;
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
            paused = false;
            time = 0f;
        }
    }
}
