using UnityEngine;

namespace VelteLix
{
    // A role's place in the defence: whether it is a tower or stands in one, its tower's parts,
    // and, for a defender still waiting in a wave, what it is and when it goes out.
    public class TowerRoleBean
    {
        public bool isTower;
        public bool isInTower;
        public bool isCityFight;
        public TowerBean towerBean = new TowerBean();

        public string groupName = string.Empty;
        public string libName = string.Empty;
        public string goodsID = string.Empty;
        public int waveIndex;
        public float nextDefenceOutDelay;
        public float outDoorTime;
        public Vector3 pathEndPosition;
    }
}
