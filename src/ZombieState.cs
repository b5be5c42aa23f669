/// <summary>
/// The states of a zombie's AI. UnderGround is the pooled state: a zombie there is dead and can be
/// spawned again.
/// </summary>
public enum ZombieState
{
	UnderGround,
	Birthing,
	Idle,
	Wondering,
	Chasing,
	Attacking,
	HitBack,
	Dying,
	DieBlasting,
}
