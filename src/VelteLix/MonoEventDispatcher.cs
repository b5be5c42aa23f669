using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Base of the event scripts that GameContainer attaches by type name: it keeps the
	/// container's listeners and hands its events to them through the dispatch queue.
	/// </summary>
	public class MonoEventDispatcher : MonoBehaviour
	{
		public string type = string.Empty;
		public GameContainer container;

		private List<Dispatcher.Method> _methodList = new List<Dispatcher.Method>();

		public void addEventListener(Dispatcher.Method method)
		{
			if(method != null && !_methodList.Contains(method))
			{
				_methodList.Add(method);
			}
		}

		public void removeEventListener(Dispatcher.Method method)
		{
			_methodList.Remove(method);
		}

		/// <summary>
		/// Queues evt, typed as this script's type, for every listener.
		/// </summary>
		public void dispatch(Events evt)
		{
			if(evt == null)
			{
				return;
			}
			if(evt.type == string.Empty)
			{
				evt.type = type;
			}
			evt.target = container;
			foreach(Dispatcher.Method method in _methodList)
			{
				EventDispatcher.addNeedDispatchEvent(new EventBean(){events = evt, method = method});
			}
		}

		/// <summary>
		/// Drops the listeners and destroys the component (this script when given itself).
		/// </summary>
		public void destory(Component component)
		{
			_methodList.Clear();
			if(component != null)
			{
				Destroy(component);
			}
		}
	}
}
