using UnityEngine;

namespace VelteLix
{
    // An object bound to a scene-talk role ID.
    public class TalkRoleIDBean
    {
        public string id;
        public GameObject go;
        public PlayerMovementMoter movementMoter;
    }
}
