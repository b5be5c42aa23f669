namespace VelteLix
{
    // Gun part strengthening cost, keyed by gunId + part type + part level:
    // money = exp * gunCharacter * money.
    public class GunLevelUpXMLBean
    {
        public float gunCharacter;
        public float money;
    }
}
