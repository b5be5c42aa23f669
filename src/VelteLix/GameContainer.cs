/*
 * Wraps one GameObject and attaches an event-dispatcher component to it for each event type.
 * addEventListener resolves the component class from the type string, adds the component if
 * missing, registers the callback and points the component back at this container.
 * removeEventListener unregisters the callback and calls destory on the component. clearGameObject
 * calls destory on each component in _eventMap, empties the map and drops the object. Exceptions
 * in add and remove are logged, not rethrown.
 */
using UnityEngine;
using System.Collections;
using System;

namespace VelteLix
{
    public class GameContainer
    {
        /// <summary>
        /// An explicit go wins. With null, GameObject.Find searches active objects by name. A
        /// failed lookup is only logged, and later listener calls then log and return.
        /// </summary>
        public GameContainer(string gameObjName, GameObject go)
		{
            if (go == null)
            {
                _go = GameObject.Find(gameObjName);
            }
            else
            {
                _go = go;
            }
            if (_go == null)
            {
                Debug.Log("GameContainer go is null");
            }
            _eventMap = new HashMap();
		}
        public GameObject gameObject
        {
            get
            {
                return _go;
            }
        }

        public void addEventListener(string type, Dispatcher.Method function)
        {
            Component component;
            MonoEventDispatcher monoEvenDis = null;
            try
            {
                if (_go == null)
                {
                    Debug.Log("game object is null");
                    return;
                }
				//如果其他地方不小心吧addComponent删除了，那么还会添加进去，解决这个问题
                component= _go.GetComponent(ClassUtil.getClassType(type));
                // The component is re-added if it was removed elsewhere, so listening keeps
                // working.
                if (component == null)
                {
                    component = _go.AddComponent(ClassUtil.getClassType(type));
                }
                // A component of another type makes this cast throw InvalidCastException, which
                // the catch block logs.
                monoEvenDis = (MonoEventDispatcher)component;
                if (monoEvenDis == null)
                {
                    return;
                }
                monoEvenDis.addEventListener(function);
                // type and container are set on every call, including when the component already
                // existed.
                monoEvenDis.type = type;
                monoEvenDis.container = this;
            }
            catch (Exception err)
            {
                Debug.Log(err.Message + "\n" + err.StackTrace);
            }
        }
        public void removeEventListener(string type, Dispatcher.Method function)
        {
            Component component;
            MonoEventDispatcher monoEvenDis = null;
            try
            {
                if (_go == null)
                {
                    Debug.Log("game object is null");
                    return;
                }
                component = _go.GetComponent(ClassUtil.getClassType(type));
                if (component == null)
                {
                    return;
                }
                monoEvenDis = (MonoEventDispatcher)component;
                if (monoEvenDis == null)
                {
                    Debug.Log(type + " component is null");
                    return;
                }
                monoEvenDis.removeEventListener(function);
                // destory is called on the component right after this one callback is removed.
                monoEvenDis.destory(component);
            }
            catch (Exception err)
            {
                Debug.Log(err.Message + "\n" + err.StackTrace);
            }
        }
        /// <summary>
        /// Afterwards _go is null, so add and remove only log "game object is null".
        /// </summary>
        public void clearGameObject()
        {
            MonoEventDispatcher monoEvenDis = null;
            Component component;
            ArrayList keyList = _eventMap.getKeyList();
            int count = keyList.Count;
            for (int i = 0; i < count; i++)
            {
                // Each key is turned into a string by concatenating it with an empty string before
                // the lookup.
                component = (Component)_eventMap.get(string.Empty + keyList[i]);
                if (component == null)
                {
                    Debug.Log("component is null");
                    continue;
                }
                monoEvenDis = (MonoEventDispatcher)component;
                if (monoEvenDis == null)
                {
                    Debug.Log("script is null");
                    continue;
                }
                monoEvenDis.destory(component);
            }
            _eventMap.clear();
            _go = null;
        }

        private GameObject _go;
        private HashMap _eventMap;
    }
}
