namespace VelteLix
{
    // A defence material by type and level (key: type + level); exp is what one item gives.
    public class DefItemsXMLBean
    {
        public int exp;
    }
}
