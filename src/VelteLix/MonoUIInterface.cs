/*
 * Binds a script object to a window built in the scene. init finds the window under the Anchor
 * object by _windowName, or creates it from the pool. setWindowValue then indexes each descendant
 * that carries a MonoUIEvent component. Those nodes are written into members of this object by
 * node name and stored in two maps keyed by node name, one holding event components and one
 * holding per-node details. The event methods attach listeners either to indexed widgets by node
 * name or directly to any GameObject.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace VelteLix
{
	public class MonoUIInterface : EventDispatcher
	{
		protected GameObject _gameObject;
		protected GameObject _nguiAnchor;
		protected UIPanel _window;
		private bool _createWindowGoFromPool = false;
		
		protected string _nodeNames = string.Empty;
		protected string _windowName = string.Empty;
		
		private HashMap _nguiEventMap = new HashMap();
		private HashMap _elementMap   = new HashMap();
		
		/// <summary>
		/// Depth per layer step is z = -layer * 15. MiddleLayer 25 gives -375, AlertLayer 45 gives
		/// -675 and PushMessageLayer 44 gives -660.
		/// </summary>
		private static int LayerLength = 15;
		public static int BottomLayer  = 1;
		public static int TopLayer     = 50;
		public static int MiddleLayer  = 25;
		public static int AlertLayer   = TopLayer - 5;
		public static int PushMessageLayer =  AlertLayer - 1;
		private int _layer = BottomLayer;
		
		/// <summary>
		/// Component type names that setWindowValue treats as widgets.
		/// </summary>
		public static string[] _classArray = new string[]{"UIGrid", "UIButton", "UISprite", "UIImageButton", "UISlicedSprite", "UIPanel", "UILabel", "UITiledSprite", "UIFilledSprite", "UICheckbox", "UIScrollBar", "UISlider", "UIPopupList", "UIInput", "UITexture"};
		
		public int layer
		{
			get{
				return _layer;
			}
			// The value is clamped to BottomLayer..TopLayer, so 0 becomes 1 (z -15) and 60 becomes
			// 50 (z -750). Only z changes. Requires init to have bound _gameObject.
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
			}
		}
		
		public GameObject gameObject{
			get{
				return _gameObject;
			}
		}
		
		/// <summary>
		/// Subclasses must set _windowName before calling. The anchor is cached per instance after
		/// the first successful find.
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
            // Direct children only. With no break in the loop, the last match wins.
            for(int i = 0, cnt = aGo.transform.childCount; i < cnt; i++){
                childGo = aGo.transform.GetChild(i).gameObject;
                if(childGo.name != _windowName) continue;
                windowGo = childGo;
            }
            if (windowGo==null)
            {
            	windowGo = GamePool.instance.createGameObject(_windowName);
            	if (windowGo != null)
            	{
            		windowGo.name = _windowName;
            		// Records that this instance created the window from the pool rather than
            		// reusing an object already in the scene.
            		_createWindowGoFromPool = true;
            	}
            }
            // If neither the search nor the pool yields an object, nothing is bound and
            // _gameObject stays unset.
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
				MonoUIEvent nguiEvent = null;
				
				// GetType().ToString() gives the namespace-qualified name, so these string
				// comparisons match only types whose full name equals the literal.
				MonoBehaviour[] monos = curGo.GetComponents<MonoBehaviour>();
				for(int j= 0; j<monos.Length; j++){
					string temp = monos[j].GetType().ToString();
					if(temp == "MonoUIEvent"){
						isNguiEvent = true;
						nguiEvent = (MonoUIEvent)monos[j];
					}
					
					className = temp;
					// ngui ends up as the last listed widget seen before both flags are set. For
					// [UISprite, UIButton, MonoUIEvent] it is the UIButton. For [MonoUIEvent,
					// UISprite, UIButton] the scan stops at UISprite.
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
				
				// Nodes without an event component are skipped entirely.
				if(isNguiEvent == true){
					if(isNguiButton == true){
						// The node name is the member name passed to ClassUtil.setFieldValue. The
						// value is the widget, or the GameObject itself when the node has no
						// listed widget.
						ClassUtil.setFieldValue(this, curGo.name, ngui);
					}else{
						ngui = null;
						ClassUtil.setFieldValue(this, curGo.name, curGo);
					}
					// The event data gives handlers the widget, the node name and the object.
					nguiEvent.events.data.put("ngui", ngui);
					nguiEvent.events.data.put("name", curGo.name);
					nguiEvent.events.data.put("go", curGo);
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
		/// Works on any GameObject and adds an event component if needed, but does not register it
		/// in the maps. addEvent therefore cannot reach it unless setWindowValue indexed that node.
		/// The "ngui" entry is set to null even when indexing had stored a widget.
		/// </summary>
		public void addGoEvent(GameObject go, string type, Dispatcher.Method method){
			if(go == null || method == null || type == null || type == string.Empty){
				Debug.Log("can't add go event");
				return;
			}
			MonoUIEvent nguiEvent = go.GetComponent<MonoUIEvent>();
			if(nguiEvent == null){
				nguiEvent = go.AddComponent<MonoUIEvent>();
			}
			nguiEvent.events.data.put("go", go);
			nguiEvent.events.data.put("name", go.name);
			nguiEvent.events.data.put("ngui", null);
			nguiEvent.dispatcher.addEventListener(type, method);
		}
		
		/// <summary>
		/// Does nothing when arguments are missing or the object has no event component.
		/// </summary>
		public void removeGoEvent(GameObject go, string type, Dispatcher.Method method){
			if(go == null || method == null || type == null || type == string.Empty){
				return;
			}
			MonoUIEvent nguiEvent = go.GetComponent<MonoUIEvent>();
			if(nguiEvent == null){
				return;
			}
			nguiEvent.dispatcher.removeEventListener(type, method);
		}
		
		public bool containsEvent(GameObject go, string type, Dispatcher.Method method){
			if(go == null || method == null || type == null || type == string.Empty){
				return false;
			}
			MonoUIEvent nguiEvent = go.GetComponent<MonoUIEvent>();
			if(nguiEvent == null){
				return false;
			}
			return nguiEvent.dispatcher.contains(type, method);
		}
		
		/// <summary>
		/// Finds the event component by the widget's GameObject name, so only nodes indexed by
		/// setWindowValue work. Other widgets are logged and ignored.
		/// </summary>
		public void addEvent(MonoBehaviour ngui, string type, Dispatcher.Method method)
		{
			if(ngui == null || method == null){
				Debug.Log("ngui, method is null! ngui:" + ngui + " method:" + method);
				return;
			}
			string key = ngui.gameObject.name;
			MonoUIEvent nguiEvent = (MonoUIEvent)_nguiEventMap.get(key);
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
			MonoUIEvent nguiEvent = (MonoUIEvent)_nguiEventMap.get(key);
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
			MonoUIEvent nguiEvent = (MonoUIEvent)_nguiEventMap.get(key);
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
		
		public static GameObject showModule(string moduleName)
		{
            return null;
        }
	}
}
