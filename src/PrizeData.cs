/// <summary>
/// A prize the lucky wheel hands back: gold or diamonds, and how many.
/// </summary>
public class PrizeData
{
    public Prizetype Type;
    public int Num;

    public PrizeData()
    {
    }

    public PrizeData(Prizetype type, int num)
    {
        Type = type;
        Num = num;
    }
}
