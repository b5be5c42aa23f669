// Stands in for FingerGestures' TwistGesture: two fingers turning about their middle, in degrees,
// counter-clockwise positive.
public class TwistGesture : ContinuousGesture
{
    public float DeltaRotation;
    public float TotalRotation;
}
