/// <summary>
/// The hero as it enters a fight: who it is, its level, its gun and grade, and the levels of the
/// six talents (innateLevel[i] for talent CsConst.INNATE_BASEID + i + 1). hp is a fixed health for
/// helper roles; 0 means the hero's own.
/// </summary>
public class GamingCharData
{
    public string charName;
    public int charID;
    public int level;
    public int gunID;
    public int gunGrade;
    public int hp;
    public int[] innateLevel = new int[6];

    public int[] InnateLevel
    {
        get { return innateLevel; }
        set { innateLevel = value; }
    }
}
