namespace VelteLix
{
    // Another player (or a copy of the main role) as the plaza, profile and PvP windows show it.
    public class OtherUserBean
    {
        /// <summary>
        /// Fields have no initializers, so strings are null and numbers 0 until set.
        /// </summary>
        public string uid;
        public string screenName;
        public string sign;
        public int level;
        public string roleKind;
        public int vip;
        public int goldMoney;
        public int reward;
        public string status;
        public string hat;
        public string hair;
        public string glass;
        public string face;
        public string beard;
        public string top;
        public string trousers;
        public string shoes;
        public string gun;
        public string gunFightScreenName;
        public bool gunFightWin;
        public int gunFightLevel;
        public string gunFightUid;
        public string headUrl;
        public string headType;

        // Takes the main role's identity and outfit.
        public void copyMainRole()
        {
            // Without a main role, every field keeps its current value.
            GameUserBean mainRole = GameData.mainRole;
            if (mainRole == null)
            {
                return;
            }
            // Copies identity, level, gold and outfit only. vip, reward, status, the head picture
            // and the gunFight fields keep their values.
            uid = mainRole.uid;
            screenName = mainRole.screenName;
            sign = mainRole.sign;
            level = mainRole.level;
            roleKind = mainRole.roleKind;
            goldMoney = mainRole.goldMoney;
            hat = mainRole.hat;
            hair = mainRole.hair;
            glass = mainRole.glass;
            face = mainRole.face;
            beard = mainRole.beard;
            top = mainRole.top;
            trousers = mainRole.trousers;
            shoes = mainRole.shoes;
            gun = mainRole.gun;
        }
    }
}
