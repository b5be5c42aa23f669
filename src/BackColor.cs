/// <summary>
/// Background picture choice, with orangePic as its only value.
/// </summary>
public enum BackColor
{
    orangePic
}
