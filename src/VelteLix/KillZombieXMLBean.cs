namespace VelteLix
{
    // A kill-streak reward row: at KillCount kills, Gaingold gold dropped in GoldCount pieces,
    // with Wordtips as the tip text ("#" = kills, "&" = gold).
    public class KillZombieXMLBean
    {
        public int KillCount;
        public int GoldCount;
        public string Wordtips;
        public int Gaingold;

        public void init(string killCount, string goldCount, string wordtips, string gaingold)
        {
            KillCount = StringUtil.chgInt(killCount);
            GoldCount = StringUtil.chgInt(goldCount);
            Wordtips = wordtips;
            Gaingold = StringUtil.chgInt(gaingold);
        }
    }
}
