/*
 * Drops a meteor effect just past the targeted point and, after a fixed wait, hands this skill to
 * every role around the landing spot. readySkill plays the effect and schedules waitEffectToFloor
 * through BatchManager, with the landing position stored in the event data. That callback queues
 * the skill on each role found and shakes the camera. receiveSkill on each hit role plays a hit
 * effect, subtracts the caster's skill_hurt, puts the role in defend and reports its death.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// 流星风暴
	/// </summary>
	public class SkillModuleLiuXingFengBao : SkillModule
	{
		private XffectPlayer _xffectPlayer;
		
		private XffectPlayer _hitXffectPlayer;
		
		public SkillModuleLiuXingFengBao ()
		{
		}
		
		public override void init (Role r)
		{
			base.init (r);
		}
		
		
		public override bool readySkill ()
		{
			base.readySkill ();
			
			// 招法的目标地向
			Vector3 targetPos = targetPosition;
			// This is the direction from the caster to the target. The Ray normalizes it, so
			// GetPoint(0.1) lands 0.1 beyond the target along that line: a caster at (0,0,0) and a
			// target at (5,0,0) give (5.1,0,0).
			Vector3 targetVec = targetPos - role.sprite.position;
			
			float space = 0.1f;
			Ray targetRayToTarget = new Ray(targetPos, targetVec);
			targetPos = targetRayToTarget.GetPoint(space);
	
			// The impact effect is created once and reused; it is placed at a world position
			// rather than bound to a transform.
			if(_hitXffectPlayer == null){
				string effectName = skillBean.attackEffect;
				if(effectName != string.Empty){
					_hitXffectPlayer = role.sprite.addXffectComponent();
					if(_hitXffectPlayer != null){
						_hitXffectPlayer.effectName = effectName;
						_hitXffectPlayer.offset = Vector3.zero;
						_hitXffectPlayer.isMoveEffect = false;
						_hitXffectPlayer.init();
					}
				}
			} 
			
			if(_hitXffectPlayer != null){
				// The landing height is pinned to 0.1 only when the effect exists, and that same
				// vector is passed on for the damage search.
				targetPos.y = 0.1f;
				_hitXffectPlayer.setPosition(targetPos);
				_hitXffectPlayer.play();
			}
			
			role.lastFightTime[skillIndex - 1] = getTimer();
			Events evt = new Events();
			evt.data.put("effectPos", targetPos);
			// Hits are deferred by 0.6 through BatchManager, while the cast itself returns true at
			// once.
			BatchManager.instance.addTask(evt, waitEffectToFloor, 0.6f);			
			return true;
		}
		
		private void waitEffectToFloor(Events evt) {
			if(evt == null || evt.data == null) {
				return;
			}
			
			List<Role> list = null;
			Role r = null;
			
			Vector3 effectPos = (Vector3)evt.data.get("effectPos");
			
			list = findRole(role.groupName, effectPos, skillBean.skill_range, false);
			
			int n, m = list.Count;
			for (n = 0; n < m; n++) {
				r = list [n];
				if (r == null) {
					continue;
				}
				
				r.addRecvSkillModule(role, skillIndex, skillBean.fightDelay);
			}			
			
			// The shake happens even when no role was found.
			GameUtil.commonShakeCamera();
		}
		
		public override void receiveSkill (Role activeRole, int skillIndex, float delay)
		{
			base.receiveSkill (activeRole, skillIndex, delay);
			if(activeRole == null || role == null){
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

			SkillModule tempSm = activeRole.getSkillModule(skillIndex);
			role.setHP(activeRole, tempSm, role.hp - tempSm.skillBean.skill_hurt);
			
			// defend is called after the damage and before the death check, so it also runs for
			// roles brought to 0.
			role.defend(true);
			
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

			if(_hitXffectPlayer != null){
				_hitXffectPlayer.free();
			}
		}
	}
}
