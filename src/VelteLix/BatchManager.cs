using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Delayed calls. addTask counts game time (slowed by Time.timeScale), addSystemTimeTask
	/// counts unscaled time; both are checked on each Tick and a due task's method gets its
	/// Events (a new one when none was given) through the dispatch queue.
	/// </summary>
	public class BatchManager : EventDispatcher
	{
		private class BatchTask
		{
			public Events evt;
			public Dispatcher.Method method;
			public float time;
			public bool systemTime;
		}

		private static BatchManager _instance;
		private List<BatchTask> _taskList = new List<BatchTask>();

		public BatchManager()
		{
			addEventListener(Events.ENTER_FRAME, new Dispatcher.Method(enterFrame));
		}

		public static BatchManager instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new BatchManager();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Calls method with evt after delay seconds of game time. With only, pending tasks of
		/// the same method are dropped first, so just this one runs.
		/// </summary>
		public void addTask(Events evt, Dispatcher.Method method, float delay, bool only = false)
		{
			add(evt, method, Time.time + delay, false, only);
		}

		/// <summary>
		/// Like addTask, but the delay is unscaled time, so slow motion does not stretch it.
		/// </summary>
		public void addSystemTimeTask(Events evt, Dispatcher.Method method, float delay, bool only = false)
		{
			add(evt, method, Time.realtimeSinceStartup + delay, true, only);
		}

		/// <summary>
		/// Drops every pending task of this method.
		/// </summary>
		public void removeTask(Dispatcher.Method method)
		{
			_taskList.RemoveAll(task => task.method == method);
		}

		private void add(Events evt, Dispatcher.Method method, float time, bool systemTime, bool only)
		{
			if(method == null)
			{
				return;
			}
			if(only)
			{
				removeTask(method);
			}
			BatchTask task = new BatchTask();
			task.evt = evt;
			task.method = method;
			task.time = time;
			task.systemTime = systemTime;
			_taskList.Add(task);
		}

		private void enterFrame(Events e)
		{
			if(_taskList.Count == 0)
			{
				return;
			}
			float gameTime = Time.time;
			float systemTime = Time.realtimeSinceStartup;
			List<BatchTask> dueList = _taskList.FindAll(task => (task.systemTime ? systemTime : gameTime) >= task.time);
			foreach(BatchTask task in dueList)
			{
				_taskList.Remove(task);
				EventBean bean = new EventBean();
				bean.events = task.evt == null ? new Events() : task.evt;
				bean.method = task.method;
				EventDispatcher.addNeedDispatchEvent(bean);
			}
		}
	}
}
