namespace VelteLix
{
    // A row of the barrier (level) table.
    public class BarrierXMLBean
    {
    }
}
