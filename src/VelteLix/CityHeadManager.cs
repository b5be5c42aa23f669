using UnityEngine;

namespace VelteLix
{
    // The head in the corner of the city view: the head icon and level of the city's owner, and
    // for the player's own city how far his exp has come toward the next level.
    public class CityHeadManager : EventDispatcher
    {
        private static CityHeadManager _instance = null;

        public static CityHeadManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CityHeadManager();
                }
                return _instance;
            }
        }

        private UISprite _bg;
        private UITexture _head;
        private UILabel _level;
        private UIScrollBar _levelBar;

        private string _uid = string.Empty;
        private string _roleKind = string.Empty;
        private int _roleLevel;

        public CityHeadManager()
        {
        }

        // The widgets of the city view that show the head.
        public void initDisplay(UISprite bg, UITexture head, UILabel level, UIScrollBar levelBar)
        {
            _bg = bg;
            _head = head;
            _level = level;
            _levelBar = levelBar;
            refresh();
        }

        public void createRole(string uid, string roleKind, string screenName, int level)
        {
            _uid = StringUtil.chgSpace(uid);
            _roleKind = StringUtil.chgSpace(roleKind);
            _roleLevel = level;
            refresh();
        }

        // The main role reached level; shown only while his own head is up.
        public void setLevel(int level)
        {
            if (_uid == string.Empty || _uid != GameData.mainRole.uid)
            {
                return;
            }
            _roleLevel = level;
            refresh();
        }

        public void freeRole()
        {
            _uid = string.Empty;
            _roleKind = string.Empty;
            _roleLevel = 0;
            refresh();
        }

        private void refresh()
        {
            bool shown = _uid != string.Empty;
            if (_bg != null)
            {
                if (shown)
                {
                    GameObjectUtil.show(_bg.gameObject);
                }
                else
                {
                    GameObjectUtil.hide(_bg.gameObject);
                }
            }
            if (_level != null)
            {
                _level.text = shown ? (_roleLevel <= 0 ? 1 : _roleLevel) + string.Empty : string.Empty;
            }
            if (_head != null)
            {
                Texture2D texture = null;
                RoleXMLBean roleXMLBean = shown ? GameData.roleXMLMap.get(_roleKind) as RoleXMLBean : null;
                if (roleXMLBean != null && roleXMLBean.icon != string.Empty)
                {
                    texture = GamePool.instance.getTexture(roleXMLBean.icon);
                }
                _head.mainTexture = texture;
            }
            if (_levelBar != null)
            {
                _levelBar.barSize = getLevelProgress();
            }
        }

        // expPool against the exp of the current level row, 0..1; other players' cities show 0.
        private float getLevelProgress()
        {
            if (_uid == string.Empty || _uid != GameData.mainRole.uid)
            {
                return 0f;
            }
            MainRoleLevelUpXMLBean levelBean = GameData.mainRoleLevelUpXMLMap.get(_roleLevel + string.Empty) as MainRoleLevelUpXMLBean;
            if (levelBean == null || levelBean.exp <= 0)
            {
                return 0f;
            }
            return Mathf.Clamp01((float)GameData.mainRole.expPool / levelBean.exp);
        }
    }
}
