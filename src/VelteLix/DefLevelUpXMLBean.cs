namespace VelteLix
{
    // A defence device by its database ID: its icon and the player level that opens it.
    public class DefLevelUpXMLBean
    {
        public string icon;
        public int openClass;
    }
}
