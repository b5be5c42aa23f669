// Stands in for FingerGestures' FingerUpEvent: a finger left the screen.
public class FingerUpEvent : FingerEvent
{
    public float TimeHeldDown;
}
