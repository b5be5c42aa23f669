// Stands in for FingerGestures: the fingers on the screen, read from UnityEngine.Input.touches once a frame.
using System.Collections.Generic;
using UnityEngine;

public static class FingerGestures
{
    public class Finger
    {
        public int Index;
        public Vector2 Position;
        public Vector2 PreviousPosition;
        public Vector2 StartPosition;
        public float StartTime;
        public bool IsDown;
        public bool WasDown;

        // How far the finger went since the last frame; zero unless it was down in both.
        public Vector2 DeltaPosition
        {
            get { return IsDown && WasDown ? Position - PreviousPosition : Vector2.zero; }
        }

        public bool IsMoving
        {
            get { return DeltaPosition.sqrMagnitude > 0f; }
        }

        // Went down in this frame.
        public bool JustDown
        {
            get { return IsDown && !WasDown; }
        }

        // Lifted in this frame.
        public bool JustUp
        {
            get { return !IsDown && WasDown; }
        }
    }

    static readonly SortedDictionary<int, Finger> fingers = new SortedDictionary<int, Finger>();
    static readonly List<Finger> touches = new List<Finger>();
    static int refreshedFrame = -1;

    static FingerGestures()
    {
        EngineLoop.ResetHandlers += () =>
        {
            fingers.Clear();
            touches.Clear();
            refreshedFrame = -1;
        };
    }

    // The fingers down now, by index.
    public static List<Finger> Touches
    {
        get
        {
            Refresh();
            return touches;
        }
    }

    // Every finger seen so far, down or not.
    internal static ICollection<Finger> AllFingers
    {
        get
        {
            Refresh();
            return fingers.Values;
        }
    }

    // Reads Input.touches; the detectors call this from Update, and only the first call of a frame counts.
    internal static void Refresh()
    {
        if (refreshedFrame == Time.frameCount)
        {
            return;
        }
        refreshedFrame = Time.frameCount;
        foreach (Finger f in fingers.Values)
        {
            f.WasDown = f.IsDown;
            f.PreviousPosition = f.Position;
            f.IsDown = false;
        }
        foreach (Touch t in Input.touches)
        {
            Finger f;
            if (!fingers.TryGetValue(t.fingerId, out f))
            {
                f = new Finger();
                f.Index = t.fingerId;
                fingers[t.fingerId] = f;
            }
            bool down = t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled;
            if (down && !f.WasDown)
            {
                f.StartPosition = t.position;
                f.PreviousPosition = t.position;
                f.StartTime = Time.time;
            }
            f.Position = t.position;
            f.IsDown = down;
        }
        touches.Clear();
        foreach (Finger f in fingers.Values)
        {
            if (f.IsDown)
            {
                touches.Add(f);
            }
        }
    }
}
