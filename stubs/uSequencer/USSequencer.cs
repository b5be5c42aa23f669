// Stands in for USSequencer (uSequencer): a cutscene that plays for Duration seconds of game time and then
// counts as finished.
using UnityEngine;

public class USSequencer : MonoBehaviour
{
    [SerializeField]
    float duration = 10f;
    float runningTime;
    bool playing;

    public float Duration
    {
        get { return duration; }
        set { duration = value; }
    }

    public float RunningTime
    {
        get { return runningTime; }
    }

    public bool IsPlaying
    {
        get { return playing; }
    }

    public bool IsFinished
    {
        get { return runningTime >= duration; }
    }

    public void Play()
    {
        if (IsFinished)
        {
            runningTime = 0f;
        }
        playing = true;
    }

    // Stops and rewinds to the start.
    public void Stop()
    {
        playing = false;
        runningTime = 0f;
    }

    void Update()
    {
        if (!playing)
        {
            return;
        }
        runningTime = Mathf.Min(runningTime + Time.deltaTime, duration);
        if (runningTime >= duration)
        {
            playing = false;
        }
    }
}
