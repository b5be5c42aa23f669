/*
 * Edits a scene's walkable grid in place: startEditor loads the grid file for the current scene
 * into _array, draws one coloured floor tile per cell through CombineMeshes and listens to
 * touches. Once a paint mode is chosen with addWalkable, addNoWalkable or addBridge, taps and
 * drags write that value into the touched cell, record the touched CombineMeshes grid key in
 * _needRefreshMap and request a redraw, which _refreshTimer batches into one refreshWalkableGrid
 * call. saveWalkable writes the grid back to the same file, and stopEditor removes the listeners
 * and clears the drawing.
 */
using System;

using UnityEngine;

namespace VelteLix
{
  public class CityWalkableManager : EventDispatcher
  {
    private static CityWalkableManager _instance = null;
    public static CityWalkableManager instance
    {
      get
      {
        if(_instance == null)
        {
          _instance = new CityWalkableManager();
        }
        return _instance;
      }
    }

    private float _walkableCellWidth = GameConstants.bigCellWidth;
    private HashMap _needRefreshMap;
    private GameObject _container;
    private GameObject _colliderContainer;
    private GameObject _signContainer;
    private CombineMeshes _combineMesh;
    private int _arrayW;
    private int _arrayH;
    /// <summary>
    /// Indexed [x, y, k]: k 0 holds the cell's walkable value, and k 1 is 1 while the cell still
    /// needs drawing. It is allocated by initWalkableData, so it stays null until startEditor runs.
    /// </summary>
    private int[,,] _array;
    private Timer _refreshTimer;
    /// <summary>
    /// Value that touches paint. -1, or any value outside 0..walkableBridge, turns painting off.
    /// </summary>
    private int _setValue = -1;
    private float _floorHeight = 0.1f;    
    private Vector2 _touchDownCellPos = Vector2.zero;
    private bool _startMove = false;

    public CityWalkableManager()
    {
      init();
    }

    private void init()
    {
      // Keeps the containers from being built twice.
      if(_container != null)
      {
        return;
      }
      
      _container = new GameObject();
      _container.name = "WalkableContainer";

      _colliderContainer = new GameObject();
      _colliderContainer.name = "WalkableColliderContainer";

      _signContainer = new GameObject();
      _signContainer.name = "WalkableSignContainer";

      GameObject.DontDestroyOnLoad(_container);

      GameObject.DontDestroyOnLoad(_colliderContainer);

      GameObject.DontDestroyOnLoad(_signContainer);
      
      GameObject sceneGO = SceneManager.instance.getCurrentSceneGO();
      if(sceneGO != null)
      {
        _container.transform.parent = sceneGO.transform;
        _colliderContainer.transform.parent = sceneGO.transform;
        _signContainer.transform.parent = sceneGO.transform;
      }

      _container.transform.position = Vector3.zero;
      _container.transform.localScale = Vector3.one;
      _container.transform.rotation = Quaternion.Euler(Vector3.zero);

      _combineMesh = _container.AddComponent<CombineMeshes>();

      _needRefreshMap = new HashMap(null);
      _refreshTimer = new Timer(100, 0);
      _refreshTimer.addEventListener(Events.TIMER, refreshTimerHandler);
    }

    public void startEditor()
    {
      TouchControl.instance.addEventListener(Events.TOUCH_CLICK, touchClick);
      TouchControl.instance.addEventListener(Events.TOUCH_DOWN, touchDown);
      TouchControl.instance.addEventListener(Events.TOUCH_MOVE, touchMove);
      TouchControl.instance.addEventListener(Events.TOUCH_MOVE_END, touchMoveEnd);
      Rect rect = GameData.sceneWalkableRange;
      _combineMesh.rectRange = rect;
      // CombineMeshes works in cells 8 times the walkable cell width, so one grid key covers a
      // block of walkable cells.
      _combineMesh.cellWidth = GameConstants.bigCellWidth*8;
      
      initWalkableData();
      refreshWalkableGrid();
    }

    public void stopEditor()
    {
      TouchControl.instance.removeEventListener(Events.TOUCH_CLICK, touchClick);
      TouchControl.instance.removeEventListener(Events.TOUCH_DOWN, touchDown);
      TouchControl.instance.removeEventListener(Events.TOUCH_MOVE, touchMove);
      TouchControl.instance.removeEventListener(Events.TOUCH_MOVE_END, touchMoveEnd);
      clear();
    }
    
    public void clear()
    {
      _setValue = -1;
      
      _combineMesh.clear();
    }

    public void refresh()
    {
      // Starting the timer only when it is idle folds many touches into a single redraw on its
      // next tick.
      if(_refreshTimer.running == false)
      {
        _refreshTimer.start();
      }
    }

    private void refreshTimerHandler(Events evt)
    {
      refreshWalkableGrid();
      // Grid keys are cleared only after the redraw, and the timer stops so that the next refresh
      // call restarts it.
      _needRefreshMap.clear();
      _refreshTimer.stop();
    }

    #region 事件处理

