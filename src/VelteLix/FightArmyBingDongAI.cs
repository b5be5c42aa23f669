/*
 * Drives a defending soldier during a city attack as a state machine over status. Each update
 * first defers to the base AI. If the city is under attack, FightRoleAIStart holds and a gun skill
 * module exists, it then runs activeFight to act on the current state and defenceFight to react to
 * incoming shots and move. The states DefenceHide, Run, StandUpIDLE and Fight switch through
 * _startTime and through timestamps kept on role.fightBean.
 */
namespace VelteLix
{
	using System.Collections.Generic;
	using UnityEngine;
	
	public class FightArmyBingDongAI : AiInterface
	{
		public FightArmyBingDongAI()
		{
			
		}
		
		public override void start()
		{
			base.start();
		}
		
		
		
		public override bool update()
		{
			
			if(!base.update())
			{
				return false;
			}
		
			
			if(_citySceneManager.isAttackCity() && FightRoleAIStart && _gunSkillModule != null)
			{
				activeFight();
				defenceFight();
			}
			
			return true;
		}
		
		
		protected override void activeFight()
		{
			
			if(_gunSkillModule == null)
			{
				return;
			}
			
			Role fightRole;
			
			if(status == DefenceHide)
			{
				
				
				// The limit is drawn afresh on each tick, so hiding ends somewhere between 3 and
				// 10 after _startTime, and always once more than 10 has passed.
				if(getTimer() - _startTime > MathUtil.random(3f,10f))
				{
					status = Fight;
					role.fightBean.shotList.Clear();
					
					role.standUp = true;
					fightRole = findFightRole();
					setFightRole(role,fightRole);
					speak(SpeakAlert);
				}
				
			}
			else if(status == Run)
			{
				if(!role.isWalking())
				{
					// Running ends when the role is within 1 unit (XZ) of the walk target, or when
					// more than 5 has passed since lastWalkTime.
					if(MathUtil.distanceXZ(role.sprite.position,_walkTargetPosition) < 1 || getTimer() - role.fightBean.lastWalkTime > 5)
					{
						status = Fight;
						role.standUp = true;
						_startTime = getTimer();
					}
				}
				
			}
			else if(status == StandUpIDLE)
			{
				
				if(getTimer() - _startTime > MathUtil.random(2f,6f))
				{
					
					speak(SpeakWartime);
					
					// A result of 0 hides; any other value fights.
					int r = MathUtil.randomInt(0,1);
					
					if(r == 0)
					{
						status = DefenceHide;
						role.fightBean.lastDefenceHideTime = getTimer();
						role.standUp = false;
						
						_startTime = getTimer();
					}
					else
					{
						status = Fight;
						role.fightBean.shotList.Clear();
						role.standUp = true;
						fightRole = findFightRole();
						setFightRole(role,fightRole);
					}
					
				}
			}
			else if(status == "" || status == Fight)
			{
				if(role.fightRole == null)
				{
					fightRole = findFightRole();
					setFightRole(role,fightRole);
				}
				else if(role.fightRole != null)
				{
					// An untargetable, dead or freed target is dropped, and a new one is picked on
					// a later tick.
					if(!role.fightRole.canAttacked || role.fightRole.isDead  || role.fightRole.isFree)
					{
						setFightRole(role,null);
						return;
					}
					
					// skillIndex is 1-based here. A shot waits until the skill's fightDelay has
					// passed since its last use.
					if(getTimer() - role.lastFightTime[_gunSkillModule.skillIndex-1] > _gunSkillModule.skillBean.fightDelay)
					{
						role.lastFightTime[_gunSkillModule.skillIndex-1] = getTimer();
						
						if(!role.fightRole.standUp)
						{
							speak(SpeakSuspicious);
						}
						
						Vector3 vPos = role.fightRole.sprite.rolePosition;
						
						
						//加高
						vPos.y += GameConstants.fightWalkableBoxHeight;
						
						_gunSkillModule.isGunHitObject = isHitObject(_gunSkillModule);
						
						
						_gunSkillModule.targetPosition = vPos;
					
						role.lookAt(vPos);
						
						if(_gunSkillModule.readySkill())
						{
							
						}
						
						
						// A target whose hp has reached 0 is reported dead to the scene and
						// cleared.
						if(role.fightRole != null && role.fightRole.hp <= 0)
						{
							CitySceneManager.instance.sceneRoleDead(role.fightRole);
							setFightRole(role,null);
						}
					}
				}
			}
		}
		
		
		protected override void defenceFight()
		{
			List<ShotBean> shotList = role.fightBean.shotList;
			
			ShotBean shotBean;
			
			
			
			//删除太久以前的射击记录
			for(int i = shotList.Count-1;i >= 0;i--)
			{
				shotBean = shotList[i];
				
				if(shotBean == null)
				{
					continue;
				}
				
				// Iterating backwards lets RemoveAt drop shots older than 15 without skipping
				// entries; null entries are kept.
				if(getTimer() - shotBean.shotTime > 15)
				{
					shotList.RemoveAt(i);
				}
			}
			
			
			// Needs enough recent shots and no hide within a random 5–10. If the first remaining
			// shot is also less than 4 old, the role goes into hiding.
			if(shotList.Count >= MathUtil.random(5f,10f) && getTimer() - role.fightBean.lastDefenceHideTime > MathUtil.random(5f,10f))
			{
				shotBean = shotList[0];
				
				
				
				if(getTimer() - shotBean.shotTime < 4 && status != DefenceHide)
				{
					status = DefenceHide;
					role.fightBean.lastDefenceHideTime = getTimer();
					role.standUp = false;
					_startTime = getTimer();
				}
				
				
				
			}
			else if( getTimer() - role.fightBean.findFightRoleLastTime > MathUtil.random(2f,4f) && role.fightRole != null)
			{
				// Otherwise, once target searching is older than a random 2–4, the role stands
				// idle and drops its target.
				status = StandUpIDLE;
				role.standUp = true;
				_startTime = getTimer();
				setFightRole(role,null);
			}
			
			if(role.fightRole != null)
			{
				_lastFightRole = role.fightRole;
			}
			
			if(_lastFightRole == null || _lastFightRole.isDead || _lastFightRole.isFree)
			{
				_lastFightRole = null;
			}
			
			// Without a remembered target the distance stays 50, so only the elapsed walk time can
			// trigger a move.
			float distance = 50f;
			
			Vector3 vPos = Vector3.zero;
			Vector3 destPos = role.sprite.position;
			
			
			if(_lastFightRole != null)
			{
				vPos = _lastFightRole.sprite.position;
				distance = MathUtil.distanceXZ(vPos,destPos);
			}
			
			float passTime = getTimer() - role.fightBean.lastWalkTime;
			
			if(!role.isWalking())
			{
				if(passTime > MathUtil.random(6f,12f) || GameConstants.fightRoleMinDistance >= distance)
				{
					findMovePosition();
				}
			}
			
		}
		
		public override void hpChange(float oldHp,float newHp)
		{
			base.hpChange(oldHp,newHp);
			
			// Speaks when hp drops, or when the old hp was 0.
			if(oldHp > newHp || oldHp == 0)
			{
				speak(SpeakInjured);
			} 
		}
		
		public override void free()
		{
			base.free();
			
			
		}
		
		
	}
}
