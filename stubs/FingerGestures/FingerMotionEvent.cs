// Stands in for FingerGestures' FingerMotionEvent: a finger started, went on or stopped moving.
public class FingerMotionEvent : FingerEvent
{
    public FingerMotionPhase Phase;
}
