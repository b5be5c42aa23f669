// Stands in for FingerGestures' PinchRecognizer: with two fingers down, starts once their gap has changed by
// MinDistance pixels, then reports each change of the gap, and ends when a finger lifts.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PinchRecognizer : MonoBehaviour
{
    public float MinDistance = 10f;

    public event Action<PinchGesture> OnGesture;

    FingerGestures.Finger first;
    FingerGestures.Finger second;
    float startGap;
    float lastGap;
    bool active;

    void Update()
    {
        List<FingerGestures.Finger> down = FingerGestures.Touches;
        if (down.Count < 2 || (first != null && (!first.IsDown || !second.IsDown)))
        {
            if (active)
            {
                Raise(ContinuousGesturePhase.Ended, lastGap, 0f);
            }
            active = false;
            first = null;
            second = null;
            if (down.Count < 2)
            {
                return;
            }
        }
        if (first == null)
        {
            first = down[0];
            second = down[1];
            startGap = Vector2.Distance(first.Position, second.Position);
            lastGap = startGap;
            return;
        }
        float gap = Vector2.Distance(first.Position, second.Position);
        if (!active)
        {
            if (Mathf.Abs(gap - startGap) >= MinDistance)
            {
                active = true;
                Raise(ContinuousGesturePhase.Started, gap, gap - startGap);
                lastGap = gap;
            }
        }
        else if (gap != lastGap)
        {
            Raise(ContinuousGesturePhase.Updated, gap, gap - lastGap);
            lastGap = gap;
        }
    }

    void Raise(ContinuousGesturePhase phase, float gap, float delta)
    {
        if (OnGesture == null)
        {
            return;
        }
        PinchGesture g = new PinchGesture();
        g.Fingers.Add(first);
        g.Fingers.Add(second);
        g.PlaceAtFingers();
        g.Phase = phase;
        g.Gap = gap;
        g.Delta = delta;
        OnGesture(g);
    }
}
