namespace VelteLix
{
    // A pet (hero) of the main role. The temp* fields hold the values being edited in the pet
    // window until save_pet_info confirms them.
    public class PetBean
    {
        public string id;
        public string name;
        public string tempName;
        public string libName;
        public int level;
        public int currentHP;
        public int hp;
        public int tempHP;
        public int hurt;
        public int tempHurt;
        public int timeStoneLevel;
        public int hurtStoneLevel;
        public int speedStoneLevel;
        public int rangeStoneLevel;
        public int hpStoneLevel;
        public int baseHurtStoneLevel;
        public int updateCount;
        public int leaveLevelUpPoint;
        public int tempLeaveLevelUpPoint;
        public string pvpStatus;
        public int pvpFloorCellX;
        public int pvpFloorCellY;
    }
}
