namespace VelteLix
{
    // An attack animation: where in the clip (0..1) the hit lands and its spread angle.
    public class AttackAniXMLBean
    {
        public float percent;
        public float angle;
    }
}
