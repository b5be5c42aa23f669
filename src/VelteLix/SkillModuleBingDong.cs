/*
 * Applies a slowing attack. readySkill either fires at the role's current fightRole, handing this
 * skill to the target with fightDelay, or, with no target, picks the lowest-hp candidate from
 * findRole and stores it through setFightRole so a later call can fire. receiveSkill runs on the
 * victim's own module: it deals the attacker's skill_hurt, plays a hit effect, cuts speed by this
 * module's skill_speed fraction and tints the sprite. update restores speed and color once the
 * delay has passed, and dispatches IDLE when the fight target leaves armsRange or dies.
 */
using UnityEngine;
using System.Collections.Generic;
namespace VelteLix 
{
	/// <summary>
	/// 冰冻技能
	/// </summary>
	public class SkillModuleBingDong : SkillModule
	{
		/// <summary>
		/// Hit effect created on the first received hit and reused for every later hit.
		/// </summary>
		private XffectPlayer _xffectPlayer;
		/// <summary>
		/// Slow duration and start time; both at zero means no slow is active, which update tests
		/// before doing any timer work.
		/// </summary>
		private float _recvSkillDelay;
		private float _recvSkillStartTime;
		public SkillModuleBingDong () : base ()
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
				// lastFightTime is indexed from zero while skillIndex starts at one, so skillIndex
				// 1 writes slot 0.
				role.lastFightTime[skillIndex - 1] = getTimer();	
				f.addRecvSkillModule(role, skillIndex, skillBean.fightDelay);
				role.lastFightTime[skillIndex - 1] = getTimer();				
				role.fight(f.sprite.rolePosition,skillBean.skillName, true, true);	
			} else {
				// Roles in the ogre group only search for a target when the skill may attack
				// towers; otherwise the call does nothing and still returns true.
				if (role.groupName != GameConstants.ogre || skillBean.canAttackTower) {
					int i;
					Role find = null;
					Role r = null;
					List<Role> list = findRole(role, skillBean, false);
					int l = list.Count;
					for (i = 0; i < l; i++) {
						r = list[i];
						if (r == null) {
							continue;	
						}	
						// Keeps the candidate with the lowest hp; ties keep the earlier one, so hp
						// values 50, 30, 30 pick the first 30.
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
			
			if (role.isDead || role.isFree)
				return;
				
			if(activeRole.isDead || activeRole.isFree)
				return;	
				
			if (role.canAttack == false)
				return;	
			
			SkillModule sm = activeRole.getSkillModule(skillIndex);
			
			if (role.xml.isMagicUseless && sm.skillBean.magicHit)
				return;
			role.setHP (activeRole, sm, role.hp - sm.skillBean.skill_hurt);	
			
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
			
			if (role.hp == 0) {
				//走死亡
				events = new Events();
				events.type = Events.DEAD;
				events.data.put("role", role);
				dispatch(events);
				//走发呆
				events = new Events();
				events.type = Events.IDLE;
				events.data.put("role", activeRole);
				dispatch(events);
				//士兵清空攻击目标
				setFightRole(activeRole, null);	
			}
			
				// Each hit restarts the timer, so the slow lasts the new delay counted from this
				// hit.
				_recvSkillStartTime = getTimer ();
				_recvSkillDelay = delay;
				// Speed drops by the skill_speed fraction of oldSpeed rather than of current
				// speed, so repeat hits do not stack: oldSpeed 10 and skill_speed 0.3 give 7, and
				// a result under 1, such as 0.5, is raised to 1.
				float newSpeed = role.oldSpeed * (skillBean.skill_speed);
				newSpeed = role.oldSpeed - newSpeed;
				newSpeed = newSpeed < 1 ? 1 : newSpeed;	
				role.speed = newSpeed;
				role.sprite.color = GameConstants.bingDongColor;
		}
		
		public override void dead ()
		{
			base.dead ();	
		}
		
		public override void update ()
		{
			base.update ();	
			Role r = role.fightRole;
			// Nothing to do when no slow is running and there is no target to check.
			if ((_recvSkillStartTime == 0 || _recvSkillDelay == 0) && r == null) {
				return;	
			}
			// Expiry restores speed and color and clears the timers, so IDLE is dispatched once
			// and later updates reach the range check below.
			if (_recvSkillStartTime != 0 && _recvSkillDelay != 0 && getTimer()- _recvSkillStartTime > _recvSkillDelay) {
				_recvSkillStartTime = 0;
				_recvSkillDelay = 0;
				role.speed = role.oldSpeed;
				role.sprite.color = GameConstants.normalColor;
				//走发呆
				events = new Events();
				events.type = Events.IDLE;
				events.data.put("role", role);
				dispatch(events);	
				return;
			}
			// This range and death check also runs while a slow is still counting down.
			if (r != null) {
				bool reply = false;
				if (!MathUtil.distanceXZ (skillBean.armsRange, role.sprite.position, r.sprite.position)) {
					setFightRole (role, null);
					reply = true;
				}	
				if (r.isDead) {
					reply = true;
				}
				if (reply) {
					events = new Events();
					events.type = Events.IDLE;
					events.data.put("role", role);
					dispatch(events);
				}
			}			
		}
	}
}
