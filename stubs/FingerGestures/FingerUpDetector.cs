// Stands in for FingerGestures' FingerUpDetector: raises OnFingerUp for each finger that lifts.
using System;
using UnityEngine;

public class FingerUpDetector : MonoBehaviour
{
    public event Action<FingerUpEvent> OnFingerUp;

    void Update()
    {
        foreach (FingerGestures.Finger f in new System.Collections.Generic.List<FingerGestures.Finger>(FingerGestures.AllFingers))
        {
            if (f.JustUp && OnFingerUp != null)
            {
                FingerUpEvent e = new FingerUpEvent();
                e.Finger = f;
                e.Position = f.Position;
                e.TimeHeldDown = Time.time - f.StartTime;
                OnFingerUp(e);
            }
        }
    }
}
