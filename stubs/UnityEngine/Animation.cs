// Stands in for UnityEngine.Animation: the clips of an object and which of them play, with time moving on
// each frame (the bones are not moved).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        sealed class Queued
        {
            internal AnimationState state;
            internal float fadeLength;
            internal PlayMode mode;
        }

        List<AnimationState> states = new List<AnimationState>();
        List<Queued> queue = new List<Queued>();
        List<int> syncedLayers = new List<int>();
        // Set once anything has been asked of the animation; the default clip then plays only if asked.
        bool started;

        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode = WrapMode.Default;

        public AnimationState this[string name]
        {
            get { return Find(name); }
        }

        public bool isPlaying
        {
            get
            {
                AddDefaultClip();
                return states.Exists(s => s.enabled);
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = Find(name);
            return state != null && state.enabled;
        }

        public IEnumerator GetEnumerator()
        {
            AddDefaultClip();
            return states.ToArray().GetEnumerator();
        }

        AnimationState Find(string name)
        {
            AddDefaultClip();
            return states.Find(s => s.name == name);
        }

        // The default clip is one of the animation's clips, as in Unity.
        void AddDefaultClip()
        {
            if (clip != null && !states.Exists(s => s.name == clip.name))
            {
                states.Add(new AnimationState(clip, clip.name));
            }
        }

        AnimationState Named(string name)
        {
            started = true;
            AnimationState state = Find(name);
            if (state == null)
            {
                Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!\nPlease attach an animation clip with the name '" + name + "' or call this function only for existing animations.");
            }
            return state;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null)
            {
                Debug.LogError("AddClip: clip is null");
                return;
            }
            AnimationState state = Find(newName);
            if (state != null)
            {
                state.clipValue = clip;
                return;
            }
            states.Add(new AnimationState(clip, newName));
        }

        public void RemoveClip(string clipName)
        {
            AddDefaultClip();
            states.RemoveAll(s => s.name == clipName);
            queue.RemoveAll(q => q.state.name == clipName);
        }

        public void RemoveClip(AnimationClip clip)
        {
            AddDefaultClip();
            states.RemoveAll(s => s.clipValue == clip);
            queue.RemoveAll(q => q.state.clipValue == clip);
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = Find(name);
            return state == null ? null : state.clipValue;
        }

        public int GetClipCount()
        {
            AddDefaultClip();
            return states.Count;
        }

        public bool Play()
        {
            return Play(PlayMode.StopSameLayer);
        }

        public bool Play(PlayMode mode)
        {
            started = true;
            return clip != null && Play(clip.name, mode);
        }

        public bool Play(string animation)
        {
            return Play(animation, PlayMode.StopSameLayer);
        }

        // Plays at full weight at once, stopping the others of the layer (or all); a state already
        // playing goes on from where it is.
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = Named(animation);
            if (state == null)
            {
                return false;
            }
            StopOthers(state, mode);
            Start(state);
            state.weight = 1f;
            return true;
        }

        public void CrossFade(string animation)
        {
            CrossFade(animation, 0.3f, PlayMode.StopSameLayer);
        }

        public void CrossFade(string animation, float fadeLength)
        {
            CrossFade(animation, fadeLength, PlayMode.StopSameLayer);
        }

        // Fades this one in and the others of the layer (or all) out, stopping them when faded.
        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            AnimationState state = Named(animation);
            if (state == null)
            {
                return;
            }
            foreach (AnimationState other in InScope(state, mode))
            {
                other.FadeTo(0f, fadeLength, true);
            }
            Start(state);
            state.FadeTo(1f, fadeLength, false);
        }

        public void Blend(string animation)
        {
            Blend(animation, 1f, 0.3f);
        }

        public void Blend(string animation, float targetWeight)
        {
            Blend(animation, targetWeight, 0.3f);
        }

        // Fades this one toward the weight, leaving the others as they are.
        public void Blend(string animation, float targetWeight, float fadeLength)
        {
            AnimationState state = Named(animation);
            if (state == null)
            {
                return;
            }
            Start(state);
            state.FadeTo(targetWeight, fadeLength, false);
        }

        public AnimationState PlayQueued(string animation)
        {
            return CrossFadeQueued(animation, 0f, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
        }

        public AnimationState PlayQueued(string animation, QueueMode queue)
        {
            return CrossFadeQueued(animation, 0f, queue, PlayMode.StopSameLayer);
        }

        public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
        {
            return CrossFadeQueued(animation, 0f, queue, mode);
        }

        public AnimationState CrossFadeQueued(string animation)
        {
            return CrossFadeQueued(animation, 0.3f, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
        }

        public AnimationState CrossFadeQueued(string animation, float fadeLength)
        {
            return CrossFadeQueued(animation, fadeLength, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
        }

        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
        {
            return CrossFadeQueued(animation, fadeLength, queue, PlayMode.StopSameLayer);
        }

        // PlayNow starts it from the beginning at once; CompleteOthers waits until nothing else of
        // the layer (or at all) is playing.
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode)
        {
            // This returns the named state itself. Unity's queued calls return a new copy of the
            // state, so a clip can be queued while it is still playing.
            AnimationState state = Named(animation);
            if (state == null)
            {
                return null;
            }
            Queued entry = new Queued();
            entry.state = state;
            entry.fadeLength = fadeLength;
            entry.mode = mode;
            if (queue == QueueMode.PlayNow)
            {
                Begin(entry);
            }
            else
            {
                this.queue.Add(entry);
            }
            return state;
        }

        void Begin(Queued entry)
        {
            entry.state.Halt();
            if (entry.fadeLength > 0f)
            {
                CrossFade(entry.state.name, entry.fadeLength, entry.mode);
            }
            else
            {
                Play(entry.state.name, entry.mode);
            }
        }

        public void Stop()
        {
            started = true;
            AddDefaultClip();
            foreach (AnimationState state in states)
            {
                state.Halt();
            }
            queue.Clear();
        }

        public void Stop(string name)
        {
            started = true;
            AnimationState state = Find(name);
            if (state != null)
            {
                state.Halt();
            }
        }

        public void Rewind()
        {
            AddDefaultClip();
            foreach (AnimationState state in states)
            {
                state.time = 0f;
            }
        }

        public void Rewind(string name)
        {
            AnimationState state = Find(name);
            if (state != null)
            {
                state.time = 0f;
            }
        }

        // The clips of the layer then keep the same normalized time, each at the pace of their mix.
        public void SyncLayer(int layer)
        {
            if (!syncedLayers.Contains(layer))
            {
                syncedLayers.Add(layer);
            }
        }

        static void Start(AnimationState state)
        {
            if (!state.enabled)
            {
                state.time = 0f;
                state.enabled = true;
            }
        }

        List<AnimationState> InScope(AnimationState state, PlayMode mode)
        {
            return states.FindAll(s => s != state && s.enabled && (mode == PlayMode.StopAll || s.layer == state.layer));
        }

        void StopOthers(AnimationState state, PlayMode mode)
        {
            foreach (AnimationState other in InScope(state, mode))
            {
                other.Halt();
            }
        }

        // Each frame: the default clip starts if nothing was asked before, then fades and clocks move on,
        // then queued clips whose turn has come start.
        internal override void Advance(float deltaTime)
        {
            if (!enabled)
            {
                return;
            }
            AddDefaultClip();
            if (!started)
            {
                started = true;
                if (playAutomatically && clip != null)
                {
                    Play();
                }
            }
            foreach (AnimationState state in states.ToArray())
            {
                state.Step(deltaTime, SyncRate(state), wrapMode);
            }
            foreach (Queued entry in queue.ToArray())
            {
                bool othersPlaying = states.Exists(s => s.enabled && s != entry.state && (entry.mode == PlayMode.StopAll || s.layer == entry.state.layer));
                if (!othersPlaying)
                {
                    queue.Remove(entry);
                    Begin(entry);
                }
            }
        }

        // In a synced layer each clip runs at its length over the weighted mean length, so that all
        // of them go round together.
        float SyncRate(AnimationState state)
        {
            if (!syncedLayers.Contains(state.layer) || state.length <= 0f)
            {
                return 1f;
            }
            float weights = 0f;
            float lengths = 0f;
            foreach (AnimationState s in states)
            {
                if (s.enabled && s.layer == state.layer && s.weightValue > 0f && s.length > 0f)
                {
                    weights += s.weightValue;
                    lengths += s.weightValue * s.length;
                }
            }
            return weights > 0f && lengths > 0f ? state.length / (lengths / weights) : 1f;
        }

        // A copy has the same clips, none of them playing yet, as Instantiate gives in Unity.
        internal override void Copied(Component original)
        {
            Animation source = (Animation)original;
            states = new List<AnimationState>();
            foreach (AnimationState state in source.states)
            {
                states.Add(new AnimationState(state.clipValue, state.name));
            }
            queue = new List<Queued>();
            syncedLayers = new List<int>();
            started = false;
        }
    }
}
