/// <summary>
/// A finish mission's ObjType (mission main type 1), checked when the level is left; the numbers
/// are the ones the mission table uses.
/// </summary>
public enum CompleteType
{
	Time = 1,
	Char = 2,
	HpPercent = 3,
	HurtByMonster = 4,
	HurtBySceneObj = 5,
	NoHurt = 6,
	Weapon = 7,
	KillLess = 8,
	KillMore = 9,
	Point = 10,
}
