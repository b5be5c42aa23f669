/*
 * Lays out pooled GameObjects in a row or a column inside an NGUI UIGrid whose parent holds a
 * UIDraggablePanel, and sets every item's position itself. Each add or remove repositions all
 * items at once and starts a timer. When the timer fires, the handler lays the items out again,
 * has the panel recompute its bounds and restores the disableDragIfFits value captured at
 * construction. Each item's height is stored in its SaveData under "cellHeight", so every item
 * needs SaveData and UIDragPanelContents.
 */
namespace VelteLix{
	using UnityEngine;
	using System.Collections.Generic;
	public class NGUIScrollView
	{
		/// <summary>
		/// 滚动列表元素容器对象
		/// </summary>
		private GameObject _gridGO;
		/// <summary>
		/// 元素宽
		/// </summary>
		private int _cellWidth;
		/// <summary>
		/// 元素高
		/// </summary>
		private int _cellHeight;
		/// <summary>
		/// 是否横向
		/// </summary>
		private bool _isHorizontal;
		/// <summary>
		/// 元素列表
		/// </summary>
		private List<GameObject> _list;
		/// <summary>
		/// 滚动列表对象
		/// </summary>
		private GameObject _gridListGo;
		/// <summary>
		/// 滚动列表容器
		/// </summary>
		private UIGrid _gridUI;
		/// <summary>
		/// 滚动列表组件
		/// </summary>
		private UIDraggablePanel _dragablePanel;
		/// <summary>
		/// 延迟调用定时器
		/// </summary>
		private Timer _timer;
		
