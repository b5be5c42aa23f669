namespace VelteLix
{
    // A row of the skill table, keyed by skillName. baseSkill names its BaseSkillXMLBean; the
    // *Stone values are the skill's own stat values.
    public class SkillXMLBean
    {
        public string skillName = string.Empty;
        public string heroKind = string.Empty;
        public string icon = string.Empty;
        public string baseSkill = string.Empty;
        public int unlockLevel;
        public int unlockMoney;

        public float hpStone;
        public float hurtStone;
        public float rangeStone;
        public float speedStone;
        public float timeStone;

        public float armsRange;
        public float moveRange;
        public float delay;

        public string arms = string.Empty;
        public float armsSpeed;
        public string armsMoveKind = string.Empty;
        public bool isShake;
        public float backWardsForce;
        public bool canAttackFly;
        public bool clickSceneToPlay;

        public string attackEffect = string.Empty;
        public string attackedEffect = string.Empty;
        public string attackRoleSound = string.Empty;
        public string attackBuildingSound = string.Empty;
    }
}
