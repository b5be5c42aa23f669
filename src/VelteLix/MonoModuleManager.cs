/*
 * A lazily created singleton finds a window object by name under the scene's Anchor object,
 * optionally creating it from the pool, and returns its MonoModuleInterface component. The
 * component is null when the Anchor or the window is missing.
 */
using UnityEngine;

namespace VelteLix
{
	public class MonoModuleManager : EventDispatcher
	{
		private GameObject _nguiAnchor;
		private static MonoModuleManager _instance = null;
		public static MonoModuleManager instance{
			get{
				if(_instance == null){
					_instance = new MonoModuleManager();
				}
				return _instance;
			}
		}

        public MonoModuleInterface getModule(string windowName, bool noExistCreate = false)
        {
            // Anchor is looked up again on every call. Without it the result is null.
            _nguiAnchor = GameObject.Find("Anchor");

			GameObject aGo = _nguiAnchor;
			if(aGo == null)
				return null;
			GameObject windowGo = null;
			GameObject childGo = null;
			// Only direct children are checked, and the loop does not stop at a match, so the last
			// child with the name wins.
			for(int i = 0, cnt = aGo.transform.childCount; i < cnt; i++){
				childGo = aGo.transform.GetChild(i).gameObject;
				if(childGo.name != windowName) continue;
				windowGo = childGo;
			}
			if(windowGo == null && noExistCreate == false){
				return null;
			}
			if(windowGo == null){
				windowGo = GamePool.instance.createGameObject(windowName);
				windowGo.name = windowName;
			}
			windowGo.transform.parent = _nguiAnchor.transform;
			windowGo.transform.localPosition = Vector3.zero;
			// The object is activated for the component lookup and then returned to its former
			// active state.
			bool isActive = windowGo.activeSelf;
			if(!isActive)
				windowGo.SetActive(!isActive);
			MonoModuleInterface mmi = windowGo.GetComponent<MonoModuleInterface>();
			if(mmi == null){
				Debug.Log("MonoModuleInterface is null, windowGo:" + windowGo.name);
			}
			windowGo.SetActive(isActive);
			return mmi;
			
		}
	}
}
