/*
 * Base for NGUI window modules: initWindow registers the module in a static name-to-module map,
 * resolves its view and lays it out, and then show and hide toggle that view. Layout runs in three
 * steps: elements flagged to fill the screen are stretched, child anchors get the shared 2D
 * camera, and windows not flagged fillScreenWindow are scaled with a margin and centred. A shared
 * backdrop module sits behind whichever shown window last laid itself out, and only that window's
 * hide hides it again. With animationShow set, show slides the view in from above, and hide slides
 * it out and finishes later through BatchManager. initWindow must find a view before any member
 * that touches _view is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace VelteLix
{
    public class ModuleInterfaceNGUI:EventDispatcher
    {
        /// <summary>
        /// Set by show and showNoSetCamera. A plain hide clears it at once, while an animated hide
        /// leaves it true until animationShowComplete runs.
        /// </summary>
        private bool _isShow;
        private AudioPlayer _audioPlayer;
        /// <summary>
        /// Shared by every module and keyed by window name; setNoFillScreenWindow and hideAll look
        /// modules up here.
        /// </summary>
        private static HashMap windowMap = new HashMap(null);

        private NUIInterface _view;

        /// <summary>
        /// When true, show tweens the view in from y = normalScreenH and hide tweens it back there
        /// before hiding.
        /// </summary>
        private bool _aniShow = false;


        //背景方法
        private Dispatcher.Method _backMethod;
        /// <summary>
        /// Tween length in seconds; an animated hide schedules its completion 0.05 s later, at 0.31
        /// s.
        /// </summary>
        private float _aniShowDelay = 0.26f;
        /// <summary>
        /// Handed back under the "data" key when hide invokes _backMethod.
        /// </summary>
        private System.Object _backData;

        public ModuleInterfaceNGUI()
        {
        }

        public bool animationShow
        {
            set {
                _aniShow = value;
            }
            get {
                return _aniShow;
            }
        }

        public void initWindow(string windowName)
        {
            // Registration comes before the view lookup, so the name is in the map even when no
            // view is found.
            windowMap.put(windowName, this);

            _view = (NUIInterface)ClassUtil.getClass(windowName);

            // With no view, layout and audio setup are skipped, and later show, hide or resize
            // calls would dereference a null _view.
            if (_view == null)
            {
                return;
            }

            _view.layer = NUIInterface.MiddleLayer;

            _audioPlayer = AudioPlayer.getAudioPlayer(_view.gameObject);

            // This sets the size on the one shared NGUI camera, so it affects every window drawn
            // by it.
            GameData.ngui2DCamera.camera.orthographicSize = 1;
            _view.gameObject.transform.localScale = Vector3.one;

            resize(false);
        }
        
        public Dispatcher.Method backMethod
        {
            get { return _backMethod; }
        }
        
        public object backData{
            get { return _backData; }
        }
        public NUIInterface view
        {
            get { return _view; }
        }

        /// <summary>
        /// Same as resize(false): anchors get their camera, but none is refreshed.
        /// </summary>
        public void resize()
        {
            resize(false);
        }


        public void resize(bool flush)
        {
            // The view's FillContainer field is read by reflection; only a GameObject or a UIPanel
            // gives a target, and any other value reaches fillScreen as null, which logs and
            // returns.
            object __fillContainer = ClassUtil.getFieldValue(_view, "FillContainer");
            if (__fillContainer != null)
            {
                GameObject __go = null;
                if (__fillContainer.GetType() == typeof(GameObject))
                {
                    __go = (GameObject)__fillContainer;
                }
                else if (__fillContainer.GetType() == typeof(UIPanel))
                {
                    __go = ((UIPanel)__fillContainer).gameObject;
                }

                fillScreen(__go, Screen.width, Screen.height);

            }

            // Anchors are set up before setNoFillScreenWindow rescales the root, and flush decides
            // whether each one refreshes now.
            refreshGameUIAnchor(flush);
            setNoFillScreenWindow(_view.gameObject);
        }

        private void refreshGameUIAnchor(bool flush)
        {
            GameObject __go = _view.gameObject;
            if (__go == null)
            {
                return;
            }

            List<GameObject> __childs = new List<GameObject>();
            // getChilds fills the list with the view's child objects; each one that has a
            // GameUIAnchor is handled below.
            GameObjectUtil.getChilds(__childs, __go);

            GameObject goo;
            GameUIAnchor __gameUIAnchor;
            int __len = __childs.Count;
            for (int i = 0; i < __len; i++)
            {
                goo = __childs[i];
                if (goo == null)
                {
                    continue;
                }
                __gameUIAnchor = goo.GetComponent<GameUIAnchor>();
                if (__gameUIAnchor == null)
                {
                    continue;
                }

                if (__gameUIAnchor.uiCamera == null)
                {
                    // Anchors with no camera of their own use the shared NGUI 2D camera.
                    __gameUIAnchor.uiCamera = GameData.ngui2DCamera.camera;
                }
                
                // needUpdate is cleared on every anchor, so refresh below, run only when flush is
                // true, is the call that re-positions it.
                __gameUIAnchor.needUpdate = false;
                if (flush)
                {
                    __gameUIAnchor.refresh();
                }
            }

        }

        /// <summary>
        /// Scales a window that does not fill the screen so its design-size content fits the screen
        /// with a 10% margin and sits centred, then puts the shared backdrop behind it if it is shown.
        /// </summary>
        public static void setNoFillScreenWindow(GameObject rootGo)
        {
            if (rootGo == null)
            {
                return;
            }

            //是否把rootGo内的ngui对象特征等比缩小到放在960x640的屏幕内
            NGUIEvent __e = rootGo.GetComponent<NGUIEvent>();
            // Windows without an NGUIEvent are left as they are, and they get no backdrop either.
            if (__e == null)
            {
                return;
            }
            if (__e.fillScreenWindow)
            {
                // Full-screen windows get scale 1 and leave before the backdrop step.
                rootGo.transform.localScale = Vector3.one;
                return;
            }

            float __viewW = Screen.width;
            float __viewH = Screen.height;
            float __viewRatio = __viewW / __viewH;
            float __menuContainerRatio = GameConstants.normalScreenW / GameConstants.normalScreenH;
            float __menuContainerW;
            float __menuContainerH;

            float __scale = 0;
            float __contentViewHeight = 0;
            float __margin = 0.9f;

            Vector3 __pos = rootGo.transform.localPosition;
            // Wider screen, e.g. 960x640 design (1.5) on 1136x640 (1.775): scale 0.9, container
            // width 1.775×640 = 1136, __scale = 576, __menuContainerH = 1.5×576 = 864, so x =
            // (1136−864)/2 = 136 and y = (640−576)/2 = 32.
            if (__viewRatio > __menuContainerRatio)
            {
                __contentViewHeight = GameConstants.normalScreenH;
                __menuContainerW = __viewRatio * __contentViewHeight;

                rootGo.transform.localScale = Vector3.one * __margin;

                __scale = __contentViewHeight * __margin;
                __menuContainerH = __menuContainerRatio * __scale;

                __pos.x = (__menuContainerW - __menuContainerH) / 2;
                __pos.y = (__contentViewHeight - __scale) / 2;
                rootGo.transform.localPosition = __pos;
            }
            else if (__viewRatio < __menuContainerRatio)
            {
                __contentViewHeight = GameConstants.normalScreenH;
                __menuContainerW = __viewRatio * __contentViewHeight;
                __scale = __contentViewHeight;
                __menuContainerH = __menuContainerRatio * __contentViewHeight;

                float __useScale = __menuContainerW * __margin / __menuContainerH;

                rootGo.transform.localScale = Vector3.one * __useScale;

                __menuContainerH = __menuContainerW * __margin;
                __scale = __menuContainerH / __menuContainerRatio;

                __pos.x = (__menuContainerW - __menuContainerH) / 2;
                __pos.y = (__contentViewHeight - __scale) / 2;

                rootGo.transform.localPosition = __pos;
            }

            //-------------- 最底层填充窗口 --------------//
            
            // Only a shown window takes the backdrop; a hidden one would never hide it again.
            ModuleInterfaceNGUI module = windowMap.get(rootGo.name) as ModuleInterfaceNGUI;
            // The backdrop view is left out, so it never places itself behind itself; windows
            // missing from the map still take it.
            if(rootGo.name!="WindowBGView" && (module == null || module.isShow))
            {
                WinBGModule.instance.show();
                // Recording the root lets hide tell whether this window still owns the backdrop.
                WinBGModule.instance.showViewRoot = rootGo;
                GameObject wrootGo = WinBGModule.instance.root;
                if (wrootGo != null)
                {
                    Vector3 bPos = rootGo.transform.localPosition;
                    bPos.x = 0;
                    bPos.y = 0;
                    bPos.z = bPos.z + 1;
                    // The backdrop takes the window's z plus one, at x = 0 and y = 0.
                    wrootGo.transform.localPosition = bPos;
                }
            }
        }

        private void fillScreen(GameObject fillContainer, float width, float height)
        {
            if (width == 0 || height == 0 || fillContainer == null)
            {
                Debug.Log("fill screen data error! width:" + width + " height:" + height + " fillContainer:" + fillContainer);
                return;
            }

            UISprite __sp;
            HashMap __map;
            NGUIEvent __evt;
            GameObject __go = null;
            Vector3 __scaleNow = Vector3.one;
            Vector3 __scaleOld;
            // The walk covers every element the view lists, through its element map with "event"
            // and "go" entries; only sprites flagged fillFullScreen or fillVertical are resized.
            System.Collections.ArrayList list = _view.getElementList();
            

            for (int i = 0; i < list.Count; i++)
            {
                __map = _view.getElementMap((string)list[i]);
                if (__map == null)
                {
                    continue;
                }
                __evt = (NGUIEvent)__map.get("event");
                if (__evt == null)
                {
                    continue;
                }

                if (__evt.fillFullScreen || __evt.fillVertical)
                {
                    __go = (GameObject)__map.get("go");
                    if (__go == null)
                    {
                        continue;
                    }
                    __sp = __go.GetComponent<UISprite>();
                    if (__sp == null)
                    {
                        continue;
                    }
                    __sp.MakePixelPerfect();

                    // The first scale seen is saved, so later resizes start from the authored
                    // scale instead of an already stretched one.
                    if (__evt.data.contains("oldScale") == false)
                    {
                        __evt.data.put("oldScale", __go.transform.localScale);
                    }

                    __scaleOld = (Vector3)__evt.data.get("oldScale");
                    __scaleNow.x = __scaleOld.x;
                    __scaleNow.y = __scaleOld.y;
                    __scaleNow.z = __scaleOld.z;

                    if (__evt.fillFullScreen)
                    {
                        __scaleNow.x = GameConstants.normalScreenW;
                        __scaleNow.y = GameConstants.normalScreenH;
                        // x ends up as the design height times the screen aspect, e.g. 640 ×
                        // 1136/640 = 1136, and both axes are then divided by getFillScreenScale.
                        __scaleNow.x = __scaleNow.y * ((float)Screen.width / (float)Screen.height);
                        __scaleNow *= (1 / GameUtil.getFillScreenScale());
                    }
                    else if (__evt.fillVertical)
                    {
                        // Vertical fill sets only y, so x and z keep their saved values.
                        __scaleNow.y = GameConstants.normalScreenH;
                        __scaleNow.y *= (1 / GameUtil.getFillScreenScale());
                    }
                    __go.transform.localScale = __scaleNow;
                }
            }

        }
        /// <summary>
        /// 获取GameObject
        /// </summary>
        /// <param name="strName">构建文件中配置的对象名</param>
        /// <returns></returns>
        public GameObject getGO(string strName)
        {
            return null;
        }

        /// <summary>
        /// 获取UI
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public object getUI(string strName, System.Type type)
        {
            return null;
        }

        public void hideAll()
        {
            // Each registered module that is shown is hidden, except the loading module; map
            // entries that resolve to null are skipped.
            ArrayList windowList = windowMap.getKeyList();
            if (windowList == null || windowList.Count == 0)
            {
                return;
            }
            ModuleInterfaceNGUI moduleWindow = null;

            for (int i = 0; i < windowList.Count; i++)
            {
                moduleWindow = (ModuleInterfaceNGUI)windowMap.get((string)windowList[i]);
                if (moduleWindow == null)
                {
                    continue;
                }
                if (moduleWindow.isShow && moduleWindow!=LoadingModule.instance)
                {
                    moduleWindow.hide();
                }
            }
        }


        #region 显示or隐藏的接口
        /// <summary>
        /// 显示
        /// </summary>
        public virtual void show(Dispatcher.Method method,System.Object data)
        {
            // The callback and data are kept until the next hide, which invokes the callback once.
            _backMethod = method;
            _backData = data;
            show();
        }

        public virtual void show()
        {
            _isShow = true;
            // This cancels a pending completion from an earlier animated hide, which would
            // otherwise hide the window that is opening now.
            BatchManager.instance.removeTask(new Dispatcher.Method(animationShowComplete));

            GameObjectUtil.showUI(_view.gameObject);

            if (_audioPlayer != null)
            {
                _audioPlayer.play();
            }
            
            
            
            // Position is reset to the origin before setNoFillScreenWindow applies its offsets;
            // equal aspect ratios leave it at 0,0.
            Vector3 pos = _view.gameObject.transform.localPosition;
            pos.x = 0;
            pos.y = 0;
            _view.gameObject.transform.localPosition = pos;

            refreshGameUIAnchor(true);
            setNoFillScreenWindow(_view.gameObject);
            if (_aniShow)
            {
                // The fitted position becomes the tween's target; the view starts at y =
                // normalScreenH with the same x and z and slides there over 0.26 s.
                Vector3 _startPos = _view.gameObject.transform.localPosition;

                    pos.y = GameConstants.normalScreenH;
                    pos.x = _startPos.x;
                    pos.z = _startPos.z;
                    _view.gameObject.transform.localPosition = pos;

                    TweenPosition.Begin(_view.gameObject, _aniShowDelay, _startPos);

            }
        }

        /// <summary>
        /// Shows the view without moving it, fitting it, placing the backdrop, cancelling a pending
        /// hide, or animating.
        /// </summary>
        public virtual void showNoSetCamera()
        {
            _isShow = true;

            GameObjectUtil.showUI(_view.gameObject);

            if (_audioPlayer != null)
            {
                _audioPlayer.play();
            }

            refreshGameUIAnchor(true);
        }

        public virtual void hide()
        {
            if (_audioPlayer != null)
            {
                _audioPlayer.stop();
            }
            Vector3 pos;

            if (_aniShow)
            {
                pos = _view.gameObject.transform.localPosition;

                    Vector3 _endPos = _view.gameObject.transform.localPosition;

                    _endPos.y = GameConstants.normalScreenH;

                    TweenPosition.Begin(_view.gameObject, _aniShowDelay, _endPos);

                    // The real hide and the clearing of _isShow wait for animationShowComplete, so
                    // isShow still reads true while the view slides out.
                    BatchManager.instance.addTask(null, new Dispatcher.Method(animationShowComplete), _aniShowDelay + 0.05f);
            }
            else
            {
                GameObjectUtil.hideUI(_view.gameObject);

                pos = _view.gameObject.transform.localPosition;
                pos.x = 0;
                pos.y = 0;
                _view.gameObject.transform.localPosition = pos;
                _isShow = false;
            }


            
            
            

            //背景
            if (_backMethod != null)
            {
                // The callback receives a new Events whose "data" entry is _backData, and is then
                // cleared so one show(method, data) gives at most one call back.
                Events evt = new Events();
                evt.data.put("data",_backData);
                _backMethod.Invoke(evt);
                _backMethod = null;
            }


            if (_view.gameObject.name != "WindowBGView")
            {
                // The backdrop is hidden only if this window is the last one that claimed it.
                if (WinBGModule.instance.showViewRoot == _view.gameObject)
                {
                    WinBGModule.instance.hide();
                }
            }


        }

        /// <summary>
        /// Finishes an animated hide by hiding the view, moving it back to 0,0 and marking it
        /// hidden.
        /// </summary>
        private void animationShowComplete(Events evt)
        {
            GameObjectUtil.hideUI(_view.gameObject);
            Vector3 pos = _view.gameObject.transform.localPosition;
            pos.x = 0; pos.y = 0;
            _view.gameObject.transform.localPosition = pos;
            _isShow = false;
        }

        public bool isShow
        {
            get { return _isShow; }
        }
        #endregion

        #region 基础功能
        /// <summary>
        /// 通过socket发送协议
        /// </summary>
        /// <param name="orderBean"></param>
        public void send(object orderBean)
        {
            // A null order is dropped without being sent.
            if (orderBean != null)
            {
                GameData.socket.send(orderBean);
            }
        }


        public bool sendCheckDelay(HashMap map) 
        {
        if (map != null) 
        {
  		// Returns the socket's own result, or false for a null map.
  		return GameData.socket.sendCheckDelay(map);
        }
        return false;
        } 



        #endregion
    }
}
