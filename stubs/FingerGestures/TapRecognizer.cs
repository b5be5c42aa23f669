// Stands in for FingerGestures' TapRecognizer: raises OnGesture when RequiredFingerCount fingers touch and
// all lift within MaxDuration seconds (0: no limit), none moving more than MoveTolerance pixels.
using System;
using UnityEngine;

public class TapRecognizer : MonoBehaviour
{
    public int RequiredFingerCount = 1;
    public float MaxDuration = 0.5f;
    public float MoveTolerance = 20f;

    public event Action<TapGesture> OnGesture;

    TapGesture candidate;
    float startTime;
    bool failed;

    void Update()
    {
        foreach (FingerGestures.Finger f in new System.Collections.Generic.List<FingerGestures.Finger>(FingerGestures.AllFingers))
        {
            if (!f.JustDown)
            {
                continue;
            }
            if (candidate == null)
            {
                candidate = new TapGesture();
                startTime = Time.time;
                failed = false;
            }
            candidate.Fingers.Add(f);
        }
        if (candidate == null)
        {
            return;
        }
        bool anyDown = false;
        foreach (FingerGestures.Finger f in candidate.Fingers)
        {
            anyDown |= f.IsDown;
            if ((f.Position - f.StartPosition).magnitude > MoveTolerance)
            {
                failed = true;
            }
        }
        if (candidate.Fingers.Count > RequiredFingerCount || (MaxDuration > 0f && Time.time - startTime > MaxDuration))
        {
            failed = true;
        }
        if (anyDown)
        {
            return;
        }
        TapGesture tap = candidate;
        candidate = null;
        if (failed || tap.Fingers.Count != RequiredFingerCount)
        {
            return;
        }
        tap.PlaceAtFingers();
        if (OnGesture != null)
        {
            OnGesture(tap);
        }
    }
}
