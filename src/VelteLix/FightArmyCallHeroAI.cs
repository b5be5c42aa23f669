/*
 * Runs a summoned fighter that stays with a leader role (followRole) and dies when its life span
 * ends. update fights only during a city attack with AI fighting on and a ready skill. activeFight
 * picks or keeps a target and fires on cooldown. defenceFight then searches for the target again,
 * ties fixedPosition to the leader, attacks in range or walks into range, follows the leader when
 * idle, and kills the role once its life runs out.
 */
using UnityEngine;
namespace VelteLix
{
	public class FightArmyCallHeroAI : AiInterface
	{
		/// <summary>
		/// This frame's movement target is the found role, or the leader's target when none is
		/// found. It may differ from role.fightRole.
		/// </summary>
		private Role _fightRole;
		private Vector3 _fightRoleLastPosition = Vector3.zero;
		/// <summary>
		/// These hold the positions last walked toward successfully. A new path is issued only when
		/// the target or leader has moved beyond a tolerance from them, not every frame.
		/// </summary>
		private Vector3 _followRoleLastPosition = Vector3.zero;
		public FightArmyCallHeroAI ()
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
			
			if(role.tower.isInTower)
				return;
			
			Role dest;
			float distance;
			SkillModule _skillModule;
			RoleTask roleTask = role.getCurrentTask ();
			if (roleTask == null) {
				Debug.Log ("role task is null");
				return;
			}
			
			_skillModule = getReadySkillModule ();
			// The search runs every frame and overwrites whatever activeFight chose, including
			// with null when nothing is found within moveRange.
			dest = findFightRole (_skillModule.skillBean.moveRange, true);
			role.setFightRole (dest);	
			_fightRole = dest;
			if (followRole != null && followRole.sprite != null) {
				role.fixedPosition = followRole.sprite.position;//有集合点
			}
			// Once more than life has passed since createTime, the role dies with deadComplete as
			// its callback and the scene is told. No further steps run this frame.
			if (getTimer () - createTime > life) {
				role.dead (deadComplete, true);
				CitySceneManager.instance.sceneRoleDead (role);
				return;
			}
			if (followRole != null && followRole.sprite != null) {
							
				if (followRole.fightRole != null && role.fightRole == null) {
					dest = followRole.fightRole;
					_fightRole = dest;
				}	
			}
			if (_fightRole == null) {
				if (!checkOverMoveRange (_fightRole) && followRole != null && followRole.sprite != null) {
					if (!MathUtil.comparePosition (followRole.sprite.position, _followRoleLastPosition, 0.6f)) {
						// The stored position is updated only when followDestPosition returns
						// true, so a failed path is retried next frame. The role idles while the
						// leader stays within 0.6 of the last stored position.
						if (followDestPosition (followRole.sprite.position, 1, followRole, true))
							_followRoleLastPosition = followRole.sprite.position;
						return;
					} else {
						if (!role.isIdle ()) {
							role.idle ();
						}	
					}
				};
			} else if (_fightRole != null && _skillModule != null && role.sprite != null && role.canMove) {
				distance = MathUtil.distanceXZ (_fightRole.sprite.position, role.sprite.position);
				// Inside arms range the role fires whenever fightDelay has elapsed, otherwise it
				// waits in place; it returns either way.
				if (distance < _skillModule.skillBean.armsRange) {
					if (getTimer () - role.lastFightTime [_skillModule.skillIndex - 1] > _skillModule.skillBean.fightDelay) {
						role.lastFightTime [_skillModule.skillIndex - 1] = getTimer ();
						_skillModule.readySkill ();	
					
					}
					return ;		
				} else {
					if (!checkOverMoveRange (_fightRole)) {
							
						// Walking resumes when the target has moved more than 0.1 or the current
						// task isn't GROUP_WALK. The stop distance is armsRange - 0.1, for example
						// 2.9 when armsRange is 3, so the next frame's range check passes.
						if (!MathUtil.comparePosition (_fightRole.sprite.position, _fightRoleLastPosition, 0.1f) ||
							roleTask.taskName != RoleTask.GROUP_WALK) {
							if (followDestPosition (_fightRole.sprite.position, _skillModule.skillBean.armsRange - 0.1f, _fightRole, false))
								_fightRoleLastPosition = _fightRole.sprite.position;
							return;
						}	
					}
				}
			}	
			
		}
		
		/// <summary>
		/// This applies only to roles with moveAroundFixed. If the role is farther from
		/// fixedPosition than moveRange (with a target) or 1.5 (without one), it walks back to
		/// within 1 and returns true. For example, a role 2 units away with no target is pulled
		/// back.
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
		/// Frees the role stored under "role" in the death event; a missing event, data or role is
		/// ignored.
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
