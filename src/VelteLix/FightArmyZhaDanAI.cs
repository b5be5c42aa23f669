/*
 * Combat AI for a role that fires its gun skill on a cooldown while moving between the Run,
 * StandUpIDLE and Fight statuses. update runs activeFight then defenceFight each tick, but only
 * while the role lives, the city is under attack, AiInterface.FightRoleAIStart is set and
 * _gunSkillModule exists. activeFight advances the status on timers and fires whenever the
 * cooldown has passed, whatever the status; defenceFight drops held targets and picks new move
 * positions. Both share _startTime, _lastFightRole and the role's fightBean timestamps.
 */
using UnityEngine;

namespace VelteLix
{
    public class FightArmyZhaDanAI : AiInterface
    {
        public FightArmyZhaDanAI()
        {
        }

        public override void start()
        {
            base.start();
        }

        /// <summary>
        /// Returns false when the base update refuses or the role is dead or freed, and true
        /// otherwise, even if no combat ran this tick.
        /// </summary>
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
            if (_citySceneManager.isAttackCity() && AiInterface.FightRoleAIStart && _gunSkillModule != null)
            {
                activeFight();
                defenceFight();
            }
            return true;
        }

        protected override void activeFight()
        {
            if (_gunSkillModule == null)
            {
                return;
            }
            if (role == null || role.isDead || role.isFree)
            {
                return;
            }
            if (status == AiInterface.Run)
            {
                if (role.isWalking())
                {
                }
                else if (MathUtil.distanceXZ(role.sprite.position, _walkTargetPosition) < 1f || getTimer() - role.fightBean.lastWalkTime > 5f)
                {
                    // Run ends once the role has stopped and is within 1 unit on XZ of
                    // _walkTargetPosition, or more than 5 timer units after lastWalkTime.
                    status = AiInterface.Fight;
                    role.standUp = true;
                    _startTime = getTimer();
                }
            }
            else if (status == AiInterface.StandUpIDLE)
            {
                if (getTimer() - _startTime > MathUtil.random(2f, 6f))
                {
                    status = AiInterface.Fight;
                    role.standUp = true;
                    Role tmpRole6 = findFightRole();
                    setFightRole(role, tmpRole6);
                    speak(AiInterface.SpeakAlert);
                    _startTime = getTimer();
                }
            }
            // Slot skillIndex - 1 holds this skill's last shot, so skillIndex 1 uses slot 0; the
            // stamp is written before readySkill, so a refused skill still waits a full
            // fightDelay.
            if (getTimer() - role.lastFightTime[_gunSkillModule.skillIndex - 1] > _gunSkillModule.skillBean.fightDelay)
            {
                role.lastFightTime[_gunSkillModule.skillIndex - 1] = getTimer();
                if (_gunSkillModule.readySkill())
                {
                    return;
                }
            }
        }

        protected override void defenceFight()
        {
            if (role == null || role.isDead || role.isFree)
            {
                return;
            }
            if (getTimer() - role.fightBean.findFightRoleLastTime > MathUtil.random(2f, 4f) && role.fightRole != null)
            {
                status = AiInterface.StandUpIDLE;
                role.standUp = true;
                _startTime = getTimer();
                setFightRole(role, null);
            }
            if (role.fightRole != null)
            {
                _lastFightRole = role.fightRole;
            }
            if (_lastFightRole == null || _lastFightRole.isDead || _lastFightRole.isFree)
            {
                _lastFightRole = null;
            }
            // With no live last target the distance stays 50, so the closeness test moves the role
            // only when fightRoleMinDistance is 50 or more.
            float distance = 50f;
            Vector3 position = Vector3.zero;
            Vector3 currentPosition = role.sprite.position;
            if (_lastFightRole != null)
            {
                position = _lastFightRole.sprite.position;
                distance = MathUtil.distanceXZ(position, currentPosition);
            }
            float time = getTimer() - role.fightBean.lastWalkTime;
            if (role.isWalking())
            {
            }
            else if (time > MathUtil.random(6f, 12f) || GameConstants.fightRoleMinDistance >= distance)
            {
                findMovePosition();
            }
        }

        public override void hpChange(float oldHp, float newHp)
        {
            base.hpChange(oldHp, newHp);
            // Speaks on HP loss or from 0: 100 to 80 speaks, 80 to 100 does not.
            if (oldHp > newHp || oldHp == 0)
            {
                speak(AiInterface.SpeakInjured);
            }
        }

        public override void free()
        {
            base.free();
        }
    }
}
