namespace VelteLix
{
    // A building level: the seconds its level-up takes and the factors (0.2 = +20%) on price and
    // hp, and the income it adds per minute.
    public class BuildingLevelUpXMLBean
    {
        public float levelUpTime;
        public float priceAdd;
        public int moneyAdd;
        public float hpAdd;
    }
}