		/// <summary>
		/// The panel's own disableDragIfFits setting, read once at construction and put back after
		/// each delayed bounds reset.
		/// </summary>
		private bool _disableDragIfFits;
		/// <summary>
		/// 对ngui的grid,draggablePanel进行封装
		/// </summary>
		public NGUIScrollView(UIGrid gridUI, bool isHorizontal)
		{
			_gridUI = gridUI;
			_gridGO = _gridUI.gameObject;
			
			// Returning early here leaves _list, _timer and the cell sizes unset, and every other
			// method relies on them.
			if(_gridGO.transform.parent == null)
			{
				Debug.Log("no find UIGrid parent UIDraggablePanel");
				return;
			}
			//取得父类
			_gridListGo = _gridGO.transform.parent.gameObject;
			//取出list面板控制器
			_dragablePanel = _gridListGo.GetComponent<UIDraggablePanel>();
			if(_dragablePanel == null)
			{
				Debug.Log("_dragablePanel is null");
				return;
			}
			
			_disableDragIfFits = _dragablePanel.disableDragIfFits;
			
			_cellWidth = (int)_gridUI.cellWidth;
			_cellHeight = (int)_gridUI.cellHeight;
			_isHorizontal = isHorizontal;
			_list = new List<GameObject>();
			
			//延迟更新定时器
			_timer = new Timer(100, 0);
			_timer.addEventListener(Events.TIMER, timerHandler);
		}
		/// <summary>
		/// 延迟调用
		/// </summary>
		/// <param name="evt">Evt.</param>
		private void timerHandler(Events evt)
		{
			// The timer is stopped before the reset, so it stays idle until the next change starts
			// it again.
			_timer.stop();
			delayDraggableResetPosition();
		}
		/// <summary>
		/// 添加到容器中，必须组件上有SaveData.cs这个属性，否则就会返回null，同时使用默认格子高度
		/// </summary>
		/// <returns>The element.</returns>
		/// <param name="libName">Lib name.</param>
		public GameObject addElement(string libName)
		{
			return addElement(libName, _cellHeight);
		}
		public GameObject addElement(GameObject go)
		{
			return addElement(go, _cellHeight);
		}
		public GameObject addElement(GameObject go, float height)
		{
			if(go == null) return null;
			SaveData sData = go.GetComponent<SaveData>();
			if(sData == null) return null;
			UIDragPanelContents dragContents = go.GetComponent<UIDragPanelContents>();
			// An item without UIDragPanelContents is refused. Otherwise its draggablePanel is set
			// to this list's panel, so dragging an item scrolls the list.
			if(dragContents == null)
			{
				Debug.Log("dragContents is null");
				return null;
			}
			//将容器的drag赋值给对象
			dragContents.draggablePanel = _dragablePanel;
			//添加高度数据
			sData.data.put("cellHeight", height);
			GameObjectUtil.show(go);
			// Local position and scale are read before reparenting and written back afterwards, so
			// the item keeps them under the grid; a positive z is changed to -1.
			Vector3 newPosition = go.transform.localPosition;
			Vector3 oldScale = go.transform.localScale;
			go.transform.parent = _gridGO.transform;
			if(newPosition.z > 0)
			{
				newPosition.z = -1;
			}
			go.transform.localPosition = newPosition;
			go.transform.localScale = oldScale;
			_list.Add(go);
			//设置排序
			resetDisplayList();
			return go;
		}
		/// <summary>
		/// 通过库中的名称创建并添加到容器中
		/// </summary>
		public GameObject addElement(string libName, float height)
		{
			// If the pool returns null, the result is null; otherwise the object goes through the
			// same checks and placement as an existing one.
			GameObject go = GamePool.instance.createGameObject(libName);
			if(go == null)
			{
				return null;
			}
			return addElement(go, height);
		}
		/// <summary>
		/// 移除
		/// </summary>
		public void removeElement(GameObject go)
		{
			// The item is dropped from the list first, so a null entry is removed with no further
			// work. A real item goes back to GamePool, and the remaining items are laid out again.
			_list.Remove(go);
			if(go == null) return;
			GamePool.instance.gcGameObject(go);
			resetDisplayList();
		}
		/// <summary>
		/// 数量
		/// </summary>
		public int getCount()
		{
			return _list.Count;
		}
		/// <summary>
		/// 克隆数据，防止引用修改问题
		/// </summary>
		/// <returns>The item list.</returns>
		public GameObject[] getItemList()
		{
			// Copies into a new array, so changes to the result do not change the list.
			GameObject[] t = new GameObject[_list.Count];
			_list.CopyTo(t);
			return t;
		}
		/// <summary>
		/// 重新显示所有列表
		/// </summary>
		private void resetDisplayList()
		{
			try{
				resetPosition();
				_timer.start();
			}catch(System.Exception e){
				Debug.Log("[" + e.Message + "]\n" + e.StackTrace);
			}
		}
		/// <summary>
		/// 重新排列所有位置
		/// </summary>
		private void resetPosition()
		{
			try{
				GameObject go;
				Vector3 vec;
				SaveData sData;
				float cellHeight;
				int i, len;//item的坐标点
				// Positions start at (0, 0). disableDragIfFits is then forced off, and only the
				// delayed reset turns it back to its saved value, once the panel has new bounds.
				int x = 0, y = 0;
				//从0位置开始排列
				y = 0;
				x = 0;
				//检查设置拖动状态
				_dragablePanel.disableDragIfFits = false;
				for(len = _list.Count, i = 0;i < len;i++)
				{
					go = _list[i];
					if(go == null) continue;
					sData = go.GetComponent<SaveData>();
					if(sData == null || sData.data == null) continue;
					// The height comes from the cellHeight value that addElement stored.
					cellHeight = StringUtil.chgFloat(sData.data.get("cellHeight"));
					//sort
					vec = go.transform.localPosition;
					// z is kept between -8 and 0: a value below -8 is logged and set to -8, and a
					// value above 0 becomes -1.
					if(vec.z < -8)
					{
						Debug.Log("ngui item z < -8, " + go.name);
						vec.z = -8;
					}
					else if(vec.z > 0)
					{
						vec.z = -1;
					}
					if(_isHorizontal)
					{
						// Horizontal lists advance x before placing an item, so the first item
						// sits at cellWidth and the nth at n times cellWidth; cellHeight is not
						// used here.
						x += _cellWidth;
						y = 0;
						vec.x = x;
						vec.y = y;
					}else{
						// Position is set before advancing. With cellWidth 100, height 50 and
						// maxPerLine 2: item0 (0, 0), item1 (0, -50), item2 (100, -100). A
						// maxPerLine of 0 keeps every item at x 0.
						vec.x = x;
						vec.y = y;
						x = _gridUI.maxPerLine > 0 ? (i % _gridUI.maxPerLine) * _cellWidth : 0;
						y += -1 * (int)cellHeight;
					}
					go.transform.localPosition = vec;
				}
			}catch(System.Exception e){
				Debug.Log("[" + e.Message + "]\n" + e.StackTrace);
			}
		}
		/// <summary>
		/// 刷新
		/// </summary>
		public void refresh()
		{
			// Only starts the timer; the layout and bounds update happen when it fires.
			_timer.start();
		}
		/// <summary>
		/// 清理
		/// </summary>
		public void clear()
		{
			if(_list == null || _list.Count == 0)
			{
				return;
			}
			while(_list.Count > 0)
			{
				// Always takes index 0 because removeElement shrinks the list, and each removal
				// also lays out the rest and starts the timer.
				removeElement(_list[0]);
			}
			_timer.start();
		}
		/// <summary>
		/// 设置重新计算滚动边界
		/// </summary>
		private void delayDraggableResetPosition()
		{
			try{
				if(_gridListGo == null || _gridUI == null)
				{
					return;
				}
				UIDraggablePanel backDragablePanel = _gridListGo.GetComponent<UIDraggablePanel>();
				if(backDragablePanel == null)
				{
					return;
				}
				resetPosition();
				// Runs right after a fresh layout, so the panel measures the final item positions.
				backDragablePanel.ResetPosition();
				backDragablePanel.ResetPosition();
				_dragablePanel.disableDragIfFits = _disableDragIfFits;
			}catch(System.Exception e){
				Debug.Log("[" + e.Message + "]\n" + e.StackTrace);
			}
		}
	}
}
