/*
 * Tracks per-level challenges: once per day it gives stored maps randomly rolled missions, then
 * during a level it collects kills, points, gold and damage and checks the current map's Active
 * challenges against mission data from StaticGameData. Init must run before anything that reads
 * stored challenges. A level is played as OnEnterScene, then event calls such as OnKillMonster,
 * OnGetItem, OnDestroyObj and OnHurted, then OnCompleteScene or OnExitScene. Finishing a challenge
 * marks it Finished, adds its gold and experience to PlayerStoreData and messages the notify
 * object. Challenge state lives in PlayerStoreData's taskData and is shared through the lazily
 * created Instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using VelteLix;


public class TaskModule{
	/// <summary>
	/// Read by Init; while false, Init runs the daily check.
	/// </summary>
	bool m_DailyChecked = false;
	/// <summary>
	/// Bound to PlayerStoreData.Instance.taskData by Init; every method reading stored challenges
	/// needs Init called first.
	/// </summary>
	TaskStoreData                   m_TaskData;
	/// <summary>
	/// Map id of the level in play; 0 means no level entered, and the event methods use it both as
	/// a guard and as a challenge filter.
	/// </summary>
	int                             m_iCurScene = 0;
	/// <summary>
	/// Per-level counters; Clear zeroes them on OnEnterScene and OnExitScene.
	/// </summary>
	int 							m_iCurSceneKills;
	int 							m_iCurScenePoints;
	private int 					m_iCurSceneGolds;
	private float 					m_fCurSceneTotalHurtDmg;
	/// <summary>
	/// Ids of monsters that hurt the player this level; repeated hits from one monster count once.
	/// Read by the HurtByMonster and NoHurt checks.
	/// </summary>
	HashSet<int>                    m_HurtedMonsterId = new HashSet<int>();
	/// <summary>
	/// Set by any scene-object damage this level; read by the HurtBySceneObj and NoHurt checks.
	/// </summary>
	bool                            m_bHurtedByObj = false;
	
	
	public int SceneKills
	{
		get { return m_iCurSceneKills; }
	}
	
	public int ScenePoints
	{
		get { return m_iCurScenePoints; }	
	}
	
	public int SceneGolds
	{
		get { return m_iCurSceneGolds; }
	}
	
	public float SceneHurtDmg
	{
		get { return m_fCurSceneTotalHurtDmg; }
	}
	
	static TaskModule m_TaskModule;
	/// <summary>
	/// Created on first access; all callers share one module and its per-level counters.
	/// </summary>
	public static TaskModule Instance
	{
		get
		{
			if(m_TaskModule == null ) 
			{
				m_TaskModule = new TaskModule();
			}
			
			return m_TaskModule;
		}
	}
	
	/// <summary>
	/// Always true, so Init's daily check depends only on m_DailyChecked.
	/// </summary>
	public bool IsActive
	{
		get { return true; }
	}
	
	
	/// <summary>
	/// Resets only per-level state; stored challenges are untouched.
	/// </summary>
	public void Clear()
	{
		m_iCurScene = 0;
		m_iCurSceneKills = 0;
		m_iCurScenePoints = 0;
		m_iCurSceneGolds = 0;
		m_fCurSceneTotalHurtDmg = 0;
		m_HurtedMonsterId.Clear();
		m_bHurtedByObj = false;
	}
	
	public bool OpenTaskModule()
	{
		return false;
	}
	
	/// <summary>
	/// The network time is shifted back three hours, so the day changes at 03:00. For example,
	/// 02:30 on day 41 becomes 23:30 on day 40 and counts as day 40. Returns true on every path.
	/// </summary>
	public bool Init()
	{
		m_TaskData = PlayerStoreData.Instance.taskData;
		if ( !m_DailyChecked  && IsActive)
		{
			String strFlushTime = m_TaskData.flushTime;
			DateTime dtNow = NetTime.NTPTimeClient.GetInternetTime();
			dtNow = dtNow.AddHours(-3);
			
			// No stored flush time means no check has run yet, so challenges are rolled now and
			// the time is saved.
			if(strFlushTime == null || strFlushTime == string.Empty)
			{
				UnityEngine.Debug.Log("Check Task");
				CheckTask();
				m_TaskData.flushTime = dtNow.ToString();
				return true;
			}
			DateTime dt = DateTime.Parse(strFlushTime);
			// Compares day-of-year of the two shifted times; a different value triggers CheckTask
			// and a new flush time.
			if (dtNow.DayOfYear != dt.DayOfYear)
			{
				UnityEngine.Debug.Log("Check Task");
				CheckTask();
				m_TaskData.flushTime = dtNow.ToString();
			}			
		}
		return true;
	}
	
	/// <summary>
	/// True if any stored challenge belongs to the map, whatever its state.
	/// </summary>
	bool HasTask(int mapId)
	{
		for(int i = 0; i < m_TaskData.taskData.Count; i++)
		{
			if( m_TaskData.taskData[i].MapId == mapId )
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Rolls only for maps in mapData that hold no challenge, so maps that already have challenges,
	/// finished or not, keep them.
	/// </summary>
	void CheckTask()
	{
		List< MapStoreData> mapData = PlayerStoreData.Instance.mapData;
		foreach(MapStoreData m in mapData)
		{
			if( !HasTask( m.mapID ) )
			{
				RandomTaskByMapId(m.mapID);
			}
		}
	}
	
	/// <summary>
	/// Wipes all challenges, then rolls for the last iCount maps of mapData, walking from the end.
	/// With 12 maps and iCount 10, indices 11 down to 2 are used. The endless map also gets a roll
	/// if unlocked.
	/// </summary>
	void RefreshTask(int iCount = 10)
	{
		m_TaskData.taskData.Clear();
		List< MapStoreData> mapData = PlayerStoreData.Instance.mapData;
		if( mapData.Count < iCount)
			iCount = mapData.Count;
		
		int iRandom = 0;
		
		for(int i= 0;i<iCount;i++)
		{
			iRandom = mapData.Count -1 - i;
			RandomTaskByMapId(mapData[iRandom].mapID);

		}
		if( PlayerStoreData.Instance.endlessModeUnlocked )
		{
			RandomTaskByMapId(CsConst.ENDLESS_MAPID);
		}
		UnityEngine.Debug.Log("Random Task Success!");
	}

	/// <summary>
	/// Adds up to RollNum distinct missions from the map's list as Active challenges, capped at the
	/// list length. RollNum 3 with a 2-entry list adds 2. A map with no task data only logs an
	/// error.
	/// </summary>
	public void RandomTaskByMapId(int iMapId)
	{
		MapTaskData mapTask = StaticGameData.GetMapTask( iMapId );
		
		TaskData task = null;
		
		if( mapTask != null )
		{
			int iNum = mapTask.RollNum;
			
			if( mapTask.m_MissionList.Count < iNum)
				iNum = mapTask.m_MissionList.Count;
			
			// Ids already chosen, so the retry loop below draws each id at most once.
			HashSet<int> rollUsed = new HashSet<int>();
			int iListRoll = 0;
			
			for(int i=0;i<iNum;i++)
			{
				do
				{
					// Random.Range with int bounds excludes the upper bound, so this yields a
					// valid list index.
					iListRoll = mapTask.m_MissionList[ UnityEngine.Random.Range(0,mapTask.m_MissionList.Count) ];
				}
				while(rollUsed.Contains(iListRoll));
				
				// An id with no mission data stops the whole roll; challenges added before it
				// stay.
				if( StaticGameData.GetMission(iListRoll) == null)
				{			
					UnityEngine.Debug.LogError("MapTask has a TaskId that not in MissionList");
					return;
				}
				
				rollUsed.Add(iListRoll);
				
				task = new TaskData();
				task.MapId = iMapId;
				task.State = TaskState.Active;
				task.TaskId = iListRoll;
				m_TaskData.taskData.Add(task);
			}
		}
		else
		{
			UnityEngine.Debug.LogError("Map:" + iMapId + " don't have corresponding TaskMapData!");
		}
	}
	
	/// <summary>
	/// A scene still set only logs an error; Clear then resets counters and the new id is taken
	/// anyway.
	/// </summary>
	public bool OnEnterScene(int iScene)
	{
		if( m_iCurScene != 0)
		{
			UnityEngine.Debug.LogError("You mush call OnCompleteScene when you finishe a scene!");
		}
		
		Clear();
		
		m_iCurScene = iScene;
		return true;
	}
	
	/// <summary>
	/// Checks end-of-level missions (ObjMainType 1) of the current map against the run results and
	/// counters, and finishes each one met. It then resets ClearFlag progress for the map. Returns
	/// false on every path, and m_iCurScene stays set afterwards.
	/// </summary>
	public bool OnCompleteScene(float fTime, int iChar, float fHp)
	{
		if( m_iCurScene == 0)
		{
			UnityEngine.Debug.LogError("You mush call OnEnterScene when you enter a scene!");
			Clear();
			return false;
		}
		
		int iScene = m_iCurScene;
		
		List<TaskData> allTask = m_TaskData.taskData;
		
		for(int i=0;i<allTask.Count;i++)
		{
			if(allTask[i].State == TaskState.Active && allTask[i].MapId == iScene)
			{
				MissionData misson = StaticGameData.GetMission( allTask[i].TaskId );

				if(misson == null)
				{
					UnityEngine.Debug.LogError("Mission: " + allTask[i].TaskId + " doesn't not exist!");
					continue;
				}
				
				if( misson.ObjMainType == 1 )
				{
					CompleteType type = (CompleteType)misson.ObjType;
					switch(type)
					{
					case CompleteType.Time:
						// Passes at or under ObjTarget[0].
						if( fTime <= misson.ObjTarget[0])
						{
							allTask[i].Arg = 1;
							OnTaskFinish(allTask[i]);
						}
						break;
					case CompleteType.Char:
						if( iChar == misson.ObjTarget[0])
						{
							allTask[i].Arg = 1;					
							OnTaskFinish(allTask[i]);
						}
						break;
					case CompleteType.HpPercent:
						// fHp is a fraction and the target a percent: target 80 needs fHp of at
						// least 0.8.
						if( fHp >= misson.ObjTarget[0] / 100.0f)
						{
							allTask[i].Arg = 1;
							OnTaskFinish(allTask[i]);
						}
						break;
						
					case CompleteType.HurtByMonster:	//HurtBy == 0 means Not HurtBy any Monster
						if( misson.ObjTarget[0] == 0)
						{
							if(m_HurtedMonsterId.Count == 0)
							{
								allTask[i].Arg = 1;
								OnTaskFinish(allTask[i]);
							}
							
						}
						else if( !m_HurtedMonsterId.Contains(misson.ObjTarget[0]))
						{
							allTask[i].Arg = 1;
							OnTaskFinish(allTask[i]);
						}
						break;
						
					case CompleteType.HurtBySceneObj:
						if(m_bHurtedByObj == false)
						{
							allTask[i].Arg = 1;
							OnTaskFinish(allTask[i]);
						}
						break;
						
					case CompleteType.NoHurt:
						if(m_bHurtedByObj == false && m_HurtedMonsterId.Count ==0)
						{
							allTask[i].Arg = 1;
							OnTaskFinish(allTask[i]);
						}
						break;
						
					case CompleteType.Weapon:
						// Passes if the selected character's current gun id is anywhere in
						// ObjTarget, not only its first entry.
						if( misson.ObjTarget.Contains( PlayerStoreData.Instance.SelectedChar.outfit.currentGunID ) )
						{
							allTask[i].Arg = 1;
							OnTaskFinish(allTask[i]);
						}
						break;
						
					case CompleteType.KillLess:
						// Strict: target 5 passes with at most 4 kills.
						if( m_iCurSceneKills < misson.ObjTarget[0])
						{
							allTask[i].Arg = 1;
							OnTaskFinish(allTask[i]);
						}
						break;
						
					case CompleteType.KillMore:
						// Inclusive: target 5 passes at exactly 5 kills.
						if( m_iCurSceneKills >= misson.ObjTarget[0])
						{
							allTask[i].Arg = 1;
							OnTaskFinish(allTask[i]);
						}
						break;
						
					case CompleteType.Point:
						if(m_iCurScenePoints >= misson.ObjTarget[0])
						{
							allTask[i].Arg = 1;
							OnTaskFinish(allTask[i]);
						}
						break;
					}
				}
				
			}
		}
		// ClearCount touches only still-Active challenges, so those finished above keep their Arg.
		ClearCount(m_iCurScene);
		return false;
	}
	
	/// <summary>
	/// Leaves the level without checking end-of-level missions, resetting ClearFlag progress and
	/// per-level state; returns false if no level was entered.
	/// </summary>
	public bool OnExitScene(float fTime)
	{
		if( m_iCurScene == 0)
		{
			return false;
		}
		
		ClearCount(m_iCurScene);
		Clear();
		return true;
	}
	
	/// <summary>
	/// Zeroes Arg of Active challenges whose mission has ClearFlag 1, on iScene's map or on all
	/// maps when iScene is 0. Other challenges keep progress across levels.
	/// </summary>
	bool ClearCount(int iScene = 0)
	{
		List<TaskData> allTask = m_TaskData.taskData;
		for(int i=0;i<allTask.Count;i++)
		{
			if( allTask[i].State == TaskState.Active)
			{
				if( iScene == 0 || allTask[i].MapId == iScene)
				{
					MissionData misson = StaticGameData.GetMission( allTask[i].TaskId );
					
					if(misson == null)
					{
						UnityEngine.Debug.LogError("Mission: " + allTask[i].TaskId + " doesn't not exist!");
						continue;
					}
					
					if(misson.ClearFlag == 1)
					{
						allTask[i].Arg = 0;
					}
				}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Not guarded by m_iCurScene, so hits count until the next Clear. For Monster, iArg is the
	/// monster id; damage is summed for every source.
	/// </summary>
	public bool OnHurted(DamageSource eDmgSrc , int iArg = 0, float damageAmount=0)
	{
		if(eDmgSrc == DamageSource.Monster)
		{
			m_HurtedMonsterId.Add(iArg);
		}
		else if(eDmgSrc == DamageSource.SceneObj )
		{
			m_bHurtedByObj = true;
		}
		
		m_fCurSceneTotalHurtDmg+=damageAmount;
		
		return true;
	}
	
	/// <summary>
	/// Counts pickups for item missions (ObjMainType 2) whose first target matches. With ObjValue2
	/// 3, the first two pickups send a progress notice and the third finishes the challenge.
	/// </summary>
	public bool OnGetItem(int iItemId)
	{
		if( m_iCurScene == 0)
		{
			UnityEngine.Debug.LogError("You mush call OnEnterScene when you enter a scene!");
			return false;
		}	
		
		List<TaskData> allTask = m_TaskData.taskData;
		for(int i=0;i<allTask.Count;i++)
		{
			if(allTask[i].State == TaskState.Active && allTask[i].MapId == m_iCurScene)
			{
				MissionData misson = StaticGameData.GetMission( allTask[i].TaskId );
				if(misson == null)
				{
					UnityEngine.Debug.LogError("Mission: " + allTask[i].TaskId + " doesn't not exist!");
					continue;
				}
				
				if( misson.ObjMainType == 2 )
				{
					if( misson.ObjTarget[0] == iItemId )
					{
						allTask[i].Arg ++;
						if( allTask[i].Arg >= misson.ObjValue2)
						{
							OnTaskFinish(allTask[i]);
						}
						else
						{
							OnTaskNotify(misson,allTask[i]);
						}
					}
				}
			}
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Same counting as OnGetItem, for destroy missions (ObjMainType 3); target 0 matches any
	/// object.
	/// </summary>
	public bool OnDestroyObj(int iObjId)
	{
		if( m_iCurScene == 0)
		{
			UnityEngine.Debug.LogError("You mush call OnEnterScene when you enter a scene!");
			return false;
		}	
		
		List<TaskData> allTask = m_TaskData.taskData;
		for(int i=0;i<allTask.Count;i++)
		{
			if(allTask[i].State == TaskState.Active && allTask[i].MapId == m_iCurScene)
			{
				MissionData misson = StaticGameData.GetMission( allTask[i].TaskId );
				if(misson == null)
				{
					UnityEngine.Debug.LogError("Mission: " + allTask[i].TaskId + " doesn't not exist!");
					continue;
				}
				
				if( misson.ObjMainType == 3 )
				{
					if( misson.ObjTarget[0] == iObjId ||  misson.ObjTarget[0]  == 0)
					{
						allTask[i].Arg ++;
						if( allTask[i].Arg >= misson.ObjValue2)
						{
							OnTaskFinish(allTask[i]);
						}
						else
						{
							OnTaskNotify(misson,allTask[i]);
						}
					}
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Kills and points are counted before any challenge filter. Kill missions (ObjMainType 4)
	/// advance when their target is this monster or 0. JustKill counts every kill without a
	/// progress notice; the other kill types count only on a matching damage type.
	/// </summary>
	public bool OnKillMonster(int iMonsterId, DamageType eDmgType, int iPoints =0)
	{
		if( m_iCurScene == 0)
		{
			UnityEngine.Debug.LogError("You mush call OnEnterScene when you enter a scene!");
			return false;
		}	
		
		m_iCurSceneKills ++;
		m_iCurScenePoints +=iPoints;
		
		bool bOnTaskNotify = false;
		
		List<TaskData> allTask = m_TaskData.taskData;
		for(int i=0;i<allTask.Count;i++)
		{
			// Reset for each challenge so one challenge's notice does not carry over to the next.
			bOnTaskNotify = false;
			if(allTask[i].State == TaskState.Active && allTask[i].MapId == m_iCurScene)
			{
				MissionData misson = StaticGameData.GetMission( allTask[i].TaskId );
				if(misson == null)
				{
					UnityEngine.Debug.LogError("Mission: " + allTask[i].TaskId + " doesn't not exist!");
					continue;
				}
				
				if( misson.ObjMainType == 4 )
				{
					if( misson.ObjTarget[0] == iMonsterId || misson.ObjTarget[0] == 0 )
					{
						switch((KillType)misson.ObjType)
						{
						case KillType.JustKill:
							allTask[i].Arg++;
							break;
						case KillType.Skill:
							if( eDmgType == DamageType.Skill)
							{
								allTask[i].Arg  +=1;
								bOnTaskNotify = true;
							}
							break;
						case KillType.SceneObj:
							if( eDmgType == DamageType.SceneObj)
							{
								allTask[i].Arg  +=1;
								bOnTaskNotify = true;
							}
							break;
						case KillType.Item:
							if( eDmgType == DamageType.Item )
							{
								allTask[i].Arg  +=1;
								bOnTaskNotify = true;
							}
							break;
						}
						
						// Reaching the goal finishes the challenge instead of sending a progress
						// notice.
						if( allTask[i].Arg >= misson.ObjValue2)
						{
							OnTaskFinish(allTask[i]);
						}
						else if(bOnTaskNotify)
						{
							OnTaskNotify(misson,allTask[i]);
						}
					}
				}
				
			}
		}		
		
		return true;
	}
	
	/// <summary>
	/// Adds to the per-level total read by SceneGolds; Clear resets it.
	/// </summary>
	[Obsolete("Method out of time, Use PlayerStatistics.OnCollectGold Instead")]	
	public bool OnCollectGold(int goldNum)
	{
		m_iCurSceneGolds+=goldNum;
		return true;
	}
	
	
	/// <summary>
	/// Sends progress to the object named CsConst.NOTIFY_OBJNAME; if GameObject.Find finds no
	/// active object, the notice is dropped.
	/// </summary>
	void OnTaskNotify(MissionData mission, TaskData task)
	{
		NotifyData data = new NotifyData();
		data.Type = NotifyType.Task;
		data.TaskName = mission.Des;
		data.CurCount = task.Arg;
		data.ObjectCount = mission.ObjValue2;
		data.Gold = mission.GainGold;
		data.TaskIcon = mission.Image;
		
		GameObject notify = GameObject.Find(CsConst.NOTIFY_OBJNAME);
		if(notify != null)
		{
			notify.SendMessage("TaskProcessNotify",data);
		}
	}
	
	/// <summary>
	/// The early return pays rewards once. If mission data is missing, the challenge is still
	/// marked Finished and counted by Counter.OnFinishTask, but it pays nothing and sends no
	/// message.
	/// </summary>
	void OnTaskFinish(TaskData task)
	{
		if(task.State == TaskState.Finished)
			return;
		
		task.State = TaskState.Finished;
		MissionData misson = StaticGameData.GetMission( task.TaskId );
		if (misson != null)
		{
			PlayerStoreData.Instance.Gold += misson.GainGold;
			PlayerStoreData.Instance.AddExp(misson.GainExp);
		}
		
		GameObject notify = GameObject.Find(CsConst.NOTIFY_OBJNAME);
		if(notify != null && misson != null)
		{
			NotifyData data = new NotifyData();
			data.Type = NotifyType.Task;
			data.TaskName = misson.Des;
			data.CurCount = task.Arg;
			data.ObjectCount = misson.ObjValue2;
			data.Gold = misson.GainGold;
			data.TaskIcon = misson.Image;
			
			notify.SendMessage("TaskFinishNotify",data);
		}

		Counter.OnFinishTask();

	}
	
	/// <summary>
	/// Uses the first stored challenge matching map and mission; false when none exists.
	/// </summary>
	public bool CheckFinished( int iSceneId, int iTaskId)
	{

		var mList = from m in m_TaskData.taskData where m.MapId == iSceneId && m.TaskId == iTaskId select m;
		
		if( mList.Count() > 0)
		{
			return ( (mList.First() as TaskData).State == TaskState.Finished );
		}
		
		return false;
	}

	/// <summary>
	/// Adds every mission of this level that is missing from the stored challenge list, Active with
	/// Arg 0. Existing challenges keep their state and progress.
	/// </summary>
	public bool GetDataByScene(int iScene, out MapTaskData maptask, out List<TaskData> task, out List<MissionData> mission)
	{

		UnityEngine.Debug.Log("task iScene="+iScene);
		maptask = StaticGameData.GetMapTask(iScene);
		task = new List<TaskData>();
		mission = new List<MissionData>();
		
		if( maptask == null)
		{
			UnityEngine.Debug.LogError("Scene: " + iScene + " doesn't have MapTaskData!");
			return false;
		}
		for(int i=0;i<maptask.m_MissionList.Count();i++)
		{
			int iMissionId = maptask.m_MissionList[i];
			if( m_TaskData.taskData.Any(t => t.MapId == iScene && t.TaskId == iMissionId) )
				continue;
			TaskData item = new TaskData();
			item.MapId = iScene;
			item.TaskId = maptask.m_MissionList[i];
			item.State = TaskState.Active;
			item.Arg = 0;
			m_TaskData.taskData.Add(item);
		}

		// Challenges with ids below 1000 stay stored but are left out of the returned lists.
		for(int i=0;i<m_TaskData.taskData.Count;i++)
		{
			if( m_TaskData.taskData[i].MapId == iScene)
			{
				if(m_TaskData.taskData[i].TaskId < 1000)
					continue;
				
				task.Add(m_TaskData.taskData[i]);
				mission.Add( StaticGameData.GetMission(m_TaskData.taskData[i].TaskId) );
			}
		}
		
		// The two lists are sorted separately, tasks by TaskId and missions by Index.
		task = (from m in task orderby m.TaskId select m).ToList();
		mission = (from m in mission orderby m.Index select m).ToList();
		
		return true;
	}
	
	bool CheckHasTask(int iScene)
	{
		for(int i=0;i<m_TaskData.taskData.Count;i++)
		{
			if( m_TaskData.taskData[i].MapId == iScene)
			{
				return true;
			}
		}
		
		return false;
	}

	public int GetFinishedTaskNum(int sceneID)
	{
		int num=0;
		for(int i=0;i<m_TaskData.taskData.Count;i++)
		{
			if( m_TaskData.taskData[i].MapId == sceneID
			   && m_TaskData.taskData[i].State == TaskState.Finished)
			{
				num++;
			}
		}
		return num;
	}
	
	public int GetSceneTaskNum(int sceneID)
	{
		int num=0;
		for(int i=0;i<m_TaskData.taskData.Count;i++)
		{
			if( m_TaskData.taskData[i].MapId == sceneID )
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Also true when the map has no challenges.
	/// </summary>
	public bool IsAllTaskFinished(int mapId)
	{
		for(int i=0;i<m_TaskData.taskData.Count;i++)
		{
			if( m_TaskData.taskData[i].MapId == mapId
			   && m_TaskData.taskData[i].State == TaskState.Active)
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Gives 1 to 3 stars by finished and total challenge counts. With 3 challenges, 0 or 1
	/// finished give 1 star, 2 give 2 and 3 give 3. With 1 challenge, any finish gives 3. A map
	/// with 0 or more than 3 challenges gets 1.
	/// </summary>
	public int getStars(int mapId)
	{
		int starNum = 1;
		int iFinish = GetFinishedTaskNum(mapId);
		int iTaskCount = GetSceneTaskNum(mapId);

		switch ( iTaskCount )
		{
		case 1:
			if (iFinish == 0)
			{
				starNum = 1;
			}
			else
			{
				starNum = 3;
			}
			break;
		case 2:
			if (iFinish == 0)
			{
				starNum = 1 ;
			}
			else if(iFinish == 1)
			{
				starNum = 2 ;
			}
			else
			{
				starNum = 3 ;
			}
			break;
		case 3:
			if (iFinish == 0 || iFinish == 1)
			{
				starNum = 1;
			}
			else if(iFinish == 2)
			{
				starNum = 2;
			}
			else
			{
				starNum = 3;
			}
			break;
		}
		return starNum;
	}

	/// <summary>
	/// Exact negation of IsAllTaskFinished.
	/// </summary>
	public bool HasUnFinishedTask(int mapId)
	{
		for(int i=0;i<m_TaskData.taskData.Count;i++)
		{
			if( m_TaskData.taskData[i].MapId == mapId
			   && m_TaskData.taskData[i].State == TaskState.Active)
			{
				return true;
			}
		}
		return false;
	}
}
