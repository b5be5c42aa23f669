/*
 * Runs the city screen as a single shared module, built on first access and reused. It drives the
 * city UI view, the touch input that selects, upgrades, removes and drags buildings, and the
 * camera switch between city browsing and a third-person fight. showCity picks the owner's city or
 * another player's city, reloads the scene through show, and sends the building list request after
 * a short delay. One building upgrade at a time is tracked in _levelUpMapID and _levelUpTime, and
 * a one-second timer counts it down. A second one-second timer asks the server to refresh tasks.
 * hide and hideView undo the listeners and managers that show and showView start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Singleton UI module for the city scene; callers reach it through instance, and its state
	/// persists across show/hide cycles.
	/// </summary>
	public class CityModule : ModuleInterfaceNGUI
	{
	
		/// <summary>
		/// Map ID of the one building being upgraded; empty means the upgrade slot is free, and
		/// pushLevelUpClick refuses a new upgrade while it is set.
		/// </summary>
		private string _levelUpMapID = string.Empty;

		private CityView _root;
		/// <summary>
		/// Pursue settings written together by pursueFightOrder; in this class they are only stored
		/// and exposed through their properties.
		/// </summary>
		private bool _isPursue;
		private string _pursueId;
		private string _pursuePublishUid;
		/// <summary>
		/// Building picked in the player's own city; cancelDragSelectGo clears it and touchClick
		/// replaces it.
		/// </summary>
		private GameObject _selectGo;
		/// <summary>
		/// True only from a touch-down on the already selected building in editor mode until the
		/// drag ends in touchMoveEnd; touchMove moves the building only while it is set.
		/// </summary>
		private bool _needMoveBuilding;
		private GameObject _bodyGo;
		private FollowTarget _followTarget;
		/// <summary>
		/// Editor mode flag: goBuildingClick sets it and goBackClick clears it, but only when the
		/// building manager accepts the back action.
		/// </summary>
		private bool _isEditorModule;
		/// <summary>
		/// Return callback and its payload saved by showCity; goComeInComplete calls the callback
		/// with the payload instead of reloading the player's own city.
		/// </summary>
		private Dispatcher.Method _backMethod;
		private object _data;
		/// <summary>
		/// Fires every 1000 ms once setLevelUpInfo starts it; freeLevelUp stops it.
		/// </summary>
		private Timer _levelUpCountDownTimer;
		/// <summary>
		/// Start instant of the current upgrade on the server millisecond clock, because elapsed
		/// time is computed as TimeUtil.serverTimeMillis() minus this value.
		/// </summary>
		private long _levelUpTime;
		
		private Role _roleNPC;

		/// <summary>
		/// Pooled marker object parented above the NPC while an unclaimed task exists; freeNPCRole
		/// returns it to the pool.
		/// </summary>
		private GameObject _jianTouGo;

		/// <summary>
		/// One-second task refresh timer, started at the end of show and stopped in hide.
		/// </summary>
		private Timer _timer;
		
		public CityModule ()
		{
			
			// Builds the view and wires all buttons and both timers once; later show calls reuse
			// this setup.
			init ();
		}
		
		private static CityModule _instance = null;
		
		public static CityModule instance {
			
			get {
				
				// Lazy creation on first access; every later access returns the same module and
				// view.
				if (_instance == null) {
					_instance = new CityModule ();
				}
				return _instance;
			}
		}
		
		private void init ()
		{
			
			// initWindow must run before the cast below, since it is what fills view with the
			// loaded "CityView".
			initWindow ("CityView");
			
			_root = (CityView)view;
			
			_root.layer = NUIInterface.BottomLayer;
			
			animationShow = false;
			
			// Badge counts come from the main role at construction; a count of "0" hides the label
			// just below.
			_root.MailNoReadCount.text = GameData.mainRole.noReadMailCount;
			
			_root.FriendRequireCount.text = GameData.mainRole.friendReqCount.ToString ();
			
			_followTarget = GameData.followTarget;

			_bodyGo = GamePool.instance.createGameObject ("RS_MaleBody");
			
			_bodyGo.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
			
			_bodyGo.transform.localPosition = new Vector3 (0, 0, 5);
	
			// Both managers keep this root view so they can drive its panels.
			CityBuildingManager.instance.setRootView (_root);
			
			CityViewFightManager.instance.setRootView (_root);
			
			if (_root.MailNoReadCount.text == "0") {
				_root.MailNoReadCount.enabled = false;
			}
			
			if (_root.FriendRequireCount.text == "0") {
				_root.FriendRequireCount.enabled = false;
			}
			
			// Chat messages are parented into this view's panel; show and showView set this again
			// because other modules may take it over meanwhile.
			ChatMessageManager.instance.setParentGo (_root.MessageContainerPanel.gameObject);
			ChatMessageManager.instance.setBgGo (_root.ChatBG.gameObject);

			// Counts the building upgrade down; it stays idle until setLevelUpInfo starts it.
			_levelUpCountDownTimer = new Timer (1000, 0);
			_levelUpCountDownTimer.addEventListener (Events.TIMER, levelUpTimerHandler);
			
			Vector3 tmpPos = _root.ChatBG.transform.localPosition;
			
			Vector3 tmpSca = _root.ChatBG.transform.localScale;
			
			// Stretches the chat background across the screen and centres it; at a screen width of
			// 1280, scale x becomes 1280 and position x becomes 640 (integer division).
			tmpSca.x = Screen.width;
			
			_root.ChatBG.transform.localScale = tmpSca;
			
			tmpPos.x = Screen.width / 2;
			
			_root.ChatBG.transform.localPosition = tmpPos;
			
			// Button handlers are registered once here for the life of the module.
			_root.addEvent (_root.CityBuildingButton, Events.MOUSE_CLICK, goBuildingClick);
			
			_root.addEvent (_root.ChatButton, Events.MOUSE_CLICK, goChatClick);
			
			_root.addEvent (_root.GoMailButton, Events.MOUSE_CLICK, goMailClick);
			
			_root.addEvent (_root.GoWorldMapButton, Events.MOUSE_CLICK, goWorldMapClick);
			
			_root.addEvent (_root.GoFriendButton, Events.MOUSE_CLICK, goFriendClick);
		
			_root.addEvent (_root.GoShopButton, Events.MOUSE_CLICK, goShopClick);
			
			_root.addEvent (_root.GoBackButton, Events.MOUSE_CLICK, goBackClick);
			
			_root.addEvent (_root.GoBackComeInButton, Events.MOUSE_CLICK, goComeInClick);
			
			_root.addEvent (_root.TaxButton, Events.MOUSE_CLICK, gcTaxClick);
			
			_root.addEvent (_root.HeadContainer, Events.MOUSE_CLICK, headContainerClick);
			
			_root.addEvent (_root.FindFightButton, Events.MOUSE_CLICK, findFightClick);
			
			_root.addEvent (_root.TaskButton, Events.MOUSE_CLICK, taskButtonClick);
			
			_root.addEvent (_root.HeroTrainButton, Events.MOUSE_CLICK, heroTrainClick);
			
			_root.addEvent (_root.SkillTrainButton, Events.MOUSE_CLICK, skillTrainClick);
			
			_root.addEvent (_root.RankOneButton, Events.MOUSE_CLICK, rankButtonClick);

			_timer = new Timer (1000, 0);
			_timer.addEventListener (Events.TIMER, timerHandler);
		}
		
		/// <summary>
		/// Records an upgrade in progress, for example one reported by the server; a blank map ID
		/// or a non-positive time leaves the current state untouched.
		/// </summary>
		public void setLevelUpInfo (string mapID, long levelUpTime)
		{
			
			// Spaces are handled by chgSpace before the empty check, so a map ID made only of
			// blanks can count as empty.
			mapID = StringUtil.chgSpace (mapID);
			
			if (mapID == string.Empty || levelUpTime <= 0)
				return;
			
			_levelUpMapID = mapID;
			
			_levelUpTime = levelUpTime;
			
			// From here the countdown handler checks completion every second until freeLevelUp
			// stops it.
			_levelUpCountDownTimer.start ();
			
			NGUIUtils.setButtonEnabled (_root.SpeedUpButton, true);
			
			SceneBuildingBean tmpBean = GameUtil.getBuildBean (_levelUpMapID);
			
			// The worker AI for the upgrade starts only if the building exists in the loaded
			// scene; the countdown runs either way.
			if (tmpBean != null) {
				
				CityAIManager.instance.startLevelUpAI (tmpBean.go, _levelUpTime);
			}
		}
		
		/// <summary>
		/// Each tick finds the upgrading building, reads the XML row for its next level (level + 1
		/// as a string key), and compares elapsed milliseconds with that row's levelUpTime in
		/// seconds. For example, levelUpTime 60 and 61000 ms elapsed sends completion; 45000 ms
		/// elapsed shows the remaining time instead.
		/// </summary>
		private void levelUpTimerHandler (Events evt)
		{
			
			BuildingLevelUpXMLBean tmpLevelUpBean;
			
			SceneBuildingBean tmpBean;
			
			List<string[]> tmpList = null;
			
			string[] tmpArray = null;
			
			tmpBean = GameUtil.getBuildBean (_levelUpMapID);

			// If the building or the next-level row is missing, the tick does nothing and the
			// timer keeps running.
			if (tmpBean == null)
				return;
			
			tmpLevelUpBean = (BuildingLevelUpXMLBean)GameData.buildingLevelUpXMLMap.get (string.Empty + (tmpBean.level + 1));
			
			if (tmpLevelUpBean == null)
				return;
			
			int tmpIndex;
			
			long currentTime = TimeUtil.serverTimeMillis () - _levelUpTime;
			
			if (tmpLevelUpBean.levelUpTime * 1000f < currentTime) {
				
				tmpList = new List<string[]> ();
				
				tmpIndex = 0;
				
				// Status row of seven slots: the completion status, the map ID, the goods ID, and
				// four empty fields.
				tmpArray = new string[7];
				
				tmpArray [tmpIndex++] = ServerEditorBean.LEVEL_UP_COMPLETE;
				
				tmpArray [tmpIndex++] = _levelUpMapID;
				
				tmpArray [tmpIndex++] = tmpBean.goodsID;
				
				tmpArray [tmpIndex++] = string.Empty;
				
				tmpArray [tmpIndex++] = string.Empty;
				
				tmpArray [tmpIndex++] = string.Empty;
				
				tmpArray [tmpIndex++] = string.Empty;
				
				tmpList.Add (tmpArray);
				
				UpSceneStatusSendBean tmpUPSceneStatusSendBean = new UpSceneStatusSendBean ();
				
				tmpUPSceneStatusSendBean.cmd = "up_scene_status";
				
				tmpUPSceneStatusSendBean.list = StringUtil.listArrayTolistString (tmpList);
				
				// The scene kind sent depends on whether editor mode is on.
				if (instance.isEditorModule) {
					tmpUPSceneStatusSendBean.sceneKind = GameConstants.fightSceneKind;
					
				} else {
					tmpUPSceneStatusSendBean.sceneKind = GameConstants.citySceneKind;
				}
				
				send (tmpUPSceneStatusSendBean);
				
				// The slot is freed locally right after the completion message is sent, without
				// waiting for a reply.
				freeLevelUp ();
				
			} else {
				
				// Shows the remaining time from the total duration and the elapsed time, and keeps
				// the speed-up panel visible during the countdown.
				string tmpStr = StringUtil.getCountDownTime (((long)tmpLevelUpBean.levelUpTime) * 1000, currentTime, StringUtil.Time_S);
				
				_root.LeaveTime.text = tmpStr;
				
				GameObjectUtil.show(_root.SpeedUpPanel.gameObject);
			}
		}

		/// <summary>
		/// Resets the single upgrade slot; runs both when the upgrade completes and when the
		/// upgrading building is removed.
		/// </summary>
		private void freeLevelUp ()
		{
			
			_levelUpCountDownTimer.stop ();
			
			_levelUpTime = 0;
			
			_levelUpMapID = string.Empty;
			
			_root.LeaveTime.text = "00:00";
			
			NGUIUtils.setButtonEnabled (_root.SpeedUpButton, false);
			
			CityAIManager.instance.levelUpComplete ();
		}

		/// <summary>
		/// The parameterless show closes the loading view and enters the default city scene.
		/// </summary>
		public override void show ()
		{
			
			show (true, string.Empty);
		}

		/// <summary>
		/// Clears and restarts the scene managers, resets the panels to the plain city layout,
		/// hooks the four touch events, enters the scene (the default one when cityName is empty),
		/// then sets the city camera and starts the task timer.
		/// </summary>
		public void show (bool closeLoadingView, string cityName)
		{

			base.show ();
			
			if(closeLoadingView){
				LoadingModule.instance.close ();
			}
			
			CityHeadManager.instance.initDisplay (_root.GameUserBG, _root.HeadContainer, _root.Level, _root.LevelProgressBar);
			
			instance.setMoney ();
			
			// The previous scene is freed before the send timer and the scene managers restart, so
			// buildings from an earlier city do not carry over.
			CitySceneManager.instance.freeScene();

			CitySceneManager.instance.startSendTime ();

			GameObjectUtil.hide (_root.HomeCityContainer.gameObject);
			
			GameObjectUtil.hide (_root.BuildingPanel.gameObject);

			GameObjectUtil.show (_root.SystemMenuPanel.gameObject);

			GameObjectUtil.hide (_root.BuildingInfoPanel.gameObject);
			
			GameObjectUtil.hide (_root.OtherCityContainer.gameObject);
			
			CitySceneManager.instance.start ();
			
			CityAIManager.instance.start ();
			
			// These touch hooks are removed again in hide and hideView.
			TouchControl.instance.addEventListener (Events.TOUCH_DOWN, touchDown);

			TouchControl.instance.addEventListener (Events.TOUCH_CLICK, touchClick);
			
			TouchControl.instance.addEventListener (Events.TOUCH_MOVE_END, touchMoveEnd);
			
			TouchControl.instance.addEventListener (Events.TOUCH_MOVE, touchMove);
			
			GameObjectUtil.hide (_root.CityBuildingButton.gameObject);

			_root.HeadContainer.transform.localScale = new Vector3 (60, 60, 1); 
			
			if (cityName == string.Empty) {
				SceneManager.instance.enter (GameConstants.citySceneName);
			} else {
				SceneManager.instance.enter (cityName);
			}
			
			ChatMessageManager.instance.setParentGo (_root.MessageContainerPanel.gameObject);
			
			ChatMessageManager.instance.setBgGo (_root.ChatBG.gameObject);
			
			ChatMessageManager.instance.refresh ();
			
			startCityCamera ();
			
			refreshGridListPosition ();
			
			// The speed-up button follows the upgrade slot, so it stays enabled across re-entry
			// while an upgrade is pending.
			if (_levelUpMapID != string.Empty) {
				
				NGUIUtils.setButtonEnabled (_root.SpeedUpButton, true);
			
			} else {
				
				NGUIUtils.setButtonEnabled (_root.SpeedUpButton, false);
			}

			_timer.start ();
		}

		/// <summary>
		/// The road list goes to the road manager before the scene manager receives the buildings
		/// and roads.
		/// </summary>
		public void setServerBuildingList (string uid, string roleKind, string screenName, int roleLevel, List<string[]> sceneList, List<string[]> roadList)
		{
			
			CityTouchRoadManager.instance.setServerRoadList (roadList);
			
			CitySceneManager.instance.setServerBuildingList (uid, roleKind, screenName, roleLevel, sceneList, roadList);
		}

		/// <summary>
		/// Sets the city camera: drag scrolling off, perspective camera with the city distance,
		/// height and move range, zoom and panning on, the follow target running, and the camera
		/// target placed at (52, 0, 87) with no rotation. It then stops the third-person fight
		/// camera and restarts city AI, which is the reverse of startFightCamera.
		/// </summary>
		public void startCityCamera ()
		{
		
			PushLevelUpModule.instance.closeWindow ();
		
			PushMessageModule.instance.hide ();
			
			TouchControl.instance.setScrollViewDragEnabled (false, false, new Rect (0, 0, 0, 0));
			
			TouchControl.instance.is2DScene = false;
			
			TouchControl.instance.setCameraKind (GameConstants.CameraPerspective);
			
			TouchControl.instance.setCameraDH (25, 18, 1);

			TouchControl.instance.setHeightPercent (0.3f);

			TouchControl.instance.setMoveRange (GameConstants.cityMoveRange);
			
			TouchControl.instance.setCameraToPosition ();
			
			TouchControl.instance.setZoomEnabled (true);
			
			TouchControl.instance.setMoveEnable (true);
			
			TouchControl.instance.setMaxDistance (true);
			
			_followTarget.startFollow ();
			
			Vector3 tmpTargetPos = Vector3.zero;

			tmpTargetPos.x = 52;
			
			tmpTargetPos.z = 87;
			
			tmpTargetPos.y = 0;
			
			GameData.cameraTarget.transform.position = tmpTargetPos;
			
			GameData.cameraTarget.transform.rotation = Quaternion.Euler (Vector3.zero);
			
			TPSCameraManager.instance.stop();
			
			CityAIManager.instance.start ();
		}
		
		/// <summary>
		/// Sets the fight camera: target at z 4, a closer distance and height, the
		/// player-versus-player move range, zoom and panning off, and the follow target stopped.
		/// The third-person camera then tracks the main attacker with a copy of the main role's
		/// data, and city AI stops.
		/// </summary>
		public void startFightCamera ()
		{
			
			Vector3 tmpTargetPos;
			
			tmpTargetPos = new Vector3 ();
			
			tmpTargetPos.x = 0;
			
			tmpTargetPos.x = 0;
			
			tmpTargetPos.z = 4;

			GameData.cameraTarget.transform.position = tmpTargetPos;
			
			GameData.cameraTarget.transform.rotation = Quaternion.Euler (Vector3.zero);
			
			PushLevelUpModule.instance.closeWindow ();
		
			PushMessageModule.instance.hide ();
			
			TouchControl.instance.setCameraKind (GameConstants.CameraPerspective);
			
			TouchControl.instance.setCameraDH (8, 7, 1);

			TouchControl.instance.setHeightPercent (0.66f);

			TouchControl.instance.setMoveRange (GameConstants.pvpMoveRange);
			
			TouchControl.instance.setCameraToPosition ();
			
			TouchControl.instance.setZoomEnabled (false);
			
			TouchControl.instance.setMoveEnable (false);
			
			_followTarget.stopFollow ();
			
			TouchControl.instance.setScrollViewDragEnabled (false, false, new Rect (0, 0, 0, 0));
			
			Role tmpRole = CitySceneManager.instance.mainAttacker;
			
			OtherUserBean tmpOtherRoleBean = new OtherUserBean ();
			
			tmpOtherRoleBean.copyMainRole ();
			
			// The role comes from CitySceneManager.mainAttacker, so startAttack and putAttacker
			// must have run first, as they do in startFight.
			TPSCameraManager.instance.setFollowCameraRole (tmpRole, tmpOtherRoleBean);
			
			TPSCameraManager.instance.start ();
			
			CityAIManager.instance.stop ();
		}

		/// <summary>
		/// Switches to the city of uid: it tears down the current scene, reloads it through show
		/// with sceneName, and queues the building list request for 0.1 seconds later. The player's
		/// own uid gets the home layout, the NPC and the intro sequence; any other uid gets the
		/// visitor layout.
		/// </summary>
		public void showCity (string uid, string userName, Dispatcher.Method backMethod, object data, string sceneName)
		{
			Events evt = new Events ();

			// A null uid is rejected before hide, so the current city stays as it is.
			if (uid == null) {
				Debug.Log ("uid is null");
				return;
			}
			
			hide ();
			
			_backMethod = backMethod;
			
			_data = data;
			
			// Road data is cleared up front only when entering the default city scene; hide clears
			// it in every case.
			if (sceneName == GameConstants.citySceneName) {
				
				CityTouchRoadManager.instance.clear ();
			}
			
			CitySceneManager.instance.freeScene();

			ChatMessageManager.instance.refresh ();
	
			show (true, sceneName);

			// currentSceneUid is set after show; touchClick, touchMove, touchMoveEnd and showView
			// compare it with the main role's uid to decide whether editing is allowed.
			CitySceneManager.instance.currentSceneUid = uid;

			CitySceneManager.instance.startSendTime ();
			
			if (uid == GameData.mainRole.uid) {
	
				createNPCRole();
					
				GameObjectUtil.show (_root.HomeCityContainer.gameObject);
			
				GameObjectUtil.hide (_root.BuildingPanel.gameObject);
				
				GameObjectUtil.show (_root.SystemMenuPanel.gameObject);
				
				GameObjectUtil.hide (_root.BuildingInfoPanel.gameObject);
				
				BuildingListSendBean tmpBuildingSendBean = new BuildingListSendBean ();
				
				tmpBuildingSendBean.cmd = "building_list";
				
				tmpBuildingSendBean.uid = GameData.mainRole.uid;
				
				tmpBuildingSendBean.sceneKind = GameConstants.citySceneKind;
				
				evt.data.put ("orderBean", tmpBuildingSendBean);
				
				GameObjectUtil.hide (_root.OtherCityContainer.gameObject);
				
				GameObjectUtil.show (_root.HomeCityContainer.gameObject);

				GameObjectUtil.hide (_root.BuildingPanel.gameObject);
				
				// The intro sequence's callback, chatMovieAlertEvent, closes the chat alert and
				// brings the UI back from the hidden layer that showChatMovie moves it to.
				GameMovieManager.instance.play ("CitySequence", chatMovieAlertEvent);
				
				showChatMovie ("欢迎回来尊敬的使者!!", String.Empty);
			
			} else {
				
				GameObjectUtil.show (_root.OtherCityContainer.gameObject);
				
				GameObjectUtil.hide (_root.HomeCityContainer.gameObject);
				
				GameObjectUtil.hide (_root.FightingPanel.gameObject);
				
				_root.OtherCityLeaveTime.text = string.Empty;
				
				BuildingListSendBean tmpBuildingSendBean = new BuildingListSendBean ();
				
				tmpBuildingSendBean.cmd = "building_list";
				
				tmpBuildingSendBean.uid = uid;
				
				tmpBuildingSendBean.sceneKind = GameConstants.citySceneKind;
				
				evt.data.put ("orderBean", tmpBuildingSendBean);
			}
				
			// The request travels inside the event and is sent by showCityDelay after the delay,
			// once the scene reload has begun.
			BatchManager.instance.addTask (evt, showCityDelay, 0.1f);
		}
		
		/// <summary>
		/// Sends the request saved under "orderBean"; a missing event, missing data or missing bean
		/// sends nothing.
		/// </summary>
		private void showCityDelay (Events evt)
		{
			if (evt == null || evt.data == null) {
				return;
			}
			
			BuildingListSendBean tmpBuildingSendBean = (BuildingListSendBean)evt.data.get ("orderBean");
						
			if (tmpBuildingSendBean == null)
				return;
			
			send (tmpBuildingSendBean);
		}
		
		/// <summary>
		/// Moves the whole city UI to the hidden layer while the chat alert plays.
		/// </summary>
		private void showChatMovie (string msg, string roleLibraryName)
		{
			
			GameObjectUtil.changeLayer(_root.gameObject, GameConstants.hideLayer);
			
			AlertMovieChatModule.instance.alert(msg, roleLibraryName, false);
		}
		
		private void chatMovieAlertEvent (Events evt)
		{
			
			if (AlertMovieChatModule.instance.isShow) {
				
				AlertMovieChatModule.instance.close ();
			}
		
			GameObjectUtil.changeLayer(_root.gameObject, GameConstants.uiLayer);
		}

		/// <summary>
		/// Handles a tap after the scene and building managers have seen it. An empty tap closes
		/// the building popup (unless the touch hit the GUI) and drops the selection. Tapping the
		/// NPC opens the task view. Non-tower roles stop here. Outside an attack, a tap in another
		/// player's city just frees movement, while a tap in the player's own city selects the
		/// building, may collect its tax, and opens the popup.
		/// </summary>
		private void touchClick (Events evt)
		{
			
			GameObject tmpGo;
			
			SceneBuildingBean tmpBean;
			
			ShopGoodsListBean tmpShopGoodsListBean;
			
			string tmpBBtnText = string.Empty;
			
			Role tmpRole = null;
			
			CitySceneManager.instance.touchClick (evt);
			
			CityBuildingManager.instance.touchClick (evt);
			
			tmpGo = (GameObject)evt.data.get ("go");
			
			// worldPos is read before the null check because cancelDragSelectGo needs it on the
			// empty-tap path.
			Vector3 worldPos = (Vector3)evt.data.get ("worldPos");
			
			if (isEditorModule) {
				
				CitySceneManager.instance.changeEditorFocusGo (tmpGo);
			}
			
			if (tmpGo == null) {
				
				if (!TouchControl.instance.hitGUI ()) {
					
					PushLevelUpModule.instance.closeWindow ();
				}
				
				cancelDragSelectGo (worldPos);

				return;
			}
			
			tmpRole = GameUtil.getRole (tmpGo);
			
			if(!isEditorModule && tmpRole!=null && tmpRole.name == GameConstants.NPC_NAME){
				
				// The NPC tap reads the first task's getFlag; a value of 1 shows an alert and
				// stops, anything else opens the task view and then continues with the tower check
				// below.
				if(GameData.mainRole.taskUpdateList[0].getFlag==1){
					PushMessageModule.instance.alert("没有新任务啦~~~");
					return ;
				}
				openTaskView();
			}
			
			// Any role that is not a tower ends handling here, including the NPC.
			if (tmpRole != null && !tmpRole.tower.isTower) {
		
				return;
				
			}
			
			if (CitySceneManager.instance.isAttackCity () == false) {
				
				if (CitySceneManager.instance.currentSceneUid != GameData.mainRole.uid) {
				
					TouchControl.instance.setStopMoveScene (false);
					
					CellDisplay.instance.freeCells ();
				
				} else {
					
					// Objects whose name contains "terrain" in any letter case get no tap scale
					// animation.
					if (tmpGo.name.ToLower ().IndexOf ("terrain") < 0) {
						
						GameUtil.scaleAnimation (tmpGo,0.05f);
					}
					
					// Tapping a different object first drops the old selection, which in editor
					// mode also finishes moving it.
					if (_selectGo != tmpGo) {
						
						cancelDragSelectGo(worldPos);
					}
					
					_selectGo = tmpGo;

					_needMoveBuilding = false;
					
					tmpBean = GameUtil.getBuildBean (_selectGo);
					
					string tmpMapID = string.Empty;
					
					bool gcTax = false;
					
					string goodsID = GameUtil.getGoodsID(_selectGo);
					
					tmpShopGoodsListBean = GameUtil.getGoodsListBean(goodsID);
					
					if (!isEditorModule) {
						
						// Outside editor mode, tapping a building with income tries to collect its
						// tax; if gcTax returns true, the tap counts as a collection and the
						// selection is cleared below.
						if (tmpShopGoodsListBean != null && tmpBean != null && tmpShopGoodsListBean.moneyPerMin > 0) {
							
							gcTax = CitySceneManager.instance.gcTax (tmpBean.mapID);
						}
					}
					
					if (tmpShopGoodsListBean != null && !gcTax) {
						
						if(tmpBean!=null){
							
							// A level of zero or less is written back to the bean as 1 before it
							// is displayed.
							tmpBean.level = tmpBean.level <= 0 ? 1 : tmpBean.level;
							
							if (tmpShopGoodsListBean.canLevelUp) {
								
								// The title is the level with its suffix followed by the goods
								// name, for example level 3 gives "3" and the suffix, then the
								// name; buildings that cannot level up show only the name.
								tmpMapID += tmpBean.level + "级";
							}
						}
						
						tmpMapID += tmpShopGoodsListBean.goodsName;
						
						// Only the two special goods IDs get an extra popup button label.
						if (tmpShopGoodsListBean.goodsID == GameConstants.bingYingGoodsID) {
							
							tmpBBtnText = "士兵";
						
						} else if(tmpShopGoodsListBean.goodsID == GameConstants.tongJiLingGoodsID){
							
							tmpBBtnText = "进入";
						
						} else {
							
							tmpBBtnText = string.Empty;
						}
						
						// The popup opens in editor mode, or for goods of kind "XiTong" in any
						// mode; other buildings stay selected without a popup.
						if (isEditorModule || tmpShopGoodsListBean.goodsKind == "XiTong") {

							PushLevelUpModule.instance.openWindow (tmpShopGoodsListBean.goodsID, tmpMapID, _selectGo, tmpBBtnText, _isEditorModule);
						
							PushLevelUpModule.instance.addEventListener (Events.SELECT, pushLevelUpClick);
						}
					}else{
						
						_selectGo = null;
					}
				
					// With no selection left, the popup closes and the scene can move again;
					// otherwise scene movement stops while the building stays selected.
					if (_selectGo == null) {
						
						cancelDragSelectGo (worldPos);
						
						PushLevelUpModule.instance.closeWindow ();
					
					} else {
		
						TouchControl.instance.setStopMoveScene (true);
					}
				}
			}
		}
		
		/// <summary>
		/// Runs when a popup button is pressed and acts on "level_up", "more_info" or "delete" for
		/// the building passed back as "data". Both the current-level and next-level XML rows must
		/// exist, so when no next-level row exists every button does nothing after the popup
		/// closes.
		/// </summary>
		private void pushLevelUpClick (Events evt)
		{
			
			string evtType = StringUtil.chgSpace ((string)evt.data.get ("button"));
			
			GameObject tmpGo = (GameObject)evt.data.get ("data");
			
			// The popup closes before any check, so even an invalid press dismisses it.
			PushLevelUpModule.instance.closeWindow ();

			if (evtType == string.Empty || tmpGo == null) {
			
				return;
			}
			
			TouchControl.instance.setStopMoveScene (false);
			
			SceneBuildingBean tmpBean = GameUtil.getBuildBean (tmpGo);
			
			if (tmpBean == null)
				return;
			
			tmpBean.level = tmpBean.level <= 0 ? 1 : tmpBean.level;
			
			BuildingLevelUpXMLBean tmpLevelUpNextBean;
			
			BuildingLevelUpXMLBean tmpLevelUpNowBean;
			
			int tmpNextLevel = tmpBean.level + 1;
			
			tmpLevelUpNowBean = (BuildingLevelUpXMLBean)GameData.buildingLevelUpXMLMap.get (tmpBean.level + string.Empty);
			
			if (tmpLevelUpNowBean == null)
				return;
			
			tmpLevelUpNextBean = (BuildingLevelUpXMLBean)GameData.buildingLevelUpXMLMap.get (tmpNextLevel + string.Empty);
			
			if (tmpLevelUpNextBean == null)
				return;
			
			ShopGoodsListBean tmpShopGoodsListBean = GameUtil.getGoodsListBean (GameUtil.getGoodsID (tmpGo));
			
			if (tmpShopGoodsListBean == null)
				return;
			
			string content = string.Empty;
			
			if (evtType == "level_up") {
			
				//等级升级确认信息
				
				if (_levelUpMapID != string.Empty) {
					
					//当前已经在升级中,无法进行操作
					
					if (_levelUpMapID == tmpBean.mapID) {
					
						// With the slot busy, the alert tells apart the same building already
						// upgrading from a different building holding the slot.
						PushMessageModule.instance.alert (tmpShopGoodsListBean.goodsName + "正在升级中");
						
					} else {
					
						PushMessageModule.instance.alert ("建筑队列已满");
						
					}
					
					return;
				}
				
				// The cost is base price times (1 + priceAdd) truncated to an int; for example
				// price 333 with priceAdd 0.25 gives 416.25, shown as 416.
				int tmpPriceNext = (int)(tmpShopGoodsListBean.price * (1 + tmpLevelUpNextBean.priceAdd));
				
				content = "您确定要升级" + tmpShopGoodsListBean.goodsName + "到" + tmpNextLevel + "级?\n需要金币" + tmpPriceNext + "\n";
				
				if (tmpShopGoodsListBean.goodsID == GameConstants.bingYingGoodsID) {
				
					content += "升级可以雇佣更高级士兵";
				}
				
				// The building travels as the confirm's data, so levelUpConfirmEvent gets it back
				// from the event.
				AlertModule.instance.confirm(content, tmpGo);
				
				AlertModule.instance.addEventListener (Events.ALERT_EVENT, levelUpConfirmEvent);
			
			} else if (evtType == "more_info") {

				//查看更多信息
				if (tmpShopGoodsListBean.goodsID == GameConstants.bingYingGoodsID) {
					
					RoleHeroModule.instance.show(null, null);
					
				 } else if (tmpShopGoodsListBean.goodsID == GameConstants.tongJiLingGoodsID) {
					
					goTongJiLingClick (null);
					
				} else if (tmpShopGoodsListBean.goodsID == GameConstants.keJiSuoGoodsID) {
					
					keJiSuoClick (null);
					
				} else if (tmpShopGoodsListBean.goodsID == GameConstants.towerLevelUpGoodsID) {
					
					towerLUButtonClick (null);
					
				} else if (tmpShopGoodsListBean.moneyPerMin > 0) {
					
					if (_levelUpMapID == tmpBean.mapID) {
						
						content = tmpShopGoodsListBean.goodsName + "升级中 等级:" + tmpBean.level + "\n";
						
					} else {
						
						content = tmpShopGoodsListBean.goodsName + " 等级:" + tmpBean.level + "\n";
						
					}
					
					content+="单位时间产生收入:" + (tmpShopGoodsListBean.moneyPerMin + tmpLevelUpNowBean.moneyAdd) + "\n";
						
					content+="下一等级产生收入:" + (tmpShopGoodsListBean.moneyPerMin + tmpLevelUpNextBean.moneyAdd);
				}
				
				// Content stays empty for buildings that are neither special nor earning, so
				// nothing is shown for them.
				if (content != string.Empty) {
					
					LookMoreInfoModule.instance.alert (content);
				}
				
			} else if (evtType == "delete") {
			
				// Same confirm pattern as upgrading; deleteBuildingConfirmClick reads the building
				// back from the event data.
				AlertModule.instance.confirm ("您确定要移除" + tmpShopGoodsListBean.goodsName + "?", tmpGo);
				
				AlertModule.instance.addEventListener (Events.ALERT_EVENT, deleteBuildingConfirmClick);
			}
		}

		/// <summary>
		/// Copies the main role's currencies into the labels; gold is shown in both the building
		/// panel and the city bar.
		/// </summary>
		public void setMoney ()
		{
			
			_root.BuildingGoldMoney.text = GameData.mainRole.goldMoney + string.Empty;
			
			_root.CityDiamondMoney.text = GameData.mainRole.diamondMoney + string.Empty;
			
			_root.CityGoldMoney.text = GameData.mainRole.goldMoney + string.Empty;
			
			_root.CityMilitaryMoney.text = GameData.mainRole.militaryMoney + string.Empty;
		}
		
		/// <summary>
		/// Unregisters itself first, so each confirm answer is handled once, and acts only on a "Y"
		/// answer.
		/// </summary>
		private void deleteBuildingConfirmClick (Events evt)
		{
			
			AlertModule.instance.removeEventListener (Events.ALERT_EVENT, deleteBuildingConfirmClick);
			
			string evtType = StringUtil.chgSpace ((string)evt.data.get ("button"));
			
			GameObject tmpGo = (GameObject)evt.data.get ("data");
			
			if (evtType == string.Empty || tmpGo == null) {
			
				return;
			}
		
			if (evtType != "Y") {
			
				return;
			}
			
			// The removal status is queued before the object is destroyed. findGo is compared with
			// the building while it still exists, so the upgrade slot is freed only if that
			// building was the one upgrading.
			CitySceneManager.instance.addSendStatusTask (tmpGo, ServerEditorBean.REMOVE);
			
			// Removing the building under upgrade also frees the upgrade slot, as its completion
			// would.
			if (_levelUpMapID != string.Empty && CitySceneManager.instance.findGo (_levelUpMapID) == tmpGo) {
				
				freeLevelUp ();
			}
			
			CitySceneManager.instance.removeGameObject (tmpGo);
			
			_selectGo = null;
		}
		
		/// <summary>
		/// Unregisters itself first, like the delete handler, and passes the building to
		/// levelUpBuilding only on a "Y" answer.
		/// </summary>
		private void levelUpConfirmEvent (Events evt)
		{
			
			AlertModule.instance.removeEventListener (Events.ALERT_EVENT, levelUpConfirmEvent);
			
			string evtType = StringUtil.chgSpace ((string)evt.data.get ("button"));
			
			GameObject tmpGo = (GameObject)evt.data.get ("data");
			
			if (evtType == string.Empty || tmpGo == null) {
				
				return;
			}
			
			if (evtType != "Y") {
				
				return;
			}
			
			CitySceneManager.instance.levelUpBuilding (tmpGo);
		}

		/// <summary>
		/// Clears the current selection unless the touch hit the GUI, so tapping the UI keeps the
		/// building selected; in editor mode it first drops the selected building at worldPos.
		/// </summary>
		private void cancelDragSelectGo (Vector3 worldPos)
		{
			
			if (TouchControl.instance.hitGUI ()) {
				
				return;
			}
				
			if (_isEditorModule && _selectGo != null) {
				
				CitySceneManager.instance.stopMove (_selectGo, worldPos);
			}
			
			_selectGo = null;
			
			TouchControl.instance.setStopMoveScene (false);

			CellDisplay.instance.freeCells ();
			
			// After the selection is cleared and the grid cells freed, the scene manager saves the
			// selected position.
			CitySceneManager.instance.saveSelectGoPos ();
		}
		
		/// <summary>
		/// In editor mode, a touch-down on empty ground cancels the selection and a touch-down on
		/// the selected building starts a drag. Outside editor mode, a touch-down on anything other
		/// than the selected building cancels the selection.
		/// </summary>
		private void touchDown (Events evt)
		{
			
			GameObject tmpGo;
			
			Vector3 worldPos = (Vector3)evt.data.get ("worldPos");
			
			tmpGo = (GameObject)evt.data.get ("go");
			
			if (_isEditorModule) {
				
				CitySceneManager.instance.changeEditorFocusGo (tmpGo);
				
				if (tmpGo == null) {
					
					cancelDragSelectGo (worldPos);
					
					return;
				}
				
				// A touch-down on a different object in editor mode leaves the selection alone
				// here; touchClick switches it.
				if (tmpGo == _selectGo) {
				
					_needMoveBuilding = true;
					
					CitySceneManager.instance.startMovingGo (_selectGo, worldPos);
					
					CitySceneManager.instance.refreshWalkable();
				}
				
			} else if (tmpGo != _selectGo || tmpGo == null) {
				
				cancelDragSelectGo (worldPos);
			}
		}
		
		/// <summary>
		/// Ends a drag only in editor mode in the player's own city while a drag is active: it
		/// clears focus, drops the building, then refreshes walkable cells.
		/// </summary>
		private void touchMoveEnd (Events evt)
		{
			
			if (evt == null || evt.data == null) {
				
				return;
			}
			
			Vector3 worldPos = (Vector3)evt.data.get ("worldPos");
			
			if (_isEditorModule && 
				CitySceneManager.instance.currentSceneUid == GameData.mainRole.uid && 
				_selectGo != null && 
				_needMoveBuilding){
				
				_needMoveBuilding = false;
				
				CitySceneManager.instance.changeEditorFocusGo (null);
				
				cancelDragSelectGo (worldPos);
				
				CitySceneManager.instance.refreshWalkable();
			}
		}
		
		/// <summary>
		/// Moves the selected building to each drag position under the same conditions that
		/// touchMoveEnd checks.
		/// </summary>
		private void touchMove (Events evt)
		{
			
			Vector3 worldPos = (Vector3)evt.data.get ("worldPos");

			if (_isEditorModule && 
				CitySceneManager.instance.currentSceneUid == GameData.mainRole.uid && 
				_needMoveBuilding && 
				_selectGo != null) {
				
				CitySceneManager.instance.movingGo (_selectGo, worldPos);
			}
		}

		public bool isEditorModule {
			
			get {
				return _isEditorModule;
			}
		}

		/// <summary>
		/// Stores the pursue settings before sending, so they are in place by the time the fight
		/// begins.
		/// </summary>
		public void  pursueFightOrder (string fightUid, bool isPursue, string pursueId, string publishUid)
		{

			this.isPursue = isPursue;
			
			this.pursueId = pursueId;
			
			this.pursuePublishUid = publishUid;
		
			sendFightOrder (fightUid);
		}
		
		/// <summary>
		/// Shows the waiting view and sends the attack request; findFightClick passes an empty uid.
		/// </summary>
		public void  sendFightOrder (string fightUid)
		{
		
			WaitingModule.instance.show ();
			
			AttackCitySendBean tmpAttackCitySendBean = new AttackCitySendBean ();
		
			tmpAttackCitySendBean.cmd = "attack_city";
			
			tmpAttackCitySendBean.attackedUid = fightUid;
			
			tmpAttackCitySendBean.sceneKind = GameConstants.citySceneKind;
			
			send (tmpAttackCitySendBean);
		}
		
		/// <summary>
		/// Switches the view to the fight layout, loads the attack, then starts the fight UI and
		/// camera. The gun goods row and the main role's level row must exist, and the panel
		/// changes above these checks have already happened when either check fails.
		/// </summary>
		public void startFight (string fightUid, string roleKind, string screenName, 
			List<ShiBingBean> defenceShiBingList, string fightID)
		{
			
			GameObjectUtil.show (_root.OtherCityContainer.gameObject);
			
			GameObjectUtil.hide (_root.HomeCityContainer.gameObject);
			
			GameObjectUtil.show (_root.FightingPanel.gameObject);
			
			_root.OtherCityLeaveTime.text = string.Empty;
			
			ShopGoodsListBean tmpShopGoodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get (GameData.mainRole.gun);
	
			if (tmpShopGoodsListBean == null) {
			
				Debug.Log ("goodsListBean is null, gunGoodsID:" + GameData.mainRole.gun);
				
				return;
			}
			
			MainRoleLevelUpXMLBean mainRoleLevelUpBean = (MainRoleLevelUpXMLBean)GameData.mainRoleLevelUpXMLMap.get ((GameData.mainRole.level) + string.Empty);
			
			if (mainRoleLevelUpBean == null) {
				
				Debug.Log ("mainRoleLevelUpBean is null, level:" + GameData.mainRole.level);
				
				return;
			}
			
			// startAttack and putAttacker must run before mainAttacker is read, because that role
			// comes from them.
			CitySceneManager.instance.startAttack (fightUid);
			
			CitySceneManager.instance.putAttacker (defenceShiBingList);
					
			Role mainAttacker = CitySceneManager.instance.mainAttacker;
			
			if (mainAttacker == null) {
				
				Debug.Log ("mainAttacker is null, role:" + mainAttacker);
				
				return;
			}
			
			LoadingModule.instance.close ();
			
			AiInterface.FightRoleAIStart = false;
			
			GameData.mainRole.fightID = fightID;
								
			TPSCameraManager.instance.changeWeapon (tmpShopGoodsListBean.goodsID);
			
			CityViewFightManager.instance.setSelectShiBingList(GameData.mainRole.shiBingList);
			
			CityViewFightManager.instance.setSelectSkillList(GameData.mainRole.fightSkillList);
			
			CityViewFightManager.instance.start ();
			
			GameObjectUtil.hide (_root.FightingPanel.gameObject);
			
			GameObjectUtil.hide (_root.GoBackComeInButton.gameObject);
			
			GameObjectUtil.show (_root.WaitPanel.gameObject);
			
			// The NPC is released before the fight camera starts.
			freeNPCRole();

			startFightCamera ();
		}
		
		/// <summary>
		/// A lighter hide than hide: the scene stays loaded, while touch hooks, the scene manager
		/// and grid cells stop; showView undoes it.
		/// </summary>
		public void hideView ()
		{
		
			base.hide ();
			
			CityHeadManager.instance.freeRole ();
		
			ChatMessageManager.instance.refresh ();

			// Scene movement stays stopped while the view is hidden.
			TouchControl.instance.setStopMoveScene (true);

			TouchControl.instance.removeEventListener (Events.TOUCH_DOWN, touchDown);

			TouchControl.instance.removeEventListener (Events.TOUCH_CLICK, touchClick);
			
			TouchControl.instance.removeEventListener (Events.TOUCH_MOVE_END, touchMoveEnd);
			
			TouchControl.instance.removeEventListener (Events.TOUCH_MOVE, touchMove);
			
			CitySceneManager.instance.stop ();
		
			CellDisplay.instance.freeCells ();
		}
		
		/// <summary>
		/// Restores the view after hideView, choosing the home or visitor layout by whether
		/// currentSceneUid is the main role's uid.
		/// </summary>
		public void showView ()
		{
			
			base.show ();
			
			TouchControl.instance.setStopMoveScene (false);
			
			CityHeadManager.instance.initDisplay (_root.GameUserBG, _root.HeadContainer, _root.Level, _root.LevelProgressBar);

			TouchControl.instance.addEventListener (Events.TOUCH_DOWN, touchDown);

			TouchControl.instance.addEventListener (Events.TOUCH_CLICK, touchClick);
			
			TouchControl.instance.addEventListener (Events.TOUCH_MOVE_END, touchMoveEnd);
			
			TouchControl.instance.addEventListener (Events.TOUCH_MOVE, touchMove);

			CitySceneManager.instance.start ();
			
			if (CitySceneManager.instance.currentSceneUid == GameData.mainRole.uid) {
				
				GameObjectUtil.hideUI (_root.OtherCityContainer.gameObject);
				
				GameObjectUtil.showUI (_root.HomeCityContainer.gameObject);
				
				GameObjectUtil.hideUI (_root.BuildingPanel.gameObject);
				
			} else {
		
				GameObjectUtil.showUI (_root.OtherCityContainer.gameObject);
				
				GameObjectUtil.hideUI (_root.HomeCityContainer.gameObject);
				
				GameObjectUtil.hideUI (_root.FightingPanel.gameObject);
			}
			
			CellDisplay.instance.freeCells ();

			ChatMessageManager.instance.setParentGo (_root.MessageContainerPanel.gameObject);
			
			ChatMessageManager.instance.setBgGo (_root.ChatBG.gameObject);
			
			ChatMessageManager.instance.refresh ();

			refreshGridListPosition ();
		}

		/// <summary>
		/// Full teardown: resets the camera field of view, frees the scene, managers, roads, fight
		/// camera and NPC, restarts the follow target, stops the task timer and removes the touch
		/// hooks.
		/// </summary>
		public override void hide ()
		{
			
			base.hide ();
			
			GameData.camera.fieldOfView = (float)GameConstants.fieldOfView;
			
			CityHeadManager.instance.freeRole ();
			
			SceneManager.instance.freeCurrentScene ();
			
			CitySceneManager.instance.stop ();
		
			CityAIManager.instance.stop ();
			
			CitySceneManager.instance.freeScene ();
			
			TouchControl.instance.setStopMoveScene (false);
			
			CityTouchRoadManager.instance.clear ();
			
			TPSCameraManager.instance.stop();
			
			_followTarget.startFollow();
			
			freeNPCRole();

			_timer.stop ();

			TouchControl.instance.removeEventListener (Events.TOUCH_DOWN, touchDown);

			TouchControl.instance.removeEventListener (Events.TOUCH_CLICK, touchClick);
			
			TouchControl.instance.removeEventListener (Events.TOUCH_MOVE_END, touchMoveEnd);
			
			TouchControl.instance.removeEventListener (Events.TOUCH_MOVE, touchMove);
		}
		
		/// <summary>
		/// Shifts the grid list by half of the extra screen width over the standard width; for
		/// example a width of 1136 against 960 moves it 88 units right, and a narrower screen gives
		/// a negative shift.
		/// </summary>
		private void refreshGridListPosition ()
		{
			
			float currentWidth = GameUtil.getGameScreenWidth ();

			float tmpScreenPercent = (currentWidth - GameConstants.normalScreenW) / 2;
			
			Vector3 tmpPos = _root.GridListPanel.transform.localPosition;
			
			tmpPos.x = tmpScreenPercent;
			
			_root.GridListPanel.transform.localPosition = tmpPos;
		}
		
		/// <summary>
		/// Returns the bag items of kind "WuQi", ordered by goodsID.
		/// </summary>
		public List<BagItemBean> getSelectGunList ()
		{
			
			List<BagItemBean> list = BagModule.instance.getItemList ("WuQi", string.Empty, string.Empty);
			
			list = (from BagItemBean in list
		             orderby BagItemBean.goodsID
		             select BagItemBean).ToList ();

			return list;
		}
		
		/// <summary>
		/// An empty map ID is passed to gcTax here, while touchClick passes one building's map ID.
		/// </summary>
		private void gcTaxClick (Events evt)
		{
			
			CitySceneManager.instance.gcTax (string.Empty);
		}
		
		/// <summary>
		/// Opens the role view on a copy of the main role's data rather than on the main role
		/// itself.
		/// </summary>
		private void headContainerClick (Events evt)
		{
			
			OtherUserBean tmpBean = new OtherUserBean ();
			
			tmpBean.copyMainRole ();
			
			RoleModule.instance.open (tmpBean, null, true);
		}
		
		//科技室点击
		private void keJiSuoClick (Events evt)
		{
			
			WonderLabModule.instance.show ();
		}
		
		//通缉令点击
		private void goTongJiLingClick (Events evt)
		{
			
			PursueModule.instance.show ();
		}
		
		//英雄训练
		private void heroTrainClick (Events evt)
		{
			
			RoleTrainModule.instance.show ();
		}
		
		private void skillTrainClick (Events evt)
		{
			
			HeroSkillModule.instance.show ();
		}

		private void rankButtonClick (Events evt)
		{
			RankModule.instance.show ();
		}
		
		private void towerLUButtonClick (Events evt)
		{
			
			TowerLevelUpModule.instance.show ();
		}
		
		/// <summary>
		/// Asks the server for the task list; the reply is handled outside this class.
		/// </summary>
		private void taskButtonClick (Events evt)
		{
			
			RecvTaskSendBean tmpBean = new RecvTaskSendBean ();
			
			tmpBean.cmd = "taskHandler";
			
			tmpBean.handler = "queryTask";
			
			send (tmpBean);
		}
		
		/// <summary>
		/// Shows the loading view first; the plaza opens only after the loading completes and the
		/// city has been torn down.
		/// </summary>
		private void goPlazaClick (Events evt)
		{
			
			LoadingModule.instance.open (null, loadingGoPlazaComplete);
		}
		
		private void loadingGoPlazaComplete (Events evt)
		{
			
			hide ();
			
			PlazaModule.instance.show ();
		}
		
		/// <summary>
		/// Enters editor mode, which lets touchDown, touchMove and touchMoveEnd drag buildings and
		/// makes touchClick open the popup for every building.
		/// </summary>
		private void goBuildingClick (Events evt)
		{
			
			CityBuildingManager.instance.showBuidling ();
			
			_isEditorModule = true;
			
			PushLevelUpModule.instance.closeWindow ();
				
			PushMessageModule.instance.hide ();
		}
		
		private void goComeInClick (Events evt)
		{
			
			LoadingModule.instance.open (null, goComeInComplete);
		}
		
		/// <summary>
		/// Ends and stops the fight, then either hands control back through the callback saved by
		/// showCity, passing its data under "data", or reloads the player's own city.
		/// </summary>
		private void goComeInComplete (Events evt)
		{
			
			CityViewFightManager.instance.fightEnd (false, false);
			
			CityViewFightManager.instance.stop ();
			
			if (_backMethod != null) {
				
				hide ();
				
				evt = new Events ();
				
				evt.type = Events.COMPLETE;
				
				evt.data.put ("data", _data);
				
				_backMethod (evt);
			
			} else {
				
				showCity (GameData.mainRole.uid, GameData.mainRole.screenName, null, null, GameConstants.citySceneName);
			}
		}
		
		/// <summary>
		/// Editor mode, road editing and walkable editing end only when the building manager's back
		/// handler returns true.
		/// </summary>
		private void goBackClick (Events evt)
		{
			
			if (CityBuildingManager.instance.buildingBackButtonClick ()) {
			
				_isEditorModule = false;
				
				CityTouchRoadManager.instance.stopEditor ();
				
				CityWalkableManager.instance.stopEditor ();
			}
		}
		
		private void goChatClick (Events evt)
		{
			
			ChatModule.instance.show ();
		}
		
		private void goMailClick (Events evt)
		{
			
			MailModule.instance.show ();
		}
		
		private void goFriendClick (Events evt)
		{
			
			FriendModule.instance.show ();
		}
		
		private void goShopClick (Events evt)
		{
			Debug.Log("进入商店");
			ShopModule.instance.show ();
		}
		
		private void openTaskView ()
		{
			
			TaskModule.instance.show ();
			
			TaskModule.instance.checkTaskHandler ();
		}

		/// <summary>
		/// Spawns the task NPC in the player's city, replacing any earlier one, facing 180 degrees
		/// at (53, 0.1, 81). It adds the marker above its head only if some task has getFlag 0.
		/// With no task list, no NPC is made.
		/// </summary>
		private void createNPCRole(){
		
			bool showNotify = false;
			if(GameData.mainRole.taskUpdateList==null||GameData.mainRole.taskUpdateList.Count==0){
				Debug.Log("taskUpdateList is null");
				return ;
			}
			for(int i=0; i<GameData.mainRole.taskUpdateList.Count; i++){
				if(GameData.mainRole.taskUpdateList[i].getFlag == 0){
					showNotify = true;
					break;
				}
			}
			
			if (_roleNPC != null) {
				
				_roleNPC.free ();
				
				_roleNPC = null;
			}
			
			
			_roleNPC = new Role (GameConstants.NPC_NAME,null,null);
		
			_roleNPC.groupName = GameConstants.defence;
			
			_roleNPC.sprite.show ();
			
			_roleNPC.sprite.rotation = Quaternion.Euler(new Vector3(0,180,0));
			
			_roleNPC.sprite.position = new Vector3 (53, 0.1f, 81);
			
			_roleNPC.start ();
			
			
			if(!showNotify){
				return ;
			}
			
			_jianTouGo = GamePool.instance.createGameObject("SA_JianTou");
			
			GameObjectUtil.show(_jianTouGo);
			
			_jianTouGo.transform.parent = _roleNPC.sprite.getTransform();
			
			_jianTouGo.transform.localPosition = new Vector3(0,1.5f,0);
		}

		/// <summary>
		/// Returns the marker to the pool and frees the NPC; both checks make repeated calls
		/// harmless.
		/// </summary>
		private void freeNPCRole()
		{
			if(_jianTouGo != null){
				GamePool.instance.gcGameObject(_jianTouGo);
				_jianTouGo = null;
			}
			if (_roleNPC != null) {
				_roleNPC.free ();
				_roleNPC = null;
			}
		}

		private void goWorldMapClick (Events evt)
		{
			
			LoadingModule.instance.open (null, loadingGoWorldComplete);
		}
		
		private void findFightClick (Events evt)
		{
			//寻找对手
			sendFightOrder(string.Empty);
		}
		
		private void loadingGoWorldComplete (Events evt)
		{
			
			hide ();
			
			WorldMapModule.instance.show ();
		}
		
		/// <summary>
		/// These two only toggle the existing marker; they create none.
		/// </summary>
		public void hideTaskJT () 
		{
			GameObjectUtil.hide(_jianTouGo);
		}
		
		public void showTaskJT ()
		{
			GameObjectUtil.show(_jianTouGo);
		}
		
		/// <summary>
		/// Shows the decoration count against the limit for the main role's level, clamped to at
		/// least 1; for example 3 "ZhuangShi" buildings with a jingJiCount of 10 reads "3/10".
		/// </summary>
		public void refreshLeaveBuildingCount ()
		{
			
			List<SceneBuildingBean> list = null;
					
			MainRoleLevelUpXMLBean mainRoleUpBean = null;
		
			int level = GameData.mainRole.level;
					
			level = level <= 0 ? 1 : level;
					
			mainRoleUpBean = (MainRoleLevelUpXMLBean)GameData.mainRoleLevelUpXMLMap.get (level + string.Empty);
		
			if (mainRoleUpBean == null)
				return;
					
			int maxsize = mainRoleUpBean.jingJiCount;
		
			//获得装饰物的个数
			list = CitySceneManager.instance.getGoodsKindList ("ZhuangShi");
			
			int size = list.Count;
		
			_root.HappyBuildingLeave.text = size + "/" + maxsize;
		}
		
		/// <summary>
		/// A count of "0" only hides the label; its old text is left in place.
		/// </summary>
		public void changeNoReadMail (string count)
		{
		
			if (count == "0") {
				
				_root.MailNoReadCount.enabled = false;
			
			} else {
				
				_root.MailNoReadCount.enabled = true;
				
				_root.MailNoReadCount.text = count;
			}
		}
		
		public void changeReqFriendCount (int count)
		{
			
			if (count == 0) {
				
				_root.FriendRequireCount.enabled = false;
			
			} else {
				
				_root.FriendRequireCount.enabled = true;
				
				_root.FriendRequireCount.text = count.ToString ();
			}
		}
		
		public bool isPursue {
			
			get {
				return _isPursue;
			}
			set {
				_isPursue = value;
			}
		}

		public string pursueId {
			
			get {
				return _pursueId;
			}
			set {
				_pursueId = value;
			}
		}

		public string pursuePublishUid {
			
			get {
				return _pursuePublishUid;
			}
			set {
				_pursuePublishUid = value;
			}
		}
		
		/// <summary>
		/// Compares by reference with the current NPC, so a freed or replaced NPC no longer
		/// matches.
		/// </summary>
		public bool checkNPCClick(Role role){
			bool bCheck = false;
			if(role == _roleNPC){
				bCheck = true;
				Debug.Log("NPC click");
			}
			
			return bCheck;
		}

		/// <summary>
		/// Each second, compares the first task's update time with the task update interval, and
		/// sends an update request when the remaining time reads exactly "00:00".
		/// </summary>
		private void timerHandler (Events evt)
		{
			
			if (GameData.mainRole.taskUpdateList == null || GameData.mainRole.taskUpdateList.Count == 0 || GameData.mainRole.taskUpdateList[0] == null) {
				
				return;
			}
			
			string leaveTime = string.Empty;
			
			leaveTime = TimeUtil.compareTimeTwo (GameData.mainRole.taskUpdateList[0].updateTime, GameConstants.taskUpdateTime);
			
			if (leaveTime == "00:00") {
				
				RecvTaskSendBean tmpBean = new RecvTaskSendBean ();
				
				tmpBean.cmd = "taskHandler";
				
				tmpBean.handler = "updateTask";
				
				send (tmpBean);
			}
		}
	}
}
