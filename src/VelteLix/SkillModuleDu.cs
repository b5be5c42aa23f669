/*
 * Applies poison. readySkill fires at the current fightRole, handing this skill to it with
 * fightDelay; with no target, it stores the lowest-hp candidate from findRole as the fight target
 * for a later call. receiveSkill on the victim deals the attacker's full skill_hurt, remembers the
 * attacker and its module, and starts a timed poison whose per-update damage is five percent of
 * that hurt. update applies that damage until the delay passes, then restores speed and color,
 * frees the effect and dispatches IDLE.
 */
using UnityEngine;
using System.Collections.Generic;
namespace VelteLix 
{
	/// <summary>
	/// 中毒技能
	/// </summary>
	public class SkillModuleDu : SkillModule
	{
		private float _recvSkillDelay;
		private float _recvSkillStartTime;		
		/// <summary>
		/// Poison damage applied on each update call while the poison is active.
		/// </summary>
		private float _hurt; 
		
		private XffectPlayer _xffectPlayer;
		private SkillModule _activeSkillModule;
		private Role _activeRole;
		/// <summary>
		/// Fraction of skill_hurt dealt per update call; 0.05 of a hurt of 40 is 2 hp.
		/// </summary>
		private float _percent=0.05f;
		public SkillModuleDu() : base ()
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
			if (role.canAttack == false) {
				return false;	
			}
			if (role.fightRole != null) {
				Role f = role.fightRole;
				role.lastFightTime[skillIndex - 1] = getTimer();	
				f.addRecvSkillModule(role, skillIndex, skillBean.fightDelay);
				role.lastFightTime[skillIndex - 1] = getTimer();				
				role.fight(f.sprite.rolePosition,skillBean.skillName, true, true);	
			} else {
					int i;
					Role find = null;
					Role r = null;
					List<Role> list = findRole(role, skillBean, false);
					int l = list.Count;
					for(i = 0; i < l; i++){
						r = list[i];
						if (r == null) {
							continue;	
						}
						if (find == null) {
							find = r;	
						}
						if (find.hp > r.hp) {
							find = r;	
						}
					}	
					r = find;				
					if (r != null) {
						setFightRole(role, r);
					}				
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
			//防止多个角色在同一时间打死一个角色时
			if (role.isDead || role.isFree)
				return;

			// Flying attackers are ignored unless this module's skill can hit flying roles.
			if(activeRole.xml.isFly && !skillBean.canAttackFly)
				return;
				
			if(activeRole.isDead || activeRole.isFree)
				return;	
				
			if (role.canAttack == false)
				return;
			
			SkillModule sm = activeRole.getSkillModule(skillIndex);
			
			if (sm != null && role.xml.isMagicUseless && sm.skillBean.magicHit)
				return;
			role.setHP (activeRole, sm, role.hp - sm.skillBean.skill_hurt);	
			
			// Kept so that update can credit later poison ticks to the same attacker and module.
			_activeSkillModule = sm;
			_activeRole = activeRole;
			
			if (_xffectPlayer == null) {
				SkillModule s = activeRole.getSkillModule(skillIndex);
				if (s != null && s.skillBean.attackedEffect != string.Empty) {
					_xffectPlayer = role.sprite.addXffectComponent ();	
					if (_xffectPlayer != null) {
						_xffectPlayer.effectName = s.skillBean.attackedEffect;
 						_xffectPlayer.bondTransform = role.sprite.getTransform ();
						_xffectPlayer.offset = new Vector3 (0, role.sprite.getCenterY (), 0) ;
						_xffectPlayer.isMoveEffect = true;	
						_xffectPlayer.init ();
					}
				}
			}
			if (_xffectPlayer != null) {
				_xffectPlayer.play ();
			}
			
			if (role.hp == 0) {
				//角色死亡
				events = new Events();
				events.type = Events.DEAD;
				events.data.put("role", role);
				dispatch(events);
				// 兵士清消攻打目標的
				setFightRole(activeRole, null);	
			}
			
				// Each hit restarts the poison with the new delay and recomputes the tick damage
				// from this hit.
				_recvSkillStartTime = getTimer ();
				_recvSkillDelay = delay;			
				_hurt = sm.skillBean.skill_hurt * _percent;	
				role.sprite.color = GameConstants.duColor;
		}
		
		public override void dead ()
		{
			base.dead ();	
		}
		
		public override void update ()
		{
			base.update ();	
			
			if (_recvSkillStartTime == 0 || _recvSkillDelay == 0) {
				return;	
			}
			// Expiry clears the timers, so the cleanup and IDLE run once.
			if(getTimer()- _recvSkillStartTime > _recvSkillDelay)
			{
				_recvSkillStartTime = 0;
				_recvSkillDelay = 0;
				role.speed = role.oldSpeed;
				role.sprite.color = GameConstants.normalColor;
				if(_xffectPlayer != null)
				{
					_xffectPlayer.free();
					// Nulled so the next poisoning creates a fresh effect.
					_xffectPlayer = null;
				}
				//走发呆
				events = new Events();
				events.type = Events.IDLE;
				events.data.put("role", role);
				dispatch(events);	
				return;
			}
			// Damage is dealt per update call, not per second, so the total depends on how many
			// updates run before the delay passes; with a 2 hp tick, 30 updates take 60 hp.
			role.setHP (_activeRole, _activeSkillModule, role.hp - _hurt);	
			// DEAD is also dispatched here, on the tick that brings hp to zero.
			if(role.hp == 0)
			{
				//走死亡
				events = new Events();
				events.type = Events.DEAD;
				events.data.put("role", role);
				dispatch(events);
			}
		}
	}
}
