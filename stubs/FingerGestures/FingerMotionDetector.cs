// Stands in for FingerGestures' FingerMotionDetector: raises OnFingerMove when a finger starts moving
// (Started), moves on (Updated), and stands still or lifts after moving (Ended).
using System;
using System.Collections.Generic;
using UnityEngine;

public class FingerMotionDetector : MonoBehaviour
{
    public event Action<FingerMotionEvent> OnFingerMove;

    readonly HashSet<int> moving = new HashSet<int>();

    void Update()
    {
        foreach (FingerGestures.Finger f in new List<FingerGestures.Finger>(FingerGestures.AllFingers))
        {
            if (f.IsDown && f.IsMoving)
            {
                Raise(f, moving.Add(f.Index) ? FingerMotionPhase.Started : FingerMotionPhase.Updated);
            }
            else if (moving.Remove(f.Index))
            {
                Raise(f, FingerMotionPhase.Ended);
            }
        }
    }

    void Raise(FingerGestures.Finger f, FingerMotionPhase phase)
    {
        if (OnFingerMove == null)
        {
            return;
        }
        FingerMotionEvent e = new FingerMotionEvent();
        e.Finger = f;
        e.Position = f.Position;
        e.Phase = phase;
        OnFingerMove(e);
    }
}
