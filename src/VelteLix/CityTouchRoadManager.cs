/*
 * Keeps a scene's walkable grid and the road painted over it, lets the player add or remove road
 * by touch, draws the result and sends it to the server. initWalkableData sizes the grids from
 * GameData.sceneWalkableRange, fills them from a per-scene text resource and stamps the road list
 * on top. setRoad edits cells, and refresh batches redraws through a timer into
 * refreshWalkableGrid, which draws dirty cells, builds border colliders and compares road cells
 * with the previous pass. Road is stored per small cell, while touch editing and path snapping
 * work on big cells of two by two small cells. setServerRoadList loads road data from the server
 * and then starts an A* path search whose points are snapped onto road.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace VelteLix{
	//----城市的行走格子容器
	public class CityTouchRoadManager : EventDispatcher{
		/// <summary>
		/// Created on first use of instance; the constructor runs init, so the three containers
		/// exist from then on.
		/// </summary>
		private static CityTouchRoadManager _instance = null;  

		private float _cellWidth = GameConstants.bigCellWidth;

		/// <summary>
		/// Road cells of the current refresh, keyed "x-y" with the cell's world centre; after the
		/// comparison only cells that became road are left.
		/// </summary>
		private HashMap _newRoadMap = new HashMap();
		/// <summary>
		/// Road cells of the previous refresh, in the same "x-y" form; refreshWalkableGrid replaces
		/// it with a copy of the new set after each pass.
		/// </summary>
		private HashMap _oldRoadMap = new HashMap();
		/// <summary>
		/// Road cells within two cells of a removed cell, keyed "x-y" with world centre, so their
		/// terrain mask is painted as road again on the next refresh.
		/// </summary>
		private HashMap _delStatusNeedNewMap = new HashMap();

		private bool _startEditorRoad = false;
		
		private int _roadSign = GameConstants.walkableRoad;
		/// <summary>
		/// Current edit mode: -1 means no editing, _delRoadSign (0) removes road, _roadSign adds
		/// it. Every touch handler returns unless the value is between 0 and _roadSign.
		/// </summary>
		private int _setValue = -1;

		
		private GameObject _container;
		private GameObject _colliderContainer;
		private GameObject _signContainer;
		
		private float _gridSignHeight = 0.5f;
		private Vector2 _touchDownCellPos = Vector2.zero;

		private CombineMeshes _combineMesh;
		
		private int _arrayW = 0;
		private int _arrayH = 0;
		/// <summary>
		/// Indexed [x,y] in small cells; row y of the scene grid file gives the values for that
		/// row.
		/// </summary>
		private int[,] _gridArray;//格子网格（gm塔防编辑器）标记的行走格子
		/// <summary>
		/// Set to 1 for each cell that receives a border collider object.
		/// </summary>
		private int[,] _colliderBoxArray;//集合对象占用的格子标记碰撞

		/// <summary>
		/// [x,y,0] is the cell's current value (grid value or road); [x,y,1] is a dirty flag, 1
		/// meaning the next refresh redraws the cell and then resets it to 0.
		/// </summary>
		private int[,,] _roadArray;//摄像机窗口的格子标记
		/// <summary>
		/// Zero, which is also the value setRoad tests to choose removal.
		/// </summary>
		private int _delRoadSign = 0;

		private Timer _refreshTimer;

		private bool _startMove = false;
		private bool _showGridSign = false;

		private bool _isCreateWalkbale = false;

		private HashMap _colliderMap;
		private HashMap _needRefreshMap;
		private List<GameObject> _colliderList;
		private List<Vector2> _roadList;//服务器取到的路线
		private List<Vector2> _tempRoadList;
		private List<Vector3> _startToEndPathList;



		private HashMap _terrainMaskTextureMap = new HashMap();//每个场景对应的遮罩图

		//======遮罩图要用到的变量======
		private int _T4MBrushSizeInPourcent = 20;//碰撞格子宽度占屏幕的比
		private float _T4MStronger = 1.0f;
		private Color _T4MtargetColor     = new Color(0, 0, 0, 1);
		/// <summary>
		/// 20 by 20 alpha values sampled from the brush texture in init; stays null if the texture
		/// cannot be loaded.
		/// </summary>
		private float[] _T4MBrushAlpha    = null;


		public static CityTouchRoadManager instance{
			get{
				if(_instance == null){
					_instance = new CityTouchRoadManager();
				}
				
				return _instance;
			}
		}

		public CityTouchRoadManager(){
			init();
		}

		public bool isCreateWalkbale{
			get{return _isCreateWalkbale;}
			set{_isCreateWalkbale = value;}
		}

		public bool showGridSign{
			get{return _showGridSign;}
			set{_showGridSign = value;}
		}
		

		private void init(){
			// Guards against building a second set of containers.
			if(_container != null){
				return;
			}

			_container = new GameObject();
			_container.name = "RoadContainer";

			_colliderContainer = new GameObject();
			_colliderContainer.name = "RoadColliderContainer";

			_signContainer = new GameObject();
			_signContainer.name = "RoadSignContainer";
			
			// The containers survive scene loads; they are parented to the current scene object
			// only when one exists.
			GameObject.DontDestroyOnLoad(_container);
			GameObject.DontDestroyOnLoad(_colliderContainer);
			GameObject.DontDestroyOnLoad(_signContainer);
			
			GameObject sceneGO = SceneManager.instance.getCurrentSceneGO();
			if(sceneGO != null){
				_container.transform.parent = sceneGO.transform;
				_colliderContainer.transform.parent = sceneGO.transform;
				_signContainer.transform.parent = sceneGO.transform;
			}
			
			_container.transform.position = Vector3.zero;
			_container.transform.localScale = Vector3.one;
			_container.transform.rotation = Quaternion.Euler(Vector3.zero);
			
			_combineMesh = _container.AddComponent<CombineMeshes>();
			
			_needRefreshMap = new HashMap();
			_colliderMap = new HashMap();
			_colliderList = new List<GameObject> ();
			_roadList = new List<Vector2> ();
			_tempRoadList = new List<Vector2> ();
			
			// One timer serves every refresh request; refresh starts it only when it is idle and
			// the handler stops it, so edits that arrive close together share one redraw.
			_refreshTimer = new Timer(100,0);
			_refreshTimer.addEventListener(Events.TIMER,refreshTimerHandler);


			//初始化遮罩图数据
			Texture2D tempTexture = GamePool.instance.getTexture("texture/brush/RoadBrush1");//画刷图
			// Returning here leaves the brush alpha array null, but every container, map and the
			// timer are already set up.
			if(tempTexture == null){
				Debug.Log("TBrush is null");
				return;
			}
			_T4MBrushAlpha = new float[_T4MBrushSizeInPourcent*_T4MBrushSizeInPourcent];
			for(var i=0; i<_T4MBrushSizeInPourcent; i++) {
				for(var j=0; j<_T4MBrushSizeInPourcent; j++) {
					// Stored row by row with j as the row: for i=10, j=3 the value goes to index
					// 70 and is sampled at (0.5, 0.15). Samples run from 0 to 0.95, so the
					// texture's far edge is not read.
					_T4MBrushAlpha[j*_T4MBrushSizeInPourcent+i] = tempTexture.GetPixelBilinear((float)i/(float)_T4MBrushSizeInPourcent, (float)j/(float)_T4MBrushSizeInPourcent).a;
				}
			}
		}
		
		//----开始编辑路线----
		public void startEditor(){
			TouchControl.instance.addEventListener (Events.TOUCH_CLICK,touchClick);
			TouchControl.instance.addEventListener (Events.TOUCH_DOWN,touchDown);
			TouchControl.instance.addEventListener (Events.TOUCH_MOVE,touchMove);
			TouchControl.instance.addEventListener (Events.TOUCH_MOVE_END,touchMoveEnd);
			_startEditorRoad = true;
			
			// Reallocates the grids and reloads them from the scene file plus _roadList, so
			// anything drawn before editing starts is rebuilt.
			initWalkableData ();
		}
		
		public void stopEditor(){
			TouchControl.instance.removeEventListener(Events.TOUCH_CLICK,touchClick);		
			TouchControl.instance.removeEventListener(Events.TOUCH_DOWN,touchDown);
			TouchControl.instance.removeEventListener(Events.TOUCH_MOVE,touchMove);
			TouchControl.instance.removeEventListener(Events.TOUCH_MOVE_END,touchMoveEnd);
			
			// Saving happens only if editing was started; the listeners are removed in any case.
			if(_startEditorRoad){
				saveWalkable();
			}

			_startEditorRoad = false;
		}
		
		public void cancelRoad(){
			// -1 makes every touch handler ignore input, and scene movement is released again in
			// case a drag had locked it.
			_setValue = -1;

			TouchControl.instance.setStopMoveScene(false);
		}


		public void delRoad(){
			_setValue = _delRoadSign;
		}
		
		public void addRoad(){
			_setValue = _roadSign;
		}


		
		//----保存行走格子数据到服务器----
		public void saveWalkable(){
			List<string[]> saveList = null;

			saveList = new List<string[]>();
			string[] node;
			int value = 0;

			// Scans row by row and sends only cells whose value equals walkableRoad, as small-cell
			// "x","y" string pairs. With zero grid size nothing is scanned and an empty list is
			// sent.
			for(int y=0; y<_arrayH; y++){
				for(int x=0; x<_arrayW; x++){
					value = _roadArray[x,y,0];
					if(value != GameConstants.walkableRoad){
						continue;
					}

					node = new string[2];
					node[0] = x+"";
					node[1] = y+"";

					saveList.Add(node);
				}
			}
						
			SaveRoadSendBean bean = new SaveRoadSendBean();
			bean.cmd = "save_road";
			bean.list = StringUtil.listArrayTolistString(saveList);

			GameData.socket.send(bean);
		}
		
		public void saveRoadComplete(string success){
			Debug.Log ("saveRoadComplete:"+success);
		}

		//清理舞台的ui
		public void clear(){
			// Only display objects and comparison maps are reset; the grid arrays and _roadList
			// are kept.
			_setValue = -1;

			_combineMesh.clear();
			GameObject collider;
			for(int i=0; i<_colliderList.Count; i++){
				collider = (GameObject)_colliderList[i];
				if(collider == null){continue;}
				GamePool.instance.gcGameObject(collider);
			}
			_colliderList.Clear();
			
			_needRefreshMap.clear();
			_colliderMap.clear();
			_oldRoadMap.clear ();//旧的路线格子
			_newRoadMap.clear ();
			_delStatusNeedNewMap.clear ();
		}

		//----刷新----
		public void refresh(){
			Debug.Log ("====refresh road====");

			if(!_refreshTimer.running){
				_refreshTimer.start();
			}
		}

		/// <summary>
		/// Redraws everything flagged dirty, then stops the timer so the next refresh call can
		/// start it again.
		/// </summary>
		private void refreshTimerHandler(Events evt){
			refreshWalkableGrid();
			_needRefreshMap.clear();
			_refreshTimer.stop();
		}

		//触碰事件
		private void touchClick(Events evt){
			if(_setValue<0 || _setValue>_roadSign){return;}

			// Touches that land on the GUI do not change the road.
			if (TouchControl.instance.hitGUI ()) {
				return;
			}
			
			Vector3 worldPos;
			
			Vector2 screenPos = (Vector2)evt.data.@get("screenPos");
			// The screen point is projected onto the plane at the height of the grid markers.
			worldPos = GameUtil.GetWorldPos(screenPos,_gridSignHeight);

			setRoad(worldPos);
		}
		
		private void touchDown(Events evt){
			if(_setValue<0 || _setValue>_roadSign){return;}

			if (TouchControl.instance.hitGUI ()) {
				return;
			}
			
			Vector3 worldPos;
			
			Vector2 screenPos = (Vector2)evt.data.@get("screenPos");
			worldPos = GameUtil.GetWorldPos(screenPos,_gridSignHeight);
			
			// Cell index at big-cell size (two small cells), the same size setRoad edits.
			Vector2 touchPos = getTouchPosition(worldPos, _cellWidth*2);
			if(touchPos.x<0 || touchPos.y<0){return;}
			
			// Dragging is only allowed when this press falls on the same big cell as the previous
			// press. Because the stored cell starts at (0,0), a first press on cell (0,0) also
			// allows it. Scene panning is then locked so the drag paints road instead.
			if(_touchDownCellPos.x == touchPos.x && _touchDownCellPos.y == touchPos.y){
				_startMove = true;
				TouchControl.instance.setStopMoveScene(true);
			}
			
			_touchDownCellPos = touchPos;
		}

		
		void touchMove(Events evt){
			if(_setValue<0 || _setValue>_roadSign || !_startMove){return;}
			
			Vector3 worldPos;
			
			Vector2 screenPos = (Vector2)evt.data.@get("screenPos");
			worldPos = GameUtil.GetWorldPos(screenPos,_gridSignHeight);

			// Marks the touched point as blocked for A* before the road is set there.
			AStarManager.instance.setWalkable (worldPos, false);

			setRoad(worldPos);
		}
		
		void touchMoveEnd(Events evt){
			if(_setValue<0 || _setValue>_roadSign){return;}
			
			_startMove = false;
			TouchControl.instance.setStopMoveScene(false);
		}
		
		//小格子满足条件才能变成大格子路
		private bool setRoad(Vector3 worldPos){
			// The index is taken at twice bigCellWidth, and each big cell covers the small cells
			// 2x to 2x+1 and 2y to 2y+1. Example: big cell (3,5) edits small cells x 6 and 7, y 10
			// and 11, clamped to the grid edges.
			Vector2 touchPos = getTouchPosition(worldPos, GameConstants.bigCellWidth*2);
			if(touchPos.x<0 || touchPos.y<0){
				Debug.Log("touchPos < 0 : "+touchPos+" worldPos:"+worldPos+" roadCellWidth:"+(GameConstants.bigCellWidth*2));
				return false;
			} 
			
			int x = (int)touchPos.x;
			int y = (int)touchPos.y;
		
			int minX = x*2;
			int minY = y*2;
			int maxX = x*2+1;
			int maxY = y*2+1;

			
			minX = minX<0?0:minX;
			minY = minY<0?0:minY;
			maxX = maxX>=_arrayW?_arrayW-1:maxX;
			maxY = maxY>=_arrayH?_arrayH-1:maxY;
			
			bool haveChange = false;
			Vector3 pos;

			for(int i=minX;i<=maxX;i++){
				for(int j=minY;j<=maxY;j++){
					pos = getTouchWorldPosition(i,j);

					// Removal puts back the grid file's value and queues nearby road cells for
					// repainting. The dirty flag is not set, so the cell's marker is not redrawn
					// on this path.
					if(_setValue == 0){
						_roadArray[i,j,0] = _gridArray[i,j];
						delRoadBorderRefresh(i,j);

						haveChange = true;
					}else{
						// Adding road only applies to cells the grid file marks walkableYes or
						// walkableBridge; other cells stay as they were.
						if(_gridArray[i,j] == GameConstants.walkableYes || _gridArray[i,j] == GameConstants.walkableBridge){
							_roadArray[i,j,0] = _setValue;
							_roadArray[i,j,1] = 1;

							haveChange = true;
						}
					}

					// Once any cell in the block changes, this and every later cell of the block
					// are queued under their combine-mesh grid position.
					if(haveChange){
						Vector2 refreshPos = _combineMesh.getGridPosition (pos);
						_needRefreshMap.put (((int)refreshPos.x)+"-"+((int)refreshPos.y),"Y");
					}
				}
			}

			// The redraw happens later, in the timer handler, not during this call.
			refresh();
			return haveChange;
		}

		//取消盖路 检查去掉的路线是否有新建格子
		void delRoadBorderRefresh(int x,int y){
			// The cell itself is no longer road, so any earlier entry for it is dropped before the
			// neighbourhood is scanned.
			_delStatusNeedNewMap.remove (x + "-" + y);//去掉的要再新增边格子，就要先删除这个去掉记录，然后重新添加

			// Scans a 5 by 5 block centred on the cell, clamped to the grid. Example: (1,7) scans
			// x 0 to 3, y 5 to 9.
			int minX = x - 2;
			int minY = y - 2;
			int maxX = x + 2;
			int maxY = y + 2;

			minX = minX<0?0:minX;
			minY = minY<0?0:minY;
			maxX = maxX>=_arrayW?_arrayW-1:maxX;
			maxY = maxY>=_arrayH?_arrayH-1:maxY;
			
			for(int i=minX;i<=maxX;i++){
				for(int j=minY;j<=maxY;j++){
					if(_roadArray[i,j,0] == GameConstants.walkableRoad){
						_delStatusNeedNewMap.put (i + "-" + j,getTouchWorldPosition(i,j));
					}
				}
			}
		}


		//---初始化行走区域---
		private void initWalkableData(){
			Rect sceneWalkableRange = GameData.sceneWalkableRange;
			_combineMesh.rectRange = sceneWalkableRange;
			// The combine mesh uses 200 as its cell width.
			_combineMesh.cellWidth = 200;//清除连续批次
			
			// Sizes are truncated to whole cells. Example: a range 101 wide with cell width 2
			// gives 50 columns.
			_arrayW = (int)(sceneWalkableRange.width/_cellWidth);
			_arrayH = (int)(sceneWalkableRange.height/_cellWidth);
			
			// Fresh arrays every call, so earlier edits are dropped and rebuilt only from the file
			// and _roadList.
			_gridArray = new int[_arrayW,_arrayH];
			_roadArray = new int[_arrayW,_arrayH,2];
			_colliderBoxArray = new int[_arrayW,_arrayH];
			
			object obj = Resources.Load("config/scene/scene_grid/"+SceneManager.instance.sceneName);
			// If the file is missing, empty or the wrong shape, this returns with the arrays still
			// all zero and without applying _roadList.
			if(obj == null){
				return;
			}
			
			string data = obj.ToString();
						
			if(data == string.Empty){
				return;
			}
			
			// Lines are split on '\n' only. Each of the first _arrayH lines must be exactly
			// _arrayW characters long, so a trailing '\r' stops loading. Extra lines are ignored.
			string[] dataArray = data.Split("\n"[0]);
			
			if(dataArray.Length<_arrayH){
				Debug.Log("line count not right: Count:"+dataArray.Length+" _arrayH:"+_arrayH);	
				return;
			}
			
			string line;
			
			char[] lineChars;
			
			for(int i=0;i<_arrayH;i++){
				line = dataArray[i];
				
				if(line == string.Empty || line.Length != _arrayW){
					Debug.Log("column count not right: Count:"+line.Length+" _arrayW:"+_arrayW);
					return;					
				}

				lineChars = line.ToCharArray();
				for(int j=0;j<_arrayW;j++){
					// Character j of line i becomes cell (j,i), and every cell is flagged dirty so
					// the first refresh draws the whole grid.
					_gridArray[j,i] = StringUtil.chgInt(lineChars[j]);
					_roadArray[j,i,0] = _gridArray[j,i];
					_roadArray[j,i,1] = 1;
				}
			}
			
			// Road cells are stamped over the file values. Their coordinates index the arrays
			// directly, so each must lie inside 0.._arrayW-1 and 0.._arrayH-1.
			if(_roadList != null && _roadList.Count>0){
				int cot = _roadList.Count;
				Vector2 roadCell;
				
				for(int i=0;i<cot;i++){
					roadCell = _roadList[i];
					int x = (int)roadCell.x;
					int y = (int)roadCell.y;
					
					_roadArray[x,y,0] = GameConstants.walkableRoad;
					_roadArray[x,y,1] = 1;
				}
			}
		}



		//---按行走格子矩阵刷新界面格子显示---
		private void refreshWalkableGrid(){
			long sTime = TimeUtil.serverTimeMillis ();

			GameObject go;
			GameObject greenGo = null;
			GameObject blueGo = null;
			GameObject redGo = null;
			GameObject grayGo = null;
			Vector3 worldPos = Vector3.zero;
			
			// Only road cells that are not over a bridge go into this map, so bridges never get a
			// road mask.
			_newRoadMap = new HashMap ();//当前显示的路线格子

			
			//----清理现有的显示列表----
			_combineMesh.clear();
			
			// The border colliders are rebuilt only while isCreateWalkbale is set, so only then are
			// the old ones given back.
			if(_isCreateWalkbale){
				for(int i=0;i<_colliderList.Count;i++){
					go = (GameObject)_colliderList[i];
					if(go == null){continue;}
					GamePool.instance.gcGameObject(go);
				}
				_colliderList.Clear();
			}

			
			for(int i=0;i<_arrayW;i++){
				for(int j=0;j<_arrayH;j++){
					int tempValue = _roadArray[i,j,0];
					int refreshValue = _roadArray[i,j,1];//分别是格子原来的值和刷新状态值
					worldPos = getTouchWorldPosition(i,j);

					// Every road cell is collected, even when it is not dirty, so the comparison
					// below always sees the full road.
					if(tempValue == GameConstants.walkableRoad && _gridArray[i,j] != GameConstants.walkableBridge){//不是桥的路线
						_newRoadMap.put (i + "-" + j,worldPos);
					}
					
					if(refreshValue == 0){
						continue;
					}
					
					//----刷新的格子才需要显示
					_roadArray[i,j,1] = 0;
					
					// One pooled marker per colour is created on first need and reused for every
					// cell of that colour by moving it and adding it to the combine mesh. Markers
					// are only created when _showGridSign is on.
					go = null;
					if(tempValue == GameConstants.walkableYes){//可移动格子显示
						if(greenGo == null && _showGridSign){
							greenGo = GamePool.instance.createGameObject("SA_WalkableCellGreen");
						}
					
						go = greenGo;
					}else if(tempValue == GameConstants.walkableNo){
						if(redGo == null && _showGridSign){
							redGo = GamePool.instance.createGameObject("SA_WalkableCellRed");
						}
						
						go = redGo;
					}else if(tempValue == GameConstants.walkableBridge){
						if(blueGo == null && _showGridSign){
							blueGo = GamePool.instance.createGameObject("SA_WalkableCellBlue");
						}
						
						go = blueGo;
					}else if(tempValue == GameConstants.walkableRoad){
						if(grayGo == null && _showGridSign){
							grayGo = GamePool.instance.createGameObject("SA_WalkableCellGray");
						}
						
						go = grayGo;


						// Builds border colliders around this road cell when that is enabled.
						setRoadGo(i,j);//小格子都在，只是将现有大格子的边上显示的小格子搞成看不到

					}
					
					if(go == null){continue;}
					
					go.transform.parent = _container.transform;

					worldPos.y = _gridSignHeight;
					
					go.transform.position = worldPos;

					_combineMesh.addChild(go);
				}
			}
			
			_combineMesh.refresh();
			
			//----完成对象后，对象交由对象池管理----
			if(greenGo != null){
				GamePool.instance.gcGameObject(greenGo);	
			}
			if(redGo != null){
				GamePool.instance.gcGameObject(redGo);	
			}
			if(blueGo != null){
				GamePool.instance.gcGameObject(blueGo);	
			}
			if(grayGo != null){
				GamePool.instance.gcGameObject(grayGo);	
			}






			//----新旧比较找出路线改变的格子
			_colliderMap.clear ();



			HashMap oldRoadCopyMap = new HashMap();
			// The full current road set is kept before the two maps are reduced by the comparison
			// below.
			_newRoadMap.copyTo (oldRoadCopyMap);//复制当前格子为下一次刷新时进行比较的元数据


			ArrayList keyList = _newRoadMap.getKeyList ();
			int lenth = keyList.Count;
			// Cells present in both sets are dropped from both. Example: old {a,b} and new {b,c}
			// leave old {a}, which is painted as removed, and new {c}, which is painted as road.
			for(int i=0;i<lenth;i++){//新旧都有的路线格子需要进行去除
				if(_oldRoadMap.contains (keyList[i])){
					_oldRoadMap.remove (keyList[i]);
					_newRoadMap.remove (keyList[i]);
				}
			}

			keyList = _oldRoadMap.getKeyList ();
			lenth = keyList.Count;
			for(int i=0;i<lenth;i++){//量不大的情况下用hash表消除重复格子
				worldPos = (Vector3)_oldRoadMap.@get (keyList[i]);

				setTextureToTerrain (worldPos, _delRoadSign);//去掉旧路线格子
			}

			keyList = _newRoadMap.getKeyList ();
			lenth = keyList.Count;
			for(int i=0;i<lenth;i++){//量不大的情况下用hash表消除重复格子
				worldPos = (Vector3)_newRoadMap.@get (keyList[i]);
				
				setTextureToTerrain (worldPos, _roadSign);
			}


			// Neighbours of removed cells are painted as road again, since painting a removed cell
			// can reach into its neighbours.
			keyList = _delStatusNeedNewMap.getKeyList ();
			lenth = keyList.Count;
			for(int i=0;i<lenth;i++){//量不大的情况下用hash表消除重复格子
				worldPos = (Vector3)_delStatusNeedNewMap.@get (keyList[i]);
				
				setTextureToTerrain (worldPos, _roadSign);//新建边的格子
			}


			_oldRoadMap.clear ();
			_oldRoadMap = oldRoadCopyMap;//复制当前格子为下一次刷新时进行比较的元数据
			_delStatusNeedNewMap.clear ();

			Debug.Log ("refresh grid use time:" + (TimeUtil.serverTimeMillis() - sTime));
		}



		//设置路线
		private void setRoadGo(int x,int y){
			int sTopLeftHaveRoad = 0;
			int sTopRightHaveRoad = 0;
			int sBottomLeftHaveRoad = 0;
			int sBottomRightHaveRoad = 0;
			
			string goName = string.Empty;

			// Only road cells go on. Each orthogonal neighbour that is not road gets a flag of 1
			// and a border collider.
			if(_roadArray[x,y,0] != GameConstants.walkableRoad){//没有路线，不创建显示对象
				return;
			}
			
			//左格子是否有路，无则显示
			if(x <= 0){
				sBottomLeftHaveRoad = 0;
			}else{
				sBottomLeftHaveRoad = _roadArray[x-1,y,0] != GameConstants.walkableRoad?1:0;
				
				if(sBottomLeftHaveRoad == 1){
					setRoadBorderColliderGo(x-1,y);
				}
			}
			
			//右格子是否有路，无则显示
			if(x >= _arrayW-1){
				sTopRightHaveRoad = 0;
			}else{
				sTopRightHaveRoad = _roadArray[x+1,y,0] != GameConstants.walkableRoad?1:0;
				
				if(sTopRightHaveRoad == 1){
					setRoadBorderColliderGo(x+1,y);
				}
			}
			
			//下格子是否有路，无则显示
			if(y <= 0){
				sTopLeftHaveRoad = 0;
			}else{
				sTopLeftHaveRoad = _roadArray[x,y-1,0] != GameConstants.walkableRoad?1:0;
				
				if(sTopLeftHaveRoad == 1){
					setRoadBorderColliderGo(x,y-1);
				}
			}
			
			//上格子是否有路，无则显示
			if(y >= _arrayH-1){
				sBottomRightHaveRoad = 0;
			}else{
				sBottomRightHaveRoad = _roadArray[x,y+1,0] != GameConstants.walkableRoad?1:0;
				
				if(sBottomRightHaveRoad == 1){
					setRoadBorderColliderGo(x,y+1);
				}
			}
			
			// Name parts in order: left, below (y+1), right, above (y-1) neighbour, each 1 when
			// that neighbour is not road.
			goName = sBottomLeftHaveRoad+"_"+sBottomRightHaveRoad+"_"+sTopRightHaveRoad+"_"+sTopLeftHaveRoad;
			goName = "SR_RoadCell_"+goName;
			
			//对角线格子
			if(x-1 >= 0 && y+1 < _arrayH &&  _roadArray[x-1,y+1,0] != GameConstants.walkableRoad){
				setRoadBorderColliderGo(x-1,y+1);
			}
			
			if(x-1 >= 0 && y-1 >= 0  && _roadArray[x-1,y-1,0] != GameConstants.walkableRoad){
				setRoadBorderColliderGo(x-1,y-1);
			}
			
			if(x+1 < _arrayW && y+1 < _arrayH && _roadArray[x+1,y+1,0] != GameConstants.walkableRoad){
				setRoadBorderColliderGo(x+1,y+1);
			}
			
			if(x+1 < _arrayW && y-1 >= 0 && _roadArray[x+1,y-1,0] != GameConstants.walkableRoad){
				setRoadBorderColliderGo(x+1,y-1);
			}
			
			if(goName == string.Empty){
				return;
			}
			
			// Road over a bridge ends here; other road cells are passed to setColliderWalkable as
			// walkable.
			if(_roadArray[x,y,0] == GameConstants.walkableRoad && _gridArray[x,y] == GameConstants.walkableBridge){//桥不生成格子
				return;
			}
			
			//设置本格子为可行走
			setColliderWalkable(x,y,GameConstants.bigCellWidth,true);
		}
		
		//设置格子边的碰撞障碍对象
		private void setRoadBorderColliderGo(int x,int y){

			if (!_isCreateWalkbale) {
				return;
			}


			float borderHeight = 0.1f;//障碍高度

			// The key keeps each cell to one collider per refresh, even when several road
			// neighbours reach it.
			string key = "B_"+x+"_"+y;

			
			if(_colliderMap.contains(key)){
				return;
			}
			_colliderMap.put(key,"Y");
			
			int sTopLeftHaveRoad = 0;
			int sTopRightHaveRoad = 0;
			int sBottomLeftHaveRoad = 0;
			int sBottomRightHaveRoad = 0;
			
			
			//左格子是否有路，无则显示
			if(x - 1 >= 0 && _roadArray[x-1,y,0] == GameConstants.walkableRoad){
				sBottomLeftHaveRoad = 1;
			}
			
			
			//右格子是否有路，无则显示
			if(x + 1 < _arrayW && _roadArray[x+1,y,0] == GameConstants.walkableRoad){
				sTopRightHaveRoad = 1;
			}
			
			
			//下格子是否有路，无则显示
			if(y + 1 < _arrayH && _roadArray[x,y+1,0] == GameConstants.walkableRoad){
				sTopLeftHaveRoad = 1;
			}
			
			//上格子是否有路，无则显示
			if(y - 1 >= 0 && _roadArray[x,y-1,0] == GameConstants.walkableRoad){
				sBottomRightHaveRoad = 1;
			}
			
			
			// Placed at the cell centre at a fixed height of 0.1.
			Vector3 worldPos = getTouchWorldPosition(x,y);
			worldPos.y = borderHeight;
			
			GameObject go = GamePool.instance.createGameObject("SR_RoadCollider_"+sBottomLeftHaveRoad+"_"+sTopLeftHaveRoad+"_"+sTopRightHaveRoad+"_"+sBottomRightHaveRoad);
			
			if(go == null){
				Debug.Log("go is null, SR_RoadBorderCollider");
				return;
			}
			
			go.SetActive(true);
			
			_colliderBoxArray[x,y] = 1;
			
			//障碍对象格子设置障碍
			setColliderWalkable(x,y,GameConstants.bigCellWidth,false);
			
			go.transform.parent = _colliderContainer.transform;
			
			go.transform.position = worldPos;
			
			// Listed so the next refresh with isCreateWalkbale set, or clear, returns it to the
			// pool.
			_colliderList.Add(go);
		}
		
		//----设置行走区域----
		public void setColliderWalkable(int cellX,int cellY,float cellWidth,bool walkable){
			
		}
		
		//----获取世界触碰点的矩阵位置----
		public Vector2 getTouchPosition(Vector3 worldPos, float cellWidth){
			// World x and z are measured from the walkable range's origin.
			float xx = worldPos.x - GameData.sceneWalkableRange.x;
			float yy = worldPos.z - GameData.sceneWalkableRange.y;
			
			// The int cast truncates toward zero, so a point up to one cell short of the origin
			// still maps to index 0. Example: origin 0, cell width 2, x = 5 gives 2.
			int i = (int)(xx/cellWidth);
			int j = (int)(yy/cellWidth);
			
			if(i<0){
				i = -1;
			}
			
			if(j<0){
				j = -1;
			}
			
			// Each axis is set to -1 separately when out of range. Bounds are always the
			// small-cell counts, even when a doubled cell width is passed.
			if(i >= _arrayW){
				i = -1;
			}
			
			if(j >= _arrayH){
				j = -1;
			}
			
			Vector2 pos = Vector2.zero;
			pos.x = i;
			pos.y = j;
			
			return pos;
		}
		
		//----获取行走矩阵中的格子世界坐标----
		public Vector3 getTouchWorldPosition(int x,int y){

			// Out-of-range cells return Vector3.zero, which cannot be told apart from a real point
			// at the origin.
			if(x<0 || y<0 || x>=_arrayW || y>=_arrayH){
				return Vector3.zero;
			}

			Vector3 pos = Vector3.zero;

			// Cell centre. Example: origin x 10, cell width 2, x = 3 gives 10 + 3.5 * 2 = 17.
			pos.x = GameData.sceneWalkableRange.x + (x+0.5f)*_cellWidth;
			pos.z = GameData.sceneWalkableRange.y + (y+0.5f)*_cellWidth;

			return pos;
		}
		
		
		//大地图格子编辑器中设置的路线
		public void setServerRoadList(List<string[]> serverList){
			if(serverList == null || serverList.Count == 0){
				return;
			}

			Debug.Log ("set server road:" + serverList.Count);
			
			// Turning this on only for setRoadNodeList makes the refresh below build border
			// colliders; it is switched off again right after.
			isCreateWalkbale = true;

			_tempRoadList = new List<Vector2> ();
			_roadList = new List<Vector2> ();
			_startToEndPathList = new List<Vector3> ();

			_newRoadMap.clear ();
			_oldRoadMap.clear ();
			_delStatusNeedNewMap.clear ();

			Vector2 node;
			for(int i=0; i<serverList.Count; i++){
				node = Vector2.zero;
				// Each entry's first two strings are parsed as small-cell x and y.
				node.x = StringUtil.chgFloat(serverList[i][0]);
				node.y = StringUtil.chgFloat(serverList[i][1]);

				_roadList.Add(node);

				Vector2 temp = new Vector2();
				temp.x = node.x;
				temp.y = node.y;

				// A separate copy, so refreshRoadListToGrid can apply the server road again later.
				_tempRoadList.Add(temp);
			}
				
			setRoadNodeList(_roadList);
			
			isCreateWalkbale = false;

			// The path search is handed to BatchManager with 1.1 as its last argument, not run
			// immediately.
			BatchManager.instance.addTask (null, delayFindServerPath, 1.1f);
		}


		public void delayFindServerPath(Events evt){
			Vector3 vecSize = new Vector3(GameConstants.bigCellWidth,0,GameConstants.bigCellWidth);
			// The A* graph is updated in a bigCellWidth square around both the start and the door
			// before the search.
			AStarManager.instance.updateGraphs (GameData.fightRoleStartPosition, vecSize);
			AStarManager.instance.updateGraphs (GameData.fightRoleDoorPosition, vecSize);

			AStarManager.instance.findNoLinePath (GameData.fightRoleStartPosition, GameData.fightRoleDoorPosition, findServerPathComplete);
		}

		private void findServerPathComplete(Events evt){
			if (evt == null || evt.data == null) {
				return;
			}
			
			List<Vector3> list = (List<Vector3>)evt.data.@get("list");
			if(list == null){
				Debug.Log("no find server path");
				return;//本来找不到路也属实
			}

			// The previous path is replaced only when a path was returned.
			_startToEndPathList = new List<Vector3> ();

			HashMap nodeMap = new HashMap();
			float dis = GameConstants.bigCellWidth;

			Vector3 startPosition = GameData.fightRoleStartPosition;
			foreach(Vector3 nextPosition in list){
				Vector2 touchStart = getTouchPosition (startPosition, dis);
				addStartToEndPathNode (touchStart, nodeMap);

				float distance = MathUtil.distanceXZ(nextPosition,startPosition);
				
				// Each segment is sampled every bigCellWidth along the ray (whose direction Unity
				// normalises), starting at its start point, then its end point is added. Example:
				// a length of 2.5 cell widths gives samples at 0 and 1 width, plus the end.
				int hopCount = Mathf.FloorToInt(distance/dis);
				
				Ray ray = new Ray(startPosition,nextPosition-startPosition);
				
				for(int i=0;i<hopCount;i++){
					startPosition = ray.GetPoint(i*dis);

					Vector2 touchPosition = getTouchPosition (startPosition, dis);

					addStartToEndPathNode (touchPosition, nodeMap);
				}
				
				
				startPosition = nextPosition;
				
				Vector2 touchStartPosition = getTouchPosition (startPosition, dis);
				
				addStartToEndPathNode (touchStartPosition, nodeMap);
			}

			Debug.Log ("find server path complete: startToEndPathList.Count:" + _startToEndPathList.Count);
		}

		private void addStartToEndPathNode(Vector2 node, HashMap nodeMap){
			// Points outside the grid, which show up as -1 on either axis, are skipped.
			if (node.x < 0 || node.y < 0) {
				return;
			}

			Vector3 temp = getTouchWorldPosition ((int)node.x, (int)node.y);
			// Non-road cells are skipped. getRoadValue returns only 0 or 1, so every point that
			// passes is snapped to its big cell's centre below. Example: small cell (7,4) becomes
			// big cell (3,2).
			if (getRoadValue (temp) == 0) {
				return;
			}

			Vector2 roadNodePosition = getTouchPosition (temp, GameConstants.bigCellWidth * 2);
			Vector3 roadWorldPosition = getRoadWorldPosition ((int)roadNodePosition.x, (int)roadNodePosition.y);

			if (getRoadValue (temp) == 1) {//桥线的话，转变为桥线纠正后的获取矫正后的格子的值和世界坐标取
				temp = roadWorldPosition;
			}

			// Only repeats of the last added point are dropped; the same cell can appear again
			// later in the path.
			if (_startToEndPathList.Count > 0) {
				Vector3 last = (Vector3)_startToEndPathList[_startToEndPathList.Count-1];
				if (last.x == temp.x && last.z == temp.z) {
					return;
				}
			}

			_startToEndPathList.Add (temp);
		}
		
		public List<Vector3> startToEndPathList{
			get{ return _startToEndPathList;}
		}

		public void refreshRoadListToGrid(){
			setRoadNodeList (_tempRoadList);//--服务器取下来的是小格子--
		}
		
		//---游戏内设置路线显示---
		public void setRoadNodeList(List<Vector2> list){
			if (list == null) {
				return;
			}

			// The list itself is stored, not a copy, and then the grids are rebuilt and fully
			// redrawn.
			_roadList = list;//--市内保存起来的是大格子--

			initWalkableData();
			
			refreshWalkableGrid();
		}


		//======设置格子的遮罩图======
		private void setTextureToTerrain(Vector3 worldPos, int refreshValue){
			if (GameData.terrainGo == null) {
				return;
			}
		}



		//获取遮罩图
		public Texture2D getTerrainMaskTexture(){
			Texture2D texture = null;

			string scene = SceneManager.instance.sceneName;
			// Textures are stored per scene name.
			texture = (Texture2D)_terrainMaskTextureMap.get (scene);

			if (texture != null) {
				return texture;
			}

			return texture;
		}


		//获取遮罩图像素
		public Color[] getTerrainMaskPixels(Texture2D tempTexture, int x, int y, int width, int height){
			// Invalid arguments give null instead of calling GetPixels.
			if (tempTexture == null || x < 0 || y < 0 || width <= 0 || height <= 0) {
				return null;
			}

			Color[] colors = tempTexture.GetPixels (x, y, width, height);
			return colors;
		}
		//======设置格子的遮罩图======



		//----检查格子是否可以被建筑占用
		public bool canSetBuildingToGrid(Vector3 worldPos, bool needSetToRoad){
			// Checked at small-cell size. Before initWalkableData has run both sizes are 0, so the
			// bounds test fails first and the arrays are never touched.
			Vector2 vec = getTouchPosition(worldPos, GameConstants.bigCellWidth);
			
			int x = (int)vec.x;
			int y = (int)vec.y;
			
			if(x<0 || y<0 || x>=_arrayW || y>=_arrayH){
				return false;
			}
			
			if(_gridArray[x,y] == GameConstants.walkableNo){//网格中定义的下一层不能建筑
				return false;
			}
			
			// needSetToRoad true requires the cell to be road; false requires it not to be road.
			if((!needSetToRoad && _roadArray[x,y,0] == GameConstants.walkableRoad) || (needSetToRoad && _roadArray[x,y,0] != GameConstants.walkableRoad)){//第一维数据变成2，因为加了网格编辑器的网格的信息
				return false;
			}	
			
			return true;
		}


		//获取路线坐标值
		public int getRoadValue(Vector3 worldPos){
			Vector2 vec = getTouchPosition(worldPos, GameConstants.bigCellWidth);

			return getRoadValue ((int)vec.x, (int)vec.y);
		}
		/// <summary>
		/// Returns 1 only for a road cell and 0 for anything else, including positions outside the
		/// grid.
		/// </summary>
		public int getRoadValue(int x, int y){
			if(x<0 || y<0 || x>=_arrayW || y>=_arrayH){
				return 0;
			}

			if(_roadArray[x,y,0] == GameConstants.walkableRoad){
				return 1;
			}else{
				return 0;
			}
		}



		/// <summary>
		/// Centre of a big cell (twice bigCellWidth), the position used to snap path points. The
		/// bounds test uses the small-cell counts.
		/// </summary>
		public Vector3 getRoadWorldPosition(int x,int y){

			if(x<0 || y<0 || x>=_arrayW || y>=_arrayH){
				return Vector3.zero;
			}			

			Vector3 pos = Vector3.zero;

			float cellWidth = GameConstants.bigCellWidth*2;

			pos.x = GameData.sceneWalkableRange.x + (x+0.5f)*cellWidth;
			pos.z = GameData.sceneWalkableRange.y + (y+0.5f)*cellWidth;

			return pos;
		}

		public List<Vector2> roadList{
			get{ return _roadList;}
		}
		
		
		//设置建筑放置完成后所处的位置
		public void setBuildingPutPosition(GameObject go){
			if(go == null){
				return;
			}
		}
		
		
		public float getRoadPositionPercent(Vector3 worldPos, string groupName){
			return 0;
		}
	}
}
