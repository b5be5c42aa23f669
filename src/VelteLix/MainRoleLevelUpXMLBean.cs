namespace VelteLix
{
    // A main role level: the exp that leads to the next level, its hp bonus, the soldier and
    // skill slots of the pre-battle choice, and how many soldiers, competitive and decorative
    // buildings the city may hold.
    public class MainRoleLevelUpXMLBean
    {
        public int exp;
        public int hp;
        public int soldierTrough;
        public int skillTrough;
        public int shiBingCount;
        public int jingJiCount;
        public int zhuangShiCount;
    }
}
