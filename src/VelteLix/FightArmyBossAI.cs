/*
 * Runs a boss fighter's combat each frame, but only during a city attack with AI fighting enabled
 * and a gun skill present. activeFight steps through Run, StandUpIDLE and Fight, treating an empty
 * status as Fight, and fires the gun at the current target. defenceFight runs after it in the same
 * frame: it periodically drops the target into StandUpIDLE and repositions the role.
 */
using UnityEngine;
namespace VelteLix
{
	public class FightArmyBossAI : AiInterface
	{
		
		public FightArmyBossAI ()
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
			if (role == null || role.isDead || role.isFree)
				return false;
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
			if (role == null || role.isDead || role.isFree)
				return;
			if (status == Run) {
				if (!role.isWalking ()) {
					// Run ends once the role has stopped and is either within 1 unit of its walk
					// target on the XZ plane or started walking more than 5 timer units ago. A
					// walk that never arrives therefore still returns the role to fighting.
					if (MathUtil.distanceXZ (role.sprite.position, _walkTargetPosition) < 1 ||
				getTimer () - role.fightBean.lastWalkTime > 5) {
						status = Fight;	
						role.standUp = true;
						_startTime = getTimer ();
						
					}
				}
			}else if (status == StandUpIDLE) {
				if (getTimer () - _startTime > MathUtil.random (2, 6)) {
					status = Fight;	
					role.standUp = true;
					Role r = findFightRole ();
					setFightRole (role, r);
					speak (AiInterface.SpeakAlert);
					_startTime = getTimer (); 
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
					// lastFightTime is indexed by skillIndex - 1, so skillIndex 1 uses slot 0. The
					// time is stamped before readySkill, so even a refused shot waits out
					// fightDelay again.
					if(getTimer()-role.lastFightTime[_gunSkillModule.skillIndex-1]>_gunSkillModule.skillBean.fightDelay)
					{
						role.lastFightTime[_gunSkillModule.skillIndex-1]=getTimer();
						Vector3 targetPos=role.fightRole.sprite.rolePosition;
						targetPos.y+=GameConstants.fightWalkableBoxHeight;
						role.lookAt(targetPos);
						if(_gunSkillModule.readySkill())
						{
							
							return ;
						}
					}
				}
			}
		}
		
		override protected void defenceFight ()
		{
			if (role == null || role.isDead || role.isFree)
				return;
			// When the last target search is older than a random 2 to 4, the target is dropped.
			// StandUpIDLE then makes activeFight pick a fresh target after its own 2 to 6 pause.
			if (getTimer () - role.fightBean.findFightRoleLastTime > MathUtil.random (2, 4) && role.fightRole != null) {
				status = StandUpIDLE;
				role.standUp = true;
				_startTime = getTimer ();
				setFightRole (role, null);	
			}
			
			if (role.fightRole != null) {
				_lastFightRole = role.fightRole;	
			}
			
			if (_lastFightRole == null || _lastFightRole.isDead || _lastFightRole.isFree)
				_lastFightRole = null;
			
			// With no live remembered target the distance stays 50, so only the walk timeout
			// triggers a move unless fightRoleMinDistance is 50 or more.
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
			// Speaks when hp falls (100 to 80) or when it starts from 0 (0 to 50). A rise from 80
			// to 100 stays silent.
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
