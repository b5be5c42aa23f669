/// <summary>
/// What dealt a killing blow; kill missions and achievements count kills by it.
/// </summary>
public enum DamageType
{
	Weapon,
	Skill,
	SceneObj,
	Item,
	Other,
}
