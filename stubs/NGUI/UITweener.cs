// Stands in for NGUI's UITweener: the base of the Tween* components, which run a value from `from` to `to` over `duration` seconds in the player loop, then switch off.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;

    float factor;
    bool finished;

    // Gets or adds T on go and starts it over with this duration.
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
        {
            tween = go.AddComponent<T>();
        }
        tween.duration = duration;
        tween.factor = 0f;
        tween.finished = false;
        tween.enabled = true;
        return tween;
    }

    // A zero duration lands on the end value at once.
    protected void FinishIfInstant()
    {
        if (duration <= 0f)
        {
            Finish();
        }
    }

    // A tween that ran to its end plays again from the start when it is switched on again.
    void OnEnable()
    {
        if (finished)
        {
            factor = 0f;
            finished = false;
        }
    }

    void Update()
    {
        // NGUI tweens ignore the time scale, so they also run in paused menus.
        factor += duration > 0f ? EngineLoop.TimeStep / duration : 1f;
        if (factor >= 1f)
        {
            Finish();
        }
        else
        {
            Sample(factor);
        }
    }

    void Finish()
    {
        factor = 1f;
        Sample(1f);
        finished = true;
        enabled = false;
    }

    // Sets the tweened value at this point (0 = from, 1 = to).
    protected abstract void Sample(float factor);
}
