namespace VelteLix
{
    // A thrown skill on its way: it takes effect on the role when the attacker's arms arrive.
    public class ThrowArmsSkillBean
    {
        public Role activeRole;
        public int skillIndex;
        public float delay;
        public SkillModule skillModule;
    }
}
