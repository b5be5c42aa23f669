// Stands in for FingerGestures' FingerDownDetector: raises OnFingerDown for each finger that touches.
using System;
using UnityEngine;

public class FingerDownDetector : MonoBehaviour
{
    public event Action<FingerDownEvent> OnFingerDown;

    void Update()
    {
        foreach (FingerGestures.Finger f in new System.Collections.Generic.List<FingerGestures.Finger>(FingerGestures.AllFingers))
        {
            if (f.JustDown && OnFingerDown != null)
            {
                FingerDownEvent e = new FingerDownEvent();
                e.Finger = f;
                e.Position = f.Position;
                OnFingerDown(e);
            }
        }
    }
}
