/*
 * Combat AI that works from whichever skill module getReadySkillModule returns: update runs
 * activeFight and defenceFight only during a city attack with the role alive and such a module
 * present. activeFight picks or clears a target and fires at it after the cooldown; defenceFight,
 * outside a tower and with a current task, keeps an untargeted role moving at most once per 2
 * timer units.
 */
using UnityEngine;

namespace VelteLix
{
    public class FightGunBaoJiAI : AiInterface
    {
        /// <summary>
        /// Timer reading of the last towerSoliderKeepMoving call; it starts at 0, so the first move
        /// can run once the timer passes 2.
        /// </summary>
        private float _lastFindPathTime;

        public FightGunBaoJiAI()
        {
        }

        public override void start()
        {
            base.start();
        }

        public override bool update()
        {
            if (!base.update())
            {
                return false;
            }
            if (role == null || role.isDead || role.isFree)
            {
                return false;
            }
            SkillModule module = getReadySkillModule();
            if (_citySceneManager.isAttackCity() && AiInterface.FightRoleAIStart && module != null)
            {
                activeFight();
                defenceFight();
            }
            return true;
        }

        protected override void activeFight()
        {
            if (role == null || role.isDead || role.isFree)
            {
                return;
            }
            if (role.fightRole == null)
            {
                Role tmpRole6 = findFightRole();
                setFightRole(role, tmpRole6);
            }
            else if (role.fightRole != null)
            {
                // A target that cannot be attacked, is dead or is freed is cleared, and firing
                // waits for the next tick.
                if (!role.fightRole.canAttacked || role.fightRole.isDead || role.fightRole.isFree)
                {
                    setFightRole(role, null);
                    return;
                }
                SkillModule module = getReadySkillModule();
                if (getTimer() - role.lastFightTime[module.skillIndex - 1] > module.skillBean.fightDelay)
                {
                    role.lastFightTime[module.skillIndex - 1] = getTimer();
                    // The role faces the target's position lifted by fightWalkableBoxHeight before
                    // the skill fires.
                    Vector3 skillTargetPosition = role.fightRole.sprite.rolePosition;
                    skillTargetPosition.y += GameConstants.fightWalkableBoxHeight;
                    role.lookAt(skillTargetPosition);
                    if (module.readySkill())
                    {
                        return;
                    }
                }
            }
        }

        protected override void defenceFight()
        {
            if (role == null || role.isDead || role.isFree)
            {
                return;
            }
            if (role.tower.isInTower)
            {
                return;
            }
            RoleTask roleTask = role.getCurrentTask();
            if (roleTask == null)
            {
                Debug.Log("role task is null");
                return;
            }
            // Only a role with no target and a fixedPosition equal to Vector3.zero by
            // comparePosition is moved here.
            if (role.fightRole == null && getTimer() - _lastFindPathTime > 2f && MathUtil.comparePosition(role.fixedPosition, Vector3.zero))
            {
                towerSoliderKeepMoving();
                _lastFindPathTime = getTimer();
            }
        }

        public override void free()
        {
            base.free();
        }
    }
}