    private void touchClick(Events evt)
    {
      if(_setValue < 0 || _setValue > GameConstants.walkableBridge)
      {
        return;
      }

      if(TouchControl.instance.hitGUI())
      {
        return;
      }
      
      Vector2 touchPos = (Vector2)evt.data.get("screenPos");
      Vector3 worldPos = GameUtil.GetWorldPos(touchPos, _floorHeight);      
      Vector2 cellPos = getTouchPosition(worldPos);
      if(cellPos.x < 0 || cellPos.y < 0)
      {
        return;
      }
      
      _array[(int)cellPos.x, (int)cellPos.y, 0] = _setValue;
      _array[(int)cellPos.x, (int)cellPos.y, 1] = 1;

      Vector2 gridPos = _combineMesh.getGridPosition(worldPos);
      // The "gx-gy" key makes refreshWalkableGrid redraw every cell inside that CombineMeshes
      // cell, not only the one just painted.
      _needRefreshMap.put(((int)gridPos.x) + "-" + ((int)gridPos.y), "Y");
      refresh();
    }

    private void touchDown(Events evt)
    {
      if(_setValue < 0 || _setValue > GameConstants.walkableBridge)
      {
        return;
      }
      
      if(TouchControl.instance.hitGUI())
      {
        return;
      }

      Vector2 touchPos = (Vector2)evt.data.get("screenPos");
      Vector3 worldPos = GameUtil.GetWorldPos(touchPos, _floorHeight);      
      Vector2 cellPos = getTouchPosition(worldPos);
      if(cellPos.x < 0 || cellPos.y < 0)
      {
        return;
      }

      // Drag painting starts only when a touch goes down on the same cell as the previous touch
      // down. It then sets TouchControl's stop-move-scene flag until touchMoveEnd clears it.
      // _touchDownCellPos starts at (0,0), so a first touch on cell (0,0) also qualifies.
      if(_touchDownCellPos.x == cellPos.x && _touchDownCellPos.y == cellPos.y)
      {
        _startMove = true;
        TouchControl.instance.setStopMoveScene(true);
      }
      _touchDownCellPos = cellPos;
    }

    private void touchMove(Events evt)
    {
      if(_setValue < 0 || _setValue > GameConstants.walkableBridge)
      {
        return;
      }
      
      if(_startMove == false)
      {
        return;
      }

      Vector2 touchPos = (Vector2)evt.data.get("screenPos");
      Vector3 worldPos = GameUtil.GetWorldPos(touchPos, _floorHeight);      
      Vector2 cellPos = getTouchPosition(worldPos);
      if(cellPos.x < 0 || cellPos.y < 0)
      {
        return;
      }
      
      // Repeats touchClick's cell write and key marking for each move event while dragging.
      _array[(int)cellPos.x, (int)cellPos.y, 0] = _setValue;
      _array[(int)cellPos.x, (int)cellPos.y, 1] = 1;
      
      Vector2 gridPos = _combineMesh.getGridPosition(worldPos);
      _needRefreshMap.put(((int)gridPos.x) + "-" + ((int)gridPos.y), "Y");
      refresh();
    }

    private void touchMoveEnd(Events evt)
    {
      if(_setValue < 0 || _setValue > GameConstants.walkableBridge)
      {
        return;
      }
      
      _startMove = false;
      TouchControl.instance.setStopMoveScene(false);
    }
    
    #endregion

    ////
    //得到当前触摸的可行走区域
    ////
    private Vector2 getTouchPosition(Vector3 worldPos)
    {
      Vector2 cellPos = Vector2.zero;
      
      // World x and z are offset from the walkable range origin and divided by the cell width. For
      // example, origin x 10, width 2 and world x 15 give 5/2, truncated to cell 2. Indices past
      // the array edges become -1, which callers treat as a miss.
      float vX = worldPos.x - GameData.sceneWalkableRange.x;
      float vY = worldPos.z - GameData.sceneWalkableRange.y;
      int vX1 = (int)(vX / _walkableCellWidth);
      int vY1 = (int)(vY / _walkableCellWidth);  
      
      if(vX1 < 0){vX1 = -1;}
      if(vY1 < 0){vY1 = -1;}   
      if(vX1 >= _arrayW){vX1 = -1;}
      if(vY1 >= _arrayH){vY1 = -1;}
      
      cellPos.x = vX1;
      cellPos.y = vY1;
      
      return cellPos;
    }

    #region 按钮事件

    public void addWalkable()
    {
      _setValue = GameConstants.walkableYes;
    }

    public void addNoWalkable()
    {
      _setValue = GameConstants.walkableNo;
    }

    public void addBridge()
    {
      _setValue = GameConstants.walkableBridge;
    }

    public void saveWalkable()
    {
      // Writes one line per row y, holding _arrayW values joined left to right and ending in a
      // newline. initWalkableData reads this back one character per cell, so values must stay
      // single-digit.
      string str = string.Empty;
      for(int y=0; y<_arrayH; y++)
      {
        for(int x=0; x<_arrayW; x++)
        {
          int value = _array[x, y, 0];
          str += value;
        }
        str += "\n";
      }
      
      string path = Application.dataPath + "/GamePrefab/Resources/config/scene/scene_grid/" + SceneManager.instance.sceneName + ".txt";
      FileUtils.writeUTF8(path, str);
      
      Debug.Log("saveWalkable to path:" + path);
    }

