/*
 * Combat AI for a role that only targets and fires: update runs activeFight and defenceFight
 * during a city attack while the role lives and getReadySkillModule returns a module, and
 * activeFight keeps a valid target and triggers that module after its cooldown.
 */
using UnityEngine;

namespace VelteLix
{
    public class FightTowerCommonAI : AiInterface
    {
        public FightTowerCommonAI()
        {

        }

        public override void start()
        {
            base.start();

            // Reads role.libraryName, so role must be set before start runs.
            Debug.Log("FightTowerCommonAI start  " + role.libraryName);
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

            // A missing target is looked up this tick and firing waits for the next; an
            // unattackable, dead or freed target is cleared the same way.
            if (role.fightRole == null)
            {
                Role tmpRole6 = findFightRole();
                setFightRole(role, tmpRole6);
            }
            else if (role.fightRole != null)
            {
                if (!role.fightRole.canAttacked || role.fightRole.isDead || role.fightRole.isFree)
                {
                    setFightRole(role, null);
                    return;
                }
                SkillModule module = getReadySkillModule();
                // The module is fetched again here; its skillIndex selects lastFightTime slot
                // skillIndex - 1, which is stamped before readySkill runs.
                if (getTimer() - role.lastFightTime[module.skillIndex - 1] > module.skillBean.fightDelay)
                {
                    role.lastFightTime[module.skillIndex - 1] = getTimer();

                    Vector3 skillTargetPosition = role.fightRole.sprite.rolePosition;
                    skillTargetPosition.y += GameConstants.fightWalkableBoxHeight;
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


        }

        public override void free()
        {
            base.free();
        }
    }
}
