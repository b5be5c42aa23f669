/*
 * Chains a lightning hit over the first few roles found and queues this skill on each of them. On
 * each receiving side it plays the hit effect and subtracts the caster's skill_hurt. The caster
 * faces the last role hit and dispatches IDLE for itself. A target brought to 0 hp dispatches DEAD
 * for itself and IDLE for the caster, and clears the caster's fight target.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// 连击闪电
	/// </summary>
	public class SkillModuleLianJiShanDian : SkillModule
	{
		private XffectPlayer _xffectPlayer;
		
		/// <summary>
		/// Most roles that one cast can reach.
		/// </summary>
		private int _maxHitCount = 3;
		
		public SkillModuleLianJiShanDian ()
		{
		}
		
		public override void init (Role r)
		{
			base.init (r);
		}
		
		
		public override bool readySkill ()
		{
			base.readySkill ();
			List<Role> list = findRole(role, skillBean, false);
			
			Role tempFr = null;
			Role lastHit = null;
			
			int n, m = list.Count;
			bool hit = false;
			
			int hitCount = 0;
			// Non-null roles are counted and the loop stops at the fourth, so at most three are
			// hit: for A, null, B, C, D only A, B and C receive the skill.
			for (n = 0; n < m; n++) {
				tempFr = list [n];
				if (tempFr == null) {
					continue;
				}
				
				hit = true;
				hitCount++;
				if(hitCount > _maxHitCount){
					break;
				}
				tempFr.addRecvSkillModule(role, skillIndex, skillBean.fightDelay);
				lastHit = tempFr;
			}
			
			// Without any hit nothing is cast, yet the method still returns true.
			if (hit) {
				
				role.lastFightTime [skillIndex - 1] = getTimer ();
				
				// lastHit is the last role that was actually hit,
				// which is the one the caster faces.
				role.fight(lastHit.sprite.rolePosition, skillBean.skillName, true, true);
				events = new Events();
				events.type = Events.IDLE;
				events.data.put ("role", role);
				dispatch (events);
			}
			
			return true;
		}
		
		public override void receiveSkill (Role activeRole, int skillIndex, float delay)
		{
			base.receiveSkill (activeRole, skillIndex, delay);
			if(activeRole == null || role == null){
				return;
			}
			// Roles marked magic-useless ignore this skill when it is flagged as a magic hit; the
			// skillBean checked here is this receiving module's own.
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
						_xffectPlayer.offset = new Vector3(0, role.sprite.getMinY(), 0);
						_xffectPlayer.init();
					}
				}
			} 
			
			if(_xffectPlayer != null){
				_xffectPlayer.play();
			}

			// Damage is taken from the caster's module for this skill index, not from this one.
			SkillModule tempSM = activeRole.getSkillModule(skillIndex);
			role.setHP(activeRole, tempSM, role.hp - tempSM.skillBean.skill_hurt);
			if(role.hp == 0){
				events = new Events();
				events.type = Events.DEAD;
				events.data.put ("role", role);
				dispatch (events);
				
				events = new Events();
				events.type = Events.IDLE;
				events.data.put ("role", activeRole);
				dispatch (events);			

				setFightRole(activeRole, null);
			}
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
			base.free ();
			
			if(_xffectPlayer != null){
				_xffectPlayer.free();
			}
		}
	}
}
