// Stands in for FingerGestures' ContinuousGesturePhase: where a lasting gesture (pinch, twist) is.
public enum ContinuousGesturePhase
{
    None = 0,
    Started,
    Updated,
    Ended
}
