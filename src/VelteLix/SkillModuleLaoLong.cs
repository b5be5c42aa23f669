/*
 * Traps one target in a cage for a set time, during which the trapped role's module blocks moving,
 * attacking and being attacked. The caster's readySkill picks a target and queues this skill on it
 * with skill_time as the delay. receiveSkill then runs on the target's side, reading damage, delay
 * and cage hp from the caster's module. update ends the trap when either the time runs out or the
 * cage's hp, worn down at the target's own attack rate, reaches zero; it then restores the flags,
 * removes the cage and dispatches IDLE.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// 牢笼 - 困住目标,持续时间内不能移动和攻击
	/// </summary>
	public class SkillModuleLaoLong : SkillModule
	{
		private XffectPlayer _xffectPlayer;
		
		private float _recvSkillDelay;
		private float _recvSkillStartTime;
		
		private IGameObject _laoLongGO;
		
		private float _laoLongHP;
		private float _roleCommonHurt;
		private float _roleCommonDelay;
		
		
		public SkillModuleLaoLong ()
		{
		}
		
		public override void init (Role r)
		{
			base.init (r);
		}
		
		
		public override bool readySkill ()
		{

			base.readySkill ();
			Role fr = null;
			Role tempR = null;
			Role r = null;
			
			// A locked fight target is used as is. Otherwise a search runs, unless the caster is
			// in the ogre group and the skill cannot attack towers; in that case no target is
			// chosen and nothing is cast.
			if(role.fightRole != null){
				fr = role.fightRole;
			}
			else if(role.groupName != GameConstants.ogre || skillBean.canAttackTower){
				List<Role> list = findRole(role, skillBean, false);
				
				int n, m = list.Count;
				// Lowest hp wins and the first one wins ties; null entries are skipped.
				for (n = 0; n < m; n++) {
					tempR = list [n];
					if (tempR == null) {
						continue;
					}
					if (r == null) {
						r = tempR;
					}
					
					if (r.hp > tempR.hp) {
						r = tempR;
					}
				}			
				
				fr = r;
			}
			
			if (fr != null) {
				
				role.lastFightTime [skillIndex - 1] = getTimer ();
				
				role.fight(fr.sprite.rolePosition, skillBean.skillName, true, true);
				fr.addRecvSkillModule(role, skillIndex, skillBean.skill_time);
				
				// IDLE for the caster is dispatched right after it is told to fight.
				events = new Events();
				events.type = Events.IDLE;
				events.data.put ("role", role);
				dispatch (events);
				
			}
			
			return true;
		}
		
		/// <summary>
		/// 被牢笼困住
		/// </summary>
		/// <param name="activeRole">施放技能的角色.</param>
		/// <param name="skillIndex">技能ID.</param>
		/// <param name="delay">持续的时间.</param>
		public override void receiveSkill (Role activeRole, int skillIndex, float delay)
		{
			SkillModule sm = activeRole.getSkillModule(skillIndex);
			if(sm == null){
				return;
			}
			
			base.receiveSkill (activeRole, skillIndex, delay);
			if(activeRole == null || role == null){
				return;
			}

			if(_xffectPlayer == null){
				if(sm != null && sm.skillBean.attackedEffect != string.Empty){
					_xffectPlayer = role.sprite.addXffectComponent();
					if(_xffectPlayer != null){
						Debug.Log (sm.skillBean.attackedEffect + "====skill");
						_xffectPlayer.effectName = sm.skillBean.attackedEffect;
						_xffectPlayer.bondTransform = role.sprite.getTransform();
						_xffectPlayer.offset = new Vector3(0, role.sprite.getMinY(), 0);
						_xffectPlayer.init();
					}
				}
			} 
			
			if(_xffectPlayer != null){
				_xffectPlayer.play();
			}

			// The cage object is created once and reused; later traps only move it onto the
			// target.
			if(_laoLongGO == null){
				_laoLongGO = new IGameObject("SA_LaoLong");
				_laoLongGO.show();
			} 
			
			_laoLongGO.position = role.sprite.rolePosition;
			
			_recvSkillStartTime = getTimer();
			_recvSkillDelay = delay;
			canMove = false;
			canAttacked = false;
			canAttack = false;
			
			// 重置攻击时间
			role.lastFightTime[0] = getTimer(); 
			// lastFightTime[0] marks when the cage starts taking damage; update measures the
			// cage's wear from this moment.
			SkillModule readySkill = role.getReadySkillModule();
			if(readySkill != null){
				// 循环播放攻击动作
				role.loopFight(role.sprite.rolePosition, readySkill.skillName, true, true);
			}
			
			// Both the caster and the trapped role drop their fight targets.
			setFightRole(activeRole, null);
			setFightRole(role, null);
			
			_laoLongHP = sm.skillBean.skill_hp;
			_roleCommonHurt = sm.skillBean.skill_hurt;
			_roleCommonDelay = sm.skillBean.fightDelay;
			
			events = new Events();
			events.type = Events.IDLE;
			events.data.put ("role", activeRole);
			dispatch (events);
		}
		
		public override void dead ()
		{
			base.dead ();
		}
		
		public override void update ()
		{
			base.update ();
			
			// Zero in either field means no trap is active; both are reset to 0 when the trap
			// ends.
			if(_recvSkillStartTime == 0 || _recvSkillDelay == 0){
				return;
			}

			bool over = false;
			// 实时计算牢笼的血量
			float curHP = _laoLongHP - ((getTimer() - role.lastFightTime[0]) / _roleCommonDelay * _roleCommonHurt);
			// Example: cage hp 100, skill_hurt 10 and fightDelay 2 give 100 - (elapsed / 2 * 10).
			// After an elapsed 10, 50 hp remain; after 20 the cage is at 0 and the trap ends.
			if(curHP <= 0){
				over = true;
			}
			
			// The time limit ends the trap even if the cage still has hp.
			if(getTimer() - _recvSkillStartTime > _recvSkillDelay){
				over = true;
			}
			
			if(over){
				canMove = true;
				canAttacked = true;
				canAttack = true;
				 
				_recvSkillStartTime = 0;
				_recvSkillDelay = 0;
				
				role.idle();
				
				if(_xffectPlayer != null){
					_xffectPlayer.stop();
				}

				if(_laoLongGO != null){
					_laoLongGO.free(true);
					_laoLongGO = null;
				}
				
				Events evt = new Events();
				evt.type = Events.IDLE;
				evt.data.put ("role", role);
				dispatch (evt);
			}
		}
		
		public override void free ()
		{
			base.free ();
			
			if(_xffectPlayer != null){
				_xffectPlayer.free();
			}
			if(_laoLongGO != null){
				_laoLongGO.free(true);
				_laoLongGO = null;
			}
		}
	}
}
