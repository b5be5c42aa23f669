/// <summary>
/// Kind of a one-shot sound; interaction sounds (pickups, broken items) play a little louder.
/// </summary>
public enum SoundFXType
{
	NORMAL,
	INTERACTION,
}
