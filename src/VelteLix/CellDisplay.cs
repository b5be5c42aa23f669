/*
 * Shows a grid of ground cells under a focused object, one cell per unit of its walkable
 * rectangle, and lets single cells be recolored. A lazily created singleton owns a root object
 * kept across scene loads, a list of pooled cell objects, and a map from rect-relative "x_y" keys
 * to cells. setPosition rebuilds the cell set only when the focused object changes, then places
 * every mapped cell on each call. changeGridColor finds cells through the same relative keys, and
 * freeCells returns all cells to the pool and clears the focus so the next setPosition rebuilds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
    public class CellDisplay : EventDispatcher
    {

        #region 构造及初始化函数
        private GameObject _cellsRoot;
        private List<GameObject> _cellList;
        private float _cellY = 0.01f;
        private Rect _gridRect;
        private GameObject _focusGo;
        /// <summary>
        /// Keys are offsets from the rect's min corner, so the first cell is always "0_0" whatever
        /// its world position.
        /// </summary>
        private HashMap _cellsMap = new HashMap();

        public CellDisplay()
        {
            init();
        }

        private static CellDisplay _instance = null;

        /// <summary>
        /// The first read constructs the instance, which runs init.
        /// </summary>
        public static CellDisplay instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CellDisplay();
                }

                return _instance;
            }
        }

        private void init()
        {
            _cellList = new List<GameObject>();

            // Reuses a scene object already carrying this name before creating one;
            // DontDestroyOnLoad keeps it alive across scene loads.
            _cellsRoot = GameObject.Find("CellsDisplayRoot");
            if (_cellsRoot == null)
            {
                _cellsRoot = new GameObject();
                _cellsRoot.name = "CellsDisplayRoot";
                _cellsRoot.isStatic = true;
            }
            GameObject.DontDestroyOnLoad(_cellsRoot);

        }


        #endregion


        public void setPosition(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            GameObject temp = null;
            SaveData data = null;

            bool isFocusChange = false;
            // Focus is recorded before the goods ID check, so it changes even when the call
            // returns early below.
            if (_focusGo != go)
            {
                _focusGo = go;
                isFocusChange = true;
            }

            string goodsID = CitySceneManager.instance.getGoodsID(go);
            if (goodsID == string.Empty)
            {
                return;
            }

            Rect rect = GameUtil.getWalkableRange(go, false);

            float minX = rect.x;
            float minY = rect.y;
            float maxX = rect.x + rect.width;
            float maxY = rect.y + rect.height;

            Vector3 position = Vector3.one;

            // Hides every cell, then reuses list entries in order and takes new ones from the pool
            // once the list runs out; a 2 by 3 rect with 4 listed cells reuses 4 and creates 2.
            if (isFocusChange)
            {   
                for (int i = 0; i < _cellList.Count; i++)
                {
                    temp = _cellList[i];
                    if (temp == null)
                    {
                        continue;
                    }
                    temp.hide();

                }

                int curIndex = 0;
                int listLength = _cellList.Count;
                for (float x = minX; x < maxX; x++)
                {
                    for (float y = minY; y < maxY; y++)
                    {
                        if (curIndex < listLength)
                        {
                            temp = _cellList[curIndex];
                        }
                        else
                        {
                            temp = GamePool.instance.createGameObject("RS_Cell");
                            _cellList.Add(temp);
                        }
                        curIndex++;

                        //记录坐标值:用于在区域控制显示和隐藏
                        data = temp.GetComponent<SaveData>();
                        if (data != null)
                        {
                            // Stores absolute integer cell coordinates, unlike the relative map
                            // key.
                            data.data.put("x_y", (int)x + "_" + (int)y);
                        }

                        temp.show();

                        changeColor(temp, Color.white);

                        // Entries left from a larger earlier rect are not removed here, only
                        // overwritten where keys repeat.
                        _cellsMap.put((x - minX) + "_" + (y - minY), temp);

                    }
                }
            }

            // Runs on every call, so cells follow the object even without a rebuild; a cell's
            // center is (x + 0.5) * bigCellWidth, so x = 3 with width 2 lands at 7.
            for (float x = minX; x < maxX; x++)
            {
                for (float y = minY; y < maxY; y++)
                {
                    temp = (GameObject)_cellsMap.get((x - minX) + "_" + (y - minY));

                    if (temp == null)
                    {
                        // Only stops the current column; the outer loop carries on with the next
                        // x.
                        break;
                    }
                    temp.transform.parent = _cellsRoot.transform;
                    temp.transform.localScale = new Vector3(GameConstants.bigCellWidth, 0.01f, GameConstants.bigCellWidth);

                    float tempX = (x + 0.5f) * GameConstants.bigCellWidth;
                    float tempY = (y + 0.5f) * GameConstants.bigCellWidth;
                    position.x = tempX;
                    position.z = tempY;
                    position.y = _cellY;
                    temp.transform.position = position;
                }
            }
        }

        //把网格收起来放到网格缓存池里
        public void freeCells()
        {
            GameObject go = null;
            for (int i = 0; i < _cellList.Count; i++)
            {
                go = _cellList[i];
                if (go == null)
                {
                    continue;
                }

                GamePool.instance.gcGameObject(go);
            }

            // Clearing both collections drops all references to the pooled cells.
            _cellList.Clear();
            _cellsMap.clear();
            _cellsRoot.transform.position = Vector3.zero;
            // A null focus forces the next setPosition to rebuild.
            _focusGo = null;
        }

        private void changeColor(GameObject go, Color color)
        {
            if (go == null)
            {
                return;
            }

            go.renderer.material.color = color;
        }
        /// <summary>
        /// x and y are offsets from the rect's min corner; keys with no cell are ignored.
        /// </summary>
        public void changeGridColor(int x, int y, Color color)
        {
            GameObject go = null;
            string key = x + "_" + y;

            go = (GameObject)_cellsMap.get(key);
            if (go != null)
            {
                changeColor(go, color);
            }
        }
    }
}
