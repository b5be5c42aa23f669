/*
 * Casts a single-target magic attack on the caster's locked fight target and applies its damage on
 * the receiving side. readySkill needs canAttack and a fightRole that can be attacked. It plays a
 * moving cast effect unless the caster is in a tower, queues the skill on the target with
 * fightDelay and starts the fight animation. receiveSkill subtracts the caster's skill_hurt,
 * reports a death, plays a hit effect and calls playBeiJi if the role survived.
 */
using UnityEngine;

namespace VelteLix
{
	public class SkillModuleMagic : SkillModule
	{
		private XffectPlayer _xffectPlayer;
		
		private XffectPlayer _hitXffectPlayer;
		
		public SkillModuleMagic ()
		{
		}
		
		public override void init (Role r)
		{
			base.init (r);
		}
		
		
		public override bool readySkill ()
		{
			base.readySkill ();
			if(!role.canAttack){
				return false;
			}

			// Without a locked target nothing happens and true is returned.
			if(role.fightRole != null){
				Role fr = role.fightRole;
				
				// 目标不能被攻击时取消目标
				if(!fr.canAttacked){
					setFightRole(role, null);
					return false;
				}
				
				// 记录开始时间,用于程序中计算攻击时间,确保 动作和行为 同步
				role.lastFightTime[skillIndex - 1] = getTimer();
				
				// No cast effect is created while the caster is inside a tower; once made, it is
				// reused even after the caster enters one.
				if(_hitXffectPlayer == null && !role.tower.isInTower){
					string effectName = skillBean.attackEffect;
					if(effectName != string.Empty){
						_hitXffectPlayer = role.sprite.addXffectComponent();
						if(_hitXffectPlayer != null){
							_hitXffectPlayer.effectName = effectName;
							_hitXffectPlayer.bondTransform = role.sprite.getTransform();
							_hitXffectPlayer.offset = new Vector3(0, role.sprite.getCenterY(), 0);
							_hitXffectPlayer.isMoveEffect = true;
							_hitXffectPlayer.init();
						}
					}
				}
				
				if(_hitXffectPlayer != null){
					_hitXffectPlayer.play();
				}
				
				// 对目标角色发送一个skillIndex的技能,并给出一定的时间 - 将在tick中执行
				fr.addRecvSkillModule(role, skillIndex, skillBean.fightDelay);
				
				// 记录开始时间,用于程序中计算攻击时间,确保 动作和行为 同步
				role.lastFightTime[skillIndex - 1] = getTimer();
				
				role.fight(fr.sprite.rolePosition, skillBean.skillName, true, true);
			}
			
			return true;
		}
		
		public override void receiveSkill (Role activeRole, int skillIndex, float delay)
		{
			base.receiveSkill (activeRole, skillIndex, delay);
			if(activeRole == null || role == null){
				return;
			}
			// Magic-useless roles ignore the skill when this module's skillBean is marked
			// magicHit.
			if(role.xml.isMagicUseless && skillBean.magicHit){
				return;
			}
			
			SkillModule sm = activeRole.getSkillModule(skillIndex);
			role.setHP(activeRole, sm, role.hp - sm.skillBean.skill_hurt);
			// On death the receiving role dispatches both DEAD and IDLE for itself and drops its
			// own fight target.
			if(role.hp == 0){
				events = new Events();
				events.type = Events.DEAD;
				events.data.put ("role", role);
				dispatch (events);

				events = new Events();
				events.type = Events.IDLE;
				events.data.put ("role", role);
				dispatch (events);			

				setFightRole(role, null);
			}
			
			if(_xffectPlayer == null){
				SkillModule effectSm = activeRole.getSkillModule(skillIndex);
				if(effectSm != null && effectSm.skillBean.attackedEffect != string.Empty){
					_xffectPlayer = role.sprite.addXffectComponent();
					if(_xffectPlayer != null){
						_xffectPlayer.effectName = effectSm.skillBean.attackedEffect;
						_xffectPlayer.bondTransform = role.sprite.getTransform();
						_xffectPlayer.offset = new Vector3(0, role.sprite.getCenterY(), 0);
						_xffectPlayer.isMoveEffect = true;
						_xffectPlayer.init();
					}
				}
			}
			
			if(_xffectPlayer != null){
				_xffectPlayer.play();
			}
			
			// The hit effect still plays on a dead role; only playBeiJi is skipped.
			if (!role.isDead) {
				playBeiJi(activeRole);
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
