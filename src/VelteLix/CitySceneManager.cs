/*
 * Keeps the city-building scene: a square grid of cells records which building GameObject occupies
 * each cell, and every building made through addGameObject is tracked in a scene list and a
 * per-library map. Placement, moves and level-ups go through addSendStatusTask, which queues one
 * pending entry per map ID; a repeating timer packs the queue into a single "up_scene_status"
 * message and clears it. _objectSendCheckMap remembers the last known level and x/z of each
 * building, so unchanged buildings are not queued again. The same instance runs a siege by
 * spawning the main attacker and queued soldiers on a second timer and handing combat to
 * CityFightControl. Syncing and tax collection happen only while _currentSceneUid equals the main
 * role's uid, which setServerBuildingList sets before rebuilding the scene.
 */
namespace VelteLix
{
	using VelteLix;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	public class CitySceneManager : EventDispatcher
	{
		/// <summary>
		/// World width of the square map. initSceneGrid reloads it from GameConstants and divides
		/// it by the cell width to size the grid.
		/// </summary>
		private float _sceneWidth = GameConstants.bigSceneWidth;
		/// <summary>
		/// Number of cells along each side of the grid, and the exclusive upper bound for every
		/// cell index that getCells and setCells accept.
		/// </summary>
		private int _cellsBorderWidth;

		private UnityEngine.GameObject _citySceneGo;

		/// <summary>
		/// Shared counter for client-made map IDs. Each use produces "C" plus the current value and
		/// then increments it. IDs that start with "C" are treated as unknown to the server:
		/// timerHandler sends them as ADD, and addSendStatusTask ignores UPDATE and REMOVE for
		/// them.
		/// </summary>
		private static int MapID = 10000;

		/// <summary>
		/// The building most recently passed to setToCellPosition. saveSelectGoPos commits its
		/// position and then clears it.
		/// </summary>
		private UnityEngine.GameObject _selectGo;

		private UnityEngine.GameObject _rootSceneGo;
		/// <summary>
		/// The building that currently has editor focus. changeEditorFocusGo compares against it to
		/// notice when focus moves away from a building.
		/// </summary>
		private UnityEngine.GameObject _focusGo;

		/// <summary>
		/// Cell colours that canAddToCells paints through CellDisplay: blue marks a cell blocked by
		/// another building, white marks a free one.
		/// </summary>
		private Color _noPassColor = Color.blue;
		private Color _passColor = Color.white;
		/// <summary>
		/// Occupancy grid indexed [x, y]. x comes from world x and y from world z, each divided by
		/// bigCellWidth. A cell holds the building that covers it, or null when it is free.
		/// </summary>
		private GameObject[,] _cells;

		/// <summary>
		/// Goods-kind names compared with ShopGoodsListBean.goodsKind. ZhangAi is the one kind that
		/// setToCellPosition requires to stand on a road.
		/// </summary>
		public static readonly string ZhuangShi = "ZhuangShi";
		public static readonly string JingJi = "JingJi";
		public static readonly string JunShi = "JunShi";
		public static readonly string ZhangAi = "ZhangAi";
		public static readonly string ShuiJing = "ShuiJing";

		/// <summary>
		/// uid of the city now shown. Whenever it differs from GameData.mainRole.uid, timerHandler,
		/// gcTax and addSendStatusTask do nothing.
		/// </summary>
		private string _currentSceneUid = string.Empty;

		/// <summary>
		/// Every building added through addGameObject, each at most once. Most lookups here scan it
		/// in order and skip null entries.
		/// </summary>
		private List<GameObject> _sceneGoList;

		private static CitySceneManager _instance;
		/// <summary>
		/// Maps a library name to the list of buildings created from that library; getLibraryGoList
		/// returns these lists.
		/// </summary>
		private HashMap _sceneGoLibKindMap;

		private Timer _timer;
		private Timer _tickTimer;
		/// <summary>
		/// Pending server updates keyed by map ID, each holding one ServerEditorBean. timerHandler
		/// sends all of them and then empties the map.
		/// </summary>
		private HashMap _sendTaskMap;
		/// <summary>
		/// Last known server-side state (map ID, level, x/z) of each building. It is seeded from
		/// the server list and updated on each queued send, and it suppresses duplicate sends and
		/// catches moved buildings.
		/// </summary>
		private HashMap _objectSendCheckMap;

		private CityFightControl _fightControl;

		private List<StandPositionBean> _standDefenceList = new List<StandPositionBean>();

		private string _fightUid = string.Empty;

		private Role _mainAttacker;
		/// <summary>
		/// Goods entry for the main attacker's gun; getMainRoleSkillModule reads its skill name. It
		/// is set by putAttacker and replaced by mainAttackerChangeGun.
		/// </summary>
		private ShopGoodsListBean _gunGoodsListBean = null;


		private bool _isStartAttack;

		private Timer _putSoldierTimer;
		/// <summary>
		/// Soldiers waiting to be spawned; putSoldierTimerHandler takes them from the front, one
		/// per side per tick.
		/// </summary>
		private List<ShiBingBean> _noPutAttackerList;

		private List<ShiBingBean> _noPutDefenceList;

		/// <summary>
		/// Lazily created on first access. The constructor runs init, so that first access also
		/// creates the scene GameObjects, the timers and the grid.
		/// </summary>
		public static CitySceneManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new CitySceneManager();
				}
				return _instance;
			}
		}

		/// <summary>
		/// 场景的根节点
		/// </summary>
		public UnityEngine.GameObject rootSceneGo
		{
			get { return _rootSceneGo; }
		}

		public CitySceneManager()
		{
			init();
		}

		/// <summary>
		/// Sets up shared state in a required order. The maps and lists come first, then the three
		/// timers, then the scene root and the city node, then the fight control bound to that
		/// node. Sync is started before the grid is allocated.
		/// </summary>
		private void init()
		{
			_sendTaskMap = new HashMap();
			_objectSendCheckMap = new HashMap();

			
			_sceneGoList = new List<GameObject>();
			_sceneGoLibKindMap = new HashMap();

			// Scene sync timer driving timerHandler. The three timers take 1000, 100 and 200 as
			// their first Timer argument.
			_timer = new Timer(1000, 0);
			_timer.addEventListener(Events.TIMER, timerHandler);

			_putSoldierTimer = new Timer(100, 0);
			_putSoldierTimer.addEventListener(Events.TIMER, putSoldierTimerHandler);

			_tickTimer = new Timer(200, 0);
			_tickTimer.addEventListener(Events.TIMER, tick);
			

			// Reuses an existing object named "Scene" as the root, or creates one, so the city
			// node always has a parent.
			_rootSceneGo = GameObject.Find("Scene");
			if (_rootSceneGo == null)
			{
				_rootSceneGo = new GameObject();
				_rootSceneGo.name = "Scene";
			}

			// The city node is the parent of every building that addGameObject creates.
			_citySceneGo = new GameObject();
			_citySceneGo.name = GameConstants.citySceneName;
			_citySceneGo.transform.parent = _rootSceneGo.transform;
			UnityEngine.Object.DontDestroyOnLoad(_citySceneGo);
			
			// CityFightControl keeps the attacker, army, building and landmine lists that the
			// combat methods below delegate to.
			_fightControl = new CityFightControl();
			_fightControl.init(_citySceneGo);
			_fightControl._findBuilding = true;

			// Routes skill events that arrive through GameData to the fight control.
			GameData.newRecvSkillEvent = _fightControl.newRecvSkillEvent;

			/** 保存没有放置到场景上的士兵 */
			_noPutAttackerList = new List<ShiBingBean>();
			_noPutDefenceList = new List<ShiBingBean>();




			startSendTime();

			initSceneGrid();
		}

		/// <summary>
		/// Rebuilds the grid from the current constants, for example a width of 100 with a cell
		/// width of 2 gives 50 cells per side. The int cast drops any partial cell at the edge. The
		/// new array is empty, so existing buildings lose their occupancy until refreshWalkable
		/// re-adds them.
		/// </summary>
		public void initSceneGrid()
		{
			Debug.Log("初期化场景网格数据");
			_sceneWidth = GameConstants.bigSceneWidth;
			_cellsBorderWidth = (int)(_sceneWidth / GameConstants.bigCellWidth);
			_cells = new GameObject[_cellsBorderWidth, _cellsBorderWidth];
		}

		/// <summary>
		/// 获取城建场景的GameObject
		/// </summary>
		/// <returns></returns>
		public UnityEngine.GameObject getCitySceneGo()
		{
			return _citySceneGo;
		}

		/// <summary>
		/// 标准的防守位置列表
		/// </summary>
		public List<StandPositionBean> standDefenceList
		{
			get { return _standDefenceList; }
		}

		/// <summary>
		/// 启动场景数据定时同步
		/// </summary>
		public void startSendTime()
		{
			// The timer is reset before it is started, so restarting sync begins a fresh period.
			_timer.reset();
			_timer.start();
		}

		/// <summary>
		/// 停止场景数据定时同步
		/// </summary>
		public void stopSendTime()
		{
			_timer.reset();
			_timer.stop();
		}

		/// <summary>
		/// 服务端发送来的 建筑升级信息
		/// </summary>
		/// <param name="mapID"></param>
		/// <param name="level"></param>
		public void serverLevelUpReturn(string mapID, int level)
		{
			// Applies a server-confirmed level to every scene building whose map ID matches; the
			// loop does not stop at the first match. The change is local only and queues no send.
			// When the building is the barracks, its level is also copied onto the main role.
			SceneBuildingBean sceneBuildingBean = null;
			GameObject buildingGo;
			int count = _sceneGoList.Count;
			for (int i = 0; i < count; i++)
			{
				buildingGo = _sceneGoList[i];

				if (buildingGo == null)
				{
					continue;
				}

				sceneBuildingBean = GameUtil.getBuildBean(buildingGo);
				if (sceneBuildingBean == null)
				{
					continue;
				}

				if (sceneBuildingBean.mapID == mapID)
				{
					sceneBuildingBean.level = level;

					/** 如果升级的是兵营，则修改兵营等级 */
					if (sceneBuildingBean.goodsID == GameConstants.bingYingGoodsID)
					{
						GameData.mainRole.bingYingLevel = level;
					}
				}
			}



		}

		/// <summary>
		/// Replaces a client-made ID (one that starts with "C") with the ID the server assigned, in
		/// three places: the building beans, the pending send tasks and the first column of the
		/// main role's building rows. _objectSendCheckMap is left as it is.
		/// </summary>
		public void changeMapID(string serverMapID, string clientMapID)
		{
			SceneBuildingBean sceneBuildingBean = null;
			GameObject buildingGo;

			ServerEditorBean serverEditorBean = null;
			ArrayList keyList = null;

			int count = _sceneGoList.Count;
			for (int i = 0; i < count; i++)
			{
				buildingGo = _sceneGoList[i];
				if (buildingGo == null)
				{
					continue;
				}

				sceneBuildingBean = GameUtil.getBuildBean(buildingGo);
				if (sceneBuildingBean == null)
				{
					continue;
				}

				if (sceneBuildingBean.mapID == clientMapID)
				{
					sceneBuildingBean.mapID = serverMapID;
				}
			}

			keyList = (ArrayList)_sendTaskMap.getKeyList();
			for (int i = 0; i < keyList.Count; i++)
			{
				serverEditorBean = (ServerEditorBean)_sendTaskMap.get(keyList[i]);
				if (serverEditorBean == null)
				{
					continue;
				}

				if (serverEditorBean.mapID == clientMapID)
				{
					// Pending tasks are keyed by map ID, so the entry is moved from the old key to
					// the new one and its bean is relabelled.
					_sendTaskMap.remove(clientMapID);
					_sendTaskMap.put(serverMapID, serverEditorBean);

					serverEditorBean.mapID = serverMapID;
				}
			}

			/** 更新服务端建筑列表 */
			List<string[]> buildingList = GameData.mainRole.buildingList;
			if (buildingList != null)
			{
				string[] strList = null;
				string tempMapID = string.Empty;
				for (int i = 0; i < buildingList.Count; i++)
				{
					strList = buildingList[i];
					if (strList == null)
					{
						continue;
					}

					tempMapID = StringUtil.chgSpace(strList[0]);
					if (tempMapID == clientMapID)
					{
						int index = 0;
						// Only column 0 of the row, the map ID, is rewritten; the other columns
						// stay as they were.
						strList[index++] = serverMapID;
					}
				}
			}
		}

		/// <summary>
		/// Runs on each sync tick, and only while the player's own city is shown. It first packs
		/// every pending task into one message. It then scans the buildings for positions that no
		/// longer match _objectSendCheckMap and queues those, so they go out on the next tick.
		/// </summary>
		private void timerHandler(Events evt)
		{
			ServerEditorBean serverEditorBean = null;
			SceneBuildingBean sceneBuildingBean = null;
			AIBuildingBean aiBuildingBean = null;

			List<string[]> buildingList = null;

			ArrayList keyArray = null;

			GameObject go = null;

			string[] sceneBuildingItems = null;

			if (GameData.mainRole.uid != _currentSceneUid)
			{
				return;
			}


			keyArray = (ArrayList)_sendTaskMap.getKeyList();

			//构造 应该传个服务端的 场景数据字符串
			if (keyArray != null)
			{
				buildingList = new List<string[]>();

				for (int i = 0; i < keyArray.Count; i++)
				{
					serverEditorBean = ((ServerEditorBean)_sendTaskMap.get(keyArray[i]));
					if (serverEditorBean == null)
					{
						continue;
					}


					// A map ID that still starts with "C" has never been confirmed by the server,
					// so it is always sent as an ADD, whatever kind was queued.
					if (serverEditorBean.mapID.IndexOf("C") == 0)
					{
						serverEditorBean.kind = ServerEditorBean.ADD;
					}


					//获取建筑的状态数据信息
					aiBuildingBean = BuildingAIManager.instance.getBuildingBean(serverEditorBean.go);
					if (aiBuildingBean != null)
					{
						serverEditorBean.data = aiBuildingBean.toString();
					}
					else
					{
						serverEditorBean.data = string.Empty;
					}

					//关联完成 只需要发送场景建筑数据中的 建筑mapid 和 建筑位置就可以了
					int index = 0;
					// Each row has seven columns in a fixed order: kind, mapID, goodsID, x, z,
					// data, level. The server reads them by position, so the order must not
					// change.
					sceneBuildingItems = new string[7];
					sceneBuildingItems[index++] = serverEditorBean.kind;
					sceneBuildingItems[index++] = serverEditorBean.mapID;
					sceneBuildingItems[index++] = serverEditorBean.goodsID;
					sceneBuildingItems[index++] = serverEditorBean.pos.x + string.Empty;
					sceneBuildingItems[index++] = serverEditorBean.pos.z + string.Empty;
					sceneBuildingItems[index++] = serverEditorBean.data;
					sceneBuildingItems[index++] = serverEditorBean.level + string.Empty;

					buildingList.Add(sceneBuildingItems);
				}

				// Nothing is sent when no pending task produced a row. The pending map is still
				// cleared below.
				if (buildingList != null && buildingList.Count > 0)
				{
					UpSceneStatusSendBean upSceneStatusSendBean = new UpSceneStatusSendBean();
					upSceneStatusSendBean.cmd = "up_scene_status";
					upSceneStatusSendBean.list = StringUtil.listArrayTolistString(buildingList);
					if (CityModule.instance.isEditorModule)
					{
						upSceneStatusSendBean.sceneKind = GameConstants.citySceneKind;
					}
					else
					{
						upSceneStatusSendBean.sceneKind = GameConstants.citySceneKind;
					}

					GameData.socket.send(upSceneStatusSendBean);
				}

				keyArray.Clear();
				_sendTaskMap.clear();
			}

			//没有移动过的建筑 一直检测 
			for (int i = 0; i < _sceneGoList.Count; i++)
			{
				// A building whose x or z differs from its recorded state is queued as an UPDATE.
				// For example, a building recorded at (10, 0, 20) and dragged to (12, 0, 20) is
				// queued here, and addSendStatusTask then records x 12 so it is not queued again.
				go = _sceneGoList[i];
				if (go == null)
				{
					continue;
				}

				sceneBuildingBean = GameUtil.getBuildBean(go);
				if (sceneBuildingBean == null)
				{
					continue;
				}

				serverEditorBean = (ServerEditorBean)_objectSendCheckMap.get(sceneBuildingBean.mapID);
				if (serverEditorBean == null)
				{
					continue;
				}

				Vector3 objectPos = go.transform.position;
				if (objectPos.x != serverEditorBean.pos.x
					|| objectPos.z != serverEditorBean.pos.z)
				{
					addSendStatusTask(go, ServerEditorBean.UPDATE);
				}
			}
		}

		/// <summary>
		/// 网格寻找空位 左下右上
		/// </summary>
		/// <param name="cellW"></param>
		/// <param name="cellH"></param>
		public Vector3 findSpace(Vector3 worldPos, int cellW, int cellH)
		{
			//中心点所在单元格序号
			int centerX = (int)(worldPos.x / GameConstants.bigCellWidth);
			// Converts the search centre to cell indices by truncation. The search then walks
			// square rings outward from that cell and returns the first cell that can anchor a
			// cellW by cellH rectangle, checked with checkRectCanSet.
			int centerY = (int)(worldPos.z / GameConstants.bigCellWidth);

			// Failure result (-1, 0, -1). On success x and z become the centre of the anchor cell,
			// which is the lower-left cell of the rectangle, not the rectangle's centre.
			Vector3 resultPos = Vector3.one;
			resultPos.x = resultPos.y = resultPos.z = -1;
			resultPos.y = 0;

			//层数
			int layerCount = centerX;
			// The number of rings is the largest distance from the centre cell to any grid edge.
			// For a 50-cell grid and centre (5, 3) that is max(5, 45, 3, 47) = 47.
			layerCount = layerCount < _cellsBorderWidth - centerX ? _cellsBorderWidth - centerX : layerCount;
			layerCount = layerCount < centerY ? centerY : layerCount;
			layerCount = layerCount < _cellsBorderWidth - centerY ? _cellsBorderWidth - centerY : layerCount;
			int currentLayer = 0;
			int resultX = -1;
			int resultY = -1;

			int startX = 0, startY = 0, endX = 0, endY = 0;
			// Ring r covers the cells from centre - r to centre + r on both axes. Ring 0 is the
			// centre cell alone: the side loops are empty there, and the top loop checks the same
			// cell again. Each ring checks the bottom row left to right, the right column upward,
			// the top row right to left and the left column downward, and the corner cells are
			// visited by the row loops.
			for (int i = 0; i < layerCount; i++)
			{
				/** 找到 左下角和右上角 */
				startY = centerY - currentLayer;
				endY = centerY + currentLayer;
				startX = centerX - currentLayer;
				endX = centerX + currentLayer;

				/** 遍历底边 从左到右 */
				for (int x = startX; x <= endX; x++)
				{
					if (checkRectCanSet(x, startY, cellW, cellH))
					{
						resultX = x;
						resultY = startY;
						break;
					}
				}

				if (resultX >= 0 && resultY >= 0)
				{
					break;
				}

				/** 遍历右边 从下到上，不包含右下角 */
				for (int y = startY + 1; y <= endY - 1; y++)
				{
					if (checkRectCanSet(endX, y, cellW, cellH))
					{
						resultX = endX;
						resultY = y;
						break;
					}
				}

				if (resultX >= 0 && resultY >= 0)
				{
					break;
				}

				/** 遍历顶边 从右到左 */
				for (int x = endX; x >= startX; x--)
				{
					if (checkRectCanSet(x, endY, cellW, cellH))
					{
						resultX = x;
						resultY = endY;
						break;
					}
				}

				if (resultX >= 0 && resultY >= 0)
				{
					break;
				}

				/** 遍历左边 从上到下，不包含左上 */
				for (int y = endY - 1; y >= startY + 1; y--)
				{
					if (checkRectCanSet(startX, y, cellW, cellH))
					{
						resultX = startX;
						resultY = y;
						break;
					}
				}

				if (resultX >= 0 && resultY >= 0)
				{
					break;
				}

				currentLayer++;
			}



			if (resultX == -1 || resultY == -1)
			{
				return resultPos;
			}

			// Example: with cell width 2 and anchor cell (6, 2), the result is (13, 0, 5).
			resultPos.x = (resultX + 0.5f) * GameConstants.bigCellWidth;
			resultPos.z = (resultY + 0.5f) * GameConstants.bigCellWidth;

			return resultPos;
		}

		/// <summary>
		/// The rectangle spans [startX, startX + cellW) by [startY, startY + cellH). It fails if
		/// any part lies outside the grid, for example startX 48 with cellW 3 on a 50-cell grid, or
		/// if any covered cell is occupied. A zero size inside the grid passes because the loops do
		/// not run.
		/// </summary>
		private bool checkRectCanSet(int startX, int startY, int cellW, int cellH)
		{
			int endX = startX + cellW;
			int endY = startY + cellH;

			GameObject gameObject = null;
			if (startX < 0 || startY < 0 || endX > _cellsBorderWidth || endY > _cellsBorderWidth)
			{
				return false;
			}

			for (int i = startX; i < endX; i++)
			{
				for (int j = startY; j < endY; j++)
				{
					gameObject = getCells(i, j);
					if (gameObject != null)
					{
						return false;
					}
				}
			}

			return true;
		}

		public void start()
		{
			// Starts the fight control and restarts scene sync. stop below also ends any running
			// attack.
			_fightControl.start();

			startSendTime();

		}

		public void stop()
		{
			_fightControl.stop();
			stopAttack();
			stopSendTime();
		}

		public string currentSceneUid
		{
			get { return _currentSceneUid; }

			set
			{
				_currentSceneUid = value;
			}
		}

		/// <summary >
		///
		/// </summary>
		/// <param name="range">范围</param>
		/// <param name="groupName">分组名</param>
		/// <param name="srcPosition">查询的起始点</param>
		/// <param name="isFriend">true:查询友军 false:查询敌军</param>
		/// <returns></returns>
		public List<Role> findRangeRole(string groupName, Vector3 srcPosition, float range, bool isFriend)
		{
			// Combat queries and tower, army and attacker registration below are passed straight
			// to CityFightControl. addArmy and addAttacker ignore a null role.
			return _fightControl.findRangeRole(groupName, srcPosition, range, isFriend);
		}

		/** 返回定义好的查询攻击目标的方法 */
		public Dispatcher.Method findRoleMethod
		{
			get
			{
				return _fightControl.findRoleMethod;
			}
		}

		/// <summary>
		/// 添加动态基地车
		/// </summary>
		/// <param name="go"></param>
		/// <param name="goodsListBean"></param>
		public void addTower(GameObject go, ShopGoodsListBean goodsListBean)
		{
			_fightControl.addTower(go, goodsListBean);
		}

		/// <summary>
		/// 移除炮塔物体
		/// </summary>
		/// <param name="go"></param>
		public void removeTower(GameObject go)
		{
			_fightControl.removeTower(go);
		}

		/// <summary>
		/// 往防守方加卒
		/// </summary>
		/// <param name="role"></param>
		public void addArmy(Role role)
		{
			if (role == null)
			{
				return;
			}

			_fightControl.addArmy(role);
		}

		/// <summary>
		/// 往进攻放加卒
		/// </summary>
		/// <param name="role"></param>
		/// <param name="isMainAttacker"></param>
		public void addAttacker(Role role, bool isMainAttacker = false)
		{
			if (role == null)
			{
				return;
			}

			_fightControl.addAttacker(role, isMainAttacker);
		}

		public void removeArmy(Role army)
		{
			_fightControl.removeArmy(army);
		}

		public void removeAttacker(Role attacker)
		{
			_fightControl.removeAttacker(attacker);
		}

		/** 地雷 */

		public Role addLandmine(Role role)
		{
			return _fightControl.addLandmine(role);
		}

		public void removeLandmine(Role role)
		{
			_fightControl.removeLandmine(role);
		}

		public List<Role> landmineList
		{
			get { return _fightControl.landmineList; }
		}

		public string fightUid
		{
			get { return _fightUid; }
			set { _fightUid = value; }
		}

		/** 在场景上添加战斗道具，如墙壁，地雷, 特效 等等 */
		private void createFightChildObject(string libName, Vector3 pos, Vector3 rat, Vector3 scale)
		{
			GameObject tempGo;
			// A fresh client map ID is used, so addSendStatusTask treats this object as not yet
			// known to the server.
			string mapID = "C" + MapID++;
			tempGo = addGameObject(mapID, libName);
			if (tempGo == null)
			{
				return;
			}

			// Position, scale and rotation are applied first. setToCellPosition then snaps x and z
			// to a cell centre and records occupancy.
			tempGo.transform.position = pos;
			tempGo.transform.localScale = scale;
			tempGo.transform.rotation = Quaternion.Euler(rat);

			setToCellPosition(tempGo, pos);
		}

		/// <summary>
		/// 进攻方放兵
		/// </summary>
		public bool putAttacker(List<ShiBingBean> defenceShiBingList)
		{
			// Starts a siege. The role level must exist in mainRoleLevelUpXMLMap, otherwise
			// nothing is spawned and the result is false. The parameter holds the defending
			// soldiers, who are queued for gradual spawning; the attacker queue is not filled
			// here.
			if (defenceShiBingList == null)
			{
				Debug.Log("defenceShiBingList is null");
				return false;
			}

			ShiBingBean shiBingBean;

			MainRoleLevelUpXMLBean mainRoleLevelUpXMLBean = GameData.mainRoleLevelUpXMLMap.get(GameData.mainRole.level + string.Empty) as MainRoleLevelUpXMLBean;
			if (mainRoleLevelUpXMLBean == null)
			{
				Debug.Log("No find main role level : " + GameData.mainRole.level);
				return false;
			}

			/** 放一个主角到场景上，后续所有的士兵都要跟随这个士兵，并且不受伤害于死亡，这个士兵要移动到防守士兵集群的中央，然后固定在该位置 */
			ShiBingBean mainRoleShiBingBean = new ShiBingBean();
			mainRoleShiBingBean.level = GameData.mainRole.level;
			mainRoleShiBingBean.gunGoodsID = GameData.mainRole.gun;
			mainRoleShiBingBean.groupName = GameConstants.attack;

			_mainAttacker = new Role(GameConstants.mainRoleLibrary);
			_mainAttacker.groupName = GameConstants.attack;
			_mainAttacker.subGroupName = GameConstants.mainSoldier;

			_mainAttacker.gunGoodsID = GameData.mainRole.gun;

			_mainAttacker.sprite.position = GameData.fightRoleStartPosition;

			/** 世界中要显示最新的主角属性 */
			_mainAttacker.maxHP = _mainAttacker.xml.hp + mainRoleLevelUpXMLBean.hp; //勇猛属性

			_mainAttacker.sprite.show();

			GameUtil.setShiBingBean(_mainAttacker.sprite.unityGO, mainRoleShiBingBean);

			_mainAttacker.start();

			addAttacker(_mainAttacker, true);

			_mainAttacker.moveAroundFixed = false;
			_mainAttacker.fixedPosition = Vector3.zero;

			_gunGoodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(GameData.mainRole.gun);

			// The spawn timer starts before the defence queue is filled below. Its handler only
			// takes soldiers when a queue is non-empty.
			_putSoldierTimer.start();


			/** 把防守的士兵信息保存起来 */
			_noPutDefenceList.Clear();
			// Each input bean gets groupName set to defence and is copied into the queue once per
			// soldier in its count. The check against maxOutDefenceCount stops copying the current
			// bean once the queue has reached that size.
			for (int i = 0; i < defenceShiBingList.Count; i++)
			{
				shiBingBean = defenceShiBingList[i];
				shiBingBean.groupName = GameConstants.defence;
				for (int k = 0; k < shiBingBean.count; k++)
				{
					_noPutDefenceList.Add(shiBingBean.copy());
					if (_noPutDefenceList.Count >= GameConstants.maxOutDefenceCount)
					{
						break;
					}
				}
			}


			Debug.Log("defenceShiBingList:" + defenceShiBingList.Count);

			return true;
		}

		/// <summary>
		/// 保证屏幕上始终显示 maxOutDefenceCount，maxOutAttackerCount人
		/// 双方的兵都源源不断，分开开始放
		/// </summary>
		/// <param name="evt"></param>
		private void putSoldierTimerHandler(Events evt)
		{
			// Once both queues are empty the timer stops. The rest of this tick then finds nothing
			// to spawn.
			if (_noPutAttackerList.Count == 0 && _noPutDefenceList.Count == 0)
			{
				_putSoldierTimer.stop();
				Debug.Log("put soldier timer stop");
			}


			ShiBingBean tempShiBingBean;
			// Spawns at most one soldier per side each tick, and only while that side has fewer
			// living soldiers on the field than its cap. For example, with an attacker cap of 10
			// and 10 attackers alive, no attacker is spawned until roleDead removes one.
			if (_fightControl._attackerList.Count < GameConstants.maxOutAttackerCount
				&& _noPutAttackerList.Count > 0)
			{
				tempShiBingBean = _noPutAttackerList[0];
				_noPutAttackerList.RemoveAt(0);

				putSoldier(tempShiBingBean);
			}

			if (_fightControl._armyList.Count < GameConstants.maxOutDefenceCount
				&& _noPutDefenceList.Count > 0)
			{
				tempShiBingBean = _noPutDefenceList[0];
				_noPutDefenceList.RemoveAt(0);

				putSoldier(tempShiBingBean);
			}
		}

		/// <summary>
		/// 放置一个士兵
		/// </summary>
		/// <returns></returns>
		public Role putSoldier(ShiBingBean shiBingBean)
		{
			// The bean's x and y become world x and z. A level of zero or less is changed to 1 on
			// the bean itself. The result is null when the gun's goods entry is missing, and no
			// role is created in that case.
			Vector3 pos = new Vector3(shiBingBean.x, 0, shiBingBean.y);
			shiBingBean.level = shiBingBean.level <= 0 ? 1 : shiBingBean.level;

			ShopGoodsListBean gunGoodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(shiBingBean.gunGoodsID);
			if (gunGoodsListBean == null)
			{
				return null;
			}

			Role tempRole = new Role(gunGoodsListBean.libName);
			tempRole.groupName = shiBingBean.groupName;
			tempRole.subGroupName = GameConstants.followSoldier;

			tempRole.gunGoodsID = shiBingBean.gunGoodsID;

			tempRole.sprite.position = pos;

			tempRole.sprite.show();
			GameUtil.setShiBingBean(tempRole.sprite.unityGO, shiBingBean);

			tempRole.start();

			// Attackers face 0° and join the attacker list; everyone else faces 180° and joins the
			// defending army. The AI is started only after the role has been registered.
			if (shiBingBean.groupName == GameConstants.attack)
			{
				tempRole.sprite.rotation = Quaternion.Euler(Vector3.zero);

				addAttacker(tempRole, false);
			}
			else
			{
				tempRole.sprite.rotation = Quaternion.Euler(new Vector3(0, 180, 0));

				addArmy(tempRole);
			}

			tempRole.ai.start();

			Debug.Log("putSoldier : " + gunGoodsListBean.libName);

			return tempRole;
		}

		/// <summary>
		/// 进攻方的主角 换枪(已经扣除金钱了)
		/// </summary>
		/// <param name="gunGoodsListBean"></param>
		public void mainAttackerChangeGun(ShopGoodsListBean gunGoodsListBean)
		{
			// Expects the main attacker to exist, as set up by putAttacker. The camera switches
			// weapon first. The old AI is freed before the new one is created by class name, and
			// if that creation fails the role is left with no AI and the stored gun is not
			// updated.
			if (gunGoodsListBean == null)
			{
				return;
			}


			Role tempMainRole = this.mainAttacker;

			TPSCameraManager.instance.changeWeapon(gunGoodsListBean.goodsID);


			AiInterface tempAiInterface = null;

			if (tempMainRole.ai != null)
			{
				tempMainRole.ai.free();
				tempMainRole.ai = null;
			}

			tempAiInterface = (AiInterface)ClassUtil.getClass(gunGoodsListBean.ai);
			if (tempAiInterface == null)
			{
				Debug.Log("ai class is null, ai:" + gunGoodsListBean.ai);
				return;
			}

			tempMainRole.ai = tempAiInterface;
			tempAiInterface.role = tempMainRole;
			tempAiInterface.isRole = true;
			// The new AI gets the same target-finding method that the fight control provides to
			// every role.
			tempAiInterface.findRoleMethod = findRoleMethod;

			if (tempAiInterface.isStart == false)
			{
				tempAiInterface.start();
			}

			_gunGoodsListBean = gunGoodsListBean;

		}

		public Role mainAttacker
		{
			get { return _mainAttacker; }
		}

		/// <summary>
		/// 开始攻城
		/// </summary>
		public void startAttack(string fighterUid)
		{

			// Records the fight uid, listens for deaths from the fight control and starts the
			// 200-period tick that drives landmines.
			_fightUid = fighterUid;

			_isStartAttack = true;

			_fightControl.addEventListener(Events.DEAD, roleDead);

			_tickTimer.start();

			Debug.Log("startAttack : fightUid:" + _fightUid);
		}

		/// <summary>
		/// 停止攻城
		/// </summary>
		public void stopAttack()
		{


			// Stops soldier spawning and the tick, clears the attack flag and gives touch movement
			// back to the player.
			_putSoldierTimer.stop();
			TouchControl.instance.setMoveEnable(true);

			_isStartAttack = false;

			_tickTimer.stop();

			Debug.Log("stopAttack : fightUid:" + _fightUid);
		}

		/** 开始战斗后，才定时整理特效，技能等逻辑 */
		private void tick(Events evt)
		{
			// On each tick during an attack, every landmine that is not dead plays its explosion
			// skill. The count is taken once, before the loop.
			Role tempMine;
			List<Role> mineList = landmineList;
			if (mineList != null && mineList.Count > 0)
			{
				int count = mineList.Count;
				for (int i = 0; i < count; i++)
				{
					tempMine = mineList[i];
					if (tempMine == null || tempMine.isDead)
					{
						continue;
					}

					//地雷爆炸
					tempMine.playSkill("地雷爆炸", true);
				}
			}
		}

		/// <summary>
		/// 是否正在攻城，显示 取消攻击按钮
		/// </summary>
		/// <returns></returns>
		public bool isAttackCity()
		{
			return _isStartAttack;
		}

		/// <summary>
		/// 点击场景的回调
		/// </summary>
		/// <param name="evt"></param>
		public void touchClick(Events evt)
		{
			_fightControl.touckClick(evt);
		}

		/// <summary>
		/// 获取实时的玩家当前时间 
		/// 获取实时的士兵位置和是否固定
		/// </summary>
		public void updateShiBing(int id, int level, float x, float y, string standMapID)
		{
			// Copies a server update onto every soldier in the main role's list that has this id.
			// An empty standMapID pins the soldier's role at (x, 0, y) and makes it move around
			// that point; any other value releases it.
			List<ShiBingBean> shiBingListList = GameData.mainRole.shiBingList;
			if (shiBingListList == null)
			{
				return;
			}

			ShiBingBean tempShiBingBean = null;
			Role role = null;
			for (int i = 0; i < shiBingListList.Count; i++)
			{
				tempShiBingBean = shiBingListList[i];
				if (tempShiBingBean == null)
				{
					continue;
				}

				if (tempShiBingBean.id == id)
				{
					tempShiBingBean.x = x;
					tempShiBingBean.y = y;
					tempShiBingBean.standMapID = standMapID;

					/** 更新士兵在途中的最新绑定信息 */
					role = tempShiBingBean.role;
					if (role == null)
					{
						Debug.Log("shiBingBean.role is null");
						continue;
					}

					if (tempShiBingBean.standMapID == string.Empty)
					{
						tempShiBingBean.role.fixedPosition = new Vector3(tempShiBingBean.x, 0, tempShiBingBean.y);
						tempShiBingBean.role.moveAroundFixed = true;
					}
					else
					{
						tempShiBingBean.role.fixedPosition = Vector3.zero;
						tempShiBingBean.role.moveAroundFixed = false;
					}

				}

			}

		}

		public SkillModule getMainRoleSkillModule()
		{
			SkillModule skillModule = null;

			if (_mainAttacker != null)
			{
				// Plays the current gun's skill on the main attacker with false as the second
				// argument. The result is null when there is no main attacker.
				skillModule = _mainAttacker.playSkill(_gunGoodsListBean.skillName, false);
			}


			return skillModule;
		}

		public void sceneRoleDead(Role role)
		{
			// Wraps the role in an event under the key "role", the same key roleDead reads. The
			// fight control's skill-death handling runs before its own roleDead.
			Events tempEvent = new Events();
			tempEvent.data.put("role", role);
			_fightControl.skillFightDead(tempEvent);
			_fightControl.roleDead(tempEvent);
		}

		public void roleDead(Events evt)
		{
			// Handler for Events.DEAD. The death of the main attacker ends the attack. The role is
			// taken off all three fight lists, which lets the spawn timer refill that side, and
			// the same event is dispatched again to this manager's listeners.
			Role role = (Role)evt.data.get("role");
			if (role == null)
			{
				return;
			}

			if (role == mainAttacker)
			{
				stopAttack();
				Debug.Log("main role is dead");
			}

			_fightControl._armyList.Remove(role);
			_fightControl._attackerList.Remove(role);
			_fightControl._buildingList.Remove(role);

			dispatch(evt);
		}

		/// <summary>
		/// 获取防守士兵集合
		/// </summary>
		/// <returns></returns>
		public List<Role> getArmyList()
		{
			return _fightControl._armyList;
		}

		/// <summary>
		/// 获取进攻士兵集合
		/// </summary>
		/// <returns></returns>
		public List<Role> getAttackerList()
		{
			return _fightControl._attackerList;
		}

		/// <summary>
		/// 获取防守建筑物集合
		/// </summary>
		/// <returns></returns>
		public List<Role> getBuildingList()
		{
			return _fightControl._buildingList;
		}

		/// <summary>
		/// 服务器上的 city_show 协议返回 城市中的防守方城市的 建筑列表
		/// 备注：样子都是 productionLib 的clone数据， 为了每次敌军都是最新的建筑
		/// </summary>
		/// <returns></returns>
		public void setServerBuildingList(string uid, string roleKind, string screenName, int roleLevel, List<string[]> sceneList, List<string[]> roadList)
		{
			// Loads a city from the server. Each row is read by position as mapID, goodsID, level,
			// x, y (used as world z), moneyCount, fullHPPercent and status. Rows whose goods are
			// unknown, or whose building cannot be created, are skipped.
			ShopGoodsListBean shopGoodsListBean;

			ServerEditorBean serverEditorBean = null;

			AIBuildingBean aiBuildingBean;
			SceneBuildingBean sceneBuildingBean;

			string mapID, goodsID, goodsStatus;
			int index, level, moneyCount;
			float x, y, fullHPPercent;

			string[] strItem = null;

			try
			{
				//场景上在一个角标位置放一个头像和等级
				CityHeadManager.instance.createRole(uid, roleKind, screenName, roleLevel);

				// The uid is stored and the scene freed before the null or empty-uid check. Such a
				// call therefore still shows the head icon and leaves an empty scene.
				_currentSceneUid = uid;

				freeScene();

				if (sceneList == null || uid == string.Empty)
				{
					return;
				}

				for (int i = 0; i < sceneList.Count; i++)
				{
					strItem = sceneList[i];
					if (strItem == null)
					{
						continue;
					}

					index = 0;
					mapID = StringUtil.chgSpace(strItem[index++]);
					goodsID = StringUtil.chgSpace(strItem[index++]);
					level = StringUtil.chgInt(strItem[index++]);
					x = StringUtil.chgFloat(strItem[index++]);
					y = StringUtil.chgFloat(strItem[index++]);
					moneyCount = StringUtil.chgInt(strItem[index++]);
					fullHPPercent = StringUtil.chgFloat(strItem[index++]);
					goodsStatus = StringUtil.chgSpace(strItem[index++]);

					shopGoodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(goodsID);
					if (shopGoodsListBean == null)
					{
						continue;
					}

					serverEditorBean = new ServerEditorBean();
					serverEditorBean.mapID = mapID;
					serverEditorBean.pos = new Vector3(x, 0, y); ;
					serverEditorBean.goodsID = goodsID;
					serverEditorBean.level = level;
					// The server state is recorded before the building is created. When addToCells
					// later compares the snapped position and level against it, addSendStatusTask
					// finds them unchanged and queues nothing, as long as the server coordinates
					// are already cell centres.
					_objectSendCheckMap.put(mapID, serverEditorBean);

					Vector3 tempPos = Vector3.zero;
					tempPos.x = x;
					tempPos.z = y;
					// Buildings are placed slightly above the ground, at a height of 0.01.
					tempPos.y = 0.01f;

					GameObject tempGo = addGameObject(mapID, goodsID, shopGoodsListBean.libName, tempPos, level);
					if (tempGo == null)
					{
						continue;
					}

					sceneBuildingBean = GameUtil.getBuildBean(tempGo);

					if (sceneBuildingBean != null)
					{
						sceneBuildingBean.moneyCount = moneyCount;
						sceneBuildingBean.fullHPPercent = fullHPPercent;
						// lastSuccessPos gets the exact server coordinates, and a failed move
						// later returns the building to that point.
						sceneBuildingBean.lastSuccessPos = tempPos;
					}

					if (goodsStatus != string.Empty)
					{
						aiBuildingBean = BuildingAIManager.instance.getBuildingBean(tempGo);
						if (aiBuildingBean != null)
						{
							aiBuildingBean.parserStatusData(goodsStatus);
						}
					}

					if (SceneManager.instance.containsGo(tempGo) == false)
					{
						// When SceneManager does not already hold the object, the position is set
						// back from the snapped cell centre to the exact server coordinates.
						tempGo.transform.position = tempPos;
					}


					//建筑是否移动会影响寻路逻辑
					if (_fightControl != null)
					{
						_fightControl.towerMoving(tempGo);
					}
				}

				CellDisplay.instance.freeCells();
			}
			catch (Exception err)
			{
				Debug.Log(err.Message + "\n" + err.StackTrace);
			}
		}



		/// <summary>
		/// Returns the first scene building whose map ID is exactly equal to the argument, or null.
		/// The argument is not trimmed here.
		/// </summary>
		public GameObject findGo(string mapID)
		{
			SceneBuildingBean sceneBuildingBean = null;
			GameObject buildingGo;
			int count = _sceneGoList.Count;
			for (int i = 0; i < count; i++)
			{
				buildingGo = _sceneGoList[i];

				if (buildingGo == null)
				{
					continue;
				}

				sceneBuildingBean = GameUtil.getBuildBean(buildingGo);
				if (sceneBuildingBean == null)
				{
					continue;
				}

				if (sceneBuildingBean.mapID == mapID)
				{
					//SceneBuildingBean.mapID 注意去除首尾的空格
					return buildingGo;
				}
			}

			return null;
		}

		/// <summary>
		/// Keeps the main role's local building rows in step with queued sends. It finds the row by
		/// its trimmed first column, or appends a new five-column row, and writes mapID, goodsID,
		/// level, x and y (world z). An existing longer row keeps its extra columns.
		/// </summary>
		private void updateServerBuildingList(string mapID, string goodsID, int level, float x, float y)
		{
			string[] strList = null;
			string[] addArray = null;
			List<string[]> buildingList = null;
			string tempMapID = string.Empty;

			try
			{
				buildingList = GameData.mainRole.buildingList;
				if (buildingList == null)
				{
					return;
				}

				addArray = null;

				for (int i = 0; i < buildingList.Count; i++)
				{
					strList = buildingList[i];
					if (strList == null)
					{
						continue;
					}

					tempMapID = StringUtil.chgSpace(strList[0]);
					if (tempMapID == mapID)
					{
						addArray = strList;
						break;
					}
				}

				if (addArray == null)
				{
					addArray = new string[5];
					buildingList.Add(addArray);
				}

				int index = 0;
				addArray[index++] = mapID;
				addArray[index++] = goodsID;
				addArray[index++] = level + string.Empty;
				addArray[index++] = x + string.Empty;
				addArray[index++] = y + string.Empty;
			}
			catch (Exception err)
			{
				Debug.Log(err.Message + "\n" + err.StackTrace);
			}
		}

		/// <summary>
		/// Drops the main role's local building rows whose trimmed first column equals mapID.
		/// Errors are logged and not rethrown.
		/// </summary>
		private void removeFromServerBuildingList(string mapID)
		{
			string[] strList = null;
			List<string[]> buildingList = null;
			string tempMapID = string.Empty;

			try
			{
				buildingList = GameData.mainRole.buildingList;
				if (buildingList == null)
				{
					return;
				}

				for (int i = 0; i < buildingList.Count; i++)
				{
					strList = buildingList[i];
					if (strList == null)
					{
						continue;
					}

					tempMapID = StringUtil.chgSpace(strList[0]);
					if (tempMapID == mapID)
					{
						buildingList.Remove(strList);
					}
				}
			}
			catch (Exception err)
			{
				Debug.Log(err.Message + "\n" + err.StackTrace);
			}

		}


		/// <summary>
		/// Creates a building with a goods ID and level. A blank map ID gets a fresh client "C" ID.
		/// The object is snapped into the grid unless SceneManager already holds it, then
		/// registered as a tower, and its HP is set from goods and level.
		/// </summary>
		public GameObject addGameObject(string mapID, string goodsID, string libName, Vector3 worldPos, int level)
		{
			//判断建筑的放置的位置有没有和其他对象碰撞，扩大的格子算？
			GameObject tempGo = null;
			SceneBuildingBean sceneBuildingBean = null;
			ShopGoodsListBean shopGoodsListBean = null;

			mapID = StringUtil.chgSpace(mapID);
			if (mapID == string.Empty)
			{
				mapID = "C" + MapID++;
			}

			tempGo = addGameObject(mapID, libName);
			if (tempGo == null)
			{
				return null;
			}

			saveGoodsID(tempGo, goodsID);

			sceneBuildingBean = GameUtil.getBuildBean(tempGo);
			sceneBuildingBean.level = level;

			if (SceneManager.instance.containsGo(tempGo) == false)
			{
				setToCellPosition(tempGo, worldPos);
			}
			else
			{
				Debug.Log("SceneManager already have go: " + tempGo.name);
			}

			// Recording the placed position as the server position lets later addToCells calls
			// queue a send only when the building really moves away from it.
			sceneBuildingBean.oldServerPos = tempGo.transform.position;

			shopGoodsListBean = GameUtil.getGoodsListBeanByID(goodsID);

			addTower(tempGo, shopGoodsListBean);
			/** 重新设置血量 */
			Role tempRole = GameUtil.getRole(tempGo);
			if (tempRole != null)
			{
				tempRole.maxHP = GameUtil.getBuildingHP(goodsID, level);
				// A building HP of zero or less from the tables falls back to 10, and the building
				// starts at full HP.
				if (tempRole.maxHP <= 0)
				{
					Debug.Log("tower max hp is zero:" + tempRole.maxHP);
					tempRole.maxHP = 10;
				}

				tempRole.setHP(null, null, tempRole.maxHP);
			}

			return tempGo;
		}

		public Role getTowerRole(GameObject towerGo)
		{
			return _fightControl.getTowerRole(towerGo);
		}

		/// <summary>
		/// 查找 兵营建筑
		/// </summary>
		/// <returns></returns>
		public SceneBuildingBean getBingYing()
		{
			// Returns the first building whose goods ID is the barracks, or null when there is
			// none.
			SceneBuildingBean sceneBuildingBean = null;
			GameObject buildingGo;
			int count = _sceneGoList.Count;
			for (int i = 0; i < count; i++)
			{
				buildingGo = _sceneGoList[i];

				if (buildingGo == null)
				{
					continue;
				}

				sceneBuildingBean = GameUtil.getBuildBean(buildingGo);
				if (sceneBuildingBean == null)
				{
					continue;
				}

				if (sceneBuildingBean.goodsID == GameConstants.bingYingGoodsID)
				{
					return sceneBuildingBean;
				}
			}
			return null;
		}

		/// <summary>
		/// Matches on the GameObject's Unity layer index and returns a new list each call.
		/// </summary>
		public List<UnityEngine.GameObject> findDisplayLayerList(int layer)
		{
			List<UnityEngine.GameObject> displayObjects = new List<UnityEngine.GameObject>();

			GameObject buildingGo;
			int count = _sceneGoList.Count;
			for (int i = 0; i < count; i++)
			{
				buildingGo = _sceneGoList[i];

				if (buildingGo == null)
				{
					continue;
				}

				if (buildingGo.layer == layer)
				{
					displayObjects.Add(buildingGo);
				}
			}

			return displayObjects;
		}

		//重新计算场景数据所占的格子
		public void refreshWalkable()
		{
			//清理所有的格子占用数据
			for (int i = 0; i < _cellsBorderWidth; i++)
			{
				// First every cell is emptied. Then each active building is re-added through
				// addToCells in list order, so earlier buildings claim overlapping cells first and
				// a later one that collides, or fails the road check, stays out of the grid.
				for (int j = 0; j < _cellsBorderWidth; j++)
				{
					GameObject gameObject = getCells(i, j);

					if (gameObject == null)
					{
						continue;
					}

					setCells(i, j, null);

				}
			}

			//重新占用格子数据
			GameObject go;
			int count = _sceneGoList.Count;
			for (int i = 0; i < count; i++)
			{
				go = _sceneGoList[i];

				if (go == null || go.activeSelf == false)
				{
					continue;
				}

				addToCells(go);
			}
		}

		/// <summary>
		/// Library names listed in comSceneObjects are created only once: the first existing
		/// instance known to SceneManager is reused, and only when none exists does the pool create
		/// a new object. The object must carry a SaveData component, or the result is null.
		/// </summary>
		public GameObject addGameObject(string mapID, string libName)
		{
			List<GameObject> goList = null;

			//判断将要创建的gameObject 是否是一个公共建筑物，
			//如果是的话，则只创建一次，然后 始终激活某个位置的公共建筑，其他的激活状态的取消掉，变成隐藏
			GameObject tempGo = null;
			for (int i = 0; i < GameConstants.comSceneObjects.Length; i++)
			{
				if (GameConstants.comSceneObjects[i] == libName)
				{
					goList = SceneManager.instance.findLibraryGo(libName);
					if (goList == null || goList.Count == 0)
					{
						break;
					}

					tempGo = goList[0];
					break;
				}

			}

			if (tempGo == null)
			{
				tempGo = GamePool.instance.createGameObject(libName);
			}

			if (tempGo == null)
			{
				Debug.Log("go is null");
				return null;
			}

			SaveData saveData = tempGo.GetComponent<SaveData>();
			if (saveData == null)
			{
				Debug.Log("saveData is null");
				return null;
			}
			// A new SceneBuildingBean is attached on every call and replaces any earlier one. A
			// reused shared object therefore starts with a fresh map ID, an empty goods ID and a
			// default level.
			SceneBuildingBean sceneBuildingBean = new SceneBuildingBean();

			saveData.data.put("SceneBuildingBean", sceneBuildingBean);
			sceneBuildingBean.mapID = mapID;
			sceneBuildingBean.go = tempGo;

			GameObjectUtil.show(tempGo);
			tempGo.transform.parent = _citySceneGo.transform;

			// The scene list never holds the same object twice. The per-library list is appended
			// without that check.
			if (_sceneGoList.Contains(tempGo) == false)
			{
				_sceneGoList.Add(tempGo);
			}

			//注册监听城建建筑物的默认 动作行为
			BuildingAIManager.instance.addBuildingGo(tempGo);

			//按照模板类型保存GameObject的缓存列表
			List<GameObject> tempGoList = (List<GameObject>)_sceneGoLibKindMap.get(libName);
			if (tempGoList == null)
			{
				tempGoList = new List<GameObject>();
				_sceneGoLibKindMap.put(libName, tempGoList);
			}
			tempGoList.Add(tempGo);

			return tempGo;
		}

		/// <summary>
		/// Undoes addGameObject: the building leaves the scene list, the building AI, the grid, its
		/// library list and the tower set, and then goes back to the pool. The remaining-building
		/// count in CityModule is refreshed while that module is shown.
		/// </summary>
		public void removeGameObject(GameObject go)
		{
			if (go == null)
			{
				return;
			}

			_sceneGoList.Remove(go);

			BuildingAIManager.instance.removeBuildingGo(go);

			removeFromCells(go);

			SaveData saveData = go.GetComponent<SaveData>();
			if (saveData != null)
			{
				//按照模板类型保存GameObject的缓存列表
				List<GameObject> tempGoList = (List<GameObject>)_sceneGoLibKindMap.get(saveData.libraryName);
				if (tempGoList == null)
				{
					tempGoList = new List<GameObject>();
					_sceneGoLibKindMap.put(saveData.libraryName, tempGoList);
				}

				tempGoList.Remove(go);
			}

			removeTower(go);

			GamePool.instance.gcGameObject(go);

			//动态刷新 剩余建筑物列表数据
			if (CityModule.instance.isShow)
			{
				CityModule.instance.refreshLeaveBuildingCount();
			}

		}

		/// <summary>
		/// Snaps a building to the centre of the cell under worldPos and tries to occupy the grid
		/// there, keeping the last valid position when it fails. Without a goods ID or goods entry
		/// the result is false and the building does not move.
		/// </summary>
		public bool setToCellPosition(GameObject go, Vector3 worldPos)
		{
			SceneBuildingBean sceneBuildingBean = null;
			ShopGoodsListBean shopGoodsListBean = null;
			if (go == null)
			{
				Debug.Log("go is null");
				return false;
			}

			// The building passed in becomes the selection that saveSelectGoPos later commits.
			if (_selectGo != go)
			{
				_selectGo = go;
			}

			//获取建筑 库模板匹配数据
			string goodsID = getGoodsID(go);
			if (goodsID == string.Empty)
			{
				Debug.Log("no find goodsID, go:" + go.name);
				return false;
			}

			shopGoodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(goodsID);
			if (shopGoodsListBean == null)
			{
				Debug.Log("no find goodsListBean, goodsID:" + goodsID);
				return false;
			}

			sceneBuildingBean = GameUtil.getBuildBean(go);

			string goodsKind = shopGoodsListBean.goodsKind;
			//首先尝试刷新自身道路数据，再考虑移动和道路是否有碰撞
			removeFromCells(go);

			//格子正中央(都移动到格子中央，系统放东西必须显示移动到格子中央)
			worldPos.x = ((int)(worldPos.x / GameConstants.bigCellWidth) + 0.5f) * GameConstants.bigCellWidth;
			worldPos.z = ((int)(worldPos.z / GameConstants.bigCellWidth) + 0.5f) * GameConstants.bigCellWidth;

			go.transform.position = worldPos;

			// The road value is read at the snapped position, before occupancy is tried.
			int roadValue = CityTouchRoadManager.instance.getRoadValue(go.transform.position);
			bool ret;
			ret = addToCells(go);

			if (ret)
			{
				//检测 建筑和道路的碰撞关系
				if ((roadValue != 0 && goodsKind != ZhangAi) || (roadValue == 0 && goodsKind == ZhangAi))
				{
					if (sceneBuildingBean != null)
					{
						go.transform.position = sceneBuildingBean.lastSuccessPos;
					}
					ret = false;
				}
				else if (sceneBuildingBean != null)
				{
					sceneBuildingBean.lastSuccessPos = go.transform.position;
				}


			}
			else
			{
				//还原上一次的放置位置
				sceneBuildingBean = GameUtil.getBuildBean(go);
				if (sceneBuildingBean != null)
				{
					go.transform.position = sceneBuildingBean.lastSuccessPos;
				}
			}

			//建筑是否移动会影响寻路逻辑
			_fightControl.towerMoving(go);

			/** 处理添加到巢的建筑物问题，主要是路面的不选中效果,点击位置转换到 小格子的正中 ，让路面变小 */
			CityTouchRoadManager.instance.setBuildingPutPosition(go);

			CellDisplay.instance.setPosition(go);

			return ret;
		}

		/** 改变选中的物体 焦点的建筑物放置不合法，就取消上次的放置到上次成功放置的位置 */
		public void changeEditorFocusGo(GameObject go)
		{
			// Acts only when focus moves away from a building. If the previous building is a tower
			// and its current spot is not valid, it is moved back to its last valid position. A
			// role whose tower is not a tower, or a building that still fits, is left where it is.
			SceneBuildingBean oldSceneBuildingBean = null;
			if (_focusGo == go)
			{
				return;
			}

			Role role;
			GameObject oldGo = _focusGo;
			_focusGo = go;
			if (oldGo == null)
			{
				return;
			}

			role = GameUtil.getRole(oldGo);
			if (role != null && role.tower.isTower == false)
			{
				//只有炮塔式建筑会改变焦点
				return;
			}

			if (canAddToCells(oldGo))
			{
				//可以放置到格子上
				return;
			}

			oldSceneBuildingBean = GameUtil.getBuildBean(oldGo);
			if (oldSceneBuildingBean == null)
			{
				Debug.Log("buildingBean is null, oldGo:" + oldGo.name);
				return;
			}

			Vector3 tempPos = oldSceneBuildingBean.lastSuccessPos;
			setToCellPosition(oldGo, tempPos);
		}

		/// <summary>
		/// Scans the whole grid and clears every cell that holds go, wherever it is.
		/// </summary>
		public void removeFromCells(GameObject go)
		{
			for (int i = 0; i < _cellsBorderWidth; i++)
			{
				for (int j = 0; j < _cellsBorderWidth; j++)
				{
					GameObject tempGo = getCells(i, j);

					if (tempGo == null)
					{
						continue;
					}

					if (tempGo == go)
					{
						setCells(i, j, null);
					}
				}
			}
		}

		/// <summary>
		/// Occupies the grid only when canAddToCells accepts the spot.
		/// </summary>
		public bool addToCells(GameObject go)
		{
			return addToCells(go, false);
		}

		/// <summary>
		/// 把建筑物放入格子中
		/// </summary>
		/// <param name="go"></param>
		/// <returns></returns>
		public bool addToCells(GameObject go, bool ignoreWalkable)
		{
			// Fills every cell in the building's walkable rectangle with go; cells outside the
			// grid are logged and skipped by setCells. With ignoreWalkable true the validity check
			// is skipped. When the position differs from oldServerPos, an UPDATE is queued and
			// oldServerPos moves to the new position, so the same spot is queued only once.
			int startX, startY, endX, endY;
			SceneBuildingBean sceneBuildingBean = null;
			if (go == null)
			{
				Debug.Log("go is null");
				return false;
			}

			if (canAddToCells(go) == false && ignoreWalkable == false)
			{
				return false;
			}

			Rect rect = GameUtil.getWalkableRange(go, true);

			startX = (int)rect.x;
			startY = (int)rect.y;
			endX = (int)rect.x + (int)rect.width;
			endY = (int)rect.y + (int)rect.height;

			for (int i = startX; i < endX; i++)
			{
				for (int j = startY; j < endY; j++)
				{
					setCells(i, j, go);
				}
			}

			sceneBuildingBean = GameUtil.getBuildBean(go);
			if (sceneBuildingBean != null && MathUtil.comparePosition(sceneBuildingBean.oldServerPos, go.transform.position) == false)
			{
				//只有新建筑 或者 旧建筑被移动才会 发送
				addSendStatusTask(go, ServerEditorBean.UPDATE);
				sceneBuildingBean.oldServerPos = go.transform.position;
			}

			return true;
		}

		/// <summary>
		/// 是否可以放置到格子上
		/// </summary>
		/// <param name="go"></param>
		/// <returns></returns>
		public bool canAddToCells(GameObject go)
		{
			// The building needs a Collider. First the four ground-plane corners of its bounds
			// must each be accepted by the road manager. Then every cell of its walkable rectangle
			// must be free or already belong to go.
			if (go == null)
			{
				return false;
			}

			Collider collider = go.GetComponent<Collider>();
			if (collider == null)
			{
				return false;
			}
			Bounds bounds = collider.bounds;
			Vector3 worldPos1 = new Vector3(bounds.min.x, 0, bounds.min.z);
			Vector3 worldPos2 = new Vector3(bounds.min.x, 0, bounds.max.z);
			Vector3 worldPos3 = new Vector3(bounds.max.x, 0, bounds.max.z);
			Vector3 worldPos4 = new Vector3(bounds.max.x, 0, bounds.min.z);

			//建筑物碰撞盒子的 四个角要和道路碰撞
			if (CityTouchRoadManager.instance.canSetBuildingToGrid(worldPos1, false) == false
				|| CityTouchRoadManager.instance.canSetBuildingToGrid(worldPos2, false) == false
				|| CityTouchRoadManager.instance.canSetBuildingToGrid(worldPos3, false) == false
				|| CityTouchRoadManager.instance.canSetBuildingToGrid(worldPos4, false) == false)
			{
				return false;
			}

			int startX, startY, endX, endY;


			Rect rect = GameUtil.getWalkableRange(go, true);

			startX = (int)rect.x;
			startY = (int)rect.y;
			endX = (int)rect.x + (int)rect.width;
			endY = (int)rect.y + (int)rect.height;

			for (int i = startX; i < endX; i++)
			{
				for (int j = startY; j < endY; j++)
				{
					// Cells are painted as they are checked, using indices relative to the
					// rectangle. The first blocked cell turns blue and ends the check, so cells
					// after it keep their previous colour.
					if (getCells(i, j) != null
						&& getCells(i, j) != go)
					{
						CellDisplay.instance.changeGridColor(i - startX, j - startY, _noPassColor);
						return false;
					}
					else
					{
						//显示白色格子
						CellDisplay.instance.changeGridColor(i - startX, j - startY, _passColor);
					}
				}
			}

			return true;
		}

		public bool canAddToCells(Vector3 worldPos)
		{
			// True when the cell under worldPos is empty, and also when worldPos is outside the
			// grid, because getTargetPositionGo returns null there.
			if (getTargetPositionGo(worldPos) != null)
			{
				return false;
			}

			return true;
		}

		public GameObject getTargetPositionGo(Vector3 worldPos)
		{
			return getTargetPositionGo(worldPos.x, worldPos.z);
		}

		public GameObject getTargetPositionGo(float x, float y)
		{
			// Indices are truncated toward zero, so coordinates between -bigCellWidth and 0 map to
			// index 0. Anything else outside the grid returns null.
			int xIndex = (int)(x / GameConstants.bigCellWidth);
			int yIndex = (int)(y / GameConstants.bigCellWidth);

			if (xIndex < 0 || yIndex < 0 || xIndex >= _cellsBorderWidth || yIndex >= _cellsBorderWidth)
			{
				return null;
			}

			return getCells(xIndex, yIndex);
		}

		public void saveGoodsID(GameObject go, string goodsID)
		{
			if (go == null)
			{
				return;
			}

			// Goods IDs live on the building's SceneBuildingBean, which addGameObject attaches.
			SceneBuildingBean sceneBuildingBean = GameUtil.getBuildBean(go);
			if (sceneBuildingBean == null)
			{
				return;
			}

			sceneBuildingBean.goodsID = goodsID;
		}

		public string getGoodsID(GameObject go)
		{
			if (go == null)
			{
				return string.Empty;
			}

			SceneBuildingBean sceneBuildingBean = GameUtil.getBuildBean(go);
			if (sceneBuildingBean == null)
			{
				return string.Empty;
			}

			// The stored ID is trimmed. The result is empty when the object or its bean is
			// missing.
			return StringUtil.chgSpace(sceneBuildingBean.goodsID);
		}

		public void freeScene()
		{
			// Frees the main attacker and every scene building, empties the grid, clears the fight
			// control and the selection, and forgets all recorded server state, so the next load
			// starts clean.
			if (_mainAttacker != null)
			{
				_mainAttacker.free();
				_mainAttacker = null;
			}

			GameObject go;
			// removeGameObject does the full unregistering for each building before it is handed
			// to the pool.
			while (_sceneGoList.Count > 0)
			{
				go = _sceneGoList[0];
				_sceneGoList.Remove(go);
				removeGameObject(go);
				GamePool.instance.gcGameObject(go);
			}

			_sceneGoList.Clear();

			for (int i = 0; i < _cellsBorderWidth; i++)
			{
				for (int j = 0; j < _cellsBorderWidth; j++)
				{
					go = getCells(i, j);

					if (go == null)
					{
						continue;
					}

					setCells(i, j, null);
				}
			}

			if (_fightControl != null)
			{
				_fightControl.clear();
			}

			_selectGo = null;


			_objectSendCheckMap.clear();
		}

		public void saveSelectGoPos()
		{
			SceneBuildingBean sceneBuildingBean = null;
			// Commits the selected building's current position as its last valid one, but only
			// when the spot is valid. The selection is cleared either way.
			if (_selectGo != null
				&& canAddToCells(_selectGo))
			{
				sceneBuildingBean = GameUtil.getBuildBean(_selectGo);
				if (sceneBuildingBean != null)
				{
					sceneBuildingBean.lastSuccessPos = _selectGo.transform.position;
				}
			}

			_selectGo = null;

		}

		/// <summary>
		/// Must run before movingGo and stopMove. It stores the pointer position ("lastMovePos")
		/// and the building position ("selectGoPos") that both of them read.
		/// </summary>
		public void startMovingGo(GameObject go, Vector3 worldPos)
		{
			SaveData saveData = null;
			if (go == null)
			{
				return;
			}

			saveData = go.GetComponent<SaveData>();
			if (saveData == null)
			{
				return;
			}

			saveData.data.put("lastMovePos", worldPos);
			saveData.data.put("selectGoPos", go.transform.position);
		}

		/// <summary>
		/// Moves the building by the pointer's change since the last call. Example: stored building
		/// (10, 0, 10), last pointer (3, 0, 3), new pointer (4, 0, 5) gives (11, 0, 12). In publish
		/// builds, goods marked as not movable are ignored. Both stored values advance, and
		/// "hasMoved" is set to "Y".
		/// </summary>
		public void movingGo(GameObject go, Vector3 worldPos)
		{
			SaveData saveData = null;
			if (go == null)
			{
				Debug.Log("go is null");
				return;
			}

			saveData = go.GetComponent<SaveData>();
			if (saveData == null)
			{
				Debug.Log("saveData is null");
				return;
			}

			ShopGoodsListBean goodsListBean = GameUtil.getGoodsListBean(GameUtil.getGoodsID(go));
			if (goodsListBean == null)
			{
				Debug.Log("goodsListBean is null");
				return;
			}

			if (GameConstants.isPublish)
			{
				if (goodsListBean.canMoveBuidling == false)
				{
					return;
				}
			}

			Vector3 oldGsoPos = (Vector3)saveData.data.get("selectGoPos");
			go.transform.position = oldGsoPos;

			Vector3 lastMovePos = (Vector3)saveData.data.get("lastMovePos");
			Vector3 tempPos = worldPos - lastMovePos;

			go.transform.Translate(tempPos, Space.World);

			//建筑是否移动会影响寻路逻辑
			_fightControl.towerMoving(go);

			saveData.data.put("selectGoPos", go.transform.position);
			saveData.data.put("lastMovePos", worldPos);

			saveData.data.put("hasMoved", "Y");

		}

		/// <summary>
		/// Acts only after movingGo has set "hasMoved" to "Y", and resets it to "N". When the
		/// current spot is invalid, the building is placed at the stored position plus the last
		/// pointer change. It is then snapped to the cell under worldPos, and an UPDATE is queued
		/// for it.
		/// </summary>
		public void stopMove(GameObject go, Vector3 worldPos)
		{
			SaveData saveData = null;
			Vector3 tempGoPos;
			if (go == null)
			{
				Debug.Log("go is null");
				return;
			}

			saveData = go.GetComponent<SaveData>();
			if (saveData == null || saveData.data == null)
			{
				Debug.Log("saveData is null");
				return;
			}

			string hasMoved = string.Empty + saveData.data.get("hasMoved");
			if (hasMoved != "Y")
			{
				return;
			}

			saveData.data.put("hasMoved", "N");

			ShopGoodsListBean goodsListBean = GameUtil.getGoodsListBean(GameUtil.getGoodsID(go));
			if (goodsListBean == null)
			{
				Debug.Log("goodsListBean is null");
				return;
			}

			if (GameConstants.isPublish)
			{
				if (goodsListBean.canMoveBuidling == false)
				{
					return;
				}
			}



			//是否能放置到当前格子上
			if (canAddToCells(go) == false)
			{
				if (saveData.data.contains("selectGoPos"))
				{
					tempGoPos = (Vector3)saveData.data.get("selectGoPos");
					go.transform.position = tempGoPos;
				}

				if (saveData.data.contains("lastMovePos"))
				{
					Vector3 lastMovePos = (Vector3)saveData.data.get("lastMovePos");
					Vector3 tempPos = worldPos - lastMovePos;

					go.transform.Translate(tempPos, Space.World);
				}

			}

			saveData.data.put("selectGoPos", go.transform.position);
			saveData.data.put("lastMovePos", worldPos);


			setToCellPosition(go, worldPos);

			//添加位置变换了，相关的移动状态也发生了变化
			_fightControl.towerMoving(go);


			addSendStatusTask(go, ServerEditorBean.UPDATE);
		}

		/// <summary>
		/// Collects income in the player's own city, from one building or from all of them when
		/// mapID is empty. Only goods with a positive moneyPerMin count. Returns true and sends
		/// "gc_tax" with the map ID when at least one building was settled.
		/// </summary>
		public bool gcTax(string mapID)
		{
			SceneBuildingBean sceneBuildingBean = null;
			ShopGoodsListBean shopGoodsListBean = null;
			BuildingLevelUpXMLBean buildingLevel = null;
			int moneyCount;
			int moneyValue = 0;

			bool isChanged = false;

			//只结算玩家自己的城市
			if (GameData.mainRole.uid != _currentSceneUid)
			{
				return false;
			}


			mapID = StringUtil.chgSpace(mapID);
			int level;
			for (int i = 0; i < _sceneGoList.Count; i++)
			{
				sceneBuildingBean = GameUtil.getBuildBean(_sceneGoList[i]);
				if (sceneBuildingBean == null)
				{
					continue;
				}

				shopGoodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(sceneBuildingBean.goodsID);
				if (shopGoodsListBean == null)
				{
					continue;
				}
				//注意，微城是免费建筑，免费建筑的moneyPerMin可能是0，不会收金钱
				if (shopGoodsListBean.moneyPerMin <= 0)
				{
					continue;
				}

				if (sceneBuildingBean.mapID != mapID && mapID != string.Empty)
				{
					continue;
				}

				// The first time a building is seen, its clock starts now. It is then skipped
				// until 60 time units have passed, unless it already holds unsettled money. The
				// code treats getTimer values as seconds.
				if (sceneBuildingBean.lastGcTaxTime == 0)
				{
					sceneBuildingBean.lastGcTaxTime = getTimer();
				}

				//时间没过1分钟的话，同时还没有累积的钱的话，就继续积累钱
				if (getTimer() - sceneBuildingBean.lastGcTaxTime < 60f && sceneBuildingBean.moneyCount <= 0)
				{
					continue;
				}

				level = sceneBuildingBean.level;
				level = level <= 0 ? 1 : level;
				buildingLevel = (BuildingLevelUpXMLBean)GameData.buildingLevelUpXMLMap.get(level + string.Empty);
				if (buildingLevel == null)
				{
					Debug.Log(level + " no level BuildingLevelUpXMLBean");
					continue;
				}

				// Example: moneyPerMin 10, level priceAdd 0.2 and 90 seconds give (int)(10 * 1.2 *
				// 1.5) = 18, plus any stored moneyCount. The stored amount is then zeroed and the
				// clock restarts.
				float deltaMins = (getTimer() - sceneBuildingBean.lastGcTaxTime) / 60f;
				moneyCount = (int)(shopGoodsListBean.moneyPerMin * (1 + buildingLevel.priceAdd) * deltaMins);

				//把之前没有结算的累积值进行计算
				moneyCount += sceneBuildingBean.moneyCount;

				moneyValue += moneyCount;
				moneyValue = (int)(moneyValue * (1 + GameData.mainRole.happy / 100f));

				sceneBuildingBean.moneyCount = 0;

				sceneBuildingBean.lastGcTaxTime = getTimer();

				isChanged = true;

				if (moneyCount > 0)
				{
					/** 显示获取的金钱的图片 */
					Vector3 tempPos = sceneBuildingBean.go.transform.position;
					tempPos.y++;
					GameUtil.playUITextEffect("+" + moneyCount, tempPos, 2.5f);
				}



			}

			//如果产生了金币，就发送协议给服务端

			if (isChanged)
			{
				GcTaxSendBean gcTaxSendBean = new GcTaxSendBean();
				gcTaxSendBean.cmd = "gc_tax";
				gcTaxSendBean.mapID = mapID;

				GameData.socket.send(gcTaxSendBean);

				return true;
			}


			return false;
		}

		/// <summary>
		/// 建筑升级
		/// </summary>
		/// <param name="go"></param>
		public void levelUpBuilding(GameObject go)
		{
			// A level of zero or less is treated as 1. The next level must exist in the table and
			// must not be above the player's level. The cost is the goods price times (1 +
			// priceAdd) of the next level, for example 100 * 1.5 = 150. Gold is taken locally, the
			// level goes up by one and an UPDATE is queued.
			SceneBuildingBean sceneBuildingBean = null;
			ShopGoodsListBean buildingGoodsLevelsBean = null;
			if (go == null)
			{
				return;
			}

			sceneBuildingBean = GameUtil.getBuildBean(go);
			if (sceneBuildingBean == null)
			{
				Debug.Log("no find buildingBean, go:" + go.name);
				return;
			}

			buildingGoodsLevelsBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(sceneBuildingBean.goodsID);
			if (buildingGoodsLevelsBean == null)
			{
				Debug.Log("no find goodsListBean, goodsID:" + sceneBuildingBean.goodsID);
				return;
			}

			sceneBuildingBean.level = sceneBuildingBean.level <= 0 ? 1 : sceneBuildingBean.level;

			/** 查找要升级要消耗的钱 */
			BuildingLevelUpXMLBean buildingLevel;
			int curLevel = sceneBuildingBean.level;
			buildingLevel = (BuildingLevelUpXMLBean)GameData.buildingLevelUpXMLMap.get(string.Empty + (curLevel + 1));
			if (buildingLevel == null)
			{
				Debug.Log("no buildingLevelUpBean, level:" + (curLevel + 1));
				return;
			}

			if (curLevel + 1 > GameData.mainRole.level)
			{
				PushMessageModule.instance.alert("建筑等级不能超过玩家等级");
				return;
			}

			int goldMoney = (int)(buildingGoodsLevelsBean.price * (1 + buildingLevel.priceAdd));
			if (GameData.mainRole.goldMoney < goldMoney)
			{
				PushMessageModule.instance.alert("金币不够");
				return;
			}

			//扣除金币，提升等级并加入状态同步任务
			GameData.mainRole.goldMoney -= goldMoney;
			sceneBuildingBean.level++;
			addSendStatusTask(go, ServerEditorBean.UPDATE);
		}

		/// <summary>
		/// 增加 更新状态的任务
		/// </summary>
		/// <param name="go"></param>
		/// <param name="kind"></param>
		public void addSendStatusTask(GameObject go, string kind)
		{
			// Queues a server update for a building that has a non-blank kind and a map ID, and
			// only in the player's own city. UPDATE and REMOVE are dropped for client "C" IDs. A
			// non-REMOVE whose level and x/z match the recorded state is dropped as a duplicate;
			// otherwise the recorded state is updated.
			ServerEditorBean serverEditorBean = null;
			ServerEditorBean oldServerEditorBean = null;
			SceneBuildingBean sceneBuildingBean = null;

			kind = StringUtil.chgSpace(kind);

			if (go == null || kind == string.Empty)
			{
				Debug.Log("go is null or kind is null, go:" + go + " kind:" + kind);
				return;
			}

			if (GameData.mainRole.uid != _currentSceneUid)
			{
				return;
			}

			sceneBuildingBean = GameUtil.getBuildBean(go);
			if (sceneBuildingBean == null)
			{
				Debug.Log("buildingBean is null");
				return;
			}

			if (sceneBuildingBean.mapID == string.Empty || sceneBuildingBean.mapID == null)
			{
				Debug.Log("can't send status order, mapid is null");
				return;
			}

			if (sceneBuildingBean.mapID.IndexOf("C") == 0)
			{
				if (kind == ServerEditorBean.UPDATE || kind == ServerEditorBean.REMOVE)
				{
					return;
				}
			}

			//是否已经发送过该状态了, 如果发送过了，就不再发送了
			oldServerEditorBean = (ServerEditorBean)_objectSendCheckMap.get(sceneBuildingBean.mapID);
			if (oldServerEditorBean != null)
			{
				// Levels of zero or less are raised to 1 on both beans before they are compared.
				oldServerEditorBean.level = oldServerEditorBean.level <= 0 ? 1 : oldServerEditorBean.level;
				sceneBuildingBean.level = sceneBuildingBean.level <= 0 ? 1 : sceneBuildingBean.level;
				if (kind != ServerEditorBean.REMOVE
					&& oldServerEditorBean.level == sceneBuildingBean.level)
				{
					if (oldServerEditorBean.pos.x == go.transform.position.x)
					{
						if (oldServerEditorBean.pos.z == go.transform.position.z)
						{
							return;
						}
					}
				}
			}
			else
			{
				//缓存中没有该建筑数据，就创建
				oldServerEditorBean = new ServerEditorBean();
				oldServerEditorBean.mapID = sceneBuildingBean.mapID;
				oldServerEditorBean.pos = Vector3.zero;
				//保存放置建筑的状态
				_objectSendCheckMap.put(sceneBuildingBean.mapID, oldServerEditorBean);
			}

			oldServerEditorBean.level = sceneBuildingBean.level;
			oldServerEditorBean.pos.x = go.transform.position.x;
			oldServerEditorBean.pos.z = go.transform.position.z;

			serverEditorBean = (ServerEditorBean)_sendTaskMap.get(sceneBuildingBean.mapID);
			if (serverEditorBean == null)
			{
				serverEditorBean = new ServerEditorBean();
				_sendTaskMap.put(sceneBuildingBean.mapID, serverEditorBean);
			}

			// Once an entry is queued as REMOVE it stays REMOVE; later kinds queued before the
			// next send do not override it.
			if (serverEditorBean.kind != ServerEditorBean.REMOVE)
			{
				serverEditorBean.kind = kind;
			}

			serverEditorBean.mapID = sceneBuildingBean.mapID;
			serverEditorBean.pos = go.transform.position;
			serverEditorBean.goodsID = sceneBuildingBean.goodsID;
			serverEditorBean.level = sceneBuildingBean.level;
			serverEditorBean.go = go;

			// The main role's local building rows are updated to match: the row is added or
			// updated for any kind except REMOVE, which deletes it.
			if (serverEditorBean.kind != ServerEditorBean.REMOVE)
			{
				//更新本地的起始迷你城中建筑数据
				updateServerBuildingList(serverEditorBean.mapID, serverEditorBean.goodsID, serverEditorBean.level, serverEditorBean.pos.x, serverEditorBean.pos.z);
			}
			else
			{
				//从本地的建筑数据列表中 移除掉该建筑数据
				removeFromServerBuildingList(serverEditorBean.mapID);
			}


		}

		public System.Collections.Generic.List<GameObject> getLibraryGoList(string libName)
		{
			// Returns the live list kept for that library, or null when nothing has been created
			// from it.
			return (List<GameObject>)_sceneGoLibKindMap.get(libName);
		}

		/// <summary>
		/// 查询 占用格子该位置的GameObject
		/// </summary>
		/// <returns></returns>
		public GameObject getCells(int x, int y)
		{
			// Out-of-range indices are logged and return null, so callers cannot tell an empty
			// cell from an index outside the grid.
			if (x < 0 || y < 0 || x >= _cellsBorderWidth
				|| y >= _cellsBorderWidth)
			{
				Debug.Log("getCells over flow, x:" + x + " y" + y + " width:" + _cellsBorderWidth);
				return null;
			}

			return _cells[x, y];
		}

		/// <summary>
		/// Out-of-range writes are logged and ignored.
		/// </summary>
		public void setCells(int x, int y, GameObject go)
		{
			if (x < 0 || y < 0 || x >= _cellsBorderWidth
				|| y >= _cellsBorderWidth)
			{
				Debug.Log("getCells over flow, x:" + x + " y" + y + " width:" + _cellsBorderWidth);
				return;
			}

			_cells[x, y] = go;
		}

		/// <summary>
		/// 获取该种类的建筑物集合
		/// </summary>
		/// <param name="goodsKind"></param>
		/// <returns></returns>
		public List<SceneBuildingBean> getGoodsKindList(string goodsKind)
		{
			// Returns the buildings of one goods kind, or an empty list for an empty kind. It
			// skips any building whose map ID contains "C" anywhere, so unconfirmed client
			// buildings are not counted.
			List<SceneBuildingBean> goodsKindList = new List<SceneBuildingBean>();
			SceneBuildingBean sceneBuildingBean = null;
			ShopGoodsListBean tempGoodsListBean = null;

			if (goodsKind == string.Empty)
			{
				return goodsKindList;
			}

			if (_sceneGoList == null || _sceneGoList.Count == 0)
			{
				return goodsKindList;
			}

			for (int i = 0; i < _sceneGoList.Count; i++)
			{
				sceneBuildingBean = GameUtil.getBuildBean(_sceneGoList[i]);
				if (sceneBuildingBean == null)
				{
					continue;
				}

				tempGoodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(sceneBuildingBean.goodsID);
				if (tempGoodsListBean == null)
				{
					continue;
				}

				if (sceneBuildingBean.mapID.IndexOf("C") >= 0)
				{
					continue;
				}

				if (tempGoodsListBean.goodsKind == goodsKind)
				{
					goodsKindList.Add(sceneBuildingBean);
				}

			}

			return goodsKindList;
		}

		/// <summary>
		/// 检测兵营中的建筑是否放完，如果放完就隐藏头顶的 + 号
		/// </summary>
		public bool checkIsBuildingOver(string kind)
		{
			// Returns false while more buildings of the given kind may still be placed at the
			// player's level. ZhuangShi is limited by zhuangShiCount. JingJi, JunShi, ZhangAi and
			// ShuiJing share one combined count against jingJiCount; for example, a limit of 5
			// with 2 JunShi and 3 JingJi gives true. A missing level entry or an unknown kind also
			// gives true.
			List<SceneBuildingBean> tempList = null;

			MainRoleLevelUpXMLBean mainRoleLevelUpXMLBean = null;
			int level = GameData.mainRole.level;
			level = level <= 0 ? 1 : level;
			mainRoleLevelUpXMLBean = (MainRoleLevelUpXMLBean)GameData.mainRoleLevelUpXMLMap.get(level + string.Empty);
			if (mainRoleLevelUpXMLBean == null)
			{
				Debug.Log("no leve MainRoleLevelUpXMLBean, level:" + level);
				return true;
			}

			int JingJi_Count = mainRoleLevelUpXMLBean.jingJiCount;
			int ZhuangShi_Count = mainRoleLevelUpXMLBean.zhuangShiCount;

			tempList = getGoodsKindList(ZhuangShi);
			int zhuangshiCount = tempList.Count;

			tempList = getGoodsKindList(JunShi);

			tempList.AddRange(getGoodsKindList(JingJi));
			tempList.AddRange(getGoodsKindList(ZhangAi));
			tempList.AddRange(getGoodsKindList(ShuiJing));


			int jingji_zhangaiCount = tempList.Count; ;

			if (kind == ZhuangShi)
			{
				if (zhuangshiCount < ZhuangShi_Count)
				{
					return false;
				}

				return true;

			}
			else if (kind == JingJi || kind == JunShi || kind == ZhangAi || kind == ShuiJing)
			{
				if (jingji_zhangaiCount < JingJi_Count)
				{
					return false;
				}

				return true;
			}

			return true;
		}
	}
}
