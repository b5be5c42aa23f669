using UnityEngine;

namespace VelteLix
{
    // A row of the wonder lab's gun list: its pooled widgets and the gun it shows.
    public class GunListItemBean
    {
        public GameObject go;
        public UISprite BG;
        public UISprite Icon;
        public UISprite LockIcon;
        public UILabel Name;
        public UILabel Level;

        public string gunId;
        public int attack;
        public int speed;
        public int volume;
        public int accurate;
        public string effect;
        public int startCount;
    }
}
