/*
 * Holds one player figure standing in the plaza: its scene objects, its bound UI labels, position
 * and update data, and the player's profile and outfit. PlazaModule creates and frees these beans.
 * The status property keeps the Status label in step with the status code, and copyToUserBean
 * hands the profile to screens that take an OtherUserBean.
 */
using UnityEngine;

namespace VelteLix
{
    public class PVPStandRoleBean
    {
        public GameObject root;
        public Role role;
        public GameObject uiGo;
        public UILabel Status;
        public UILabel UserLevel;
        public UILabel UserName;
        public float dx;
        public float dy;
        public int updateCount;
        public string uid;
        public int goldMoney;
        private string _status;
        public int VIP;
        public string name;
        public int level;
        public int reward;
        public string body;
        public string hat;
        public string hair;
        public string glass;
        public string face;
        public string beard;
        public string top;
        public string trousers;
        public string shoes;
        public string gun;
        public string gunFightScreenName;
        public bool gunFightWin;
        public int gunFightLevel;
        public string gunFightUid;

        public PVPStandRoleBean()
        {
        }

        public string status
        {
            get
            {
                return _status;
            }
            // The code is always stored first, so it is kept even before the labels are bound;
            // with no Status label only the field changes. The main role and the practice figure
            // (uid "0") show no text. An unrecognised code leaves the previous text in place.
            set
            {
                _status = value;
                if (Status == null)
                    return;
                if (uid == GameData.mainRole.uid||uid=="0")
                {
                    Status.text = string.Empty;
                }
                else if (_status == PlazaModule.WAITING)
                {
                    Status.text = "空闲中...";
                }
                else if (_status == PlazaModule.FIGHTING)
                {
                    Status.text = "枪战中...";
                }
                else if (_status == PlazaModule.BUSY)
                {
                    Status.text = "忙碌中...";
                }
            }
        }

        /// <summary>
        /// Builds a fresh OtherUserBean from the profile fields, with name going to screenName and
        /// body to roleKind; the scene objects, labels, dx, dy and updateCount are not copied.
        /// </summary>
        public OtherUserBean copyToUserBean()
        {
            OtherUserBean bean = new OtherUserBean();
            bean.uid = uid;
            bean.vip = VIP;
            bean.goldMoney = goldMoney;
            bean.screenName=name;
            bean.level = level;
            bean.reward = reward;
            bean.roleKind = body;
            bean.hat=hat;
            bean.hair=hair;
            bean.glass=glass;
            bean.face=face;
            bean.beard=beard;
            bean.top=top;
            bean.trousers=trousers;
            bean.shoes=shoes;
            bean.status = status;
            bean.gun=gun;
            bean.gunFightScreenName=gunFightScreenName;
            bean.gunFightWin=gunFightWin;
            bean.gunFightLevel=gunFightLevel;
            bean.gunFightUid=gunFightUid;
            return bean;
        }
        
    }
}
