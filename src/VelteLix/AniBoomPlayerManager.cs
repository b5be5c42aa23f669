/*
 * Applies an area blast to a list of roles. boom filters the roles by tower state, scene object,
 * current task and distance. Each remaining role gets either a boom task or a backwards task, and
 * its attacking and moving are locked. Each such task reports back to roleTaskComplete, which
 * unlocks the role and, for boom tasks, chains a luoDiPaQi task that ends in paQiComplete. The
 * manager is a lazily created singleton.
 */
namespace VelteLix
{
	using System.Collections.Generic;
	using UnityEngine;
	
	public class AniBoomPlayerManager : EventDispatcher
	{
		private float _maxR = 3f;//爆炸最大距离
		private float _boomDistance = 2f;//点爆距离
		private float _minBoomDistance = 0.5f;
		
		private Vector3 _shakeAmount = new Vector3(0.04f,0f,0.04f);
		private float _shakeDelay = 0.1f;
		
		public AniBoomPlayerManager()
		{
			init();
		}
		
		private static AniBoomPlayerManager _instance = null;

		public static AniBoomPlayerManager instance
		{
			get
			{
				if(_instance == null) _instance = new AniBoomPlayerManager();
				return _instance;
			}
		}
		
		private void init()
		{
			
			
		}
		
		public void boom(Role mainRole,Vector3 boomCenter,List<Role> roleList,float range)
		{
			Role role;
			RoleTask roleTask = null;
			
			Vector3 pos;
			Vector3 dir;
			float dis;
			
			if(mainRole == null || roleList == null)
			{
				return;
			}
			
			int len = 0;
			for(int i = 0;i < roleList.Count;i++)
			{
				role = roleList[i];
				
				//过滤掉塔牌楼
				if(role.tower.isInTower || role.tower.isTower)
				{
					continue;
				}
				
				if(role.sprite == null || role.sprite.unityGO == null)
				{
					continue;
				}
				
				//免疫
				roleTask = role.getCurrentTask();
				// Roles already in a boom or backwards task are skipped, so overlapping blasts do
				// not restart them.
				if(roleTask != null && (roleTask.taskName == RoleTask.BOOM || roleTask.taskName == RoleTask.BACK_WARDS))
				{
					continue;
				}
				
				pos = role.sprite.position;
				// The distance is measured in full 3D, and anything more than 3 units away is left
				// untouched.
				dis = Vector3.Distance(pos,boomCenter);
				
				if(dis > _maxR)
				{
					continue;
				}
				
				role.startAnimation(true);
				
				role.start();
				
				if(role.rigidBody == null)
				{
					continue;
				}
				
				
				Ray ray = new Ray(boomCenter,pos - boomCenter);
				
				
				// Samples a point one bigCellWidth from the centre toward the role, and the road
				// value is looked up there.
				dir = ray.GetPoint(GameConstants.bigCellWidth);
				
				
				int rValue = CityTouchRoadManager.instance.getRoadValue(dir);
				
				// Only roles more than 0.5 and at most 2 units away, with a nonzero road value,
				// get the boom task. For example, 1.5 gives boom, while 0.5, 0.3 or 2.5 fall back
				// to backwards.
				if(dis > _minBoomDistance && dis <= _boomDistance && rValue != 0)
				{
					roleTask = role.addBoomTask(mainRole);
					if(roleTask != null && roleTask.aniBoomPlayer != null)
					{
						roleTask.aniBoomPlayer.power = 7f;
					}
					
				}
				else
				{
					roleTask = role.addBackWardsTask(mainRole);
					
					if(roleTask != null && roleTask.backWardsPlayer != null)
					{
						roleTask.backWardsPlayer.power = 7f;
					}
				}
				
				if(roleTask == null)
				{
					continue;
				}
				
				
				// The task cannot be paused, and the role stays unable to attack or move until
				// roleTaskComplete runs.
				roleTask.canPause = false;
				role.canAttack = false;
				role.canMove = false;
				
				roleTask.completeMethod = roleTaskComplete;
				
				len++;
			}
			
			// The camera shakes after the loop even when no role was affected.
			GameUtil.shakeCamera();
			
			
		
			
		}
		
		private void jiFeiSiWangComplete(Events evt)
		{
			if(evt == null)
			{
				return;
			}
			
			Role role = (Role)evt.data.@get("role");
			if(role == null)
			{
				return;
			}
			
			role.stopAnimation(true,true);
		}
		
		private void roleTaskComplete(Events evt)
		{
			if(evt == null)
			{
				return;
			}
			
			Role role = (Role)evt.data.@get("role");
			RoleTask task = (RoleTask)evt.data.@get("task");
			
			if(role == null || task == null)
			{
				return;
			}
			
			// Dead or freed roles stay locked and get no follow-up task.
			if(role.isDead || role.isFree)
			{
				return;
			}
			
			role.startAnimation(true);
			role.canAttack = true;
			role.canMove = true;
			
			if(task.taskName == RoleTask.BACK_WARDS)
			{
				paQiComplete(evt);
			}
			else
			{
				// When luoDiPaQi yields no task, paQiComplete runs at once so the chain still
				// ends.
				task = role.luoDiPaQi(true);
			
				if(task == null)
				{
					paQiComplete(evt);
				}
				else
				{
					task.completeMethod = paQiComplete;
				}
			}
			
			
			
			
			
			
		}
		
		private void paQiComplete(Events evt)
		{
			if(evt == null)
			{
				return;
			}
			
			Role role = (Role)evt.data.@get("role");
			if(role == null)
			{
				return;
			}
		}
	}
}
