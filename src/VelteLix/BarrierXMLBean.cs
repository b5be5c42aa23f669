namespace VelteLix
{
    // A row of the barrier (level) table, keyed by id: its name and description.
    public class BarrierXMLBean
    {
        public string id = string.Empty;
        public string name = string.Empty;
        public string info = string.Empty;
    }
}
