// Stands in for FingerGestures' Gesture: the fingers that made a gesture and where it is.
using System.Collections.Generic;
using UnityEngine;

public abstract class Gesture
{
    public List<FingerGestures.Finger> Fingers = new List<FingerGestures.Finger>();
    public Vector2 Position;
    public Vector2 StartPosition;

    // Sets Position and StartPosition to the middle of the fingers.
    internal void PlaceAtFingers()
    {
        Vector2 now = Vector2.zero;
        Vector2 start = Vector2.zero;
        foreach (FingerGestures.Finger f in Fingers)
        {
            now += f.Position;
            start += f.StartPosition;
        }
        if (Fingers.Count > 0)
        {
            Position = now / Fingers.Count;
            StartPosition = start / Fingers.Count;
        }
    }
}
