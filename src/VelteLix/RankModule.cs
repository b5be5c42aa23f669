/*
 * Runs the rank window as a lazily created singleton shown on the middle layer. Each show
 * registers the close handler and sends a rankHandler query. refreshSkillItemList rebuilds the
 * rows from the list that comes back. Each row is a pooled RankListItem, and its check button
 * opens role info for that row's uid, handing over the callback given to show(method).
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;
namespace VelteLix
{
    public class RankModule : ModuleInterfaceNGUI
    {
        private static RankModule _instance;

        private RankView _root;

        private NGUIScrollView _scrollView;

        /// <summary>
        /// Every row bean created so far. gridItemClick uses it to map a clicked button back to a
        /// uid.
        /// </summary>
        private List<RankItemBean> _gridBeanList;

        /// <summary>
        /// Callback passed to RoleModule when a row is opened. It is set only through show(method).
        /// </summary>
        private Dispatcher.Method _backMethod;

        public RankModule()
        {
            init();
        }

        public static RankModule instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RankModule();
                }
                return _instance;
            }
        }

        private void init()
        {
            initWindow("RankView");
            _root = (RankView)view;
            _root.layer = NUIInterface.MiddleLayer;
            animationShow = true;
            _scrollView = new NGUIScrollView(_root.Grid, false);
            // A single placeholder row exists from construction until the first refresh clears the
            // scroll view.
            _scrollView.addElement("RankListItem");
            _gridBeanList = new List<RankItemBean>();
        }
        public void show(Dispatcher.Method method)
        {
            // Stored before show so that clicks after the query use this callback.
            _backMethod = method;
            show();
        }
       
        public override void show()
        {
            base.show();
            _root.addEvent(_root.CloseButton, Events.MOUSE_CLICK, closeClick);
            queryRank();
        }

        public void checkTaskHandler()
        {

        }

        private void queryRank()
        {
            RankSendBean sendBean = new RankSendBean();
            sendBean.cmd = "rankHandler";
            send(sendBean);
        }

        /// <summary>
        /// Clears the scroll view, then builds one row per entry in list order. The shown index is
        /// position + 1, so the first entry reads 1.
        /// </summary>
        public void refreshSkillItemList(List<FightRankBean> fightRankList)
        {
            RankItemBean bean = null;
            FightRankBean fightRankBean = null;
            clear();
            for (int i = 0; i < fightRankList.Count; i++)
            {
                fightRankBean = fightRankList[i];
                bean = createRankListItem();
                if (bean == null)
                {
                    continue;
                }
                _scrollView.addElement(bean.go);
                _root.addGoEvent(bean.checkButton.gameObject, Events.MOUSE_CLICK, gridItemClick);
                bean.index.text = (i + 1).ToString();
                bean.fightPower.text = fightRankBean.fighting.ToString();
                bean.nickName.text = fightRankBean.nickName;
                bean.uid = fightRankBean.uid;
            }
        }

        /// <summary>
        /// Takes a RankListItem from GamePool, shows it, and records it in _gridBeanList before
        /// looking up its children. At the first missing child it logs and returns the bean with
        /// the remaining fields unset.
        /// </summary>
        private RankItemBean createRankListItem()
        {
            RankItemBean bean = new RankItemBean();
            GameObject go = GamePool.instance.createGameObject("RankListItem");
            bean.go = go;
            if (bean.go == null)
            {
                Debug.Log("go is null");
                return bean;
            }
            GameObjectUtil.show(bean.go);
            _gridBeanList.Add(bean);
            GameObject tmp = GameObjectUtil.findChild(go, "RankBG");
            if (tmp == null)
            {
                Debug.Log("RankBG is null");
                return bean;
            }
            UISprite spr = tmp.GetComponent<UISprite>();
            bean.rankBG = spr;
            tmp = GameObjectUtil.findChild(go, "IndexLabel");
            if (tmp == null)
            {
                Debug.Log("IndexLabel is null");
                return bean;
            }
            UILabel label = tmp.GetComponent<UILabel>();
            bean.index = label;
            tmp = GameObjectUtil.findChild(go, "FightPower");
            if (tmp == null)
            {
                Debug.Log("FightPower is null");
                return bean;
            }
            label = tmp.GetComponent<UILabel>();
            bean.fightPower = label;
            tmp = GameObjectUtil.findChild(go, "NickName");
            if (tmp == null)
            {
                Debug.Log("NickName is null");
                return bean;
            }
            label = tmp.GetComponent<UILabel>();
            bean.nickName = label;
            tmp = GameObjectUtil.findChild(go, "CheckButton");
            if (tmp == null)
            {
                Debug.Log("CheckButton is null");
                return bean;
            }
            UIImageButton imageBtn = tmp.GetComponent<UIImageButton>();
            bean.checkButton = imageBtn;
            return bean;
        }

        /// <summary>
        /// Walks _gridBeanList for the row whose check button is the clicked object. It then opens
        /// that row's role info.
        /// </summary>
        private void gridItemClick(Events evt)
        {
            if (evt == null || evt.data == null)
            {
                return;
            }
            GameObject go = (GameObject)evt.data.get("go");
            RankItemBean bean = null;
            for (int i = 0; i < _gridBeanList.Count; i++)
            {
                bean = _gridBeanList[i];
                if (bean == null)
                {
                    continue;
                }
                if (bean.checkButton.gameObject == go)
                {
                    break;
                }
            }
            if (bean == null)
            {
                return;
            }
            RoleModule.instance.openRoleInfo(bean.uid, _backMethod, true);
        }

        /// <summary>
        /// Empties only the scroll view before a refresh.
        /// </summary>
        private void clear()
        {
            _scrollView.clear();
        }

        private void closeClick(Events evt)
        {
            hide();
        }

        public override void hide()
        {
            base.hide();
        }
    }

    /// <summary>
    /// Holds the UI parts of one rank row and the uid of the player it shows.
    /// </summary>
    [ProtoContract]
    public class RankItemBean
    {
        public GameObject go;

        public UISprite rankBG;

        public UILabel index;

        public UILabel fightPower;

        public UILabel nickName;

        public UIImageButton checkButton;

        public string uid;
    }
}
