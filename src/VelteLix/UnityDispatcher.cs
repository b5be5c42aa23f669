using System;
using System.Collections;
using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// EventDispatcher for scripts that sit on a GameObject: the same listener map and the same
	/// shared dispatch queue (ENTER_FRAME goes to Tick), plus lookups of named children.
	/// </summary>
	public class UnityDispatcher : MonoBehaviour
	{
		private HashMap _eventMap = new HashMap();

		public virtual void addEventListener(string type, Dispatcher.Method method)
		{
			if(method == null)
			{
				return;
			}
			if(type == Events.ENTER_FRAME)
			{
				Tick.instance.addEventListener(type, method);
				return;
			}
			ArrayList eventList = (ArrayList)_eventMap.get(type);
			if(eventList == null)
			{
				eventList = new ArrayList();
				_eventMap.put(type, eventList);
			}
			foreach(EventBean old in eventList)
			{
				if(old.method == method)
				{
					return;
				}
			}
			EventBean bean = new EventBean();
			bean.method = method;
			eventList.Add(bean);
		}

		public virtual void removeEventListener(string type, Dispatcher.Method method)
		{
			if(type == Events.ENTER_FRAME)
			{
				Tick.instance.removeEventListener(type, method);
				return;
			}
			ArrayList eventList = (ArrayList)_eventMap.get(type);
			if(eventList == null)
			{
				return;
			}
			for(int i = eventList.Count - 1; i >= 0; i--)
			{
				if(((EventBean)eventList[i]).method == method)
				{
					eventList.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Queues each listener of the event's type; they run on the next drain of the queue.
		/// </summary>
		public virtual void dispatch(object obj)
		{
			Events evt = obj as Events;
			if(evt == null)
			{
				return;
			}
			ArrayList eventList = (ArrayList)_eventMap.get(evt.type);
			if(eventList == null)
			{
				return;
			}
			foreach(EventBean bean in eventList)
			{
				EventDispatcher.addNeedDispatchEvent(new EventBean(){events = evt, method = bean.method});
			}
		}

		/// <summary>
		/// The first descendant of this object with the name, or null.
		/// </summary>
		public GameObject getGO(string strName)
		{
			return GameObjectUtil.findChild(gameObject, strName);
		}

		/// <summary>
		/// The component of the type on the named descendant, or null.
		/// </summary>
		public object getUI(string strName, Type type)
		{
			GameObject go = getGO(strName);
			if(go == null || type == null)
			{
				return null;
			}
			return go.GetComponent(type);
		}
	}
}
