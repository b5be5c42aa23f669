/*
 * Runs a common soldier's combat each frame during a city attack when a skill is ready.
 * activeFight picks or keeps a target and fires on cooldown. defenceFight then searches for the
 * target again, ties the role to a leader's position when it has one, and attacks in range or
 * closes in. With no target it wanders its area. Only roles that follow a leader die when their
 * life runs out.
 */
using UnityEngine;
namespace VelteLix
{
	public class FightArmyCommonAI : AiInterface
	{
		/// <summary>
		/// Time of the last idle wander. It limits towerSoliderKeepMoving to one call per 3 timer
		/// units.
		/// </summary>
		private float _lastFindPathTime;
		private Role _fightRole;
		private Vector3 _fightRoleLastPosition = Vector3.zero;
		public FightArmyCommonAI ()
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
			
			//有技能可用才开始战斗
			SkillModule skill = getReadySkillModule ();
			if (_citySceneManager.isAttackCity () && FightRoleAIStart && skill != null) {
				activeFight ();
				defenceFight ();	
			}
			return true;
		}
		
		override protected void activeFight ()
		{
			if (role == null || role.isDead || role.isFree)
				return;
			
			Role dest;
			Vector3 targetPos;
			SkillModule _skillModule = getReadySkillModule ();
			if (_skillModule == null) {
				Debug.Log ("skillModule is null");
				return;
			}
			if (role.fightRole == null) {
				dest = findFightRole (_skillModule.skillBean.moveRange, true);
				setFightRole (role, dest);
			} else if (role.fightRole != null) {
				setFightRole (role, role.fightRole);
				dest = role.fightRole;
				if (dest == null)
					return;
				
				// lastFightTime is indexed by skillIndex - 1, so skillIndex 1 uses slot 0.
				// Stamping it before readySkill means a refused cast still waits out fightDelay.
				if (getTimer () - role.lastFightTime [_skillModule.skillIndex - 1] > _skillModule.skillBean.fightDelay) {
					role.lastFightTime [_skillModule.skillIndex - 1] = getTimer ();
					targetPos = role.fightRole.sprite.rolePosition;
					targetPos.y += GameConstants.fightWalkableBoxHeight;
					role.lookAt (targetPos);
					if (_skillModule.readySkill ()) {
							
						return;
					}
				}
			}
		}
		
		override protected void defenceFight ()
		{
			if (role == null || role.isDead || role.isFree) {
				Debug.Log ("this.role is free");
				return;
			}
			
			//在塔中，则返回
			
			if(role.tower.isInTower)
				return;
			
			Role dest;
			float distance;
			SkillModule _skillModule;
			RoleTask roleTask = role.getCurrentTask ();
			 
			if (roleTask == null) {
				return;
			}
			
			_skillModule = getReadySkillModule ();
			
			// This per-frame search overwrites activeFight's choice, including with null when
			// nothing is within moveRange.
			dest = findFightRole (_skillModule.skillBean.moveRange, true);
			
			role.setFightRole (dest);	
			_fightRole = dest;
			if (followRole != null && followRole.sprite != null) {
				role.fixedPosition = followRole.sprite.position;//有集合点
				// The life check sits inside the followRole test, so a role without a leader never
				// expires here.
				if (getTimer () - createTime > life) {
					role.dead (deadComplete, true);
					CitySceneManager.instance.sceneRoleDead (role);
					return;
				}
				
				if (followRole.fightRole != null && role.fightRole == null) {
					dest = followRole.fightRole;
					_fightRole = dest;
				}	
			}
			if (_fightRole == null) {
				if (!checkOverMoveRange (_fightRole)) {
					// Wandering happens only when fixedPosition equals Vector3.zero and
					// moveAroundFixed is off.
					if (getTimer () - _lastFindPathTime > 3 && MathUtil.comparePosition (role.fixedPosition, Vector3.zero) && !role.moveAroundFixed) {
						//再原有的区域内逛逛
						towerSoliderKeepMoving ();
						_lastFindPathTime = getTimer ();	
					}
				};
			} else if (_fightRole != null && _skillModule != null && role.sprite != null && role.canMove) {
				
				distance = MathUtil.distanceXZ (_fightRole.sprite.position, role.sprite.position);
				if (distance < _skillModule.skillBean.armsRange) {
					if (getTimer () - role.lastFightTime [_skillModule.skillIndex - 1] > _skillModule.skillBean.fightDelay) {
						role.lastFightTime [_skillModule.skillIndex - 1] = getTimer ();
						_skillModule.readySkill ();	
					
					}
					return ;		
				} else {
					if (!checkOverMoveRange (_fightRole)) {
							
						// The path is issued again only after the target moves more than 0.6 from
						// where it was last chased successfully. The role stops within 1 of it.
						if (!MathUtil.comparePosition (_fightRole.sprite.position, _fightRoleLastPosition, 0.6f)) {
							//距离太远，走近
							if (followDestPosition (_fightRole.sprite.position, 1, _fightRole, false))
								_fightRoleLastPosition = _fightRole.sprite.position;
							return;
						}	
					}
				}
			}	
			
		}
		
		/// <summary>
		/// This applies only when moveAroundFixed is set. If the role is farther from fixedPosition
		/// than moveRange (with a target) or 1.5 (without one), it walks back to within 1 and
		/// returns true, and the caller skips its own movement.
		/// </summary>
		private bool checkOverMoveRange (Role fightRole)
		{
			SkillModule skillModule = role.getReadySkillModule ();
			float findFightRange = skillModule.skillBean.moveRange;
			float findRange = 1.5f;
			if (fightRole == null) {
				findFightRange = findRange;	
			}
			
			if (MathUtil.distanceXZ (role.fixedPosition, role.sprite.position) > findFightRange && role.moveAroundFixed) {
				followDestPosition (role.fixedPosition, 1, fightRole, false);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Frees the dead role passed under "role"; a null event, data or role is ignored.
		/// </summary>
		private void deadComplete (Events evt)
		{
			if (evt == null || evt.data == null)
				return;
			Role r = (Role)evt.data.get ("role");
			if (r == null)
				return;
			r.free ();
		}
		 
		override public void free ()
		{
			base.free ();
			
		}
		
	}
}
