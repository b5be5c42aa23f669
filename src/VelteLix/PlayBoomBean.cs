namespace VelteLix
{
    // One explosion of a boom configuration.
    public class PlayBoomBean
    {
    }
}
