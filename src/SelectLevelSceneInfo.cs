/// <summary>
/// The map the level select screen focuses on when it opens; 0 for none.
/// </summary>
public class SelectLevelSceneInfo
{
    public int defaultMapID = 0;
}
