// Stands in for FingerGestures' FingerEvent: what a finger detector reports.
using UnityEngine;

public class FingerEvent
{
    public FingerGestures.Finger Finger;
    public Vector2 Position;
}
