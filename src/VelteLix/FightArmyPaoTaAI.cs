/*
 * Runs an attacker that only shoots. During a city attack with AI fighting on and a ready skill,
 * activeFight finds a target, drops it when it can't be attacked, is dead or is freed, and fires
 * on the skill's cooldown. defenceFight only checks the role and issues no movement.
 */
using UnityEngine;
namespace VelteLix
{
	public class FightArmyPaoTaAI : AiInterface
	{
		public FightArmyPaoTaAI ()
		{
			
		}
		
		override public void start ()
		{
			base.start ();
			UnityEngine.Debug.Log("FightArmyPaoTaAI start  " + role.libraryName);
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
				// This uses slot skillIndex - 1 of lastFightTime. Stamping it before readySkill
				// means the next shot waits fightDelay whether or not this one was accepted. The
				// aim point is raised by fightWalkableBoxHeight above the target's rolePosition.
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
		}
		
		override public void free ()
		{
			base.free ();
		}
	}
}
