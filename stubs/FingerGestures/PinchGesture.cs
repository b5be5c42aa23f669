// Stands in for FingerGestures' PinchGesture: two fingers moving apart (Delta > 0) or together (Delta < 0), in pixels.
public class PinchGesture : ContinuousGesture
{
    public float Delta;
    public float Gap;
}
