/// <summary>
/// Which way the battle camera looks at the map.
/// </summary>
public enum CameraDirection
{
	Back,
	Left,
	Up,
	Right,
}
