// Stands in for FingerGestures' FingerMotionPhase: where a finger's move is.
public enum FingerMotionPhase
{
    None = 0,
    Started,
    Updated,
    Ended
}
