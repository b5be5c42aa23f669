/*
 * Seals a single target for skill_time. The caster picks its locked target, or else the lowest-hp
 * role around it, and queues this skill on that role. The receiving side plays an effect, drops
 * the caster as its fight target and goes idle. While the seal lasts, update keeps clearing any
 * fight target the role picks up as long as canAttack is false. Once the time has passed, update
 * turns moving, attacking and being attacked back on, dispatches IDLE and stops the effect.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// 魔法封印
	/// </summary>
	public class SkillModuleMoFaFengYin : SkillModule
	{
		private XffectPlayer _xffectPlayer;
		
		private float _recvSkillDelay;
		private float _recvSkillStartTime;
		
		private Role _activeRole;
		
		public SkillModuleMoFaFengYin ()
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
			
			Role fr = null;
			Role tempFr = null;
			Role r = null;
			
			// 如果已经锁定了角色,则直接使用这个角色
			if(role.fightRole != null){
				fr = role.fightRole;
			}
			else {
				// The search is centred on the caster's position with skill_range; lowest hp wins
				// and the first one wins ties.
				list = findRole(role.groupName, role.sprite.position, skillBean.skill_range, false);
				
				int n, m = list.Count;
				for (n = 0; n < m; n++) {
					tempFr = list [n];
					if (tempFr == null) {
						continue;
					}
					if (r == null) {
						r = tempFr;
					}
					
					if (r.hp > tempFr.hp) {
						r = tempFr;
					}
				}			
				
				fr = r;
			}
			
			// No target means nothing is cast, and true is still returned.
			if (fr != null) {
				
				role.lastFightTime [skillIndex - 1] = getTimer ();
				
				// 添加自身的技能到对方的接受技能列表中
				role.fight(fr.sprite.rolePosition, skillBean.skillName, true, true);
				fr.addRecvSkillModule(role, skillIndex, skillBean.skill_time);
			}
			
			return true;
		}
		
		
		public override void receiveSkill (Role activeRole, int skillIndex, float delay)
		{
			base.receiveSkill (activeRole, skillIndex, delay);
			if(activeRole == null || role == null){
				return;
			}
			if(role.xml.isMagicUseless && skillBean.magicHit){
				return;
			}
			
			if(_xffectPlayer == null){
				SkillModule sm = activeRole.getSkillModule(skillIndex);
				if(sm != null && sm.skillBean.attackedEffect != string.Empty){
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
			
			// A new seal restarts the timer, so receiving it again extends the seal from now.
			_recvSkillStartTime = getTimer();
			_recvSkillDelay = delay;
			
			_activeRole = activeRole;
			
			// Only a fight target equal to the caster is dropped here; other targets stay locked
			// until update clears them.
			if(role.fightRole == _activeRole){
				setFightRole(role, null);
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
			
			// A zero start time or delay means no seal is active.
			if(_recvSkillStartTime == 0 || _recvSkillDelay == 0){
				return;
			}
			
			if(getTimer() - _recvSkillStartTime > _recvSkillDelay){
				canMove = true;
				canAttacked = true;
				canAttack = true;
				
				Events evt = new Events();
				evt.type = Events.IDLE;
				evt.data.put ("role", role);
				dispatch (evt);
				
				_recvSkillStartTime = 0;
				_recvSkillDelay = 0;
				
				if(_xffectPlayer != null){
					_xffectPlayer.stop();
				}
			} else {
				if(role.fightRole != null && !canAttack){
					setFightRole(role, null);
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
