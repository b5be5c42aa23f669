/*
 * Loads Unity scenes by index and reports progress and completion as events. An asynchronous load
 * is polled by _timer, which dispatches PROCESS whenever the progress value changes. When the load
 * is done, or right after a synchronous load, _delayTimer is started, and its first tick
 * dispatches COMPLETE with progress 1 and the scene ID.
 */
using UnityEngine;
using System;

namespace VelteLix
{
	public class UnitySceneManager : EventDispatcher
	{

		/**场景ID */
		private int _sceneID = -1;

		/**加载器 */
		private AsyncOperation _async;
		/** 定时更新进度 */
		private Timer _timer;
		/** 事件 */
		private Events _event;
		/** 进度 */
		private float _process;
		/** 延迟 */
		private Timer _delayTimer;

		public UnitySceneManager()
		{
			init();
		}

		private static UnitySceneManager _instance = null;
		public static UnitySceneManager instance
		{
			get{
				if(_instance == null)
				{
					_instance = new UnitySceneManager();
				}
				return _instance;
			}
		}

		private void init ()
		{
			// Sets BelowNormal background loading priority for the whole application, not just for
			// loads started here.
			Application.backgroundLoadingPriority = ThreadPriority.BelowNormal;
			_event = new Events ();
			_timer = new Timer (100, 0);
			_timer.addEventListener(Events.TIMER, timerHandler);
			
			_delayTimer = new Timer (1000, 0);
			_delayTimer.addEventListener (Events.TIMER, delayTimerHandler);
		}
		
		/// <summary>
		/// Stops itself on its first tick, so each dispatchCompleteEvent call yields one COMPLETE
		/// event.
		/// </summary>
		private void delayTimerHandler(Events evt)
		{
			try
			{
				_delayTimer.stop ();
				_event.type = Events.COMPLETE;
				_event.data.put("progress", 1);
				_event.data.put("sceneID", _sceneID);
				_async = null;
				dispatch(_event);
			}
			catch(Exception e)
			{
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
		}
		
		private void timerHandler(Events evt)
		{
			float progress = 0;
			try
			{
				if(_async == null)
				{
					return;
				}
				if(_async.isDone)
				{
					_process = progress = 1;
					_timer.stop ();
					_async = null;
					dispatchCompleteEvent ();
				}
				else
				{
					progress = _async.progress;
					// Only changed values are dispatched; for example, readings of 0.3, 0.3 and
					// 0.6 produce two PROCESS events.
					if(_process != progress)
					{
						_event.type = Events.PROCESS;
						_event.data.put("progress", progress);
						_event.data.put("sceneID", _sceneID);	
						_process = progress;
						dispatch(_event);
					}
				}
			}
			catch(Exception e)
			{
				Debug.Log(e.Message + "\n" + e.StackTrace);
			}
		}
			
		public void enter(int sceneID, string loadType)
		{
			// A new request is ignored while an asynchronous load is still running. An
			// unrecognised loadType only records the scene ID.
			if(_async != null)
			{
				return;
			}
			
			_sceneID = sceneID;
			if(loadType == SceneType.AdditiveAsync)
			{
				_async = SceneTools.LoadLevelAdditiveAsync(sceneID);
				_timer.start();
			}
			else if(loadType == SceneType.Async)
			{
				_async = SceneTools.LoadLevelAsync(sceneID);
				_timer.start();
			}
			else if(loadType == SceneType.Sync)
			{
				SceneTools.LoadLevel(sceneID);
				dispatchCompleteEvent();
			}
		}
		
		private void dispatchCompleteEvent()
		{
			_delayTimer.reset ();
			_delayTimer.start ();
		}

		public void setSceneXML(string sceneName, string xml)
		{
		}

		public void loadScene(string sceneName)
		{
		}
	}
}
