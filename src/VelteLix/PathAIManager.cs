/*
 * Runs looping patrol routes for scene roles. enterScene first frees any active scene, then reads
 * the route list for the scene from GameData.aiXMLMap. It rebuilds each route, spawns its Role at
 * the first node, jitters node delays and starts the shared timer. On each timer event,
 * timerHandler steps every idle role: it plays the node's animation facing the next node, then
 * walks on once the delay passes. At the last node, turnTask reverses the route so the role walks
 * back. freeScene frees the roles and detaches the handler.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace VelteLix
{
	/// <summary>
	/// Lazily created singleton reached through instance; the constructor builds the timer and
	/// editor bean that the other methods depend on.
	/// </summary>
	public class PathAIManager : EventDispatcher
	{
		private static PathAIManager _instance;
		
		/// <summary>
		/// Live routes of the current scene, each holding its spawned role and current node index;
		/// rebuilt by enterScene and cleared by freeScene.
		/// </summary>
		private List<AILineBean> _aiList;

		private GameObject _currentSceneGO;

		private Timer _timer;

		private AIEditorBean _editorBean;

		/// <summary>
		/// Empty means no scene is active, so enterScene has nothing to free.
		/// </summary>
		private string _sceneName = string.Empty;

		public PathAIManager()
		{
			init();
		}

		public static PathAIManager instance 
		{
			get 
			{
				if(_instance == null) 
				{
					_instance = new PathAIManager();
				}

				return _instance;
			}
		}
		
		/// <summary>
		/// 初始化
		/// </summary>
		private void init()
		{
			_timer = new Timer(100, 0);

			_editorBean = new AIEditorBean();
		}
	
		private void timerHandler(Events evt) 
		{
			if(_aiList == null || _aiList.Count == 0) 
			{
				return;
			}

			int j = _aiList.Count;
			AILineBean lineBean;
			for(int i = 0; i < j; i++) 
			{
				lineBean = _aiList[i];
				
				RoleTask task = lineBean.role.getCurrentTask();
				// A role still running a PATH task is on its way between nodes, so its route waits
				// until that task ends.
				if(task.taskName == RoleTask.PATH) 
				{
					continue;
				}

				AILineNodeBean oldNodeBean = lineBean.nodeList[lineBean.currentIndex];
				// A startTime of 0 marks a node that has not been entered yet, so the animation
				// below is queued once per visit.
				if (oldNodeBean.startTime == 0) 
				{
					oldNodeBean.startTime = getTimer();

					Vector3 pos;

					if(lineBean.currentIndex + 1 < lineBean.nodeList.Count)
					{
						AILineNodeBean newNodeBean = lineBean.nodeList[(lineBean.currentIndex + 1)];
						pos = new Vector3(newNodeBean.x, newNodeBean.y, newNodeBean.z);
					} 
					else 
					{
						// At the last node there is no next node to face, so the look target falls
						// back to the origin.
						pos = Vector3.zero;
					}

					task = new RoleTask();
					task.setRole(lineBean.role);
					task.taskName = RoleTask.ANIMATION;
					// The node's animation field is an index into the editor bean's animation
					// names; loopCount 0 makes the task replay it until a later task takes over.
					task.aniName = _editorBean.aniNames[oldNodeBean.animation];
					task.setTargetLookAt(pos);
					task.loopCount = 0;

					lineBean.role.addTask(task, true);
				}

				// A delay of 0 advances at once; otherwise the role waits until the time since
				// entry passes the node's delay.
				if ((getTimer() - oldNodeBean.startTime) > oldNodeBean.delay || oldNodeBean.delay == 0) 
				{
					// At the last node the route is reversed instead of advanced, and the loop
					// ends for this tick, so later routes are not stepped until the next timer
					// event.
					if (lineBean.currentIndex >= (lineBean.nodeList.Count - 1)) 
					{
						turnTask(lineBean);
						break;
					}

					AILineNodeBean newNodeBean = lineBean.nodeList[(lineBean.currentIndex + 1)];
					Vector3 pos = new Vector3(newNodeBean.x, newNodeBean.y, newNodeBean.z);

					// walk builds the task that moves the role to the next node, and the index is
					// advanced right away. The next ticks then skip this route while that task is
					// running.
					task = lineBean.role.walk(pos, true);
					task.start();
					task.setTargetLookAt(pos);
					
					lineBean.currentIndex++;
				} 
			}
		}

		/// <summary>
		/// Reverses the node order and restarts at index 0, so a route A,B,C becomes C,B,A. Every
		/// startTime is reset, which makes each node, including the turning node C, replay its
		/// animation on the way back.
		/// </summary>
		private void turnTask(AILineBean lineBean) 
		{
			lineBean.currentIndex = 0;
			
			List<AILineNodeBean> newList = null;
			newList = new List<AILineNodeBean>();
			
			AILineNodeBean oldNodeBean;
			int j = lineBean.nodeList.Count;
			for (int i = (j - 1); i >= 0; i--) 
			{
				oldNodeBean = lineBean.nodeList[i];
				newList.Add(oldNodeBean);
				oldNodeBean.startTime = 0;
			}
			
			lineBean.nodeList.Clear();
			lineBean.nodeList = null;
			lineBean.nodeList = newList;
		}

		public void enterScene(string sceneName) 
		{
			List<AILineBean> list = null;

			if(_sceneName != string.Empty) 
			{
				freeScene(_sceneName);
				_sceneName = string.Empty;
			}

			_currentSceneGO = SceneManager.instance.getCurrentSceneGO();

			// A scene with no route list ends the call after the previous scene was freed, leaving
			// the timer stopped.
			list = (List<AILineBean>)GameData.aiXMLMap.get(sceneName);
			if (list == null)
			{
				return;
			}

			_sceneName = sceneName;
			_aiList = new List<AILineBean>();
			int j = list.Count;
			
			for (int i = 0; i < j; i++) 
			{
				AILineBean lineBean = list[i];
				if(lineBean == null) 
				{
					continue;
				}

				// Each entry is serialized to JSON and rebuilt, and the rebuilt object is the one
				// given the role, position and jittered delays below.
				AILineBean newLineBean = (AILineBean)JsonUtil.toObject(JsonUtil.toJson(lineBean), typeof(AILineBean));
				
				newLineBean.role = new Role(newLineBean.roleLibraryName, _currentSceneGO, null);
				newLineBean.role.sprite.show();
				
				AILineNodeBean nodeBean = newLineBean.nodeList[0];
				Vector3 destPoint = new Vector3(nodeBean.x, nodeBean.y, nodeBean.z);
				// The role spawns on its first node, so its first walk starts from node 0 towards
				// node 1.
				newLineBean.role.sprite.position = destPoint;
				
				newLineBean.role.start();
				
				_aiList.Add(newLineBean);

				int m = newLineBean.nodeList.Count;
				int n;
				for (n = 0; n < m; n++) 
				{
					nodeBean = newLineBean.nodeList[n];
					if(nodeBean == null) 
					{
						continue;
					}
					// Each delay is redrawn between 70% and 130% of its value, e.g. 1000 becomes a
					// value from 700 to 1300, so roles sharing a route fall out of step.
					nodeBean.delay = MathUtil.random(nodeBean.delay * 0.7f, nodeBean.delay * 1.3f);
				}
			}
			
			// The handler is attached on each enter, and freeScene removes it, so entering through
			// enterScene does not stack handlers.
			_timer.addEventListener(Events.TIMER, timerHandler);
			_timer.reset();
			_timer.start();
		}

		/// <summary>
		/// Frees and drops every route's role, empties the route list and stops the timer; the
		/// scene name argument is not read.
		/// </summary>
		public void freeScene(string sceneName) 
		{
			_sceneName = string.Empty;

			_currentSceneGO = null;

			if(_aiList != null) 
			{
				AILineBean aiLine;
				int i;
				int j = _aiList.Count;
				for(i = 0; i < j; i++) 
				{
					aiLine = _aiList[i];
					if(aiLine == null)
					{
						continue;
					}
					
					if(aiLine.role != null)
					{
						aiLine.role.free();
						aiLine.role = null;
					}
				}
				
				_aiList.Clear();
			}

			if(_timer != null) 
			{
				_timer.removeEventListener(Events.TIMER, timerHandler);
				_timer.stop();
			}
		}
	}
}
