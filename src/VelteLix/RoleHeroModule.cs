/*
 * Drives the singleton barracks window: it lists hireable soldier types, shows a 3D preview of the
 * selected one, and sends level-up, hire and timed add requests to the server. show rebuilds
 * _shiBingList from the shop's ShiBing goods merged with the main role's owned soldiers, then
 * refreshGunList turns that list into pooled grid cells and selects the first. Clicking a cell
 * sets _selectHeroItemBean, which the two buttons read before sending update_shibing_status. A
 * timer parses GameData.mainRole.soldierList into countdowns, and UpdateShiBingStatus feeds server
 * replies back through serverRefreshGunList and startRoleHeroTimer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelteLix
{
    public class RoleHeroModule : ModuleInterfaceNGUI
    {
        private static RoleHeroModule _instance;
        private RoleHeroView _root;

        private NGUIScrollView _scrollView;
        /// <summary>
        /// One entry per grid cell on screen; timerHandler and gridItemClick find cells by scanning
        /// it.
        /// </summary>
        private List<RoleHeroItemBean> _gridBeanList;
        /// <summary>
        /// Currently selected cell, marked by dimming its icon to alpha 0.6; the button handlers
        /// act on it.
        /// </summary>
        private RoleHeroItemBean _selectHeroItemBean;
        /// <summary>
        /// Display list built by initShiBingList: one bean per ShiBing goods shown in the shop, in
        /// needLevel order.
        /// </summary>
        private List<ShiBingBean> _shiBingList;

        /// <summary>
        /// 3D preview model of the selected soldier, freed on hide or when another model is shown.
        /// </summary>
        private Role _role;
        /// <summary>
        /// Set when initShiBingList makes a placeholder for an unowned goods item; nothing here
        /// resets it.
        /// </summary>
        private bool _needSaveShiBingList = false;
        private Timer _timer;

        public RoleHeroModule() {
            init();
        }

        public static RoleHeroModule instance {
            get {
                if (_instance == null) {
                    _instance = new RoleHeroModule();
                }
                return _instance;
            }
        }
		
		private void init() {
			initWindow("RoleHeroView");
			_root = (RoleHeroView)view;
            _root.layer = NUIInterface.MiddleLayer + 5;
			animationShow = true;

            _gridBeanList = new List<RoleHeroItemBean>();
            _scrollView = new NGUIScrollView(_root.Grid, true);
            _root.addEvent(_root.CloseButton, Events.MOUSE_CLICK, closeButtonClick);
            _root.addEvent(_root.LevelUpButton, Events.MOUSE_CLICK, levelUpButtonClick);
            _root.addEvent(_root.RequestHeroButton, Events.MOUSE_CLICK, reqHeroButtonClick);
            // The timer runs from construction onward, whether or not the window is visible;
            // timerHandler stops it after sending an add request, and startRoleHeroTimer restarts
            // it.
            _timer = new Timer(1000, 0);
            _timer.addEventListener(Events.TIMER, timerHandler);
            _timer.start();

		}
        /// <summary>
        /// Sends a level-up request for the selected soldier type. Nothing is sent without a
        /// selection, without shop data for its goods ID, or when the barracks level is below the
        /// goods' needLevel, which also raises an alert.
        /// </summary>
        private void levelUpButtonClick(Events evt) {
            if (_selectHeroItemBean == null) {
                return;
            }

            ShopGoodsListBean _goodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(_selectHeroItemBean.goodsID);
            if (_goodsListBean == null) {
                return;
            }
            if (_goodsListBean.needLevel > GameData.mainRole.bingYingLevel) {
                PushMessageModule.instance.alert("兵营等级不够");
                return;
            }

            //升级
            UpdateShiBingStatusSendBean _sendBean = new UpdateShiBingStatusSendBean();
            _sendBean.cmd = "update_shibing_status";
            _sendBean.kind = "levelup";
            _sendBean.gunGoodsID = _selectHeroItemBean.goodsID;
            
            // The reply arrives in UpdateShiBingStatus with kind "levelup", which refreshes this
            // window and the city scene.
            send(_sendBean);
        }

        /// <summary>
        /// Same checks as levelUpButtonClick, but sends kind "employ"; that reply only stores a new
        /// soldierList for timerHandler and updates money.
        /// </summary>
        private void reqHeroButtonClick(Events evt) {
            if (_selectHeroItemBean == null) {
                return;
            }

            ShopGoodsListBean _goodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(_selectHeroItemBean.goodsID);
            if (_goodsListBean == null) {
                return;
            }
            if (_goodsListBean.needLevel > GameData.mainRole.bingYingLevel) {
                PushMessageModule.instance.alert("兵营等级不够");
                return;
            }
            UpdateShiBingStatusSendBean _sendBean = new UpdateShiBingStatusSendBean();
            _sendBean.cmd = "update_shibing_status";
            _sendBean.kind = "employ";
            _sendBean.gunGoodsID = _selectHeroItemBean.goodsID;
            send(_sendBean);
		}
		
		/// <summary>
		/// Runs the base show with its callback and data, then the parameterless show to build the
		/// list.
		/// </summary>
		public override void show(Dispatcher.Method method, object data) {
			base.show(method, data);
			show();
		}
		
		public override void show() {
            // Skipping base.show when the window is already visible lets a second show call
            // rebuild the list without reopening it.
            if (!isShow) {
			    base.show();
            }
			// Order matters: refreshGunList iterates _shiBingList, which initShiBingList has just
			// rebuilt from current game data.
			initShiBingList();
			refreshGunList();
		}
		
		/// <summary>
		/// Each tick rebuilds five maps from GameData.mainRole.soldierList, keyed by goods ID, then
		/// updates the countdown and required-count labels of matching grid cells. When a countdown
		/// reaches "00:00", it asks the server to add one soldier and stops the timer.
		/// </summary>
		private void timerHandler(Events evt) {
            List<string> _soldierList = GameData.mainRole.soldierList;
            HashMap _soldierEmployeTimeMap = new HashMap();
            HashMap _coolDownTimeMap = new HashMap();
            HashMap _buyExpMap = new HashMap();
            HashMap _shiBingLevelMap = new HashMap();
		    HashMap _needTmpMap = new HashMap();

		    long _soldierEmployeTime = 0;
            long _coolDownTime = 0;
            string[] _tempStringArray = null;
            string _goodsID = string.Empty;

            if (_soldierList == null || _soldierList.Count == 0) {
                return;
            }

            for (int i = 0; i < _soldierList.Count; i++) {
                // Field 0 is the goods ID, 1 the employ time, 2 the cooldown, 3 the buy
                // experience, 4 the soldier level and 6 the required count; index 5 is not read
                // here.
                _tempStringArray = _soldierList[i].Split('#');
                _soldierEmployeTimeMap.put(_tempStringArray[0], _tempStringArray[1]);
                _coolDownTimeMap.put(_tempStringArray[0], _tempStringArray[2]);
                _buyExpMap.put(_tempStringArray[0], _tempStringArray[3]);
                _shiBingLevelMap.put(_tempStringArray[0], _tempStringArray[4]);
				_needTmpMap.put(_tempStringArray[0], _tempStringArray[6]);
            }
            //紧急倒计时
            if (_gridBeanList != null && _gridBeanList.Count > 0) {
                for (int i = 0; i < _gridBeanList.Count; i++) {
                    _goodsID = _gridBeanList[i].goodsID;
                    _soldierEmployeTime = Convert.ToInt64(_soldierEmployeTimeMap.get(_goodsID));
                    if (_soldierEmployeTime == 0) {
                        continue;
                    }
                    _coolDownTime = Convert.ToInt64(_coolDownTimeMap.get(_goodsID));
                    // TimeUtil.compareTimeTwo formats the remaining time from the employ time and
                    // cooldown; the "00:00" check below relies on that exact string.
                    _gridBeanList[i].CountDown.text = TimeUtil.compareTimeTwo(_soldierEmployeTime, _coolDownTime);
                    // A positive required count is shown as "/n", e.g. 5 gives "/5"; otherwise the
                    // label is emptied.
                    if (Convert.ToInt32(_needTmpMap.get(_goodsID)) > 0) {
                        _gridBeanList[i].ListCount.text = "/" + _needTmpMap.get(_goodsID);
                    } else {
                        _gridBeanList[i].ListCount.text = string.Empty;
                    }
                    if (_gridBeanList[i].CountDown.text == "00:00") {
                        _gridBeanList[i].CountDown.text = string.Empty;
						
						//发送协议，雇佣再加1
                        UpdateShiBingStatusSendBean _sendBean = new UpdateShiBingStatusSendBean();
                        _sendBean.cmd = "update_shibing_status";
                        _sendBean.kind = "add";
                        _sendBean.gunGoodsID = _goodsID;
                        _sendBean.buyExp = Convert.ToInt32(_buyExpMap.get(_goodsID));
                        _sendBean.shiBingLevel = Convert.ToInt32(_shiBingLevelMap.get(_goodsID));
                        send(_sendBean);
                        // Once stopped, no later tick runs until startRoleHeroTimer is called,
                        // which UpdateShiBingStatus does after a successful add. Other cells that
                        // reach 00:00 in this same tick still send their own requests, because the
                        // loop continues.
                        _timer.stop();
                    }
                }
            }
		}
		
		/// <summary>
		/// Applies one soldier record from a server reply and returns early, with no change, when
		/// its goods ID has no shop data. It updates the matching cell's count and name labels,
		/// then merges the record into GameData.mainRole.shiBingList, updating count, level and
		/// standMapID or appending when no entry has that goods ID. Finally it rebuilds
		/// _shiBingList and the header and reselects the updated cell.
		/// </summary>
		public void serverRefreshGunList(ShiBingBean shiBingBean) {
            RoleHeroItemBean _roleHeroItemBean = null;
            ShopGoodsListBean _shopGoodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(shiBingBean.gunGoodsID + string.Empty);
            if (_shopGoodsListBean == null) {
                return;
            }
            RoleHeroItemBean _refreshRoleHeroItemBean = null;
            for (int i = 0; i < _gridBeanList.Count; i++) {
                _roleHeroItemBean = _gridBeanList[i];
                if (_roleHeroItemBean == null) {
                    continue;
                }
                // Count shows blank for zero; e.g. count 3 and level 2 give "3" and "<name> L2".
                if (_roleHeroItemBean.goodsID == shiBingBean.gunGoodsID) {
                    _refreshRoleHeroItemBean = _roleHeroItemBean;
                    if (shiBingBean.count > 0) {
                        _roleHeroItemBean.Count.text = string.Empty + shiBingBean.count;
                    } else {
                        _roleHeroItemBean.Count.text = string.Empty;
                    }
                    _roleHeroItemBean.Name.text = _shopGoodsListBean.goodsName + " L" + shiBingBean.level;
                }
            }
            bool _found = false;
            for (int i = 0; i < GameData.mainRole.shiBingList.Count; i++) {
                ShiBingBean _shibing = GameData.mainRole.shiBingList[i];
                if (_shibing == null) {
                    continue;
                }
                if (_shibing.gunGoodsID == shiBingBean.gunGoodsID) {
                    _found = true;
                    _shibing.count = shiBingBean.count;
                    _shibing.level = shiBingBean.level;
                    _shibing.standMapID = shiBingBean.standMapID;
                }
            }
            if (!_found) {
                GameData.mainRole.shiBingList.Add(shiBingBean);
            }
            // Rebuilding _shiBingList after the merge lets refreshTopInfo's total and
            // gridItemClick's level text reflect the new record.
            initShiBingList();
            refreshTopInfo();
            // A synthetic event carrying the cell's GameObject reselects it through the same path
            // as a user click.
            if (_refreshRoleHeroItemBean != null) {
                Events _evt = new Events();
                _evt.data.put("go", _refreshRoleHeroItemBean.go);
                gridItemClick(_evt);
            }
		}
		
		/// <summary>
		/// Clears the selection and grid, then creates one pooled cell per _shiBingList entry that
		/// has shop data, registers its click handler and adds it to the scroll view. Locked goods
		/// show the lock icon and the required barracks level; unlocked ones show the owned count
		/// and level. The header is then refreshed and the first cell selected. _shiBingList must
		/// already be built, which show ensures.
		/// </summary>
		public void refreshGunList() {
            RoleHeroItemBean _roleHeroItemBean = null;
            ShopGoodsListBean _shopGoodsListBean = null;
            if (_selectHeroItemBean != null) {
                _selectHeroItemBean.Icon.alpha = 1;
                _selectHeroItemBean = null;
            }
			
            clearGunList();
            
            ShiBingBean _shiBingBean = null;
            for (int i = 0; i < _shiBingList.Count; i++) {
                _shiBingBean = _shiBingList[i];
                if (_shiBingBean == null) {
                    continue;
                }
                _shopGoodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(_shiBingBean.gunGoodsID);
                if (_shopGoodsListBean == null) {
                    continue;
                }
                _roleHeroItemBean = createRoleHeroItem();
                if (_roleHeroItemBean == null) {
                    continue;
                }
                _roleHeroItemBean.CountDown.text = string.Empty;
                _roleHeroItemBean.ListCount.text = string.Empty;
                // Levels of zero or below are raised to 1 on the bean itself, not just in the
                // label.
                _shiBingBean.level = _shiBingBean.level <= 0 ? 1 : _shiBingBean.level;
                _roleHeroItemBean.goodsID = _shopGoodsListBean.goodsID;
                _root.addGoEvent(_roleHeroItemBean.go, Events.MOUSE_CLICK, gridItemClick);
                _scrollView.addElement(_roleHeroItemBean.go);
                _roleHeroItemBean.Icon.alpha = 1;
                _roleHeroItemBean.Icon.spriteName = _shopGoodsListBean.icon;
                _roleHeroItemBean.Icon.MakePixelPerfect();
                // Locked example: needLevel 3 with barracks level 2 shows "L3" in the count label
                // and the bare goods name.
                if (_shopGoodsListBean.needLevel > GameData.mainRole.bingYingLevel) {
                    _roleHeroItemBean.LockIcon.alpha = 1;
                    _roleHeroItemBean.Count.text = "L" + _shopGoodsListBean.needLevel;
                    _roleHeroItemBean.Name.text = _shopGoodsListBean.goodsName;
                } else {
                    _roleHeroItemBean.LockIcon.alpha = 0;
                    //穿枪的数量
                    int _gunCount = getUseGunCount(_shopGoodsListBean.goodsID);
                    if (_gunCount > 0) {
                        _roleHeroItemBean.Count.text = "" + _gunCount;
                    } else {
                        _roleHeroItemBean.Count.text = string.Empty;
                    }
                    _roleHeroItemBean.Name.text = _shopGoodsListBean.goodsName + " L" + _shiBingBean.level;
                }
            }
            refreshTopInfo();
            if (_gridBeanList.Count > 0) {
                Events _evt = new Events();
                _evt.data.put("go", _gridBeanList[0].go);
                gridItemClick(_evt);
            }
		}
		
		/// <summary>
		/// Fills the header with the barracks level, plus its HP and price from the army level-up
		/// table, and shows "owned/capacity" with the capacity taken from the main role's level
		/// row. For example, owned counts 2 and 3 with shiBingCount 10 give "5/10". Levels of zero
		/// or below are looked up as 1, and a missing row for either level leaves the header
		/// unchanged.
		/// </summary>
		private void refreshTopInfo() {
            int _level = GameData.mainRole.level;
            if (_level <= 0) {
                _level = 1;
            }
            MainRoleLevelUpXMLBean _xmlBean = (MainRoleLevelUpXMLBean)GameData.mainRoleLevelUpXMLMap.get("" + _level);
            if (_xmlBean == null) {
                return;
            }

            int _bingYingLevel = GameData.mainRole.bingYingLevel;
            if (_bingYingLevel <= 0) {
                _bingYingLevel = 1;
            }
            ArmyLevelUpXMLBean _armyLevelUpXMLBean = (ArmyLevelUpXMLBean)GameData.armyLevelUpXMLMap.get("" + _bingYingLevel);
            if (_armyLevelUpXMLBean == null) {
                return;
            }

            _root.HeroLevel.text = "" + _bingYingLevel;
            _root.HeroHP.text = "" + _armyLevelUpXMLBean.hp;
            _root.GunName.text = "0";
            _root.TotalHeroCount.text = "" + getShiBingCount() + "/" + _xmlBean.shiBingCount;
            _root.Price.text = "" + _armyLevelUpXMLBean.price;
        }
		
		/// <summary>
		/// Handles a click carrying the cell's GameObject under the "go" key. It deselects the old
		/// cell, finds the new cell and its soldier bean, dims its icon, and shows the goods info
		/// and name. It then shows or hides the two buttons by lock state and shows the 3D preview.
		/// </summary>
		private void gridItemClick(Events evt) {
            if (evt == null || evt.data == null) {
                return;
            }
            GameObject _go = (GameObject)evt.data.get("go");
            if (_selectHeroItemBean != null) {
                _selectHeroItemBean.Icon.alpha = 1;
                _selectHeroItemBean = null;
            }
			
			RoleHeroItemBean _roleHeroItemBean = null;
			for (int j = 0; j < _gridBeanList.Count; j++) {
				_roleHeroItemBean = _gridBeanList[j];
                if (_roleHeroItemBean == null) {
                    continue;
                }
                if (_roleHeroItemBean.go == _go) {
                    break;
                }
            }
            if (_roleHeroItemBean == null) {
                return;
            }
			ShopGoodsListBean _shopGoodsListBean = null;
			ShiBingBean _findShiBingBean = null;
			ShiBingBean _shiBingBean = null;
            
            for (int i = 0; i < _shiBingList.Count; i++) {
                _shiBingBean = _shiBingList[i];
                if (_shiBingBean == null) {
                    continue;
                }
                if (_shiBingBean.gunGoodsID == _roleHeroItemBean.goodsID) {
                    _findShiBingBean = _shiBingBean;
                }
            }
			
			if (_findShiBingBean == null) {
                return;
            }
            
            _selectHeroItemBean = _roleHeroItemBean;
            _selectHeroItemBean.Icon.alpha = 0.6f;
            
            _shopGoodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(_selectHeroItemBean.goodsID + string.Empty);
            if (_shopGoodsListBean == null) {
                return;
            }
            _root.GunInfo.text = _shopGoodsListBean.info;
            // Locked goods hide both buttons and show the unlock level; unlocked goods show the
            // soldier level before the name.
            if (_shopGoodsListBean.needLevel > GameData.mainRole.bingYingLevel) {
                _root.GunName.text = _shopGoodsListBean.goodsName + "  " + _shopGoodsListBean.needLevel + "级解锁";
                GameObjectUtil.hide(_root.LevelUpButton.gameObject);
                GameObjectUtil.hide(_root.RequestHeroButton.gameObject);
            } else {
                _root.GunName.text = _findShiBingBean.level + "级" + _shopGoodsListBean.goodsName;
                GameObjectUtil.show(_root.LevelUpButton.gameObject);
                GameObjectUtil.show(_root.RequestHeroButton.gameObject);
            }
            showRole(_shopGoodsListBean.libName);
		}

        private int getUseGunCount(string goodsID) {
            ShiBingBean _shiBingBean = null;
            int _result = 0;
            for (int i = 0; i < _shiBingList.Count; i++) {
                _shiBingBean = _shiBingList[i];
                if (_shiBingBean == null) {
                    continue;
                }
                if (_shiBingBean.gunGoodsID == goodsID) {
                    _result += _shiBingBean.count;
                }
            }
            return _result;
        }

        private int getShiBingCount() {
            ShiBingBean _shiBingBean = null;
            int _result = 0;
            for (int i = 0; i < _shiBingList.Count; i++) {
                _shiBingBean = _shiBingList[i];
                if (_shiBingBean == null) {
                    continue;
                }
                _result+=_shiBingBean.count;
            }
            return _result;
        }
		
		/// <summary>
		/// Each removeRoleHeroItem call drops index 0 from _gridBeanList. The 1000 cap bounds the
		/// loop because a null entry at index 0 is not removed, and the final Clear discards
		/// whatever remains.
		/// </summary>
		private void clearGunList() {
            for (int i = 0; _gridBeanList.Count > 0 && i < 1000; i++) {
                removeRoleHeroItem(_gridBeanList[0]);
            }
            _scrollView.clear();
            _gridBeanList.Clear();
		}
		
		/// <summary>
		/// Frees the preview model and returns every cell. The timer is not stopped, so later ticks
		/// find an empty grid and change no labels.
		/// </summary>
		public override void hide() {
			base.hide();
            if (_role != null) {
                _role.free();
                _role = null;
            }
			clearGunList();
		}
		
		private void closeButtonClick(Events evt) {
			hide();
		}

        /// <summary>
        /// Takes a HeroGunItem object from GamePool, shows it, records it in _gridBeanList, then
        /// binds each named child's UISprite or UILabel. A missing object returns a bean that is
        /// not in the list. A missing child returns the bean with that field and all later ones
        /// left null.
        /// </summary>
        private RoleHeroItemBean createRoleHeroItem() {
            RoleHeroItemBean _roleHeroItemBean = new RoleHeroItemBean();
            GameObject _go = GamePool.instance.createGameObject("HeroGunItem");
            _roleHeroItemBean.go = _go;
            if (_roleHeroItemBean.go == null) {
                Debug.Log("go is null");
                return _roleHeroItemBean;
            }
            GameObjectUtil.show(_roleHeroItemBean.go);
            _gridBeanList.Add(_roleHeroItemBean);
            
            GameObject _findGO = GameObjectUtil.findChild(_go, "BG");
            if (_findGO == null) {
                Debug.Log("bg is null");
                return _roleHeroItemBean;
            }
            UISprite _sprite = _findGO.GetComponent<UISprite>();
            _roleHeroItemBean.BG = _sprite;

            _findGO = GameObjectUtil.findChild(_go, "Count");
            if (_findGO == null) {
                Debug.Log("Count is null");
                return _roleHeroItemBean;
            }
            UILabel _label = _findGO.GetComponent<UILabel>();
            _roleHeroItemBean.Count = _label;

            _findGO = GameObjectUtil.findChild(_go, "Icon");
            if (_findGO == null) {
                Debug.Log("Icon is null");
                return _roleHeroItemBean;
            }
            _sprite = _findGO.GetComponent<UISprite>();
            _roleHeroItemBean.Icon = _sprite;

            _findGO = GameObjectUtil.findChild(_go, "LockIcon");
            if (_findGO == null) {
                Debug.Log("LockIcon is null");
                return _roleHeroItemBean;
            }
            _sprite = _findGO.GetComponent<UISprite>();
            _roleHeroItemBean.LockIcon = _sprite;

            _findGO = GameObjectUtil.findChild(_go, "Name");
            if (_findGO == null) {
                Debug.Log("Name is null");
                return _roleHeroItemBean;
            }
            _label = _findGO.GetComponent<UILabel>();
            _roleHeroItemBean.Name = _label;

            _findGO = GameObjectUtil.findChild(_go, "CountDown");
            if (_findGO == null) {
                Debug.Log("Count is null");
                return _roleHeroItemBean;
            }
            _label = _findGO.GetComponent<UILabel>();
            _roleHeroItemBean.CountDown = _label;

            _findGO = GameObjectUtil.findChild(_go, "ListCount");
            if (_findGO == null) {
                Debug.Log("ListCount is null");
                return _roleHeroItemBean;
            }
            _label = _findGO.GetComponent<UILabel>();
            _roleHeroItemBean.ListCount = _label;
			
            return _roleHeroItemBean;
        }

        /// <summary>
        /// Detaches a cell from the scroll view, the list and its click handler, clears the
        /// selection if this cell was selected, and drops the widget references.
        /// </summary>
        private void removeRoleHeroItem(RoleHeroItemBean bean) {
            if (bean == null) {
                Debug.Log("bean is null");
                return;
            }
            _scrollView.removeElement(bean.go);
            _gridBeanList.Remove(bean);
            _root.removeGoEvent(bean.go, Events.MOUSE_CLICK, gridItemClick);
            if (_selectHeroItemBean == bean) {
                _selectHeroItemBean = null;
            }
            bean.go = null;
            bean.BG = null;
            bean.Count = null;
            bean.Icon = null;
            bean.LockIcon = null;
            bean.Name = null;
            bean = null;
        }
        
        /// <summary>
        /// Replaces the preview with a new Role for roleLibName under
        /// GameData.MainUICameraContainer, at y -200, z -500 and uniform scale 350, on the screen
        /// render layer. Body joints are disabled on the new model and re-enabled on the old one
        /// before it is freed. No model is shown when roleXMLMap has no entry for the name.
        /// </summary>
        private void showRole(string roleLibName) {
            if (_role != null) {
                if (_role.sprite != null && _role.sprite.unityGO != null) {
                    GameObjectUtil.enableBodyJoint(_role.sprite.unityGO);
                }
                _role.free();
                _role = null;
            }
            string _libName = roleLibName;
            float _offY = -200;
            float _scale = 350;
            RoleXMLBean _roleXMLBean = (RoleXMLBean)GameData.roleXMLMap.get(_libName);
            if (_roleXMLBean == null) {
                return;
            }
			
            _role = new Role(_libName, GameData.MainUICameraContainer, null, false);
            _role.groupName = GameConstants.defence;
            _role.sprite.show();
            _role.sprite.unityGO.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            _role.sprite.unityGO.transform.localPosition = new Vector3(0, _offY, -500);
            _role.sprite.unityGO.transform.localScale = new Vector3(_scale, _scale, _scale);
            _role.start();
            GameObjectUtil.changeLayer(_role.sprite.unityGO, GameConstants.screenRenderLayer);
            GameObjectUtil.disableBodyJoint(_role.sprite.unityGO);
        }

		/// <summary>
		/// Called by UpdateShiBingStatus after a successful add reply, resuming the countdown that
		/// timerHandler stopped.
		/// </summary>
		public void startRoleHeroTimer() {
			_timer.start();
		}

        /// <summary>
        /// Builds _shiBingList from the ShiBing goods shown in the shop, ordered by needLevel. Each
        /// goods ID uses the main role's owned bean, or a placeholder with id 0, level 1 and count
        /// 0. Owned soldiers whose goods are hidden in the shop are left out.
        /// </summary>
        private void initShiBingList() {
            HashMap _shiBingMap = new HashMap();
            List<ShiBingBean> _shiBingBeanList = null;
            List<ShiBingBean> _result = null;
            ShiBingBean _bean = null;
            ShopGoodsListBean _goodsBean = null;
            List<ShopGoodsListBean> _goodsList = ShopXMLManager.instance.getGoodsList("ShiBing");
            //需求：按照购买条件从小到大填充入兵营
            _goodsList = _goodsList.OrderBy(ShopGoodsListBean => ShopGoodsListBean.needLevel).ToList<ShopGoodsListBean>();
            
            _shiBingBeanList = GameData.mainRole.shiBingList;
            for (int i = 0; i < _shiBingBeanList.Count; i++) {
                _bean = _shiBingBeanList[i];
                if (_bean == null) {
                    continue;
                }
                _shiBingMap.put(_bean.gunGoodsID, _bean);
            }
            _result = new List<ShiBingBean>();
            for (int i = 0; i < _goodsList.Count; i++) {
                _goodsBean = _goodsList[i];
                if (_goodsBean == null) {
                    continue;
                }
                if (!_goodsBean.isShowInShop) {
                    continue;
                }
                _bean = (ShiBingBean)_shiBingMap.get(_goodsBean.goodsID);
                if (_bean == null) {
                    _bean = new ShiBingBean();
                    _bean.id = 0;
                    _bean.gunGoodsID = _goodsBean.goodsID;
                    _bean.level = 1;
                    _bean.count = 0;
                    if (!_needSaveShiBingList) {
                        _needSaveShiBingList = true;
                    }
                }
                _result.Add(_bean);
            }
            _shiBingList = _result;
        }
        
    }
}
