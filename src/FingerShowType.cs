/// <summary>
/// How the tutorial finger is shown next to its target.
/// </summary>
public enum FingerShowType
{
	PointDown,
	PointLeft,
	PointRight,
	LeftRotate,
}
