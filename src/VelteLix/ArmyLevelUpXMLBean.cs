namespace VelteLix
{
    // A soldier level (or barracks level): the hp bonus and base hp, the hire price and the exp a
    // hire gives.
    public class ArmyLevelUpXMLBean
    {
        public int hp;
        public int baseHP;
        public int price;
        public int buyExp;
    }
}
