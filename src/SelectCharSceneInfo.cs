/// <summary>
/// The hero the hero select screen shows first; 0 shows the saved selection.
/// </summary>
public class SelectCharSceneInfo
{
    public int defaultCharID = 0;
}
