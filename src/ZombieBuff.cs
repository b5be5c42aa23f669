//目前有四种Buff晕眩、狂暴、减速和灼烧
public enum ZombieBuff
{
	/// <summary>
	/// Stun is 0, which is also default(ZombieBuff).
	/// </summary>
	Stun,
	Mad,
	Slowdown,
	Burning,
}
