/*
 * Raises the damage of every damaging skill of each role around the caster for skill_time, then
 * puts it back. readySkill queues this skill on every role findRole returns, with no fight
 * animation. receiveSkill on each role plays an effect, starts the timer and overwrites skill_hurt
 * with old_skill_hurt plus the caster's skill_hurt. update restores old_skill_hurt when the time
 * is up and dispatches IDLE.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// 群体增加攻击力
	/// </summary>
	public class SkillModuleMoreDamage : SkillModule
	{
		private XffectPlayer _xffectPlayer;
		
		private float _recvSkillDelay;
		private float _recvSkillStartTime;
		
		private Role _activeRole;
		
		public SkillModuleMoreDamage ()
		{
		}
		
		public override void init (Role r)
		{
			base.init (r);
		}
		
		
		public override bool readySkill ()
		{
			base.readySkill ();
			List<Role> list = null;
			
			Role tempFr = null;

			// The cooldown starts even when no role is found.
			role.lastFightTime [skillIndex - 1] = getTimer ();
			
			list = findRole(role.groupName, role.sprite.position, skillBean.skill_range, false);
			
			int n, m = list.Count;
			for (n = 0; n < m; n++) {
				tempFr = list [n];
				if (tempFr == null) {
					continue;
				}
				tempFr.addRecvSkillModule(role, skillIndex, skillBean.skill_time);
			}
			
			
			return true;
		}
		
		public override void receiveSkill (Role activeRole, int skillIndex, float delay)
		{
			base.receiveSkill (activeRole, skillIndex, delay);
			if(activeRole == null || role == null){
				return;
			}
			
			// The caster's module supplies both the effect name and the bonus.
			SkillModule sm = activeRole.getSkillModule(skillIndex);
			
			if(_xffectPlayer == null){
				if(sm.skillBean.attackedEffect != string.Empty){
					_xffectPlayer = role.sprite.addXffectComponent();
					if(_xffectPlayer != null){
						_xffectPlayer.effectName = sm.skillBean.attackedEffect;
						_xffectPlayer.bondTransform = role.sprite.getTransform();
						_xffectPlayer.isMoveEffect = true;
						_xffectPlayer.init();
					}
				}
			} 
			
			if(_xffectPlayer != null){
				_xffectPlayer.play();
			}
			
			 
			// Receiving the buff again restarts its timer from now.
			_recvSkillStartTime = getTimer();
			_recvSkillDelay = delay;
			
			_activeRole = activeRole;

			if(role.fightRole == _activeRole){
				setFightRole(role, null);
			}
			
			List<SkillModule> list = role.skillModuleList;
			for(int i = 0; i < list.Count; i++){
				SkillModule _sm = list[i];
				if(_sm == null){
					continue;
				}
				// Only skills with both skill_hurt and old_skill_hurt above 0 are raised. The new
				// value starts from old_skill_hurt, so receiving the buff again does not stack:
				// old 20 with a bonus of 5 gives 25 each time.
				if(_sm.skillBean.skill_hurt > 0 && _sm.skillBean.old_skill_hurt > 0){
					_sm.skillBean.skill_hurt = _sm.skillBean.old_skill_hurt + sm.skillBean.skill_hurt;
				}
			}
			
			role.idle();
		}
		
		public override void dead ()
		{
			base.dead ();
		}
		
		public override void update ()
		{
			base.update ();

			// A zero start time or delay means no buff is running.
			if(_recvSkillStartTime == 0 || _recvSkillDelay == 0){
				return;
			}
			
			if(getTimer() - _recvSkillStartTime > _recvSkillDelay){
				canMove = true;
				canAttacked = true;
				canAttack = true;
				
				List<SkillModule> list = role.skillModuleList;
				for(int i = 0; i < list.Count; i++){
					SkillModule sm = list[i];
					if(sm == null){
						continue;
					}
					// Every skill that was buffed goes back to old_skill_hurt
					// when the buff ends.
					if(sm.skillBean.skill_hurt > 0 && sm.skillBean.old_skill_hurt > 0){
						sm.skillBean.skill_hurt = sm.skillBean.old_skill_hurt;
					}
				}

				Events evt = new Events();
				evt.type = Events.IDLE;
				evt.data.put ("role", role);
				dispatch (evt);
				
				_recvSkillStartTime = 0;
				_recvSkillDelay = 0;
				
				if(_xffectPlayer != null){
					_xffectPlayer.stop();
				}
			}
		}
		
		public override void free ()
		{
			base.free ();
			
			if(_xffectPlayer != null){
				_xffectPlayer.free();
			}
		}
	}
}
