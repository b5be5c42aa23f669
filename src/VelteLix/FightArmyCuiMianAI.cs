/*
 * Drives a fighter with a boss skill and a gun that takes cover under fire. update calls
 * activeFight then defenceFight during a city attack with AI fighting on and a gun skill present.
 * activeFight steps through DefenceHide, Run, StandUpIDLE and Fight. defenceFight prunes
 * fightBean.shotList, switches to DefenceHide when many recent shots are recorded, forces periodic
 * retargeting and repositions the role.
 */
using UnityEngine;
using System.Collections.Generic;
namespace VelteLix
{
	public class FightArmyCuiMianAI : AiInterface
	{
		public FightArmyCuiMianAI ()
		{
		}
		
		override public void start ()
		{
			base.start ();
	
		}
		
		override public bool update ()
		{
			if (!base.update ())
				return false;
			
			//有技能可用才开始战斗
			if (_citySceneManager.isAttackCity () && FightRoleAIStart && _gunSkillModule != null) {
				activeFight ();
				defenceFight ();	
			}
			return true;
		}
		
		override protected void activeFight ()
		{
			if (_gunSkillModule == null)
				return;
			if (status == DefenceHide) {
				// Hiding lasts until more than a random 3 to 10 has passed since _startTime.
				// Leaving cover clears the shot list, so old hits can't trigger another hide at
				// once.
				if (getTimer () - _startTime > MathUtil.random (3, 10)) {
					status = Fight;	
					role.fightBean.shotList.Clear ();
					role.standUp = true;
					Role r = findFightRole ();
					setFightRole (role, r);
					speak (AiInterface.SpeakAlert);
				}
			}else if (status == Run) {
				if (!role.isWalking ()) {
					if (MathUtil.distanceXZ (role.sprite.position, _walkTargetPosition) < 1 ||
				getTimer () - role.fightBean.lastWalkTime > 5) {
						status = Fight;	
						role.standUp = true;
						_startTime = getTimer ();
						
					}
				}
			}else if (status == StandUpIDLE) {
				if (getTimer () - _startTime > MathUtil.random (2, 6)) {
					speak (AiInterface.SpeakWartime);
					// After the pause the role hides when randomInt returns 0 and otherwise stands
					// and picks a target, so StandUpIDLE can also lead into cover.
					int soldierAiState = MathUtil.randomInt (0, 1);
					if (soldierAiState == 0) {
						status = DefenceHide;
						role.fightBean.lastDefenceHideTime = getTimer ();
						role.standUp = false;
						_startTime = getTimer ();

					} else {
						status = Fight;	
						role.fightBean.shotList.Clear ();
						role.standUp = true;
						Role r = findFightRole ();
						setFightRole (role, r);
					}
				}	
			} else if (status == "" || status == Fight) {
				if (role.fightRole == null) {
					Role r = findFightRole ();
					setFightRole (role, r);
					return;
				}
				if (role.fightRole != null) {
					if (!role.fightRole.canAttacked || role.fightRole.isDead || role.fightRole.isFree) {
						
						setFightRole (role, null);	
						return;	
					}
					// The boss skill has priority: when its cooldown has elapsed it is cast and
					// the gun is skipped this frame. The gun fires only while the boss skill is
					// still cooling down and the gun's own fightDelay has passed. Both use slot
					// skillIndex - 1.
					if (getTimer () - role.lastFightTime [_bossSkillModule.skillIndex - 1] > _bossSkillModule.skillBean.fightDelay) {
						role.lastFightTime [_bossSkillModule.skillIndex - 1] = getTimer ();
						Vector3 targetPos = role.fightRole.sprite.rolePosition;
						targetPos.y += GameConstants.fightWalkableBoxHeight;
						role.lookAt (targetPos);
						if (_bossSkillModule.readySkill ()) {
								
						} 
					} else if (getTimer () - role.lastFightTime [_gunSkillModule.skillIndex - 1] > _gunSkillModule.skillBean.fightDelay) {
						role.lastFightTime [_gunSkillModule.skillIndex - 1] = getTimer ();
						if (!role.fightRole.standUp) {
							speak (AiInterface.SpeakSuspicious);
						}
						Vector3 targetPos = role.fightRole.sprite.rolePosition;
						targetPos.y += GameConstants.fightWalkableBoxHeight;
						// Before firing, the gun gets an occlusion flag from isHitObject and an
						// explicit aim point.
						_gunSkillModule.isGunHitObject = isHitObject (_gunSkillModule);
						_gunSkillModule.targetPosition = targetPos;
						role.lookAt (targetPos);
						if (_gunSkillModule.readySkill ()) {
							
						} 
						// A target left at hp 0 or below is reported dead to the scene and
						// dropped, so the next frame searches again.
						if (role.fightRole != null && role.fightRole.hp <= 0) {
							CitySceneManager.instance.sceneRoleDead (role.fightRole);
							setFightRole (role, null);	
						}
					}
				}
			}
		}
		
