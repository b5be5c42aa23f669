namespace VelteLix
{
    // A base skill: the SkillModule class that runs it, its multipliers and flags, and the texts
    // of the hero skill window.
    public class BaseSkillXMLBean
    {
        public string className = string.Empty;

        public float hpPercent;
        public float hurtPercent;
        public float rangePercent;
        public float speedPercent;
        public float timePercent;

        public bool isFriend;
        public bool isRangeHit;
        public bool magicHit;
        public bool canAttackTower;

        public string describe = string.Empty;
        public string hpDescribe = string.Empty;
        public string hurtDescribe = string.Empty;
        public string rangeDescribe = string.Empty;
        public string speedDescribe = string.Empty;
        public string timeDescribe = string.Empty;
    }
}
