// Stands in for FingerGestures' ContinuousGesture: a gesture reported while it lasts.
public abstract class ContinuousGesture : Gesture
{
    public ContinuousGesturePhase Phase;
}
