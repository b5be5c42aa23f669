/*
 * Runs the PVP screen as a lazily created singleton: start picks practice or online mode, and for
 * online it shows the loadout panel, creates the opponent's role, aims the camera at it and starts
 * the selection countdown. The player fills the gun and item slots by opening a scroll list built
 * from bag entries and clicking a row; readyClick then sends a fight request and moves the shared
 * timer to waiting for the other player. On each tick waitTimerHandler reads _waitStatus to update
 * labels and the ready bar. When time runs out it either alerts and returns to the plaza, or, in
 * the countdown begun by startFightCountDownBegin, shows the fighting panel and starts the online
 * manager. show sets up camera, scene and button listeners, hide tears them down and frees the
 * scene, and every return path reaches hide through the loading screen's completion callback.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
	public class PVPModule : ModuleInterfaceNGUI
	{
		/// <summary>
		/// Values for the kind argument of start; only these two are acted on there.
		/// </summary>
		public static string PRACTICE = "practice" ;
		public static string ONLINE_ROLE = "online_role" ;
		/// <summary>
		/// Values stored in _waitStatus; waitTimerHandler compares against them on every tick to
		/// choose both its timeout action and its label text.
		/// </summary>
		public static string WAIT_OTHER = "wait_other" ;
		public static string WAIT_SELECT = "wait_select" ;
		public static string WAIT_START_FIGHT_COUNTDOWN = "wait_start_fight_countdown" ;
		
		/// <summary>
		/// Codes carried in PVPStatusSendBean.kind; readyClick sends SEND_REQ_FIGHT.
		/// </summary>
		public static string SEND_REQ_FIGHT = "srf" ; //请求战斗
		public static string SEND_OTHER_RES_FIGHT_Y = "sorfy" ; //回应战斗,同意
		public static string SEND_OTHER_RES_FIGHT_N = "sorfn" ; //回应战斗,拒绝
		public static string SEND_FIGHT_RESULT = "sfr" ; //发送战斗结果
		public static string SEND_WHO_WIN = "sww" ; //战斗结果
		
		public static string PVP_SHOT_NO = "s0";
		public static string PVP_SHOT_YES = "s1" ;
		public static string PVP_MOVE = "m" ;
		
		/// <summary>
		/// Backing field for instance; stays null until the first access builds the window.
		/// </summary>
		private static PVPModule _instance;
		private PVPView _root;
		private FollowTarget _followTarget;
		
		/// <summary>
		/// Goods IDs of the current gun and item picks, written through selectGun and selectUseItem
		/// so the slot icons follow; empty means nothing is picked.
		/// </summary>
		private string _selectGun = string.Empty ;
		private string _selectUseItem = string.Empty ;
		private string _pvpKind = string.Empty ;
		
		private NGUIScrollView _scrollView ;
		/// <summary>
		/// Rows now shown in _scrollView; rebuilt from scratch each time a list is opened, and
		/// searched by fightUseItemClick to map a clicked GameObject back to its goods.
		/// </summary>
		private List<PVPFightUseItemBean> _fightUseItemBeanList ;
		
		/// <summary>
		/// Opponent given to start; readyClick reads its uid for the fight request.
		/// </summary>
		private OtherUserBean _fightUserBean ;
		/// <summary>
		/// Shared by all three wait phases; each tick counts as one second of _leaveWaitTime.
		/// </summary>
		private Timer _waitTimer ;
		
		/// <summary>
		/// Budget for the select and wait-other phases; the start-fight countdown uses 10 instead.
		/// </summary>
		private int _maxWaitTime = 30 ;
		private int _leaveWaitTime ;
		private string _waitStatus = string.Empty ;
		
		/// <summary>
		/// Full x scale of the ready bar, captured in start before the bar is shrunk to 0.1.
		/// </summary>
		private float _readyProcessBarWidth ;
		public PVPModule ()
		{
			// initWindow must run first: it supplies this.view, which is cast to PVPView and used
			// by every other member.
			initWindow ("PVPView");
			_root = (PVPView)this.view;
			_root.layer = NUIInterface.BottomLayer;
			animationShow = false;
			
			_scrollView = new NGUIScrollView(_root.Grid, true) ;
			
			_fightUseItemBeanList = new List<PVPFightUseItemBean> () ;
			
			
			// The listener is added once here rather than in show, so it survives hide, which only
			// stops the timer.
			_waitTimer = new Timer(1000, 0) ;
			_waitTimer.addEventListener(Events.TIMER, waitTimerHandler) ;
		}
		
		public static PVPModule instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new PVPModule() ;
				}
				
				return _instance ;
			}
		}
		
		/// <summary>
		/// Decrements first, handles timeout, then repaints, so the final tick still paints a
		/// remaining time of 0.
		/// </summary>
		private void waitTimerHandler (Events evt)
		{
			--_leaveWaitTime;
			if (_leaveWaitTime <= 0)
			{
				_waitTimer.stop();
				// No pick was confirmed in time; the return to the plaza waits until the alert
				// raises its event.
				if (_waitStatus == WAIT_SELECT)
				{
					//超时未选择,判为该用户放弃
					AlertModule.instance.alert("等待超时,系统认为你放弃了战斗,对手将获得奖励") ;
					// alertEvent removes this listener again, so it runs once per alert.
					AlertModule.instance.addEventListener(Events.ALERT_EVENT, alertEvent) ;
				}
				else if (_waitStatus == WAIT_OTHER)
				{
					//超时,认为对方放弃了,自己可以获得不完全奖励
					AlertModule.instance.alert("等待超时, 系统认为对方放弃了战斗, 您将获得部分奖励") ;
					AlertModule.instance.addEventListener(Events.ALERT_EVENT, alertEvent) ;
				}
				else if (_waitStatus == WAIT_START_FIGHT_COUNTDOWN)
				{	
					//请求倒计时时间到了, 开始战斗
					GameObjectUtil.hide(this._root.SelectFightGunPanel.gameObject);
					// Countdown finished: swap to the fighting panel and restore the go-city
					// button that readyClick hid.
					GameObjectUtil.show(this._root.FightingPanel.gameObject);
					GameObjectUtil.hide(this._root.FightResultPanel.gameObject);
					GameObjectUtil.hide(this._root.WaitGridPanel.gameObject);
					GameObjectUtil.hide(this._root.WaitOtherUserPanel.gameObject);
					
					GameObjectUtil.show(_root.GoCityButton.gameObject) ;
					
					PVPOnLineManager.instance.start() ;
				}
				
			}
			
			// Ready bar grows as time runs out: with full width 200, max 30 and 20 seconds left, x
			// = 200 × (1 − 20/30) ≈ 66.7; at 30 left x would be 0 and is clamped to 0.1.
			if (_waitStatus == WAIT_SELECT)
			{
				Vector3 scale = this._root.ReadyProcessBar.transform.localScale;
				scale.x = _readyProcessBarWidth * (1f - (float)_leaveWaitTime/_maxWaitTime) ;
				if (scale.x <= 0.1f)
				{
					scale.x = 0.1f ;
				}
				this._root.ReadyProcessBar.transform.localScale = scale;
				if (this._root.SelectItemAlert.isVisible)
					this._root.SelectItemAlert.text = "剩余" + _leaveWaitTime + "秒..." ;
				else
					this._root.SelectItemAlert.text = string.Empty ;
			}
			else if (_waitStatus == WAIT_OTHER)
			{
				this._root.WaitAlertLabel.text = "剩余" + _leaveWaitTime + "秒..." ;
			}
			else if (_waitStatus == WAIT_START_FIGHT_COUNTDOWN)
			{
				this._root.WaitAlertLabel.text = string.Empty + _leaveWaitTime + "秒后开始战斗..." ;
			}
		}
		
		private void alertEvent (Events evt)
		{
			// Unhooking first keeps later alerts raised elsewhere from sending the player back to
			// the plaza.
			AlertModule.instance.removeEventListener(Events.ALERT_EVENT, alertEvent) ;
			LoadingModule.instance.open(null, loadingGoPlazaComplete) ;
		}
		
		/// <summary>
		/// Returns to the plaza through the loading screen, whose completion runs
		/// loadingGoPlazaComplete.
		/// </summary>
		public void reqOtherFightFailed ()
		{
			LoadingModule.instance.open(null, loadingGoPlazaComplete) ;
		}
		
		public void otherRequestFight (PVPStatusRecvBean recvBean)
		{
		}
		
		/// <summary>
		/// The winner is handled by the online manager, not here.
		/// </summary>
		public void serverRetWhoWin (string winUid)
		{
			PVPOnLineManager.instance.serverRetWhoWin(winUid) ;
		}
		
		/// <summary>
		/// Only sets the phase and a 10-second count; at zero waitTimerHandler opens the fighting
		/// panel and starts the online manager.
		/// </summary>
		public void startFightCountDownBegin (PVPStatusRecvBean recvBean)
		{
			this._waitStatus = PVPModule.WAIT_START_FIGHT_COUNTDOWN ;
			this._leaveWaitTime = 10;
			this._waitTimer.start();
		}
		
		/// <summary>
		/// show runs first, entering the PVP scene and starting the third-person camera, before the
		/// per-kind setup.
		/// </summary>
		public void start (string uid, string kind, OtherUserBean bean)
		{
			this.show();
			this._pvpKind = kind ;
			this._fightUserBean = bean ;
			
			CitySceneManager.instance.start() ;
			
			if (this._pvpKind == PVPModule.PRACTICE)
			{
				PVPPracticeManager.instance.start() ;
			}
			else if (this._pvpKind == PVPModule.ONLINE_ROLE)
			{
				GameObjectUtil.show(this._root.SelectFightGunPanel.gameObject);
				GameObjectUtil.hide(this._root.FightingPanel.gameObject);
				GameObjectUtil.hide(this._root.FightResultPanel.gameObject);
				GameObjectUtil.hide(this._root.WaitGridPanel.gameObject);
				GameObjectUtil.hide(this._root.WaitOtherUserPanel.gameObject);
				
				// The third-person camera started by show is stopped so the camera can be pointed
				// at the opponent below.
				TPSCameraManager.instance.stop() ;
				
				this._root.FighterName.text = this._fightUserBean.screenName ;
				this._root.FighterInfo.text = "选择物品和枪支开始捍卫尊严的枪战吧..." ;
				// createRole must come before getRole; the camera aims one unit above the role's
				// sprite position.
				PVPOnLineManager.instance.createRole(this._fightUserBean) ;
				Role role = PVPOnLineManager.instance.getRole() ;
				Vector3 pos = role.sprite.position;
				pos.y += 1; 
				
			 	GameData.camera.transform.LookAt(pos) ;
				
				this._leaveWaitTime = this._maxWaitTime ;
				this._waitTimer.start();
				
				// The bar's pixel-perfect x scale is taken as its full length, then it starts
				// nearly empty at 0.1.
				this._root.ReadyProcessBar.MakePixelPerfect();
				this._readyProcessBarWidth = this._root.ReadyProcessBar.transform.localScale.x ;
				Vector3 scale = this._root.ReadyProcessBar.transform.localScale;
				scale.x = 0.1f ;
				this._root.ReadyProcessBar.transform.localScale = scale ;
				
				this._waitStatus = PVPModule.WAIT_SELECT ;
				
				// The gun slot starts with the main role's gun and the item slot empty; the
				// setters refresh the icons.
				this.selectGun = GameData.mainRole.gun ;
				this.selectUseItem = string.Empty ;
			}
		}
		
		/// <summary>
		/// Closes the loading screen that led here, then configures camera, scene and listeners.
		/// </summary>
		public override void show ()
		{
			base.show ();
			
			LoadingModule.instance.close() ;
			
			_followTarget = GameData.followTarget;
			// 人物位置偏移
			Vector3 offset;
			offset = new Vector3();
			offset.x = 0;
			offset.x = 0f;
			offset.z = 4f;
			
			// Camera target is placed at (0, 0, 4).
			GameData.cameraTarget.transform.position = offset;

			// 相机视角位置
			TouchControl.instance.setCameraKind(GameConstants.CameraPerspective);
			// The first argument works out to 3.
			TouchControl.instance.setCameraDH(120f/40f * 1, 1f, 1f);
			TouchControl.instance.setHeightPercent(0.5f);
			TouchControl.instance.setMoveRange(GameConstants.pvpMoveRange);
			TouchControl.instance.setCameraToPosition();
			TouchControl.instance.setZoomEnabled (false) ;
			TouchControl.instance.setMoveEnable(false);
			// Dragging is turned off with an empty rectangle.
			TouchControl.instance.setScrollViewDragEnabled(false, false, new Rect(0f, 0f, 0f, 0f)) ;
			
			// Following is stopped here and resumed in hide.
			_followTarget.stopFollow();
			
			SceneManager.instance.enter(GameConstants.pvpSceneName);
			
			TPSCameraManager.instance.start() ;
			
			GameObjectUtil.show(this._root.FightingPanel.gameObject);
			GameObjectUtil.hide(this._root.SelectFightGunPanel.gameObject);
			GameObjectUtil.hide(this._root.FightResultPanel.gameObject);
			GameObjectUtil.hide(this._root.WaitOtherUserPanel.gameObject);
			
			this._root.addEvent(this._root.GoCityButton, Events.MOUSE_CLICK, goCityButtonClick) ;
			this._root.addEvent(this._root.SelectUseItemButton, Events.MOUSE_CLICK, selectUseItemClick) ;
			this._root.addEvent(this._root.SelectGunButton, Events.MOUSE_CLICK, selectGunClick) ;
			this._root.addEvent(this._root.ReadyButton, Events.MOUSE_CLICK, readyClick) ;
			this._root.addEvent(this._root.CloseResultButton, Events.MOUSE_CLICK, goCityButtonClick) ;
			this._root.addEvent(this._root.SelectBG, Events.MOUSE_CLICK, selectBgClick) ;
			
			this._root.addEvent(this._root.FireButton, Events.MOUSE_DOWN, fireButtonDown) ;
			this._root.addEvent(this._root.FireButton, Events.MOUSE_UP, fireButtonUp) ;
			this._root.addEvent(this._root.ZoomButton, Events.MOUSE_CLICK, zoomCameraClick) ;
			this._root.addEvent(this._root.UpDownButton, Events.MOUSE_DOWN, upDownClick) ;
			this._root.addEvent(this._root.ChangeGunButton, Events.MOUSE_CLICK, changeGunClick) ;
			
			
		}
		
		/// <summary>
		/// Undoes show and start: stops the camera and both fight managers, clears the mode, stops
		/// the timer, unhooks listeners and frees the city scene.
		/// </summary>
		public override void hide ()
		{
			base.hide ();
			
			TPSCameraManager.instance.stop() ;
			
			this._followTarget.startFollow() ;
			TouchControl.instance.setCameraToPosition();
			
			SceneManager.instance.freeCurrentScene();
			PVPPracticeManager.instance.stop() ;
			PVPOnLineManager.instance.stop() ;
			
			_pvpKind = string.Empty ;
			_waitTimer.stop();

			this._root.removeEvent(this._root.GoCityButton, Events.MOUSE_CLICK, goCityButtonClick) ;
			this._root.removeEvent(this._root.SelectUseItemButton, Events.MOUSE_CLICK, selectUseItemClick) ;
			this._root.removeEvent(this._root.SelectGunButton, Events.MOUSE_CLICK, selectGunClick) ;
			this._root.removeEvent(this._root.ReadyButton, Events.MOUSE_CLICK, readyClick) ;
			this._root.removeEvent(this._root.SelectBG, Events.MOUSE_CLICK, selectBgClick) ;
			
			this._root.removeEvent(this._root.FireButton, Events.MOUSE_DOWN, fireButtonDown) ;
			this._root.removeEvent(this._root.FireButton, Events.MOUSE_UP, fireButtonUp) ;
			this._root.removeEvent(this._root.ZoomButton, Events.MOUSE_CLICK, zoomCameraClick) ;
			this._root.removeEvent(this._root.UpDownButton, Events.MOUSE_DOWN, upDownClick) ;
			this._root.removeEvent(this._root.ChangeGunButton, Events.MOUSE_CLICK, changeGunClick) ;
			
			CitySceneManager.instance.stop() ;
			// Cells are freed after the city scene manager stops and before its scene is freed.
			CellDisplay.instance.freeCells() ;
			CitySceneManager.instance.freeScene() ;
		}
		
		/// <summary>
		/// The fire, zoom and change-gun handlers only write a debug log; upDownClick does nothing.
		/// </summary>
		private void fireButtonDown (Events evt)
		{
			Debug.Log("fire down") ;
		}
		
		private void fireButtonUp (Events evt)
		{
			Debug.Log("fire up") ;
		}
		
		private void zoomCameraClick (Events evt)
		{
			Debug.Log("zoom click") ;
		}
		
		private void upDownClick (Events evt)
		{
			
		}
		
		private void changeGunClick (Events evt)
		{
			
			Debug.Log("change gun click") ;
		}
		
		/// <summary>
		/// Closes the selection list by swapping the grid panel back to the bottom panel, the
		/// reverse of the two list-open handlers.
		/// </summary>
		private void selectBgClick (Events evt)
		{
			GameObjectUtil.show(_root.WaitBottomPanel.gameObject);
			GameObjectUtil.hide(_root.WaitGridPanel.gameObject);
		}
		
		/// <summary>
		/// An ID not found in the shop map hides the icon but is still stored, so readyClick sends
		/// it as is.
		/// </summary>
		public string selectGun
		{
			get
			{
				return this._selectGun ;
			}
			set
			{
				this._selectGun = value ;
				if (this._selectGun == string.Empty)
				{
					this._root.SelectGunIcon.alpha = 0f ;
				}
				else
				{
					this._root.SelectGunIcon.alpha = 1f ;
					ShopGoodsListBean goods = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(this._selectGun) ;
					if (goods == null)
					{
						this._root.SelectGunIcon.alpha = 0f ;
						return ;
					}
					this._root.SelectGunIcon.spriteName = goods.icon ;
					this._root.SelectGunIcon.MakePixelPerfect();
				}
			}
		}
		
		/// <summary>
		/// Same rules as selectGun, applied to the item slot.
		/// </summary>
		public string selectUseItem
		{
			get
			{
				return this._selectUseItem ;
			}
			set
			{
				this._selectUseItem = value ;
				if (this._selectUseItem == string.Empty)
				{
					this._root.SelectItemIcon.alpha = 0f ;
				}
				else
				{
					this._root.SelectItemIcon.alpha = 1f ;
					ShopGoodsListBean goods = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(this._selectUseItem) ;
					if (goods == null)
					{
						this._root.SelectItemIcon.alpha = 0f ;
						return ;
					}
					this._root.SelectItemIcon.spriteName = goods.icon ;
					this._root.SelectItemIcon.MakePixelPerfect();
				}
			}
		}
		
		#region 选择道具
		/// <summary>
		/// Also registered for CloseResultButton; leaves through the loading screen.
		/// </summary>
		private void goCityButtonClick (Events evt)
		{
			LoadingModule.instance.open(null, loadingGoPlazaComplete) ;
		}
		
		private void loadingGoPlazaComplete (Events evt)
		{
			// hide runs before the plaza is shown, so the PVP scene is freed first.
			hide() ;
			PlazaModule.instance.show() ;
		}
		
		
		/// <summary>
		/// Recycles the old rows, then rebuilds the list from bag entries of kind "DaoJu"; entries
		/// for which createUseItemBean returns null are skipped.
		/// </summary>
		private void selectUseItemClick (Events evt)
		{
			GameObjectUtil.hide(_root.WaitBottomPanel.gameObject);
			GameObjectUtil.show(_root.WaitGridPanel.gameObject);
			BagItemBean bean ;
			PVPFightUseItemBean fightBean ;
			for (int ti = 0; ti < this._fightUseItemBeanList.Count; ++ti)
			{
				fightBean = _fightUseItemBeanList[ti] ;
				if (fightBean == null)
				{
					continue ;
				}
				// Widget references are dropped before the root goes back to the pool, so the bean
				// holds nothing of the recycled object.
				fightBean.Icon = null ;
				fightBean.Name = null ;
				fightBean.Count = null ;
				this._scrollView.removeElement(fightBean.root) ;
				GamePool.instance.gcGameObject(fightBean.root) ;
			}
			_fightUseItemBeanList.Clear() ;
			_scrollView.clear() ;
			_scrollView.refresh() ;
			
			List<BagItemBean> useItemBeanList = BagModule.instance.getItemList("DaoJu","DaoJu",string.Empty) ;
			for (int i = 0; i < useItemBeanList.Count; ++i)
			{
				bean = useItemBeanList[i] ;
				if (bean == null)
				{
					continue ;
				}
				fightBean = createUseItemBean(bean.goodsID);
				if (fightBean == null)
				{
					continue ;
				}
				// subKind tells fightUseItemClick which slot a clicked row fills.
				fightBean.subKind = "DaoJu" ;
				_fightUseItemBeanList.Add(fightBean) ;
				this._scrollView.addElement(fightBean.root) ;
			}
			
			_scrollView.refresh() ;
		}
		
		/// <summary>
		/// Same rebuild as selectUseItemClick, but from bag entries of kind "WuQi".
		/// </summary>
		private void selectGunClick (Events evt)
		{
			GameObjectUtil.hide(_root.WaitBottomPanel.gameObject);
			GameObjectUtil.show(_root.WaitGridPanel.gameObject);
			
			BagItemBean bean ;
			PVPFightUseItemBean fightBean ;
			for (int ti = 0; ti < this._fightUseItemBeanList.Count; ++ti)
			{
				fightBean = _fightUseItemBeanList[ti] ;
				if (fightBean == null)
				{
					continue ;
				}
				fightBean.Icon = null ;
				fightBean.Name = null ;
				fightBean.Count = null ;
				this._scrollView.removeElement(fightBean.root) ;
				GamePool.instance.gcGameObject(fightBean.root) ;
			}
			_fightUseItemBeanList.Clear() ;
			_scrollView.clear() ;
			_scrollView.refresh() ;
			List<BagItemBean> useItemBeanList = BagModule.instance.getItemList("WuQi","WuQi",string.Empty) ;
			for (int i = 0; i < useItemBeanList.Count; ++i)
			{
				bean = useItemBeanList[i] ;
				if (bean == null)
				{
					continue ;
				}
				fightBean = createUseItemBean(bean.goodsID);
				if (fightBean == null)
				{
					continue ;
				}
				fightBean.subKind = "WuQi" ;
				_fightUseItemBeanList.Add(fightBean) ;
				this._scrollView.addElement(fightBean.root) ;
			}
			
			_scrollView.refresh() ;
		}
		
		/// <summary>
		/// Switches to the waiting panel, hides the go-city button, restarts the timer under
		/// WAIT_OTHER and sends the current picks with SEND_REQ_FIGHT.
		/// </summary>
		private void readyClick (Events evt)
		{
			GameObjectUtil.hide(_root.FightingPanel.gameObject);
			GameObjectUtil.hide(_root.SelectFightGunPanel.gameObject);
			GameObjectUtil.hide(_root.FightResultPanel.gameObject);
			GameObjectUtil.hide(_root.GoCityButton.gameObject);
			GameObjectUtil.show(_root.WaitOtherUserPanel.gameObject);
			
			this._root.WaitAlertLabel.text = "等待其他玩家..." ;
			this._waitStatus = PVPModule.WAIT_OTHER ;
			this._leaveWaitTime = this._maxWaitTime ;
			this._waitTimer.start();
			
			
			PVPStatusSendBean sendBean = new PVPStatusSendBean () ;
			sendBean.cmd = "pvp_status" ;
			// The uid is the opponent's, taken from the bean passed to start.
			sendBean.uid = _fightUserBean.uid ;
			sendBean.kind = PVPModule.SEND_REQ_FIGHT ;
			sendBean.selectGun = this.selectGun ;
			sendBean.selectUseItem = this.selectUseItem ;
			this.send(sendBean) ;
		}
		
		/// <summary>
		/// Returns null unless the goods ID has both a shop entry and at least one bag entry; the
		/// count shown comes from the first bag entry.
		/// </summary>
		private PVPFightUseItemBean createUseItemBean (string goodsID)
		{
			PVPFightUseItemBean fightBean = null ;
			BagItemBean bean = null ;
			ShopGoodsListBean goodsBean = null ;
			goodsBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(goodsID);
			
			List<BagItemBean> useItemBeanList = BagModule.instance.getItemList(string.Empty,string.Empty,goodsID) ;
			if (goodsBean == null || useItemBeanList == null || useItemBeanList.Count < 1)
			{
				return null ;
			}
			bean = useItemBeanList[0];
			
			fightBean = new PVPFightUseItemBean () ;
			// Children are filled in the order Count, Name, Icon; a missing child returns the row
			// at once, so the click listener is attached only when all three are found.
			fightBean.root = GamePool.instance.createGameObject("PVPFightUseItem") ;
			fightBean.goodsID = goodsID ;
			GameObject ob = GameObjectUtil.findChild(fightBean.root, "Count");
			if (ob == null)
			{
				return fightBean ;
			}
			fightBean.Count = ob.GetComponent<UILabel>();
			if (fightBean.Count != null)
			{
				fightBean.Count.text = bean.count + string.Empty ;
			}
			
			ob = GameObjectUtil.findChild(fightBean.root, "Name");
			if (ob == null)
			{
				return fightBean ;
			}
			fightBean.Name = ob.GetComponent<UILabel>();
			if (fightBean.Name != null)
			{
				fightBean.Name.text = (goodsBean.goodsName) + string.Empty ;
			}
			
			ob = GameObjectUtil.findChild(fightBean.root, "Icon");
			if (ob == null)
			{
				return fightBean ;
			}
			fightBean.Icon = ob.GetComponent<UISprite>();
			if (fightBean.Icon != null)
			{
				fightBean.Icon.spriteName = goodsBean.icon ;
				fightBean.Icon.MakePixelPerfect();
			}
			
			this._root.addGoEvent(fightBean.root, Events.MOUSE_CLICK, fightUseItemClick) ;
			return fightBean ;
		}
		
		/// <summary>
		/// Closes the list, finds the row whose root is the clicked GameObject and re-checks the
		/// shop and bag before filling a slot.
		/// </summary>
		private void fightUseItemClick (Events evt)
		{
			if (evt == null)
			{
				return ;
			}
			
			GameObjectUtil.show(_root.WaitBottomPanel.gameObject);
			GameObjectUtil.hide(_root.WaitGridPanel.gameObject);
			
			
			GameObject ob = (GameObject)evt.data.get("go") ;
			if (ob == null)
			{
				return ;
			}
			PVPFightUseItemBean fightBean = null, bean;
			ShopGoodsListBean goodsBean = null ;
			for (int i = 0; i < this._fightUseItemBeanList.Count; ++i)
			{
				bean = _fightUseItemBeanList[i];
				if (bean == null)
				{
					continue ;
				}
				if (bean.root == ob)
				{
					fightBean = bean ;
					break ;
				}
			}
			if (fightBean == null)
			{
				return ;
			}
			
			goodsBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(fightBean.goodsID);
			List<BagItemBean> useItemBeanList = BagModule.instance.getItemList(string.Empty,string.Empty,fightBean.goodsID) ;
			// If the goods has left the bag or shop, the matching slot is cleared instead: "WuQi"
			// rows clear the gun, any other sub-kind clears the item.
			if (goodsBean == null || useItemBeanList == null || useItemBeanList.Count < 1)
			{
				if (fightBean.subKind == "WuQi")
				{
					this.selectGun = string.Empty ;
				}
				else
				{
					this.selectUseItem = string.Empty ;
				}
				return ;
			}
			
			// A "WuQi" row fills the gun slot; any other row fills the item slot.
			if (fightBean.subKind == "WuQi")
			{
				this._root.SelectGunIcon.spriteName = goodsBean.icon ;
				this._root.SelectGunIcon.MakePixelPerfect();
				this.selectGun = fightBean.goodsID ;
			}
			else
			{
				this._root.SelectItemIcon.spriteName = goodsBean.icon ;
				this._root.SelectItemIcon.MakePixelPerfect();
				this.selectUseItem = fightBean.goodsID ;
			}
			Debug.Log(goodsBean.goodsID) ;
			
		}
		#endregion
	}
}
