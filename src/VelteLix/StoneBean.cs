namespace VelteLix
{
    // A stone kind: its key ("time", "hurt", ...) and its shown name.
    public class StoneBean
    {
        public string enName;
        public string cnName;
    }
}
