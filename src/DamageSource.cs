/// <summary>
/// Where a hurt to the player came from; TaskModule keeps the monster ids and whether a scene
/// object hurt the player.
/// </summary>
public enum DamageSource
{
	Monster,
	SceneObj,
}
