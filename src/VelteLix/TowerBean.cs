using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
    // What a tower in the city battle is made of: the tower object and role, the soldier
    // stationed on it, and for barracks the soldiers it sent out and their gathering point.
    public class TowerBean
    {
        public string name = string.Empty;
        public int level;
        public string roleLibName = string.Empty;
        public GameObject towerBase;
        public GameObject towerGameObject;
        public GameObject roleGameObject;
        public GameObject towerAddRoleGo;
        public GameObject towerTouchBox;
        public GameObject roleTouchBox;
        public Role towerListRole;
        public Role armyListRole;
        public List<Role> casernArmyList = new List<Role>();
        public Vector3 bingYingJuJiDian;
        public float lastRotationTime;
    }
}
