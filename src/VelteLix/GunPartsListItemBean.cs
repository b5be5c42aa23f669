using UnityEngine;

namespace VelteLix
{
    // A row of the wonder lab's gun part list.
    public class GunPartsListItemBean
    {
        public GameObject go;
        public UISprite BG;
        public UILabel Name;

        public string gunPartName;
        public int gunPartType;
        public int gunPartLevel;
        public int currentExp;
        public int nextExp;
        public int currentPro;
        public int nextLevelPro;
        public string effect;
    }
}
