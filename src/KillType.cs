/// <summary>
/// A kill mission's ObjType (mission main type 4); the numbers are the ones the mission table uses.
/// </summary>
public enum KillType
{
	JustKill = 1,
	Skill = 2,
	SceneObj = 3,
	Item = 4,
}
