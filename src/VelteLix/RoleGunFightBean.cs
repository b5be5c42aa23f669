using System.Collections.Generic;

namespace VelteLix
{
    // A role's gun-fight state that the fight AIs read and stamp (game times in seconds).
    public class RoleGunFightBean
    {
        public float lastWalkTime;
        public float findFightRoleLastTime;
        public float lastDefenceHideTime;
        public float standUpTime;
        // The hits taken, oldest first.
        public List<ShotBean> shotList = new List<ShotBean>();
        public bool canXiaDun = true;
        public bool addXiaDunAniName;
    }
}
