namespace VelteLix
{
    // A gun material by type and level (key: type + level); exp is what one item gives.
    public class GunItemsXMLBean
    {
        public int exp;
    }
}
