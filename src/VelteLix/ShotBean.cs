namespace VelteLix
{
    // A hit a role took: who shot, and when (game time in seconds).
    public class ShotBean
    {
        public Role role;
        public float shotTime;
    }
}
