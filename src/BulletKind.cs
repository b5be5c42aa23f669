/// <summary>
/// What a shot fires: an ordinary bullet or fire.
/// </summary>
public enum BulletKind
{
	Bullet,
	Fire,
}
