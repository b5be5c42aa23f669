using UnityEngine;

namespace VelteLix
{
    // A building change waiting to go out in up_scene_status; kind is one of the constants,
    // sent as the first column of the row.
    public class ServerEditorBean
    {
        public const string ADD = "add";
        public const string UPDATE = "update";
        public const string REMOVE = "remove";
        public const string LEVEL_UP_COMPLETE = "levelUpComplete";

        public string kind = string.Empty;
        public string mapID = string.Empty;
        public string goodsID = string.Empty;
        public int level;
        public Vector3 pos;
        public GameObject go;
        public string data = string.Empty;
    }
}
