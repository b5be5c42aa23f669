namespace VelteLix
{
    // A skill's values for one role, worked out by SkillModule.initSkillBean from the skill,
    // base skill and level tables.
    public class SkillBean
    {
        /// <summary>
        /// Strings default to empty, so an effect, sound or arms name left out of the tables is an
        /// empty string, not null.
        /// </summary>
        public string skillName = string.Empty;

        public float skill_hp;
        public float skill_hurt;
        public float old_skill_hurt;
        public float skill_range;
        public float skill_speed;
        public float skill_time;

        public float range;
        /// <summary>
        /// TPSCameraManager reads armsRange as the range for facing enemies, and 0 or less means no
        /// limit there.
        /// </summary>
        public float armsRange;
        public float moveRange;
        public float fightDelay;

        public string arms = string.Empty;
        public float armsSpeed;
        public string armsMoveKind = string.Empty;
        public bool isThrow;
        public bool isShake;
        public float backWardsForce;

        public string attackEffect = string.Empty;
        public string attackedEffect = string.Empty;
        public string attackRoleSound = string.Empty;
        public string attackBuildingSound = string.Empty;

        public bool isFriend;
        public bool isRangeHit;
        public bool magicHit;
        public bool canAttackFly;
        public bool canAttackTower;
        public bool clickSceneToPlay;
    }
}
