/// <summary>
/// How CsGUI scales a rectangle laid out for the 1024x768 reference screen.
/// </summary>
public enum UIRelative
{
    AllRelative,
}
