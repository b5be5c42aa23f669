/*
 * Streams a tiled world map around the camera target. Floor tiles in a window around the target's
 * tile are taken from GamePool and placed, tiles that leave the window are returned, and city
 * markers are drawn on tiles once addCityInfo gives them a type. enter sets up state and the
 * camera and starts _timer, whose ticks call move with the target's x and z. move sends a
 * request_city_list command for tiles not asked about yet. free returns every pooled object and
 * blocks move, addCityInfo and showCity until the next enter.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace VelteLix
{
	public class WorldMapManager : EventDispatcher
	{
		private GameObject _sceneRootGameObject;
		private GameObject _currentSceneGO;
		private Events _event;
		private Timer _timer;

		//存显示的地图片的节点
		private HashMap _showMap;
		//存_cityGoMap任务数据
		private HashMap _cityMap;

		/// <summary>
		/// Maps each city GameObject created by showCity to its CityBean so clickCity can resolve a
		/// clicked object; hideCity removes the entry.
		/// </summary>
		private HashMap _cityGoMap;

		private float _oldX;
		private float _oldY;

		/// <summary>
		/// Window size in tiles. With integer halves of 3 and 2, move spans 8 columns (tile-4 to
		/// tile+3) and 5 rows (tile-2 to tile+2).
		/// </summary>
		private int _screenWidth = 7;
		private int _screenHeight = 4;

		/// <summary>
		/// World units per tile: floors sit at tile*30 on x and z, while cities and the entry
		/// camera target sit at tile*30+15, the tile centre.
		/// </summary>
		private float _floorWidth = 30;
		/// <summary>
		/// Shared scratch vector for positions, reused by enter, move and showCity.
		/// </summary>
		private Vector3 _pos = new Vector3();

		/// <summary>
		/// 进入世界地图状态
		/// </summary>
		private bool _enter;

		/// <summary>
		/// 点击的城市
		/// </summary>
		private CityBean _selectCity;

		/// <summary>
		/// 释放状态
		/// </summary>
		private bool _free;

		public WorldMapManager ()
		{
			_event = new Events();
			_sceneRootGameObject =  GameObject.Find("Scene");
			if(_sceneRootGameObject == null)
			{
				_sceneRootGameObject = new GameObject();
				_sceneRootGameObject.name = "Scene";
			}

			// The map parent is attached under the "Scene" root only when it has to be created
			// here.
			GameObject go = GameObject.Find("WorldMapScene");
			if(go == null)
			{
				go = new GameObject();
				go.transform.parent = _sceneRootGameObject.transform;
				go.name = "WorldMapScene";;
			}
			_currentSceneGO = go;

			// The timer's listener is added in enter and removed in free.
			_timer = new Timer(300,0);
		}

		private static WorldMapManager _instance = null;
		public static WorldMapManager instance
		{
			get{
				if(_instance == null)
				{
					_instance = new WorldMapManager();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Does nothing until GameData.cameraTarget exists; the target's z is used as the map's y.
		/// </summary>
		private void timerEvent(Events evt)
		{
			Vector3 pos;

			GameObject cameraTarget = GameData.cameraTarget;
			if(cameraTarget == null)
			{
				return;
			}
			pos = cameraTarget.transform.position;

			move(pos.x, pos.z);
		}

		/// <summary>
		/// 释放之前的临时数据
		/// </summary>
		private void freeOldGO()
		{
			try
			{
				ArrayList showArray = _showMap.getKeyList();
				CityBean cityBean;
				int count = showArray.Count;
				for(int i = 0;i < count;++i)
				{
					cityBean = (CityBean)_showMap.get(showArray[i]);
					if(cityBean == null)
					{
						continue;
					}

					if(cityBean.floor != null)
					{
						hideCity(cityBean);
						cityBean.floor = null;
					}

					_showMap.remove(showArray[i]);
				}

				showArray = _cityMap.getKeyList();
				count = showArray.Count;
				for(int i = 0;i < count;++i)
				{
					cityBean = (CityBean)_cityMap.get(showArray[i]);
					if(cityBean == null)
					{
						continue;
					}

					if(cityBean.floor != null)
					{
						hideCity(cityBean);
						cityBean.floor = null;
					}
					
					_cityMap.remove(showArray[i]);
				}

				_cityGoMap.clear ();
				_cityMap.clear ();
				_showMap.clear();
			}
			catch(Exception e)
			{
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
		}

		public void enter(float x, float y)
		{
			try
			{
				// Clearing _free lets move and showCity work again after a free.
				_free = false;
				// Only the first enter after construction or after free creates fresh maps, frees
				// the SceneManager scene and hooks the timer. Later calls only reposition the
				// camera.
				if(!_enter)
				{
					_cityGoMap = new HashMap();
					_cityMap = new HashMap();
					_showMap = new HashMap();
					_enter = true;
					SceneManager.instance.freeCurrentScene();
					_timer.addEventListener(Events.TIMER, timerEvent);
					_timer.start();
					freeOldGO();
				}

				TouchControl.instance.setCameraKind (GameConstants.CameraPerspective);
				TouchControl.instance.setCameraDH (45f, 60f, 1f);
				TouchControl.instance.setHeightPercent(0.7f);
				TouchControl.instance.setMoveRange (GameConstants.worldMapMoveRange);
				TouchControl.instance.setCameraToPosition();
				TouchControl.instance.setMoveEnable(true);
				TouchControl.instance.setScrollViewDragEnabled(false, false, new Rect(0, 0, 0, 0));
				GameData.cameraTarget.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
				
				// Places the target at the centre of tile (x, y); for example, x = 3 gives 3*30+15
				// = 105.
				_pos.x = x * _floorWidth + _floorWidth / 2;
				_pos.z = y * _floorWidth + _floorWidth / 2;
				_pos.y = 0;

				GameData.cameraTarget.transform.position = _pos;

				TouchControl.instance.setCameraToPosition();
				TouchControl.instance.setMaxDistance(true);

				// Called directly so tiles appear without waiting for a timer tick.
				move (_pos.x, _pos.z);
				
				LoadingModule.instance.close();
			}
			catch(Exception e)
			{
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
		}

		private void move(float x, float y)
		{
			if(_free)
			{
				Debug.Log("WorldMap already free");
				return;
			}

			// Skips an unchanged position; free resets these to zero, so the first move after the
			// next enter redraws.
			if(_oldX == x && _oldY == y)
			{
				return;
			}
			_oldX = x;
			_oldY = y;

			int startX;
			int startY;
			int endx;
			int endY;

			// The room index is the ceiling of coordinate/30. For example, x = 75 gives 2.5, which
			// is truncated to 2 and raised to 3, while x = 60 stays at 2.
			float t1 = x / _floorWidth;
			float t2 = y / _floorWidth;
			float startX2 = (float)((int)t1);
			float startY2 = (float)((int)t2);
			int startRoomX;
			int startRoomY;
			if(t1 > startX2)
			{
				startX2++;
			}
			if(t2 > startY2)
			{
				startY2++;
			}
			
			startRoomX = (int)startX2;
			startRoomY = (int)startY2;
			_event.type = Events.MOVE_MAP;
			_event.data.put ("x", startRoomX);
			_event.data.put ("y", startRoomY);
			dispatch (_event);

			// Continuing x = 75 (room 3) and y = 45 (room 2): columns run from -1, clamped to 0,
			// up to 6, and rows run from 0 to 4. Only the low side is clamped.
			startX = startRoomX - _screenWidth / 2 - 1;
			endx = startRoomX + _screenWidth / 2;
			startX = startX < 0 ? 0 : startX;

			startY = startRoomY - _screenHeight / 2;
			endY = startRoomY + _screenHeight / 2;
			startY = startY < 0 ? 0 : startY;

			// Every shown tile is first marked hidden. Tiles inside the window are marked shown
			// again below, and the rest are returned to the pool afterwards.
			ArrayList showArray = _showMap.getKeyList();
			for(int i = 0; i < showArray.Count; ++ i)
			{
				CityBean cityBean = (CityBean)_showMap.get(showArray[i]);
				if(cityBean == null)
				{
					continue;
				}
				cityBean.show = false;
			}

			string prefabName;
			GameObject floor;

			int cityCount = 0;

			for (int j = startY; j <= endY; ++j)
			{
				for (int i = startX; i <= endx; ++i)
				{
					// Tile beans are keyed "x_y" and stay in _cityMap after leaving the window, so
					// their city data and request flag are kept.
					CityBean cityBean = (CityBean)_cityMap.get(i + "_" + j);
					if(cityBean == null)
					{
						cityBean = new CityBean();
						cityBean.x = i;
						cityBean.y = j;
						_cityMap.put(i + "_" + j, cityBean);
					}

					// A floor is fetched only for a tile that has none, such as a new tile or one
					// hidden earlier. A city is drawn at once if the bean already has a type.
					if(cityBean.floor == null)
					{
						prefabName = getPrefabName(WorldMapFloorData.getFloorKind(i, j));
						floor = getFloorGameObject(prefabName);
						GameObjectUtil.show(floor);

						cityBean.floor = floor;
						cityBean.prefabName = prefabName;

						floor.transform.parent = _currentSceneGO.transform;
						_pos.x = i * _floorWidth;
						_pos.z = j * _floorWidth;
						floor.transform.position = _pos;

						if(cityBean.type != null && cityBean.type != string.Empty)
						{
							showCity(cityBean);
						}
					}

					cityBean.show = true;

					_showMap.put(i + "_" + j, cityBean);

					if(!cityBean.isFromServer)
					{
						cityCount ++;
					}
				}
			}
			//需要刷新的城市编号
			List<int> refreshCityNumList = new List<int> ();

			showArray = _showMap.getKeyList();
			for(int i = 0; i < showArray.Count; ++ i)
			{
				CityBean cityBean = (CityBean)_showMap.get(showArray[i]);
				if(cityBean == null)
				{
					continue;
				}
				if(!cityBean.show)
				{
					if(cityBean.floor != null)
					{
						hideCity(cityBean);
					}

					// Removed from the shown set only; the bean stays in _cityMap with its floor,
					// city and label cleared by hideCity.
					_showMap.remove(showArray[i]);
				}
				else if(cityBean.show && !cityBean.isFromServer)
				{
					// Each tile is requested once while _cityMap lives, encoded as x*1000+y; for
					// example, tile (3, 2) becomes 3002.
					cityBean.isFromServer = true;
					refreshCityNumList.Add(cityBean.x * 1000 + cityBean.y);
				}
			}
			requestCityList (refreshCityNumList);
		}

		private void requestCityList(List<int> citys)
		{
			// An empty list sends nothing, which happens when the window reached no unrequested
			// tiles.
			if(citys == null || citys.Count == 0)
			{
				return;
			}
			RequestCityListSendBean bean = new RequestCityListSendBean ();
			bean.cmd = "request_city_list";
			bean.citys = citys;
			GameData.socket.send(bean);
		}

		/// <summary>
		/// 点击城市
		/// </summary>
		/// <returns>是不是存在此城市</returns>
		/// <param name="go">Go.</param>
		public bool clickCity(GameObject go)
		{
			// Finds only objects created by showCity and not yet hidden. On a match the bean is
			// kept as the selection returned by getSelectCity.
			CityBean cityBean = (CityBean)_cityGoMap.get (go);

			if(cityBean == null)
			{
				return false;
			}

			_selectCity = cityBean;

			return true;
		}

		public CityBean getSelectCity()
		{
			return _selectCity;
		}

		public void addCityInfo(CityBean iCB)
		{
			if(_free)
			{
				Debug.Log("WorldMap already free");
				return;
			}
			// Only tiles already created by move can be filled; data for other coordinates is
			// dropped with a log.
			CityBean cityBean = (CityBean)_cityMap.get(iCB.x + "_" + iCB.y);
			if(cityBean == null)
			{
				Debug.Log(iCB.x + "_" + iCB.y + " cityBean is null");
				return;
			}
			cityBean.uid = StringUtil.chgSpace (iCB.uid);
			cityBean.x = iCB.x;
			cityBean.y = iCB.y;
			cityBean.type = StringUtil.chgSpace (iCB.type);
			cityBean.screenName = StringUtil.chgSpace( iCB.screenName);
			cityBean.level = iCB.level;
			cityBean.VIP = iCB.VIP;
			cityBean.lastBattleUid = StringUtil.chgSpace(iCB.lastBattleUid);
			cityBean.lastBattleScreenName = StringUtil.chgSpace( iCB.lastBattleScreenName);
			cityBean.lastBattleLevel = iCB.lastBattleLevel;
			cityBean.lastBattleVIP = iCB.lastBattleVIP;
			cityBean.winLastBattle = iCB.winLastBattle;
			cityBean.headPhotoUrl = iCB.headPhotoUrl;
			cityBean.headType = iCB.headType;
			// The fields are copied even when the map is not entered, but the city is drawn only
			// while entered and only when the tile has a floor.
			if(!_enter)
			{
				Debug.Log("离开世界地图状态");
				return;
			}

			if(cityBean.floor != null)
			{
				showCity(cityBean);
			}
		}

		private void showCity(CityBean cityBean)
		{
			if(_free)
			{
				Debug.Log("WorldMap already free");
				return;
			}

			cityBean.type = StringUtil.chgSpace (cityBean.type); 

			if(cityBean.type == string.Empty)
			{
				Debug.Log("cityBean.type is null");
				return;
			}

			// A city that already has an object is not created again, so repeated addCityInfo
			// calls do not duplicate it.
			if(cityBean.city != null)
			{
				Debug.Log("cityBean.city is null");
				return;
			}

			if(!_enter)
			{
				Debug.Log("_enter == false");
				return;
			}

			GameObject city,gameObject;
			string name = "SW_MapCity" + cityBean.type;
			
			city = GamePool.instance.createGameObject(name);
			GameObjectUtil.show(city);
			
			cityBean.city = city;
			this._cityGoMap.put (city, cityBean);
			
			city.transform.parent = _currentSceneGO.transform;
			_pos.x = cityBean.x * _floorWidth + _floorWidth / 2;
			_pos.z = cityBean.y * _floorWidth + _floorWidth / 2;
			city.transform.position = _pos;
			
			string bgName = string.Empty;
			// Picks the label background: no last battle uid gives the normal frame, otherwise the
			// win or fail frame according to winLastBattle.
			if(cityBean.lastBattleUid == string.Empty)
			{
				bgName = "UI_WMapHead_Normal";
			}
			else if(cityBean.winLastBattle)
			{
				bgName = "UI_WMapHead_Win";
			}
			else if(!cityBean.winLastBattle)
			{
				bgName = "UI_WMapHead_Fail";
			}
			
			//显示name
			string tempName = StringUtil.subString(cityBean.screenName, 10);
			// Names are cut by StringUtil.subString with 10, and ".." is appended only when that
			// cut changed the text.
			if(cityBean.screenName != tempName)
			{
				tempName += "..";
			}
			
			cityBean.label = HeadLabelManager.instance.createLabel(city, 15, bgName, false);
			cityBean.label.transform.localScale = Vector3.one * 0.12f;
			HeadLabelManager.instance.setLabelValue(cityBean.label, "HeadName", tempName);
			HeadLabelManager.instance.setLabelValue(cityBean.label, "HeadLevel", cityBean.level + string.Empty);
			
			// The photo is skipped when the url is the literal text "null".
			if(cityBean.headPhotoUrl != "null")
			{
				HeadLabelManager.instance.setTextureHead(cityBean.label, "HeadPhotoBG", cityBean.headPhotoUrl, cityBean.headType);
			}
			
			//VIP
			if(cityBean.VIP >= 1 && cityBean.VIP <= 6)
			{
				// VIP levels 1 to 6 show the sprite "vip"+level, for example "vip3"; any other
				// value hides the VIP child.
				HeadLabelManager.instance.setSprite(cityBean.label, "VIP", "vip" + cityBean.VIP);
			}
			else
			{
				gameObject = GameObjectUtil.findChild(cityBean.label, "VIP");
				if(gameObject != null)
				{
					gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Runs once until enter clears _free again; repeated calls only log. Every tile in the
		/// shown and stored maps has its pooled objects returned before the maps are cleared.
		/// </summary>
		public void free()
		{
			try
			{
				if(_free)
				{
					Debug.Log("WorldMap already free");
					return;
				}
				_free = true;
				_timer.removeEventListener (Events.TIMER, timerEvent);
				_timer.stop();
				_enter = false;
				_oldX = 0;
				_oldY = 0;
				_pos = Vector3.zero;
				_selectCity = null;

				ArrayList showArray = _showMap.getKeyList();
				CityBean cityBean;
				int count = showArray.Count;
				for(int i = 0;i < count;++i)
				{
					cityBean = (CityBean)_showMap.get(showArray[i]);
					if(cityBean == null)
					{
						continue;
					}
					
					if(cityBean.floor != null)
					{
						hideCity(cityBean);
					}
					
					_showMap.remove(showArray[i]);
				}
				
				showArray = _cityMap.getKeyList();
				count = showArray.Count;
				for(int i = 0;i < count;++i)
				{
					cityBean = (CityBean)_cityMap.get(showArray[i]);
					if(cityBean == null)
					{
						continue;
					}
					
					if(cityBean.floor != null)
					{
						hideCity(cityBean);
					}
					
					_cityMap.remove(showArray[i]);
				}

				_cityGoMap.clear ();
				_cityMap.clear ();
				_showMap.clear();
			}
			catch(Exception e)
			{
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
		}

		/// <summary>
		/// Returns the label, city and floor to their pools and drops the city from _cityGoMap so
		/// clicks on it no longer match. The nulled fields let move and showCity create them again.
		/// </summary>
		private void hideCity(CityBean cityBean)
		{
			if(cityBean.label != null)
			{
				HeadLabelManager.instance.gcLabel(cityBean.label);
			}

			if(cityBean.city != null)
			{
				_cityGoMap.remove(cityBean.city);
				GamePool.instance.gcGameObject(cityBean.city);
			}
			
			if(cityBean.floor != null)
			{
				GamePool.instance.gcGameObject(cityBean.floor);
			}

			cityBean.floor = null;
			cityBean.city = null;
			cityBean.label = null;
		}

		private string getPrefabName(int kind)
		{
			string prefabName =  "SW_WorldMap" + kind;
			return prefabName;
		}

		private GameObject getFloorGameObject(string prefabName)
		{
			GameObject go = GamePool.instance.createGameObject(prefabName);
			return go;
		}
	}
}
