using UnityEngine;

namespace VelteLix
{
    // A row of the wonder lab's advancement cells.
    public class GunUpGridItemBean
    {
        /// <summary>
        /// The first four are the row's widgets. The rest match GunUpGridXMLBean's columns, without
        /// gunId and gunName.
        /// </summary>
        public GameObject go;
        public UISprite BG;
        public UISprite LockIcon;
        public UILabel Name;

        public string ID;
        public int gunUpGrideType;
        public int gunStart;
        public string gunUpGrideName;
        public string attackName;
        public int attackPropety;
        public string speedName;
        public int speedPropety;
        public string accurateName;
        public int accuratePropety;
        public string volumeName;
        public int volumePropety;
        public string effect;
        public int money;
        public int isNope;
    }
}
