using UnityEngine;

namespace VelteLix
{
    // A row of the wonder lab's defence list, with the DefenseListBean it shows.
    public class DefenseItemBean
    {
        /// <summary>
        /// go and the UI fields are the row's widgets. The rest are the values of the defence it
        /// shows.
        /// </summary>
        public GameObject go;
        public UISprite BG;
        public UISprite LockIcon;
        public UISprite DefenseIcon;
        public UILabel Name;

        public string ID;
        public string defID;
        public string defName;
        public int defType;
        public string defPartName;
        public int defLevel;
        public int exp;
        public int expNext;
        public string propetyName;
        public int propety;
        public int propetyNext;
        public int openClass;
        public string eleType;
        public int isNope;
    }
}
