/// <summary>
/// Names of the player's animation states.
/// </summary>
public enum StateName
{
	Alive,
	Die,
	Move,
	Shoot,
}
