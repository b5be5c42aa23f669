// Stands in for UnityEngine.AnimationState: one clip of an Animation, with its time, speed, weight and layer.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        internal readonly List<Transform> mixingTransforms = new List<Transform>();
        internal AnimationClip clipValue;
        internal float weightValue;
        internal bool fading;
        internal float fadeTarget;
        internal float fadeRate;
        internal bool stopWhenFaded;

        public string name;
        public bool enabled;
        public float speed = 1f;
        public float time;
        public int layer;
        public WrapMode wrapMode = WrapMode.Default;
        public AnimationBlendMode blendMode = AnimationBlendMode.Blend;

        internal AnimationState(AnimationClip clip, string name)
        {
            clipValue = clip;
            this.name = name;
        }

        public AnimationClip clip
        {
            get { return clipValue; }
        }

        public float length
        {
            get { return clipValue == null ? 0f : clipValue.length; }
        }

        // Setting the weight ends a fade under way.
        public float weight
        {
            get { return weightValue; }
            set
            {
                weightValue = value;
                fading = false;
            }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        public float normalizedSpeed
        {
            get { return length > 0f ? speed / length : 0f; }
            set { speed = value * length; }
        }

        public void AddMixingTransform(Transform mix)
        {
            AddMixingTransform(mix, true);
        }

        // Only the listed bones (and, recursively, their children) take this animation.
        public void AddMixingTransform(Transform mix, bool recursive)
        {
            if (mix == null)
            {
                return;
            }
            if (!mixingTransforms.Contains(mix))
            {
                mixingTransforms.Add(mix);
            }
            if (recursive)
            {
                foreach (Transform child in mix.children)
                {
                    AddMixingTransform(child, true);
                }
            }
        }

        public void RemoveMixingTransform(Transform mix)
        {
            mixingTransforms.Remove(mix);
        }

        // The wrap mode in force: the state's own, else the clip's, else the Animation's.
        internal WrapMode EffectiveWrapMode(WrapMode animationMode)
        {
            if (wrapMode != WrapMode.Default)
            {
                return wrapMode;
            }
            if (clipValue != null && clipValue.wrapMode != WrapMode.Default)
            {
                return clipValue.wrapMode;
            }
            return animationMode;
        }

        internal void FadeTo(float target, float fadeLength, bool stopAtEnd)
        {
            if (fadeLength <= 0f)
            {
                weightValue = target;
                fading = false;
                if (stopAtEnd && target <= 0f)
                {
                    Halt();
                }
                return;
            }
            fading = true;
            fadeTarget = target;
            fadeRate = Mathf.Abs(target - weightValue) / fadeLength;
            stopWhenFaded = stopAtEnd;
        }

        // Stopped: not playing, rewound, adding nothing.
        internal void Halt()
        {
            enabled = false;
            time = 0f;
            weightValue = 0f;
            fading = false;
        }

        // The fade, then the clock; a clip that plays once stops at its end.
        internal void Step(float deltaTime, float rate, WrapMode animationMode)
        {
            if (fading)
            {
                weightValue = Mathf.MoveTowards(weightValue, fadeTarget, fadeRate * deltaTime);
                if (weightValue == fadeTarget)
                {
                    fading = false;
                    if (stopWhenFaded && fadeTarget <= 0f)
                    {
                        Halt();
                        return;
                    }
                }
            }
            if (!enabled)
            {
                return;
            }
            time += deltaTime * speed * rate;
            WrapMode mode = EffectiveWrapMode(animationMode);
            if (mode == WrapMode.Once || mode == WrapMode.Default)
            {
                if ((speed >= 0f && time >= length) || (speed < 0f && time <= 0f))
                {
                    Halt();
                }
            }
        }
    }
}
