namespace VelteLix
{
    // One row of the stone level table, keyed by level. GameUtil.getStoneLevelData reads the
    // <kind>Stone field by name, so these stay floats.
    public class StoneLevelXMLBean
    {
        public float timeStone;
        public float hurtStone;
        public float speedStone;
        public float rangeStone;
        public float hpStone;
    }
}
