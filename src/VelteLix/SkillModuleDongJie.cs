/*
 * Freezes a target in place. readySkill uses the current fightRole or, failing that, the lowest-hp
 * candidate that is not magic-immune. It hands this skill to that target with skill_time as the
 * duration and dispatches IDLE for its own role. receiveSkill on the frozen role shows a hit
 * effect and an ice object at the role's position, stops its animation and tasks, clears the
 * module's attack flags and both roles' targets, and starts a timer. update undoes all of this
 * once the timer passes its delay.
 */
using UnityEngine;
using System.Collections.Generic;
namespace VelteLix 
{
	/// <summary>
	/// 冻结技能
	/// </summary>
	public class SkillModuleDongJie : SkillModule
	{
		private XffectPlayer _xffectPlayer;
		private float _recvSkillDelay;
		private float _recvSkillStartTime;
		/// <summary>
		/// Ice object shown over the frozen role; created on the first freeze, reused by repeat
		/// freezes, and freed when the freeze ends.
		/// </summary>
		private IGameObject _bingShanGO;
		public SkillModuleDongJie() : base ()
		{
		}
		
		public override void init (Role r)
		{
			base.init (r);	
		}		
		
		/// <summary>
		/// 技能准备
		/// </summary>
		/// <returns>
		/// The skill.
		/// </returns>
		public override bool readySkill ()
		{
			base.readySkill ();
			Role f = null;	
			Role r = null;
			if (role.fightRole != null) {
				f = role.fightRole;
			} else {
				// Ogre-group roles only search when the skill may attack towers; otherwise f stays
				// null and nothing is cast.
				if (role.groupName != GameConstants.ogre || skillBean.canAttackTower) {
					int i;
					Role find = null;
					r = null;
					List<Role> list = findRole(role, skillBean, false);
					int l = list.Count;
					for(i = 0; i < l; i++){
						r = list[i];
						if (r == null) {
							continue;	
						}
						//魔法免疫的角色不受冻结
						if(r.xml.isMagicUseless)
							continue;
						// Lowest hp wins and ties keep the earlier candidate; magic-immune roles
						// were already skipped above.
						if (find == null) {
							find = r;	
						}
						if (find.hp > r.hp) {
							find = r;	
						}
					}	
					f = find;
				}
			}	
			if(f != null)
			{
				role.lastFightTime[skillIndex-1] = getTimer();
				role.fight (f.sprite.rolePosition,skillBean.skillName, true, true);			
				// skill_time, not fightDelay, becomes the freeze duration in the target's
				// receiveSkill.
				f.addRecvSkillModule(role, skillIndex, skillBean.skill_time);
				//停止自己的一切行为
				events = new Events();
				events.type = Events.IDLE;
				events.data.put("role", role);
				dispatch(events);	
			}
			return true;		
		}
		
		/// <summary>
		/// 受到技能 
		/// </summary>
		/// <param name='activeRole'>
		/// 角色
		/// </param>
		/// <param name='skillIndex'>
		/// 技能Index
		/// </param>
		/// <param name='delay'>
		/// 技能持续时间
		/// </param>
		public override void receiveSkill (Role activeRole, int skillIndex, float delay)
		{	
			base.receiveSkill (activeRole, skillIndex, delay);	
			if (activeRole == null || role == null)
				return;
			Debug.Log("接受到冻结技能you:" + activeRole.roleIndex + "==my:" + role.roleIndex);
			//自己的受击特效
			if (_xffectPlayer == null) {
				SkillModule s = activeRole.getSkillModule(skillIndex);
				if (s != null && s.skillBean.attackedEffect != string.Empty) {
					_xffectPlayer = role.sprite.addXffectComponent ();	
					if (_xffectPlayer != null) {
						_xffectPlayer.effectName = s.skillBean.attackedEffect;
						_xffectPlayer.bondTransform = role.sprite.getTransform ();
						_xffectPlayer.offset = new Vector3 (0, role.sprite.getCenterY (), 0);
						_xffectPlayer.isMoveEffect = true;	
						_xffectPlayer.init ();
					}
				}
			}
			if (_xffectPlayer != null) {
				_xffectPlayer.play ();
			}
			if(_bingShanGO == null)
			{
				_bingShanGO = new IGameObject("SA_BingShan", null);		
				_bingShanGO.show();
			}
				
			// Moved to the role on every freeze, so a repeated freeze places the same ice object
			// at the role's current position.
			_bingShanGO.position = role.sprite.position;	
			//停止自己的一切行为
			role.stopAnimation(true, true);
			role.isStopTask = true;
			// A repeated freeze restarts the timer, so the freeze lasts delay counted from the
			// latest hit.
			_recvSkillStartTime = getTimer ();
			_recvSkillDelay = delay;	
			// These flags stay false until update sees the timer expire and sets them back to
			// true.
			canMove = false;
			canAttacked = false;
			canAttack = false;
			//清除敌人的锁定攻击目标
			setFightRole(activeRole, null);	
			setFightRole(role, null);	
			//停止自己的一切行为
			events = new Events();
			events.type = Events.IDLE;
			events.data.put("role", activeRole);
			dispatch(events);
			role.idle();
		}
		
		public override void dead ()
		{
			base.dead ();	
		}
		
		public override void update ()
		{
			base.update ();	
			// Both timer fields are zero when no freeze is active.
			if (_recvSkillStartTime == 0 || _recvSkillDelay == 0) {
				return;	
			}
			if(getTimer() - _recvSkillStartTime > _recvSkillDelay)
			{
				canMove = true;
				canAttacked = true;
				canAttack = true;
				_recvSkillStartTime = 0;
				_recvSkillDelay = 0;
				if(_xffectPlayer != null)
				{
					_xffectPlayer.stop();	
				}
				if(_bingShanGO != null)
				{
					_bingShanGO.free(true);
					// Nulled so the next freeze creates a fresh ice object.
					_bingShanGO = null;	
				}
				role.startAnimation(true);
				role.isStopTask = false;
				Events e = new Events();
				e.type = Events.IDLE;
				e.data.put("role", role);
				dispatch(e);
			}
		}
		
		
		public override void free ()
		{
			base.free ();	
			if(_xffectPlayer != null)
			{
				_xffectPlayer.free();	
			}
			if(_bingShanGO != null)
			{
				_bingShanGO.free(true);
				_bingShanGO = null;
			}
		}
	}
}
