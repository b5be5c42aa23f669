/*
 * Launches a homing missile that explodes over an area. readySkill picks the lowest-hp role from
 * findRole, places a pooled missile object and a smoke object at the launch point, and starts a
 * FollowRolePath that carries the missile toward that role, with hitMethod as its arrival
 * callback. hitMethod damages each role that findRole returns around the path's destPosition
 * within skill_range, shows an explosion there, and recycles the missile, the smoke and the path.
 * The explosion object stays until the next hit or free.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VelteLix 
{
	/// <summary>
	/// 跟踪 飞弹模块
	/// </summary>
	public class SkillModuleGenZongFeiDan : SkillModule
	{
		private XffectPlayer _xffectPlayer;
		private FollowRolePath _followPath;	
		private GameObject _armsGo;	
		/// <summary>
		/// Launch smoke, spawned from attackEffect at the launch point and recycled on hit.
		/// </summary>
		private GameObject _yanWuGo;
		/// <summary>
		/// Explosion spawned from attackedEffect; it persists after a hit and is recycled at the
		/// start of the next hit or in free.
		/// </summary>
		private GameObject _baoZhaGo;
		private Vector3 _baoZhaPos;

		public SkillModuleGenZongFeiDan() : base()
		{
		}
		
		public override void init (Role r)
		{
			base.init (r);	
		}
		
		public override bool readySkill ()
		{
			base.readySkill ();
			if (role.canAttack == false) {
				Debug.Log("不能攻击别的角色:name:" + role.name + " roleIndex:" + role.roleIndex);
				return false;	
			}
			int i;
			Role find = null;
			Role r = null;
			Role t = null;
			List<Role> list = findRole(role, skillBean, false);
			int l = list.Count;
			Debug.Log("find role count:" + l + " " + skillBean.skill_range);
			for(i = 0; i < l; i++){
				r = list[i];
				if (r == null) {
					continue;	
				}
				if (find == null) {
					find = r;	
				}
				// Lowest hp wins and ties keep the earlier candidate, as in the other target
				// searches.
				if (find.hp > r.hp) {
					find = r;	
				}
			}	
			t = find;		
			if (t != null) {
				role.lastFightTime[skillIndex - 1] = getTimer();				
				// The launch point; without it no missile is fired and false is returned.
				GameObject po = role.addArmsGO;
				if(po == null)
				{
					Debug.Log("addArmsGO is null");
					return false;
				}
				Vector3 fromP = po.transform.position;
				// A missile still in flight is discarded, so at most one missile and one path
				// exist at a time.
				if(_armsGo != null)
				{
					GamePool.instance.gcGameObject(_armsGo);
					_armsGo = null;
				}
				//创建武器物体
				_armsGo = GamePool.instance.createGameObject(skillBean.arms);	
				if(_armsGo != null)
				{			
					GameObjectUtil.show(_armsGo);							
					_armsGo.transform.position = fromP;
				}
				else
				{
					Debug.Log("_armsGo is null, arms: " + skillBean.arms);	
				}
				if(_yanWuGo != null)
				{
					GamePool.instance.gcGameObject(_yanWuGo);
					_yanWuGo = null;
				}
				_yanWuGo = GamePool.instance.createGameObject(skillBean.attackEffect);	
				if(_yanWuGo != null)
				{
					GameObjectUtil.show(_yanWuGo);							
					_yanWuGo.transform.position = po.transform.position;
				}
				
				if(_followPath != null)
				{
					_followPath.free();
					_followPath = null;	
				}			
				_followPath = new FollowRolePath();	
				// The path calls hitMethod when the missile arrives.
				_followPath.hitMethod = new Dispatcher.Method(hitMethod);
				//移动路径
				_followPath.start(role, _armsGo, t, skillBean.armsSpeed, skillBean.skill_range);
				//播发技能动画
				role.fight(t.sprite.position,skillName,true, false);				
			}
			return true;
		}
		
		private void hitMethod(Events evt)
		{
				if(_baoZhaGo != null)
				{
					GamePool.instance.gcGameObject(_baoZhaGo);
					_baoZhaGo = null;
				}
				// Damage is centred on the path's destPosition rather than on the target role
				// itself.
				List<Role> roles = findRole (role.groupName, _followPath.destPosition, skillBean.skill_range, false);				
				int i;
				int l = roles.Count;
				for(i = 0; i < l; i++)
				{
					Role r = roles[i];
					if(r == null)
						continue;
					r.setHP(role, this, r.hp - skillBean.skill_hurt);	
					if(r.hp == 0)
					{
						events = new Events();
						events.type = Events.DEAD;
						events.data.put("role", r);
						dispatch(events);	
					}
				}


			if (skillBean.isShake) {
				GameUtil.shakeCamera();	
			}
			_baoZhaGo = GamePool.instance.createGameObject(skillBean.attackedEffect);	
			if(_baoZhaGo != null)
			{			
				GameObjectUtil.show(_baoZhaGo);							
				// Reads the path's destPosition, so this step must stay before _followPath is
				// freed and nulled further down.
				_baoZhaGo.transform.position = _followPath.destPosition;
			}
			if(_armsGo != null)
			{
				GamePool.instance.gcGameObject(_armsGo);
				_armsGo = null;
			}
			if(_followPath != null)
			{
				_followPath.free();
				_followPath = null;	
			}
			if(_yanWuGo != null)
			{
				GamePool.instance.gcGameObject(_yanWuGo);
				_yanWuGo = null;
			}
		}
		
		public override void receiveSkill (Role activeRole, int skillIndex, float delay)
		{
			base.receiveSkill (activeRole, skillIndex, delay);	
		
		}
		
		public override void dead ()
		{
			base.dead ();	
		}
		
		public override void update ()
		{
			base.update ();	
		}
		
		public override void free ()
		{
			// Recycles every pooled object and the path, so a missile still in flight is removed
			// when the module is released.
			base.free ();
			if(_armsGo != null)
			{
				GamePool.instance.gcGameObject(_armsGo);
				_armsGo = null;
			}
			if(_followPath != null)
			{
				_followPath.free();
				_followPath = null;	
			}
			if(_yanWuGo != null)
			{
				GamePool.instance.gcGameObject(_yanWuGo);
				_yanWuGo = null;
			}			
			if(_baoZhaGo != null)
			{
				GamePool.instance.gcGameObject(_baoZhaGo);
				_baoZhaGo = null;
			}
			if(_xffectPlayer != null)
			{
				_xffectPlayer.free();	
			}
		}
	}
}
