/// <summary>
/// What kind of thing a DamagableObject is.
/// </summary>
public enum DamageableObjectType
{
	Player,
	Zombie,
	Building,
	Item,
}
