// Stands in for FingerGestures' TapGesture: fingers that touched and lifted without moving away.
public class TapGesture : Gesture
{
}
