/*
 * Performs the same window binding as MonoUIInterface, but indexes descendants that carry an
 * NGUIEvent component. init locates the child of the Anchor object named by _windowName, or
 * creates it from the pool. setWindowValue then writes each event-bearing node into a member by
 * node name and records it in two maps. The widget overloads of the event methods reach only nodes
 * indexed this way, while the GameObject overloads work on any object. The Anchor reference is
 * static and shared by every instance.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using VelteLix;

namespace VelteLix
{
	public class NUIInterface : EventDispatcher
	{
		protected GameObject _gameObject;
		/// <summary>
		/// Static, so it is shared by all instances. init searches for it only while it compares
		/// equal to null.
		/// </summary>
		protected static GameObject _nguiAnchor = null;
		protected UIPanel _window;
		private bool _createWindowGoFromPool = false;
		
		protected string _nodeNames = string.Empty;
		protected string _windowName = string.Empty;
		
		private HashMap _nguiEventMap = new HashMap();
		private HashMap _elementMap   = new HashMap();
		
		/// <summary>
		/// z = -layer * 15 per step, so MiddleLayer 25 gives -375 and TopLayer 50 gives -750.
		/// </summary>
		private static int LayerLength = 15;
		public static int BottomLayer  = 1;
		public static int TopLayer     = 50;
		public static int MiddleLayer  = 25;
		public static int AlertLayer   = TopLayer - 5;
		public static int PushMessageLayer =  AlertLayer - 1;
		private int _layer = BottomLayer;
		
		public static string[] _classArray = new string[]{"UIGrid", "UIButton", "UISprite", "UIImageButton", "UISlicedSprite", "UIPanel", "UILabel", "UITiledSprite", "UIFilledSprite", "UICheckbox", "UIScrollBar", "UISlider", "UIPopupList", "UIInput", "UITexture"};
		
		public NUIInterface()
		{
			
		}
		
		public int layer
		{
			get{
				return _layer;
			}
			// The value is clamped to 1..50, so -3 becomes 1 (z -15). After z moves, the window is
			// passed to ModuleInterfaceNGUI.setNoFillScreenWindow. Requires init to have bound
			// _gameObject.
			set{
				_layer = value;
				if(_layer < BottomLayer){
					_layer = BottomLayer;
				}
				if(_layer > TopLayer){
					_layer = TopLayer;
				}
				Vector3 loc = _gameObject.transform.localPosition;
				loc.z = -1 * _layer * LayerLength;
				_gameObject.transform.localPosition = loc;
				ModuleInterfaceNGUI.setNoFillScreenWindow(_gameObject);
			}
		}
		
		public GameObject gameObject{
			get{
				return _gameObject;
			}
		}
		
		/// <summary>
		/// Call only after the subclass has set _windowName.
		/// </summary>
		protected void init()
        {
		 	if( _nguiAnchor == null)
				_nguiAnchor = GameObject.Find("Anchor");

            GameObject aGo = _nguiAnchor;
            if (aGo==null)
                return;
            
            GameObject windowGo = null;
            GameObject childGo = null;
            // Direct children only. The last child with a matching name is used.
            for(int i = 0, cnt = aGo.transform.childCount; i < cnt; i++){
                childGo = aGo.transform.GetChild(i).gameObject;
                if(childGo.name != _windowName) continue;
                windowGo = childGo;
            }
            // Pool creation is tried only when no scene child matches, and the flag records that
            // it happened.
            if (windowGo==null)
            {
            	windowGo = GamePool.instance.createGameObject(_windowName);
            	if (windowGo != null)
            	{
            		windowGo.name = _windowName;
            		_createWindowGoFromPool = true;
            	}
            }
            if(windowGo != null){
                windowGo.transform.parent = _nguiAnchor.transform;
                windowGo.transform.localPosition = Vector3.zero;
                setWindowValue(windowGo);
            }  
		}
		
		public bool createWindowGoFromPool
		{
			get{
				return _createWindowGoFromPool;
			}
		}
		
		/// <summary>
		/// Also caches the root's UIPanel as window, which is null if the root has none.
		/// </summary>
		private void setWindowValue(GameObject windowGo)
        {	
			GameObject curGo = null;
			string className = string.Empty;
			MonoBehaviour ngui = null;
			bool isNguiEvent = false;
			bool isNguiButton = false;
			
			_gameObject = windowGo;
			_window = _gameObject.GetComponent<UIPanel>();
			
			List<GameObject> result = new List<GameObject>();
            GameObjectUtil.getChilds(result, windowGo);
            for(int i = 0; i < result.Count; i++){
				curGo = result[i];
				isNguiEvent = false;
				isNguiButton = false;
				className = string.Empty;
				
				ngui = null;
				NGUIEvent nguiEvent = null;
				
				// Each component's namespace-qualified type name, from GetType().ToString(), is
				// compared with the literals.
				MonoBehaviour[] monos = curGo.GetComponents<MonoBehaviour>();
				for(int j= 0; j<monos.Length; j++){
					string temp = monos[j].GetType().ToString();
					if(temp == "NGUIEvent"){
						isNguiEvent = true;
						nguiEvent = (NGUIEvent)monos[j];
					}
					
					className = temp;
					// A later listed widget replaces an earlier one until the event component has
					// also been found, and then the scan stops. With [NGUIEvent, UILabel,
					// UISprite], ngui is the UILabel.
					for(int k = 0; k<_classArray.Length; k++){
						if(className == _classArray[k]){
							ngui = monos[j];
							isNguiButton = true;
							break;
						}
					}
					if(isNguiButton && isNguiEvent){
						break;
					}
				}
				
				// Only nodes with an NGUIEvent are indexed. A node with the event but no listed
				// widget is stored as its GameObject, with ngui null.
				if(isNguiEvent == true){
					if(isNguiButton == true){
						ClassUtil.setFieldValue(this, curGo.name, ngui);
					}else{
						ngui = null;
						ClassUtil.setFieldValue(this, curGo.name, curGo);
					}
					nguiEvent.events.data.put("ngui", ngui);
					nguiEvent.events.data.put("name", curGo.name);
					nguiEvent.events.data.put("go", curGo);
					// The key is the node name, which addEvent later derives from the widget's
					// GameObject.
					_nguiEventMap.put(curGo.name, nguiEvent);
					
					HashMap map = new HashMap();
					map.put("ngui", ngui);
					map.put("name", curGo.name);
					map.put("go", curGo);
					map.put("event", nguiEvent);
					_elementMap.put(curGo.name, map);
				}
			}
			result.Clear();
		}
		
		public ArrayList getElementList()
		{
			return _elementMap.getKeyList();
		}
		
		public HashMap getElementMap(string name)
		{
			if(name == null || name == string.Empty) return null;
			return (HashMap)_elementMap.get(name);
		}
		
		public GameObject getElementGo(string name)
		{
			HashMap map = getElementMap(name);
			if(map == null) return null;
			return (GameObject)map.get("go");
		}
		
		/// <summary>
		/// Adds an NGUIEvent when missing and overwrites its data, setting "ngui" to null. The
		/// component is not added to the maps.
		/// </summary>
		public void addGoEvent(GameObject go, string type, Dispatcher.Method method){
			if(go == null || method == null || type == null || type == string.Empty){
				Debug.Log("can't add go event");
				return;
			}
			NGUIEvent nguiEvent = go.GetComponent<NGUIEvent>();
			if(nguiEvent == null){
				nguiEvent = go.AddComponent<NGUIEvent>();
			}
			nguiEvent.events.data.put("go", go);
			nguiEvent.events.data.put("name", go.name);
			nguiEvent.events.data.put("ngui", null);
			nguiEvent.dispatcher.addEventListener(type, method);
		}
		
		/// <summary>
		/// Does nothing when arguments or the component are missing.
		/// </summary>
		public void removeGoEvent(GameObject go, string type, Dispatcher.Method method){
			if(go == null || method == null || type == null || type == string.Empty){
				return;
			}
			NGUIEvent nguiEvent = go.GetComponent<NGUIEvent>();
			if(nguiEvent == null){
				return;
			}
			nguiEvent.dispatcher.removeEventListener(type, method);
		}
		
		public bool containsEvent(GameObject go, string type, Dispatcher.Method method){
			if(go == null || method == null || type == null || type == string.Empty){
				return false;
			}
			NGUIEvent nguiEvent = go.GetComponent<NGUIEvent>();
			if(nguiEvent == null){
				return false;
			}
			return nguiEvent.dispatcher.contains(type, method);
		}
		
		/// <summary>
		/// Fails with a log message for widgets whose node name was not indexed.
		/// </summary>
		public void addEvent(MonoBehaviour ngui, string type, Dispatcher.Method method)
		{
			if(ngui == null || method == null){
				Debug.Log("ngui, method is null! ngui:" + ngui + " method:" + method);
				return;
			}
			string key = ngui.gameObject.name;
			NGUIEvent nguiEvent = (NGUIEvent)_nguiEventMap.get(key);
			if(nguiEvent == null || nguiEvent.dispatcher == null){
				Debug.Log("nguiEvent, dispatcher is null! ngui:" + nguiEvent + " dispatcher:" + (nguiEvent == null ? null : nguiEvent.dispatcher));
				return;
			}
			nguiEvent.dispatcher.addEventListener(type, method);
		}
		
		public void removeEvent(MonoBehaviour ngui, string type, Dispatcher.Method method)
		{
			if(ngui == null || method == null){
				Debug.Log("ngui, method is null! ngui:" + ngui + " method:" + method);
				return;
			}
			string key = ngui.gameObject.name;
			NGUIEvent nguiEvent = (NGUIEvent)_nguiEventMap.get(key);
			if(nguiEvent == null || nguiEvent.dispatcher == null){
				Debug.Log("nguiEvent, dispatcher is null! ngui:" + nguiEvent + " dispatcher:" + (nguiEvent == null ? null : nguiEvent.dispatcher));
				return;
			}
			nguiEvent.dispatcher.removeEventListener(type, method);
		}
		
		public bool containsEvent(MonoBehaviour ngui, string type, Dispatcher.Method method)
		{
			if(ngui == null || method == null){
				Debug.Log("ngui, method is null! ngui:" + ngui + " method:" + method);
				return false;
			}
			string key = ngui.gameObject.name;
			NGUIEvent nguiEvent = (NGUIEvent)_nguiEventMap.get(key);
			if(nguiEvent == null || nguiEvent.dispatcher == null){
				Debug.Log("nguiEvent, dispatcher is null! ngui:" + nguiEvent + " dispatcher:" + (nguiEvent == null ? null : nguiEvent.dispatcher));
				return false;
			}
			return nguiEvent.dispatcher.contains(type, method);
		}
		
		public UIPanel window
		{
			get{
				return _window;
			}
		}
	}
}