    public void cancelWalkable()
    {
      _setValue = -1;
      TouchControl.instance.setStopMoveScene(false);
    }
    
    #endregion

    private void initWalkableData()
    {
      Rect rect = GameData.sceneWalkableRange;
      // Cell counts truncate, so a range that is not a whole multiple of the cell width loses its
      // last partial row and column.
      _arrayW = (int)(rect.width / _walkableCellWidth);
      _arrayH = (int)(rect.height / _walkableCellWidth);
      
      _array = new int[_arrayW, _arrayH, 2];
      
      string path = Application.dataPath + "/GamePrefab/Resources/config/scene/scene_grid/" + SceneManager.instance.sceneName + ".txt";
      string str = FileUtils.readUTF8(path);

      // With an empty file, every cell keeps the int default 0 and is flagged for drawing.
      if(str == string.Empty)
      {
        for(int x=0; x<_arrayW; x++)
        {
          for(int y=0; y<_arrayH; y++)
          {
            _array[x, y, 1] = 1;
          }
        } 
      }
      else
      {
        string[] lines = str.Split('\n');
        // Each saved row ends in a newline, so a file from saveWalkable splits into _arrayH lines
        // plus an empty last one, and extra lines are ignored. On a mismatch the file is deleted
        // and loading stops, keeping any rows already filled.
        if(lines.Length < _arrayH)
        {
          Debug.Log("line count not right: Count:" + lines.Length + " _arrayH:" + _arrayH);
          FileUtils.deleteFile(path);
          return;
        }
        
        for(int y=0; y<_arrayH; y++)
        {
          string line = lines[y];
          if(line == string.Empty || line.Length != _arrayW)
          {
            Debug.Log("column count not right: Count:" + line.Length + " _arrayW:" + _arrayW);
            FileUtils.deleteFile(path);
            return;
          }
          
          char[] chars = line.ToCharArray();
          for(int x=0; x<_arrayW; x++)
          {
            _array[x, y, 0] = StringUtil.chgInt(chars[x]);
            _array[x, y, 1] = 1;
          }
        }
      }
      
    }

    //刷新地砖
    private void refreshWalkableGrid()
    {
      GameObject go;
      // One pooled tile per colour serves every cell of that colour: it is moved to each cell and
      // passed to _combineMesh.addChild, then returned to the pool after the combine refresh.
      GameObject greenGO = null;
      GameObject blueGO = null;
      GameObject redGO = null;

      go = null;
      Vector2 gridPos;
      Rect rect = GameData.sceneWalkableRange;
      Vector3 pos = Vector3.zero;
      for(int x=0; x<_arrayW; x++)
      {
        for(int y=0; y<_arrayH; y++)
        {
          int value = _array[x, y, 0];
          int refresh = _array[x, y, 1];
          // Cell centre. For example, origin x 10, width 2 and x index 3 give 10 + 3.5*2 = 17.
          pos.x = rect.x + (x + 0.5f) * _walkableCellWidth;
          pos.z = rect.y + (y + 0.5f) * _walkableCellWidth;
          pos.y = 0.0f;
          
          gridPos = _combineMesh.getGridPosition(pos);
          // Skips cells already drawn unless their CombineMeshes cell was touched since the last
          // redraw.
          if(refresh == 0 && _needRefreshMap.contains( ( ((int)gridPos.x) + "-" + ((int)gridPos.y) ))  == false)
          {   
            continue;
          }
          
          _array[x, y, 1] = 0;     
          go = null;
          if(value == GameConstants.walkableYes)
          {        
            if(greenGO == null)
            {
              greenGO = GamePool.instance.createGameObject("SA_WalkableCellGreen");
            }   
            go = greenGO;
          }
          else if(value == GameConstants.walkableNo)
          {          
            if(redGO == null)
            {
              redGO = GamePool.instance.createGameObject("SA_WalkableCellRed");
            }  
            go = redGO;
          }
          else if(value == GameConstants.walkableBridge)
          {          
            if(blueGO == null)
            {
              blueGO = GamePool.instance.createGameObject("SA_WalkableCellBlue");
            } 
            go = blueGO;
          }
          
          // Values other than the three walkable constants get no tile.
          if(go == null)
          {
            Debug.Log("go is null");
            continue;
          }
          
          go.transform.parent = _container.transform;
          pos.y = _floorHeight;
          go.transform.position = pos;
          
          _combineMesh.addChild(go);
        }
      }    
      _combineMesh.refresh();
      
      if(greenGO != null)
      {
        GamePool.instance.gcGameObject(greenGO);
      }
      
      if(redGO != null)
      {
        GamePool.instance.gcGameObject(redGO);
      }

      if(blueGO != null)
      {
        GamePool.instance.gcGameObject(blueGO);
      }
    }

  }
}
