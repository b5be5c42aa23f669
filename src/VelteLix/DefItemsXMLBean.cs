namespace VelteLix
{
    // A defence material by type and level (key: type + level); exp is what one item gives.
    public class DefItemsXMLBean
    {
        public string id;
        public string eleType;
        public int eleLevel;
        public int exp;
    }
}
