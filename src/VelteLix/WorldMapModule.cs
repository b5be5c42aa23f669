using UnityEngine;

namespace VelteLix
{
	// The world map screen over WorldMapManager: the tile to look at can be typed in, and a tap on
	// a city opens WorldMapAlertView to attack it or look at its owner. An attack first picks the
	// soldiers and skills (PPChooseModule); the fightChoose reply calls alertFightBack, which sends
	// the attack.
	public class WorldMapModule : ModuleInterfaceNGUI
	{
		private static WorldMapModule _instance;

		// The first tile inside the map's move range.
		private static int _startTile = 2;

		private WorldMapView _root;

		private WorldMapAlertView _alertView;

		private CityBean _selectCity;

		private CityBean _fightCity;

		private bool _entered;

		public WorldMapModule()
		{
			init();
		}

		public static WorldMapModule instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new WorldMapModule();
				}
				return _instance;
			}
		}

		private void init()
		{
			// The floor pattern that WorldMapManager lays its tiles from.
			WorldMapFloorData.createData();
			initWindow("WorldMapView");
			_root = (WorldMapView)view;
			_root.layer = NUIInterface.BottomLayer;
			_root.addEvent(_root.GoButton, Events.MOUSE_CLICK, goClick);
			_root.addEvent(_root.GoCityButton, Events.MOUSE_CLICK, goCityClick);
			_root.addEvent(_root.GoSelfButton, Events.MOUSE_CLICK, goSelfClick);

			_alertView = new WorldMapAlertView();
			if(_alertView.gameObject != null)
			{
				_alertView.layer = NUIInterface.MiddleLayer;
				_alertView.addEvent(_alertView.AlertFightButton, Events.MOUSE_CLICK, alertFightClick);
				_alertView.addEvent(_alertView.LookUserButton, Events.MOUSE_CLICK, lookUserClick);
				_alertView.addEvent(_alertView.WindowBG, Events.MOUSE_CLICK, alertCloseClick);
				GameObjectUtil.hide(_alertView.gameObject);
			}
			hide();
		}

		public override void show()
		{
			base.showNoSetCamera();
			hideAlert();
			_entered = true;
			TouchControl.instance.addEventListener(Events.TOUCH_CLICK, touchClick);
			WorldMapManager.instance.addEventListener(Events.MOVE_MAP, moveMap);
			enter(_startTile, _startTile);
		}

		public override void hide()
		{
			base.hide();
			hideAlert();
			if(!_entered)
			{
				return;
			}
			_entered = false;
			TouchControl.instance.removeEventListener(Events.TOUCH_CLICK, touchClick);
			WorldMapManager.instance.removeEventListener(Events.MOVE_MAP, moveMap);
			WorldMapManager.instance.free();
		}

		// The soldiers and skills for the fight are chosen: the attack on the city goes out.
		public void alertFightBack()
		{
			if(_fightCity == null)
			{
				return;
			}
			string uid = _fightCity.uid;
			_fightCity = null;
			CityModule.instance.sendFightOrder(uid);
		}

		private void enter(int x, int y)
		{
			_root.POSX.label.text = x + string.Empty;
			_root.POSY.label.text = y + string.Empty;
			WorldMapManager.instance.enter(x, y);
		}

		// The map moved: the tile shown in the inputs follows it.
		private void moveMap(Events evt)
		{
			_root.POSX.label.text = evt.data.get("x") + string.Empty;
			_root.POSY.label.text = evt.data.get("y") + string.Empty;
		}

		private void touchClick(Events evt)
		{
			GameObject go = (GameObject)evt.data.get("go");
			if(go == null || !WorldMapManager.instance.clickCity(go))
			{
				return;
			}
			_selectCity = WorldMapManager.instance.getSelectCity();
			if(_selectCity != null && _alertView.gameObject != null)
			{
				GameObjectUtil.show(_alertView.gameObject);
				// Nobody attacks their own city.
				if(_selectCity.uid == GameData.mainRole.uid)
				{
					GameObjectUtil.hide(_alertView.AlertFightButton.gameObject);
				}
			}
		}

		private void hideAlert()
		{
			_selectCity = null;
			if(_alertView != null && _alertView.gameObject != null)
			{
				GameObjectUtil.hide(_alertView.gameObject);
			}
		}

		private void alertFightClick(Events evt)
		{
			if(_selectCity == null || StringUtil.chgSpace(_selectCity.uid) == string.Empty)
			{
				return;
			}
			_fightCity = _selectCity;
			hideAlert();
			PPChooseModule.instance.show(null);
		}

		private void lookUserClick(Events evt)
		{
			if(_selectCity == null || StringUtil.chgSpace(_selectCity.uid) == string.Empty)
			{
				return;
			}
			string uid = _selectCity.uid;
			hideAlert();
			RoleModule.instance.openRoleInfo(uid, null, true);
		}

		private void alertCloseClick(Events evt)
		{
			hideAlert();
		}

		private void goClick(Events evt)
		{
			int x = StringUtil.chgInt(_root.POSX.label.text);
			int y = StringUtil.chgInt(_root.POSY.label.text);
			enter(Mathf.Max(x, _startTile), Mathf.Max(y, _startTile));
		}

		private void goSelfClick(Events evt)
		{
			enter(_startTile, _startTile);
		}

		private void goCityClick(Events evt)
		{
			LoadingModule.instance.open(null, loadingGoCityComplete);
		}

		private void loadingGoCityComplete(Events evt)
		{
			hide();
			CityModule.instance.showCity(GameData.mainRole.uid, GameData.mainRole.screenName, null, null, GameConstants.citySceneName);
		}
	}
}
