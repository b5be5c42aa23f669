/*
 * Runs a fighter that targets and shoots with its ready skill during a city attack, and wanders
 * when it has no target. activeFight acquires the target, checks it is still valid and fires on
 * the skill's cooldown. defenceFight does nothing while the role is in a tower or has no current
 * task.
 */
using UnityEngine;
namespace VelteLix
{
	public class FightArmyGongJianTaAI : AiInterface
	{
		private float _lastFindPathTime;
		public FightArmyGongJianTaAI ()
		{
			
		}
		
		override public void start ()
		{
			base.start ();
			UnityEngine.Debug.Log("FightArmyGongJianTaAI start ：" + role.libraryName);
		}
		
		override public bool update ()
		{
			if (!base.update ())
				return false;
			
			if (role == null || role.isDead ||role.isFree)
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
			if (role == null || role.isDead ||role.isFree)
				return;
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
				SkillModule normalSkillModule = getReadySkillModule ();
				// The cooldown slot is skillIndex - 1. The time is stamped before readySkill, so a
				// refused shot still waits out fightDelay.
				if (getTimer () - role.lastFightTime [normalSkillModule.skillIndex - 1] > normalSkillModule.skillBean.fightDelay) {
					role.lastFightTime [normalSkillModule.skillIndex - 1] = getTimer ();
					Vector3 targetPos = role.fightRole.sprite.rolePosition;
					targetPos.y += GameConstants.fightWalkableBoxHeight;
					role.lookAt (targetPos);
					if (normalSkillModule.readySkill ()) {
						return ;
					} 
				}
			}
		}
		
		override protected void defenceFight ()
		{
			if (role == null || role.isDead ||role.isFree)
				return;
			//在塔中，则返回
			
			if(role.tower.isInTower)
				return;
			
			RoleTask roleTask = role.getCurrentTask ();
			if (roleTask == null) {
				Debug.Log ("role task is null");
				return;
			}
			
			// With no target and fixedPosition equal to Vector3.zero, the role wanders at most
			// once per 3 timer units, tracked by _lastFindPathTime.
			if (role.fightRole == null && getTimer () - _lastFindPathTime > 3 && MathUtil.comparePosition (role.fixedPosition, Vector3.zero)) {
				towerSoliderKeepMoving ();
				_lastFindPathTime = getTimer ();	
					
			}
		}
		
		override public void free ()
		{
			base.free ();
		}
	}
}
