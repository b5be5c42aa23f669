/*
 * Provides listener registration and deferred delivery for game objects. Each instance maps an
 * event type string to a list of EventBean entries, except that ENTER_FRAME listeners of any
 * object whose id is not "Tick" are stored on Tick.instance instead. dispatch does not call
 * listeners itself; it copies each matching listener, together with the event, into one static
 * queue shared by all dispatchers. The static runMethod drains that queue in order and records the
 * time passed to it, which getNow and getTimer return. The registration and queue methods catch
 * and log their own exceptions rather than throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
	/**
	 * 事件处理类
	 * */

	public class EventDispatcher
	{
		/// <summary>
		/// This queue is shared by every dispatcher and holds the beans waiting for runMethod, each
		/// with its own event and method.
		/// </summary>
		private static ArrayList _needDispatchEvent;							//需要处理的分发事件
		private string _name = string.Empty;
		private HashMap _eventMap;

		/// <summary>
		/// Subclasses set id. The value "Tick" marks the dispatcher that keeps ENTER_FRAME
		/// listeners in its own map instead of forwarding them.
		/// </summary>
		protected string id = string.Empty;
		
		public EventDispatcher()
		{
			_eventMap = new HashMap();
		}

		/// <summary>
		/// Only runMethod updates this; it reads 1.0 before the first call.
		/// </summary>
		private static float _now = 1.0f;

		public static float getNow()
		{
			return _now;
		}

		/// <summary>
		/// Instance alias for getNow; every instance sees the same shared time.
		/// </summary>
		public float getTimer()
		{
			return _now;
		}
		
		public virtual bool contains(string type, Dispatcher.Method method)
		{
			try
			{
				// ENTER_FRAME is forwarded to Tick, and the id check stops the "Tick" dispatcher
				// from forwarding to itself in a loop.
				if(type == Events.ENTER_FRAME && id != "Tick")
				{
					return Tick.instance.contains(type, method);
				}
				ArrayList eventList = (ArrayList)_eventMap.get(type);
				if(eventList == null)
				{
					return false;
				}
				EventBean bean;
				int tb = 0;
				int tLen = eventList.Count;
				for(tb = 0; tb < tLen; tb++)
				{
					bean = (EventBean)eventList[tb];
					if(bean == null)
					{
						continue;
					}
					// Delegates compare by target and method, so a new delegate made from the same
					// method group on the same object matches the stored one.
					if(bean.method == method)
					{
						return true;
					}
				}
			}
			catch(Exception err)
			{
				Debug.Log(err.Message + "\n" + err.StackTrace);
			}
			return false;
		}
		
		public virtual void addEventListener(string type, Dispatcher.Method method)
		{
			try
			{
				// A repeat of the same type and method is ignored, so this method stores each
				// listener at most once per type.
				if(contains(type, method))
				{
					return;
				}
				if(type == Events.ENTER_FRAME && id != "Tick")
				{
					Tick.instance.addEventListener(type, method);
				}
				else
				{
					ArrayList eventList = (ArrayList)_eventMap.get(type);
					if(eventList == null) 
					{ 
						eventList = new ArrayList(); 
						_eventMap.put(type, eventList);
					}
					// Registered beans keep events null; dispatch fills in a separate copy.
					EventBean bean = new EventBean();
					bean.events = null;
					bean.method = method;
					eventList.Add(bean);
				}
			}
			catch(Exception err)
			{
				Debug.Log(err.Message + "\n" + err.StackTrace);
			}
		}

		public virtual void removeAllEvents()
		{
			try
			{		
				// This object's enter-frame listeners are kept in the Tick map, so they are found
				// there by the object their method belongs to.
				ArrayList frameList = (ArrayList)Tick.instance._eventMap.get(Events.ENTER_FRAME);
				if(id != "Tick" && frameList != null)
				{
					// The loop walks backward because removeEventListener shrinks this same list
					// in place. Only delegates whose Target is this instance are removed.
					for(int f = frameList.Count - 1; f >= 0; f--)
					{
						EventBean frameBean = (EventBean)frameList[f];
						if(frameBean != null && frameBean.method != null && frameBean.method.Target == this)
						{
							Tick.instance.removeEventListener(Events.ENTER_FRAME, frameBean.method);
						}
					}
				}
				ArrayList keyList = _eventMap.getKeyList();
				if(keyList == null)
				{
					return;
				}
				ArrayList eventList;
				EventBean bean;
				string key;
				int i = 0;
				int k = 0;
				int count2 = 0;
				int count = keyList.Count;
				for(i = 0; i < count; i++)
				{
					key = (string)keyList[i];
					eventList = (ArrayList)_eventMap.get(key);
					if(eventList == null)
					{ 
						continue;
					}
					for(count2 = eventList.Count, k = 0; k < count2; k++)
					{
						bean = (EventBean)eventList[k];
						if(bean == null)
						{
							continue;
						}
						if(key == Events.ENTER_FRAME && id != "Tick")
						{
							Tick.instance.removeEventListener(key, bean.method);
						}
						// Emptying the bean does not reach deliveries already queued by dispatch,
						// because those are separate beans and still run.
						bean.events = null;
						bean.method = null;
					}
				}
				_eventMap.clear();
			}
			catch(Exception err)
			{
				Debug.Log(err.Message + "\n" + err.StackTrace);
			}
		}
		
		public virtual void removeEventListener(string type, Dispatcher.Method method)
		{
			try
			{
				if(type == Events.ENTER_FRAME && id != "Tick")
				{
					Tick.instance.removeEventListener(type, method);
				}
				else
				{
					ArrayList eventList = (ArrayList)_eventMap.get(type);
					if(eventList == null) 
					{ 
						return;
					}
					// Matches are collected first and removed afterward, so every duplicate is
					// removed without shifting the loop's indexes. Deliveries already queued are
					// untouched; removeNeedDispatchEvent cancels those.
					ArrayList eventList2 = new ArrayList();
					EventBean bean;
					int i = 0;
					int count = eventList.Count;
					for(i = 0; i < count; i++)
					{
						bean = (EventBean)eventList[i];
						if(bean == null)
						{
							continue;
						}
						if(bean.method == method)
						{
							eventList2.Add(bean);
						}
					}
					count = eventList2.Count;
					for(i = 0; i < count; i++)
					{
						bean = (EventBean)eventList2[i];
						if(bean == null)
						{
							continue;
						}
						eventList.Remove(bean);
					}
				}
			}
			catch(Exception err)
			{
				Debug.Log(err.Message + "\n" + err.StackTrace);
			}
		}
		
		public virtual void dispatch(object obj) 
		{
			try
			{
				if(_eventMap == null)
				{
					_eventMap = new HashMap();
				}
				if(_needDispatchEvent == null) { _needDispatchEvent = new ArrayList(); }
				// An argument that is not an Events fails the cast and ends in the catch. A null
				// one is recorded in GameData.tickStep and dropped.
				Events evt = (Events)obj;
				if(evt == null) { GameData.tickStep = "EventDispatcher: evt = null"; return; }
				ArrayList eventList = (ArrayList)_eventMap.get(evt.type);
				if(eventList == null) { GameData.tickStep = "EventDispatcher: eventList = null"; return; }
				EventBean bean;
				int i = 0;
				int len = 0;
				len = eventList.Count;
				if(len == 0)
				{
					GameData.tickStep = "EventDispatcher: eventList.Count = 0";
					return;
				}
				for (i = 0; i < len; i++) 
				{
					bean = (EventBean)eventList[i];
					if(bean == null)
					{
						continue;
					}
					// Each delivery is a new bean, so it still carries the event after the
					// listener is removed, and runMethod can empty it after the call.
					addNeedDispatchEvent(new EventBean(){events = evt, method = bean.method});
				}
			}
			catch(Exception err)
			{
				Debug.Log(err.Message + "\n" + err.StackTrace);
			}
		}

		//移除派发队列中监听的对象
		public static void removeNeedDispatchEvent(string type, Dispatcher.Method method)
		{
			EventBean bean = null;
			try
			{
				if(_needDispatchEvent == null) { return; }
				int count = _needDispatchEvent.Count;
				if(count == 0) { return; }
				// Removing inside the forward loop shifts the next item into index i, so the index
				// is stepped back to check that item too.
				for(int i = 0; i < _needDispatchEvent.Count; i++)
				{
					bean = (EventBean)_needDispatchEvent[i];
					if(bean == null)
					{
						continue;
					}
					if(bean.events == null || bean.method == null)
					{
						continue;
					}
					// Matches on event type and on delegate equality; beans already emptied are
					// skipped.
					if(bean.events.type == type && bean.method == method)
					{
						_needDispatchEvent.RemoveAt(i);
						i--;
					}
				}
			}
			catch(Exception err)
			{
				Debug.Log(err.Message + "\n" + err.StackTrace);
			}
		}
		
		public static void addNeedDispatchEvent(EventBean bean)
		{
			try
			{
				if(bean == null)
				{
					GameData.tickStep = "EventDispatcher: addNeedDispatchEvent. bean = null";
					return;
				}
				// Beans without an event or a method are rejected, so this path only queues
				// complete entries.
				if(bean.events == null || bean.method == null)
				{
					GameData.tickStep = "EventDispatcher: addNeedDispatchEvent. bean.events = null";
					return;
				}
				if(_needDispatchEvent == null) { _needDispatchEvent = new ArrayList(); }
				_needDispatchEvent.Add(bean);
			}
			catch(Exception err)
			{
				Debug.Log(err.Message + "\n" + err.StackTrace);
			}
		}
		
		public static void runMethod(float time)
		{
			try
			{
				// The time is recorded before anything else, so the shared clock advances even
				// when the queue is empty.
				_now = time;
				if(_needDispatchEvent == null || _needDispatchEvent.Count == 0)
				{
					GameData.tickStep = "EventDispatcher:runMethod: _needDispatchEvent = null";
					return;
				}
				EventBean bean;
				int count = _needDispatchEvent.Count;
				if(count == 0)
				{
					GameData.tickStep = "EventDispatcher:runMethod: _needDispatchEvent.Count = 0";
					return;
				}
				// The loop always takes index 0. Listeners that dispatch during this loop append
				// to the same queue, and those deliveries also run in this call.
				while(_needDispatchEvent.Count > 0)
				{
					bean = (EventBean)_needDispatchEvent[0];
					if(bean == null)
					{
						_needDispatchEvent.RemoveAt(0);
						GameData.tickStep = "EventDispatcher:runMethod : bean = null";
						continue;
					}
					if(bean.events == null || bean.method == null)
					{
						_needDispatchEvent.Remove(bean);
						GameData.tickStep = "EventDispatcher:runMethod : bean.events = null || bean.method == null";
						continue;
					}
					// Each listener runs in its own try, so one listener that throws does not stop
					// the rest.
					try
					{
						GameData.tickStep = "EventDispatcher:runMethod : execute:" + bean.events.type;
						bean.method(bean.events);
					}
					catch(Exception err)
					{
						Debug.Log(err.Message + "\n" + err.StackTrace);
					}
					finally
					{
						// Removing by reference rather than by index 0 still drops the right bean
						// if the listener added or removed queue entries.
						_needDispatchEvent.Remove(bean);
						bean.events = null;
						bean.method = null;
					}
				}
			}
			catch(Exception err)
			{
				Debug.Log(err.Message + "\n" + err.StackTrace);
			}
		}

		public virtual string name
		{
			get { return _name; }
			set { _name = value;}
		}
	}

}
