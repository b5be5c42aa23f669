using UnityEngine;

namespace VelteLix
{
    // A stand point of the scene: where a defender may stand, the object it belongs to, and the
    // role standing there now (null when free).
    public class StandPositionBean
    {
        public Transform parentHidden;
        public Vector3 parentPos;
        public float parentH;
        public Vector3 pos;
        public bool isHiddenPoint;
        public Role standRole;
    }
}
