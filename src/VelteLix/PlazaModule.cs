/*
 * Runs the PvP plaza screen: it sets up the 3D scene and camera, keeps one standing figure per
 * player in _roleList, and reports the local player's plaza status to the server. show rebuilds
 * every figure from _serverRoleList plus a fixed practice figure, and the public methods at the
 * end create, update and free figures by uid. hideView and showView pause and resume the screen
 * while another module is open, keeping the scene and figures, while hide tears everything down.
 * Clicking a figure starts practice PvP or opens the role screen, which comes back through
 * showView.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VelteLix;

namespace VelteLix
{
    public class PlazaModule : ModuleInterfaceNGUI
    {
        /// <summary>
        /// Plaza status codes, sent by sendRolePlazaStatus and matched by PVPStandRoleBean.status
        /// to pick its label text; == on strings compares values.
        /// </summary>
        public static string WAITING = "p0";
        public static string BUSY = "p1";
        public static string FIGHTING = "p2";
        /// <summary>
        /// Scene id written as the second field of every status message.
        /// </summary>
        public static string PLAZA_SCENE = "p";

        private static PlazaModule _instance;
        /// <summary>
        /// Created on first access; the constructor runs init, so the view is loaded at that
        /// moment.
        /// </summary>
        public static PlazaModule instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PlazaModule();
                }
                return _instance;
            }
        }

        private PlazaView _root;
        private List<PVPStandRoleBean> _roleList;
        private OtherUserBean _selectOtherUserBean;
        private List<OtherUserBean> _serverRoleList;
        /// <summary>
        /// Sequence number for status messages, incremented before each send, so the first message
        /// carries 1.
        /// </summary>
        private int _updateCount = 0;

        public PlazaModule()
        {
            init();
        }

        /// <summary>
        /// Sends an "as" command whose array is uid, scene, status, sequence number and two fixed
        /// "0" fields. For example, the third call, with BUSY, sends [uid, "p", "p1", "3", "0",
        /// "0"]. show, showView, hide and hideDelayComplete each call it, so every entry and exit
        /// reaches the server.
        /// </summary>
        public void sendRolePlazaStatus(string status)
        {
            _updateCount++;
            int tmpIndex = 0;
            string[] ary = new string[6];
            ary[tmpIndex++] = GameData.mainRole.uid;
            ary[tmpIndex++] = PLAZA_SCENE;
            ary[tmpIndex++] = status;
            ary[tmpIndex++] = _updateCount + "";
            ary[tmpIndex++] = "0";
            ary[tmpIndex++] = "0";
            ActionSceneSendBean vo = new ActionSceneSendBean();
            vo.cmd = "as";
            vo.array = StringUtil.stringArrayToList(ary);
            GameData.socket.send(vo);
        }
        /// <summary>
        /// Set in roleClick and read after loading finishes in loadingGoPVPComplete.
        /// </summary>
        private string _pvpKind = string.Empty;

        /// <summary>
        /// Returns the list itself, not a copy, so entries a caller adds are the ones show turns
        /// into figures.
        /// </summary>
        public System.Collections.Generic.List<OtherUserBean> getServerRoleList()
        {
            return _serverRoleList;
        }

        /// <summary>
        /// Linear search that skips null entries; returns the first uid match or null.
        /// </summary>
        public OtherUserBean getServerRole(string uid)
        {
            OtherUserBean bean = null;
            for (int i = 0; i < _serverRoleList.Count; ++i)
            {
                bean = _serverRoleList[i];
                if (bean == null)
                    continue;
                if (bean.uid == uid)
                {
                    return bean;
                }
            }
            return null;
        }

        /// <summary>
        /// Called from the constructor: loads the view, puts it on the bottom layer with no show
        /// animation, and creates both lists, which the rest of the class uses without null checks.
        /// </summary>
        private void init()
        {
            initWindow("PlazaView");
            _root = (PlazaView)view;
            _root.layer = NUIInterface.BottomLayer;
            animationShow = false;
            _roleList = new List<PVPStandRoleBean>();
            _serverRoleList = new List<OtherUserBean>();
        }

        public override void show()
        {
            base.show();
            // Cancels a delayed hide queued by hideView, so it cannot fire after this show.
            BatchManager.instance.removeTask(new Dispatcher.Method(hideDelayComplete));
            sendRolePlazaStatus(PlazaModule.WAITING);
            LoadingModule.instance.close();
            CitySceneManager.instance.start();
            _root.addEvent(_root.GoHomeButton, Events.MOUSE_CLICK, new Dispatcher.Method(goHomeClick));
            TouchControl.instance.addEventListener(Events.TOUCH_DOWN, new Dispatcher.Method(touchDown));
            TouchControl.instance.addEventListener(Events.TOUCH_CLICK, new Dispatcher.Method(touchClick));
            CityHeadManager.instance.createRole(GameData.mainRole.uid, GameData.mainRole.roleKind, GameData.mainRole.screenName, GameData.mainRole.level);
            Vector3 targetPos = new Vector3();
            targetPos.x = 0;
            targetPos.z = 0;
            targetPos.y = 0;
            // The camera target is reset to the origin with no rotation, and the camera is set 7
            // back and 2 up from it.
            GameData.cameraTarget.transform.position = targetPos;
            GameData.cameraTarget.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));

            float cameraDistance = 7;
            float cameraHeight = 2;

            TouchControl.instance.setCameraKind(GameConstants.CameraPerspective);
            TouchControl.instance.is2DScene = false;
            TouchControl.instance.setCameraDH(cameraDistance, cameraHeight, 1);
            TouchControl.instance.setHeightPercent(0.5f);
            TouchControl.instance.setMoveEnable(true);
            TouchControl.instance.setCameraToPosition();
            TouchControl.instance.setMoveRange(GameConstants.cityMoveRange);
            TouchControl.instance.setMaxDistance(true);
            TouchControl.instance.setZoomEnabled(false);
            // The drag rect covers the full width and half the height, e.g. 0,0,1920,540 on a
            // 1920x1080 screen.
            TouchControl.instance.setScrollViewDragEnabled(true, false, new Rect(0, 0, Screen.width, Screen.height * 0.5f));

            SceneManager.instance.enter(GameConstants.plazaSceneName[0]);
            //先清场然后重置人物
            PVPStandRoleBean bean = null;
            for (int i = 0; i < _roleList.Count; ++i)
            {
                bean = _roleList[i];
                freeStandRole(bean);
                bean = null;
            }
            _roleList.Clear();
            // The practice figure: uid "0" gives it no status or level text and its default look,
            // and a click on it starts practice PvP; createStandRole raises its level 0 to 1.
            createStandRole("0", 0, string.Empty, "练习场", 0, 0, "R_HuoQiangShou", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, false, 0, string.Empty);

            // Each non-null server entry becomes a figure; createStandRole ignores uids already
            // present, so duplicate entries yield one figure.
            if (_serverRoleList.Count > 0)
            {
                OtherUserBean serverBean = null;
                for (int i = 0; i < _serverRoleList.Count;++i )
                {
                    serverBean = _serverRoleList[i];
                    if(serverBean==null)
                        continue;
                    createStandRole(serverBean.uid,serverBean.goldMoney,serverBean.status,serverBean.screenName,serverBean.level,serverBean.reward,serverBean.roleKind,serverBean.hat,serverBean.hair,serverBean.glass,serverBean.face,serverBean.beard,serverBean.top,serverBean.trousers,serverBean.shoes,serverBean.gun,serverBean.gunFightScreenName,serverBean.gunFightWin,serverBean.gunFightLevel,serverBean.gunFightUid);
                }//end for
            }//end if
        }

        /// <summary>
        /// Handles a click on any figure: the Role in the event data is matched against each bean's
        /// role. The practice figure opens a loading screen that leads into practice PvP; the main
        /// role's uid opens the role screen with a copy of the main role's own data; any other
        /// figure opens it with a snapshot from copyToUserBean. The role screen returns through
        /// otherModuleBackShow.
        /// </summary>
        private void roleClick(Events evt)
        {
            if (evt == null || evt.data == null)
                return;
            Role role = (Role)evt.data.get("role");
            if (role == null)
                return;
            PVPStandRoleBean bean = null;
            for (int i = 0; i < _roleList.Count; ++i)
            {
                bean = _roleList[i];
                if (bean == null)
                    continue;
                if (bean.role == role)
                {
                    break;
                }
            }//end for i
            if (bean == null)
            {
                Debug.Log("no find role");
                return;
            }
            if (bean.uid == "0")
            {
                _pvpKind = PVPModule.PRACTICE;
                LoadingModule.instance.open(null, new Dispatcher.Method(loadingGoPVPComplete));
            }
            else if (bean.uid == GameData.mainRole.uid)
            {
                OtherUserBean otherBean = new OtherUserBean();
                otherBean.copyMainRole();
                _selectOtherUserBean = otherBean;
                RoleModule.instance.open(_selectOtherUserBean, new Dispatcher.Method(otherModuleBackShow), false);
            }
            else
            {
                _selectOtherUserBean = bean.copyToUserBean();
                RoleModule.instance.open(_selectOtherUserBean, new Dispatcher.Method(otherModuleBackShow), false);
            }
        }


        /// <summary>
        /// Runs once loading finishes: tears the plaza down fully, then starts PvP, passing "0" as
        /// the uid, only for the practice kind.
        /// </summary>
        private void loadingGoPVPComplete(Events evt)
        {
            hide();
            if (_pvpKind == PVPModule.PRACTICE)
            {
                PVPModule.instance.start("0", _pvpKind, null);
            }
        }


        private void touchClick(Events evt)
        {
            // Touch clicks are passed on to CitySceneManager.
            CitySceneManager.instance.touchClick(evt);
        }

        private void touchDown(Events evt)
        {

        }

        public void hideView()
        {
            // Hides after a delay of 1f rather than at once; show and showView remove this task,
            // so returning before it fires leaves the plaza shown.
            BatchManager.instance.addTask(null, new Dispatcher.Method(hideDelayComplete), 1f);
        }

        /// <summary>
        /// Partial hide used while another module is on top: the view, head display, listeners and
        /// cells are released and scene movement stops, but the scene and the figures in _roleList
        /// stay, so showView can resume without rebuilding them.
        /// </summary>
        private void hideDelayComplete(Events evt)
        {
            
            
            base.hide();
            CityHeadManager.instance.freeRole();
            TouchControl.instance.setStopMoveScene(true);
            TouchControl.instance.removeEventListener(Events.TOUCH_DOWN, new Dispatcher.Method(touchDown));
            TouchControl.instance.removeEventListener(Events.TOUCH_CLICK, new Dispatcher.Method(touchClick));
            _root.removeEvent(_root.GoHomeButton, Events.MOUSE_CLICK, new Dispatcher.Method(goHomeClick));
            CitySceneManager.instance.stop();
            CellDisplay.instance.freeCells();
            sendRolePlazaStatus(PlazaModule.BUSY);
        }

        /// <summary>
        /// Counterpart of hideDelayComplete: repeats show's camera and input setup but does not
        /// enter the scene, rebuild figures or start CitySceneManager, and it re-enables the scene
        /// movement that hideDelayComplete stopped.
        /// </summary>
        public void showView()
        {
            
            
            base.show();
            BatchManager.instance.removeTask(new Dispatcher.Method(hideDelayComplete));
            TouchControl.instance.addEventListener(Events.TOUCH_DOWN, new Dispatcher.Method(touchDown));
            TouchControl.instance.addEventListener(Events.TOUCH_CLICK, new Dispatcher.Method(touchClick));
            _root.addEvent(_root.GoHomeButton, Events.MOUSE_CLICK, new Dispatcher.Method(goHomeClick));
            CityHeadManager.instance.createRole(GameData.mainRole.uid, GameData.mainRole.roleKind, GameData.mainRole.screenName, GameData.mainRole.level);
            Vector3 targetPos = new Vector3();
            targetPos.x = 0;
            targetPos.z = 0;
            targetPos.y = 0;
            GameData.cameraTarget.transform.position = targetPos;
            GameData.cameraTarget.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));

            float cameraDistance = 7;
            float cameraHeight = 2;

            TouchControl.instance.setCameraKind(GameConstants.CameraPerspective);
            TouchControl.instance.is2DScene = false;
            TouchControl.instance.setCameraDH(cameraDistance, cameraHeight, 1);
            TouchControl.instance.setHeightPercent(0.5f);
            TouchControl.instance.setMoveEnable(true);
            TouchControl.instance.setCameraToPosition();
            TouchControl.instance.setMoveRange(GameConstants.cityMoveRange);
            TouchControl.instance.setMaxDistance(true);
            TouchControl.instance.setZoomEnabled(false);
            TouchControl.instance.setStopMoveScene(false);
            TouchControl.instance.setScrollViewDragEnabled(true, false, new Rect(0, 0, Screen.width, Screen.height * 0.5f));
            sendRolePlazaStatus(PlazaModule.WAITING);
        }

        /// <summary>
        /// Full teardown: frees the scene and head display, releases every figure, empties
        /// _roleList and reports BUSY. _serverRoleList is kept, so a later show rebuilds figures
        /// from it.
        /// </summary>
        public override void hide()
        {
            base.hide();
            CityHeadManager.instance.freeRole();
            SceneManager.instance.freeCurrentScene();
            CitySceneManager.instance.freeScene();
            TouchControl.instance.setStopMoveScene(false);
            GameData.cameraTarget.transform.Rotate(0f, 0f, 0f); 
            TouchControl.instance.removeEventListener(Events.TOUCH_DOWN, new Dispatcher.Method(touchDown));
            TouchControl.instance.removeEventListener(Events.TOUCH_CLICK, new Dispatcher.Method(touchClick));
            _root.removeEvent(_root.GoHomeButton, Events.MOUSE_CLICK, new Dispatcher.Method(goHomeClick));
            PVPStandRoleBean bean = null;
            for (int i = 0; i < _roleList.Count; ++i)
            {
                bean = _roleList[i];
                freeStandRole(bean);
                bean = null;
            }
            _roleList.Clear();
            sendRolePlazaStatus(PlazaModule.BUSY);
            Debug.Log("plaza hide complete");
        }

        /// <summary>
        /// Copies the hat, hair, glass, face, beard, top, trousers and shoes values onto every
        /// figure with that uid and re-dresses it through changeSkin; a uid with no figure changes
        /// nothing.
        /// </summary>
        public void setUserSkin(string uid, string hat, string hair, string glass, string face, string beard, string top, string trousers, string shoes, string gun)
        {
            PVPStandRoleBean bean = null;
            for (int i = 0; i < _roleList.Count; ++i)
            {
                bean = _roleList[i];
                if (bean == null)
                    continue;
                if (bean.uid != uid)
                    continue;
                bean.hat = hat;
                bean.hair = hair;
                bean.glass = glass;
                bean.face = face;
                bean.beard = beard;
                bean.top = top;
                bean.trousers = trousers;
                bean.shoes = shoes;
                changeSkin(bean.role, bean);
            }//end for
        }

        //商城
        private void goShopClick(Events evt)
        {
            // Pauses the plaza rather than hiding it fully, so the shop can hand back to
            // otherModuleBackShow and showView.
            hideView();
            ShopModule.instance.show(new Dispatcher.Method(otherModuleBackShow));
        }
        /// <summary>
        /// Callback for modules opened from the plaza; it resumes through showView, not the full
        /// show.
        /// </summary>
        private void otherModuleBackShow(Events evt)
        {
            showView();
        }

        private void goHomeClick(Events evt)
        {
            LoadingModule.instance.open(null, new Dispatcher.Method(loadingGoHomeCityComplete));
        }


        /// <summary>
        /// The plaza is fully freed before the main role's city is shown.
        /// </summary>
        private void loadingGoHomeCityComplete(Events evt)
        {
            hide();
            CityModule.instance.showCity(GameData.mainRole.uid,GameData.mainRole.screenName,null,null,GameConstants.citySceneName);
        }



        /// <summary>
        /// Creates the figure for a uid, or returns the existing bean unchanged if one is already
        /// in _roleList, so repeated arrivals do nothing. Level 0 or below becomes 1 and a negative
        /// reward becomes 0, e.g. level -2 and reward -5 give 1 and 0. A root object under the 3D
        /// UI anchor holds the Role model and a pooled status item; the labels are filled and the
        /// root is moved to a free slot.
        /// </summary>
        private PVPStandRoleBean createStandRole(string uid, int goldMoney, string status, string name, int level, int reward, string body, string hat, string hair, string glass, string face, string beard, string top, string trousers, string shoes, string gun, string gunFightScreenName, bool gunFightWin, int gunFightLevel, string gunFightUid)
        {
            PVPStandRoleBean bean = null;
            bool hadFind = false;
            for (int i = 0; i < _roleList.Count; ++i)
            {
                bean = _roleList[i];
                if (bean == null)
                    continue;
                if (bean.uid == uid)
                {
                    hadFind = true;
                    break;
                }
            }//end for i
            if (hadFind)
            {
                return bean;
            }
            bean = new PVPStandRoleBean();
            bean.uid = uid;
            bean.goldMoney = goldMoney;
            // The labels are not bound yet, so this only stores the value; status is set again
            // once they exist.
            bean.status = status;
            bean.name = name;
            bean.level = (level <= 0 ? 1 : level);
            bean.reward = (reward <= 0 ? 0 : reward);
            bean.body = body;
            bean.hat = hat;
            bean.hair = hair;
            bean.glass = glass;
            bean.face = face;
            bean.beard = beard;
            bean.top = top;
            bean.trousers = trousers;
            bean.shoes = shoes;
            bean.gun = gun;
            bean.gunFightScreenName = gunFightScreenName;
            bean.gunFightWin = gunFightWin;
            bean.gunFightLevel = gunFightLevel;
            bean.gunFightUid = gunFightUid;
            string sex = string.Empty;
            // Any body name containing "Female" picks the female animation set; every other name,
            // including an empty one, picks male.
            if (body.IndexOf("Female") >= 0)
            {
                sex = "Female";
            }
            else
            {
                sex = "Male";
            }
            string mainUid = GameData.mainRole.uid;
            Vector3 tmpPos;
            // A new GameObject starts at the world origin and assigning a parent keeps its world
            // position, so every root begins at x 0 before slot placement.
            GameObject go = new GameObject();
            go.transform.parent = GameData.ui3DAnchorGO.transform;
            go.name = uid + "-" + name;
            bean.root = go;
            Role role = new Role(body);
            role.groupName = GameConstants.defence;
            role.sprite.show();
            role.start();
            // Each figure reports clicks to roleClick, which finds the bean by this Role.
            role.addEventListener(Events.TOUCH_CLICK, new Dispatcher.Method(roleClick));
            // The practice figure keeps its body's default look; everyone else gets the
            // sex-specific animations and their outfit.
            if (uid == "0")
            {
            }
            else
            {
                role.changeAniLinkName(sex);
                changeSkin(role, bean);
            }
            
            role.sprite.unityGO.transform.parent = go.transform;
            // The model is turned 180 degrees about y and offset 4 units along -z from the root;
            // the status item sits 1 unit higher and 0.4 further along -z.
            role.sprite.unityGO.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
            role.sprite.unityGO.transform.localPosition = new Vector3(0, 0, -4);
            role.sprite.unityGO.transform.localScale = new Vector3(1, 1, 1);
            bean.role = role;
            // If the pool yields no status item, the bean is returned without being added to
            // _roleList or placed in a slot.
            bean.uiGo = GamePool.instance.createGameObject("RoleStatusItem");
            if (bean.uiGo != null)
            {
                GameObjectUtil.show(bean.uiGo);
                bean.uiGo.transform.parent = go.transform;
                bean.uiGo.transform.localPosition = new Vector3(0f, 1f, -4.4f);
                bean.uiGo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                bean.uiGo.transform.localScale = new Vector3(0.009f, 0.009f, 0.009f);
                GameObjectUtil.changeLayer(bean.uiGo, GameConstants.roleLayer);
                GameObject child = GameObjectUtil.findChild(bean.uiGo, "Status");
                if (child != null)
                {
                    bean.Status = child.GetComponent<UILabel>();
                    if (bean.Status != null)
                    {
                        // The main role and the practice figure show no status; others get
                        // placeholder text until status is set below.
                        if (mainUid == uid||uid=="0")
                        {
                            bean.Status.text = string.Empty;
                        }
                        else
                        {
                            bean.Status.text = "fighting";
                        }
                    }//end if
                }

                child = GameObjectUtil.findChild(bean.uiGo, "UserLevel");
                if (child != null)
                {
                    bean.UserLevel = child.GetComponent<UILabel>();
                    if (bean.UserLevel != null)
                    {
                        if(uid=="0")
                        {
                            bean.UserLevel.text = string.Empty;
                        }
                        else
                        {
                            // Uses the level and reward arguments as passed, e.g. level 12 and
                            // reward 300 read "L12-300" followed by the reward suffix.
                            bean.UserLevel.text = "L" + level + "-" + reward + "赏金";
                        }
                    }//end if
                }//end 

                child = GameObjectUtil.findChild(bean.uiGo, "UserName");
                if (child != null)
                {
                    bean.UserName = child.GetComponent<UILabel>();
                    if (bean.UserName != null)
                    {
                        bean.UserName.text = name;
                    }
                }//end if
                // Going through the setter now that Status is bound replaces the placeholder with
                // the waiting text, or leaves it empty for the main role and the practice figure.
                bean.status = PlazaModule.WAITING;
                // Added before the slot search, so getFreeSlot sees this bean and has to skip it.
                _roleList.Add(bean);
                // Figures are spaced 1.3 units apart along negative x by slot: the third slot
                // sits 2.6 to the left of the first. Removing a middle entry leaves a gap that
                // the next new figure fills; the others do not shift.
                float tmp1 = -1.3f;
                tmpPos = bean.root.transform.position;
                tmpPos.x = tmpPos.x+getFreeSlot(bean, tmp1)*tmp1;
                bean.root.transform.position = tmpPos;
            }
            else
            {
                Debug.Log("RoleStatusItem is null");
            }
            return bean;
            
        }

        /// <summary>
        /// Releases one figure's objects but leaves the bean in _roleList; callers remove it or
        /// clear the list. The status item is detached before the root is destroyed because Unity
        /// destroys children with their parent, and the item is returned to the pool instead. With
        /// the labels cleared, a later status change on this bean only stores the value.
        /// </summary>
        private void freeStandRole(PVPStandRoleBean bean)
        {
            if (bean == null)
                return;
            if (bean.role != null)
            {
                bean.role.free();
            }//end if
            if (bean.uiGo != null)
            {
                bean.uiGo.transform.parent = null;
                GamePool.instance.gcGameObject(bean.uiGo);
                bean.Status = null;
                bean.UserLevel = null;
                bean.UserName = null;
            }//end if
            if (bean.root != null)
            {
                UnityEngine.Object.Destroy(bean.root);
            }
             
        }

        /// <summary>
        /// Frees and removes the figure for a uid; an unknown uid does nothing.
        /// </summary>
        private void freeStandRole(string uid)
        {
            PVPStandRoleBean bean = getStandRoleBean(uid);
            if (bean != null)
            {
                freeStandRole(bean);
                _roleList.Remove(bean);
            }
        }

        /// <summary>
        /// Returns the lowest slot no other figure holds. A figure's slot is its x distance from
        /// self divided by step and rounded, so with step -1.3, others at x 0 and -2.6 and self
        /// still at 0, slots 0 and 2 are taken and 1 is returned. Rounding absorbs float drift.
        /// Self is in the list, so at most Count-1 others compete for Count slots and the loop
        /// always finds a free one.
        /// </summary>
        private int getFreeSlot(PVPStandRoleBean self, float step)
        {
            for (int slot = 0; slot < _roleList.Count; ++slot)
            {
                bool used = false;
                for (int i = 0; i < _roleList.Count; ++i)
                {
                    PVPStandRoleBean other = _roleList[i];
                    if (other == null || other == self || other.root == null)
                        continue;
                    if (Mathf.RoundToInt((other.root.transform.position.x - self.root.transform.position.x) / step) == slot)
                    {
                        used = true;
                        break;
                    }
                }
                if (!used)
                    return slot;
            }
            return _roleList.Count;
        }

        /// <summary>
        /// Returns the first bean with that uid, skipping nulls, or null when none matches.
        /// </summary>
        private PVPStandRoleBean getStandRoleBean(string uid)
        {
            PVPStandRoleBean bean = null;
            for (int i = 0; i < _roleList.Count; ++i)
            {
                bean = _roleList[i];
                if (bean == null)
                    continue;
                if (bean.uid == uid)
                {
                    return bean;
                }
            }
            return null;
        }


        /// <summary>
        /// Applies the bean's nine outfit values to the model, then switches its body shader and
        /// moves it to the role layer, the same layer as its status item.
        /// </summary>
        private void changeSkin(Role role, PVPStandRoleBean bean)
        {
            //换装备
            role.characterCustomize(bean.hat, bean.hair, bean.glass, bean.face, bean.beard, bean.top, bean.trousers, bean.shoes, bean.gun);
            GameUtil.changeBodyShader(role.sprite.unityGO, "Game/Building Single");
            GameObjectUtil.changeLayer(role.sprite.unityGO, GameConstants.roleLayer);
        }
                   
        //----------------------------
        public PVPStandRoleBean enterSceneServerReturn(string scene, string uid, int goldMoney, string name, string roleKind, int level, int VIP, float dx, float dy, int updateCount, int reward, string hat, string hair, string glass, string face, string beard, string top, string trousers, string shoes, string gun, string gunFightScreenName, bool gunFightWin, int gunFightLevel, string gunFightUid)
        {
            // Status is always WAITING here; scene, VIP, dx, dy and updateCount are accepted but
            // not stored, and an existing figure for the uid comes back unchanged.
            return createStandRole(uid, goldMoney, PlazaModule.WAITING, name, level, reward, roleKind, hat, hair, glass, face, beard, top, trousers, shoes, gun, gunFightScreenName, gunFightWin, gunFightLevel, gunFightUid);
        }

        public PVPStandRoleBean sceneUserComeIn(string scene, string uid, int goldMoney, string name, string roleKind, int level, int VIP, float dx, float dy, int updateCount, int reward, string hat, string hair, string glass, string face, string beard, string top, string trousers, string shoes, string gun, string gunFightScreenName, bool gunFightWin, int gunFightLevel, string gunFightUid)
        {
            // Same as enterSceneServerReturn: a figure is created only when the uid has none.
            return createStandRole(uid, goldMoney, PlazaModule.WAITING, name, level, reward, roleKind, hat, hair, glass, face, beard, top, trousers, shoes, gun, gunFightScreenName, gunFightWin, gunFightLevel, gunFightUid);
        }

        /// <summary>
        /// Updates position data and status for a known figure, and the status setter refreshes its
        /// label; an unknown uid returns null and creates nothing.
        /// </summary>
        public PVPStandRoleBean actionInScene(string uid, float dx, float dy, int updateCount, string status, string scene)
        {
            PVPStandRoleBean bean = getStandRoleBean(uid);
            if (bean != null)
            {
                bean.dx = dx;
                bean.dy = dy;
                bean.updateCount = updateCount;
                bean.status = status;
            }
            return bean;
        }

        public void sceneUserLeave(string scene, string uid)
        {
            Debug.Log("sceneUserLeave:" + scene + " uid:" + uid);
            // Does nothing when the uid has no figure.
            freeStandRole(uid);
        }
    }
}