		override protected void defenceFight ()
		{
			//遍历检查，把超过时间的数据删除
			List<ShotBean> shotList = role.fightBean.shotList;
			ShotBean sb;
			
			// Walks from the last index to the first, with the count fixed at the start. A removal
			// shifts only entries already visited, so no shot older than 15 is skipped.
			for (int i=shotList.Count, j=0; j<i; j++) {
				sb = shotList [i - 1 - j];
				if (sb == null)
					continue;
				if (getTimer () - sb.shotTime > 15)
					shotList.Remove (sb);
			}
			// The role hides when the shot count reaches a random 5 to 10, the last hide is older
			// than a random 5 to 10, and the shot at index 0 is less than 4 old. If the count
			// passes but the hide cooldown fails, the retarget branch below runs instead.
			if (shotList.Count >= MathUtil.random (5, 10) && getTimer () - role.fightBean.lastDefenceHideTime > MathUtil.random (5, 10)) {
				sb = shotList [0];
				if (getTimer () - sb.shotTime < 4 && status != DefenceHide) {
					status = DefenceHide;
					role.fightBean.lastDefenceHideTime = getTimer ();
					role.standUp = false;
					_startTime = getTimer ();
				}
			

			} else if (getTimer () - role.fightBean.findFightRoleLastTime > MathUtil.random (2, 4) && role.fightRole != null) {
				status = StandUpIDLE;
				role.standUp = true;
				_startTime = getTimer ();
				
				//防止不断切换
				setFightRole (role, null);	
			}
			
			if (role.fightRole != null) {
				_lastFightRole = role.fightRole;	
			}
			
			if (_lastFightRole == null || _lastFightRole.isDead || _lastFightRole.isFree)
				_lastFightRole = null;
			
			// With no live remembered target the distance defaults to 50, so the random 6 to 12
			// walk timeout is then the usual trigger.
			float lastFightRoleDistance = 50;
			Vector3 lastFightRolePosition = Vector3.zero;
			Vector3 position = role.sprite.position;
			if (_lastFightRole != null) {
				lastFightRolePosition = _lastFightRole.sprite.position;
				lastFightRoleDistance = MathUtil.distanceXZ (lastFightRolePosition, position);
			}
			float roleWalkTimeout = getTimer () - role.fightBean.lastWalkTime;
			if (!role.isWalking ()) {
				if (roleWalkTimeout > MathUtil.random (6, 12) || GameConstants.fightRoleMinDistance >= lastFightRoleDistance) {
					findMovePosition ();	
				}	
			}
		}
		
		override public void hpChange (float oldHp, float newHp)
		{
			base.hpChange (oldHp, newHp);
			// Speaks on any hp loss, such as 100 to 80, and whenever oldHp is 0.
			if (oldHp > newHp || oldHp == 0) {
				speak (AiInterface.SpeakInjured);
			}
		}
		 
		override public void free ()
		{
			base.free ();
			
		}
		
	}
}
