/*
 * Drives a fighter that pairs a boss skill with a gun and takes cover under fire. update runs
 * activeFight then defenceFight only during a city attack with AI fighting on, and only when the
 * boss skill exists and is not running, so all decisions pause while it runs. activeFight steps
 * through DefenceHide, Run, StandUpIDLE and Fight. defenceFight prunes old shots, hides under
 * heavy fire, forces periodic retargeting and repositions the role.
 */
using UnityEngine;
using System.Collections.Generic;
namespace VelteLix
{
	public class FightArmyDiLeiAI : AiInterface
	{
		public FightArmyDiLeiAI ()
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
			if (_citySceneManager.isAttackCity () && FightRoleAIStart && _bossSkillModule != null &&!_bossSkillModule.isRunning) {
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
				// Leaving cover after a random 3 to 10 clears shotList, so the same hits cannot
				// push the role straight back into hiding.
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
					// When randomInt returns 0 the role goes into cover; any other value makes it
					// stand and pick a target.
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
					// The boss cooldown is stamped only when readySkill succeeds, so a refused
					// cast is retried next frame. Because of the else, the gun stays silent
					// meanwhile. The gun branch runs only while the boss skill is cooling down,
					// and it stamps its own time before firing. Slots use skillIndex - 1.
					if (getTimer () - role.lastFightTime [_bossSkillModule.skillIndex - 1] > _bossSkillModule.skillBean.fightDelay) {
						if (_bossSkillModule.readySkill ())
							role.lastFightTime [_bossSkillModule.skillIndex - 1] = getTimer ();
					
					} else if (getTimer () - role.lastFightTime [_gunSkillModule.skillIndex - 1] > _gunSkillModule.skillBean.fightDelay) {
						role.lastFightTime [_gunSkillModule.skillIndex - 1] = getTimer ();
						if (!role.fightRole.standUp) {
							speak (AiInterface.SpeakSuspicious);
						}
						Vector3 targetPos = role.fightRole.sprite.rolePosition;
						targetPos.y += GameConstants.fightWalkableBoxHeight;
						// isHitObject sets the gun's occlusion flag, and the aim point is raised
						// by fightWalkableBoxHeight.
						_gunSkillModule.isGunHitObject = isHitObject (_gunSkillModule);
						_gunSkillModule.targetPosition = targetPos;
						role.lookAt (targetPos);
						if (_gunSkillModule.readySkill ()) {
							
						} 
						// A target at hp 0 or below is reported dead to the scene and cleared, so
						// the next frame searches for a new one.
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
			
			// A reverse walk with the count fixed at the start: a removal shifts only entries
			// already checked, so each shot older than 15 is found.
			for (int i=shotList.Count, j=0; j<i; j++) {
				sb = shotList [i - 1 - j];
				if (sb == null)
					continue;
				if (getTimer () - sb.shotTime > 15)
					shotList.Remove (sb);
			}
			// Hiding needs a shot count of at least a random 5 to 10, a last hide older than a
			// random 5 to 10, and a shot at index 0 less than 4 old. If the first two hold but the
			// third fails, no retarget happens this frame.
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
			
			// Without a live remembered target the distance defaults to 50, so repositioning then
			// depends on the random 6 to 12 walk timeout.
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
			// Speaks when hp drops or when oldHp is 0.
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
