/* ***************************************************
 *  created:  2017/3/16 16:50:22
 *  purpose:  2d场景 depth管理器
 * ***************************************************/

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace VelteLix {
    /// <summary>
    /// Keeps registered BuildingDepth2D objects and, on timer ticks, rewrites their z positions so
    /// that overlapping 2D buildings stack by grid footprint and layer.
    /// </summary>
    public class Depth2DManager : EventDispatcher {
        private static Depth2DManager _instance;
        private Timer _timer;
        /// <summary>
        /// Registered objects; entries that become null or lose their libBean are dropped during
        /// timer ticks.
        /// </summary>
        private List<BuildingDepth2D> _list;
        /// <summary>
        /// Set by addNode, removeNode or a detected move; the next tick rebuilds every z value and
        /// then clears it.
        /// </summary>
        private bool _needRefresh;
        private int _depth;
        private int _count;
        /// <summary>
        /// Visit marks used by place during one sort, keyed by the bean objects.
        /// </summary>
        private Hashtable _visitedItems;
        /// <summary>
        /// Maps each bean to the list of beans that must be placed before it.
        /// </summary>
        private Hashtable _dependency;
        /// <summary>
        /// Filled by place in placement order; recreated on each refresh.
        /// </summary>
        private List<DepthTempBean> _sort;
        public Depth2DManager() {
            init();
        }

        /// <summary>
        /// Creates the shared manager on first access; constructing it also starts the timer.
        /// </summary>
        public static Depth2DManager instance {
            get {
                if (_instance == null) {
                    _instance = new Depth2DManager();
                }
                return _instance;
            }
        }

        private void init() {
            // timerHandler runs on each TIMER event, and the timer starts here, so creating the
            // manager is enough to begin polling.
            _timer = new Timer(50);
            _timer.addEventListener(Events.TIMER, timerHandler);
            _timer.start();
            _list = new List<BuildingDepth2D>();
        }

        private void timerHandler(Events evt) {
            List<DepthTempBean> floortempGridList = new List<DepthTempBean>();
            List<DepthTempBean> stonetempGridList = new List<DepthTempBean>();
            // With no refresh pending, scans for the first object whose position differs from its
            // stored oldPosition; after a removal i steps back so the element shifted into slot i
            // is not skipped.
            if (!_needRefresh) {
                int count = _list.Count;
                for (int i = 0; i < count; i++) {
                    BuildingDepth2D temp = _list[i];
                    if (temp == null || temp.libBean == null) {
                        _list.RemoveAt(i);
                        count = _list.Count;
                        i--;
                        continue;
                    }
                    Vector3 pos = temp.transform.position;
                    if (!MathUtil.comparePosition(pos, temp.oldPosition)) {
                        temp.oldPosition = pos;
                        _needRefresh = true;
                        // Only the first moved object's oldPosition is updated before the break;
                        // others that moved keep their old value, so they trigger another refresh
                        // on a later tick.
                        break;
                    }
                }
            }
            if (!_needRefresh) {return;}
            int len = _list.Count;
            for (int i = 0; i < len; i++) {
                BuildingDepth2D temp = _list[i];
                if (temp == null || temp.libBean == null) {
                    _list.RemoveAt(i);
                    len = _list.Count;
                    i--;
                    continue;
                }
                Vector3 pos = temp.transform.position;
                // Maps the footprint corners (position plus libBean offsets) to grid cells; cols
                // and rows below are positive only when rb.x >= lt.x and lt.y >= rb.y.
                Vector2 lt = GridUtil.getPixelToGrid(pos.x + temp.libBean.lx, pos.y + temp.libBean.ly);
                Vector2 rb = GridUtil.getPixelToGrid(pos.x + temp.libBean.rx, pos.y + temp.libBean.ry);
                DepthTempBean dtb = new DepthTempBean();
                dtb.col = lt.x;
                // Example: lt=(2,5) and rb=(4,3) give col 2, row 3, cols 3, rows 3, a footprint
                // over columns 2..4 and rows 3..5.
                dtb.row = rb.y;
                dtb.cols = rb.x-lt.x+1;
                dtb.rows = lt.y-rb.y+1;
                dtb.depth = GridUtil.getDepth(lt, rb);
                dtb.buildingDepth = temp;
                // Floor and small-stone items skip the dependency sort and get sortIndex
                // rows*1000+cols; all other items go into floortempGridList for the dependency
                // sort.
                if (temp.libBean.layer == GameConstants.scene2DFloorLayer
                    || temp.libBean.layer == GameConstants.scene2DSmallStoneLayer) {
                    dtb.sortIndex = dtb.rows*1000+dtb.cols;
                    stonetempGridList.Add(dtb);
                } else {
                    floortempGridList.Add(dtb);
                }
            }
            _sort = new List<DepthTempBean>();
            sort(floortempGridList);
            // OrderBy is stable, and sortIndex holds the placement order set by place, so that
            // order is kept; floor and stone items are then appended after it in list order.
            _sort = _sort.OrderBy(DepthTempBean => DepthTempBean.sortIndex).ToList();
            _sort.AddRange(stonetempGridList);
            List<DepthTempBean> list = null;
            int max, count2=0;
            int layerLen = 10;
            float nextDepth=0;
            List<List<DepthTempBean>> layerDic = new List<List<DepthTempBean>>();
            for (int i = 0; i < layerLen; i++) {
                layerDic.Add(new List<DepthTempBean>());
            }
            len = _sort.Count;
            for (int i = 0; i < len; i++) {
                DepthTempBean dtb = _sort[i];
                if (dtb == null) {continue;}
                int layer = dtb.buildingDepth.libBean.layer;
                // Only layers 0..9 are bucketed; others are logged and keep their current z.
                if (layer < 0 || layer >= layerLen) {
                    Debug.Log("layer overflow, layer:"+layer);
                    continue;
                }
                layerDic[layer].Add(dtb);
            }
            max = layerDic.Count;
            count2 = 0;
            // Layers are walked from 9 down to 0 while z grows by depthW per item, so layer 9's
            // first item gets depthW, its next 2*depthW, and lower layers end with larger z;
            // within a layer the _sort order holds.
            for (int i = max - 1; i >= 0; i--) {
                list = layerDic[i];
                if (list == null) {continue;}
                count2 = list.Count;
                for (int j = 0; j < count2; j++) {
                    DepthTempBean dtb = list[j];
                    if (dtb == null) {
                        continue;
                    }
                    nextDepth+=GameConstants.depthW;
                    Vector3 pos = dtb.buildingDepth.transform.position;
                    pos.z = nextDepth;
                    dtb.buildingDepth.transform.position = pos;
                }
            }
            floortempGridList.Clear();
            layerDic.Clear();
            _sort.Clear();
            // sort creates both tables and always runs earlier in the same refresh, so they exist
            // here.
            _dependency.Clear();
            _visitedItems.Clear();
            _needRefresh = false;
            return;
        }

        /// <summary>
        /// 排序列表
        /// </summary>
        /// <param name="tempGridList"></param>
        public void sort(List<DepthTempBean> tempGridList) {
            _dependency = new Hashtable();
            _visitedItems = new Hashtable();
            _count = 0;
            DepthTempBean i;
            DepthTempBean j;
            List<DepthTempBean> list = tempGridList;
            {
                List<DepthTempBean> temp;
                float nextCol;
                float nextRow;
                int max = list.Count;
                for (int h = 0; h < max; h++) {
                    temp = new List<DepthTempBean>();
                    i = list[h];
                    nextCol = i.col + i.cols;
                    nextRow = i.row + i.rows;
                    for (int k = 0; k < max; k++) {
                        j = list[k];
                        // j must come before i when j starts before i's far column and before i's
                        // far row; e.g. i at col 2, cols 3 (nextCol 5), row 3, rows 3 (nextRow 6)
                        // depends on j at col 4, row 1, but not on j at col 5.
                        if (j.col < nextCol && j.row < nextRow && h != k) {
                            temp.Add(j);
                        }
                        _count++;
                    }
                    _dependency[i] = temp;
                }
            }
            _depth = 0;
            // Depth-first placement from each unvisited bean in list order; a bean with no mark
            // reads as null and counts as unvisited.
            foreach (DepthTempBean obj in list) {
                if ((_visitedItems[obj]) == null
                    || !((bool)_visitedItems[obj])) {
                    place(obj);
                }
            }
        }

        private void place(DepthTempBean obj) {
            // Marking before recursing stops mutual dependencies from looping: if A and B depend
            // on each other and A is reached first, B is placed before A.
            _visitedItems[obj] = true;
            List<DepthTempBean> temp = (List<DepthTempBean>)_dependency[obj];
            {
                DepthTempBean j;
                for (int i = 0; i < temp.Count; i++) {
                    j = temp[i];
                    if ((_visitedItems[j]) == null
                        || !((bool)_visitedItems[j])) {
                        // Dependencies are placed first, so each bean lands in _sort after every
                        // bean it depends on, except one already on the current recursion path.
                        place(j);
                    } else {
                        _count++;
                    }
                }
            }
            // Every placed item goes to _sort in placement order, since the z pass renumbers the
            // whole list.
            obj.sortIndex = _depth;
            _sort.Add(obj);
            _count++;
            _depth++;
        }
        public void addNode(BuildingDepth2D depth){
            // Adding an object forces a full refresh on the next tick, even if nothing moved.
            _list.Add(depth);
            _needRefresh = true;
        }
        public void removeNode(BuildingDepth2D depth){
            // A refresh is forced even when the object was not in the list.
            _list.Remove(depth);
            _needRefresh = true;
        }
    }
}
