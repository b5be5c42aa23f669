/// <summary>
/// Effect numbers that go in BuffDmgInfo.buff: 0 is a plain hit, 1 knocks back (and shakes the
/// player's camera), 2 sets a zombie burning, 3 is one tick of damage over time.
/// </summary>
public static class DebuffName
{
	public const int EnemyAtkDmg = 0;
}
