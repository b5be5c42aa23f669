namespace VelteLix
{
    // The stat bonuses of a skill level (from the skill level-up table).
    public class PropBean
    {
        public float hp;
        public float hurt;
        public float range;
        public float speed;
        public float time;
    }
}
