namespace VelteLix
{
    // A skill level: the stat bonuses it gives (0.1 = +10%) and what reaching the next level or
    // stage costs.
    public class SkillLevelUpXMLBean
    {
        public float hp;
        public float hurt;
        public float range;
        public float speed;
        public float time;
        public int levelUpMoney;
        public int evolutionGlory;
        public int evolutionDiamond;
    }
}
