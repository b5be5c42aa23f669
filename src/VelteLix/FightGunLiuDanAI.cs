/*
 * Combat AI that moves a role between the string statuses Fight, Run, StandUpIDLE and DefenceHide
 * while a city attack runs. Each tick update calls activeFight and then defenceFight: activeFight
 * changes status on timers and, in Fight or an empty status, holds a valid target and fires
 * _gunSkillModule once its cooldown passes. defenceFight reads role.fightBean.shotList to decide
 * when to take cover, releases held targets and starts repositioning. Every status change restamps
 * the shared _startTime.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
    public class FightGunLiuDanAI : AiInterface
    {
        public FightGunLiuDanAI()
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
            if (_citySceneManager.isAttackCity() && AiInterface.FightRoleAIStart)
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
            // Cover lasts a drawn 3 to 10 timer units; the shot history is cleared on leaving so
            // defenceFight cannot send the role back into cover from old shots at once.
            if (status == AiInterface.DefenceHide)
            {
                if (getTimer() - _startTime > MathUtil.random(3f, 10f))
                {
                    status = AiInterface.Fight;
                    role.fightBean.shotList.Clear();
                    role.standUp = true;
                    Role tmpRole7 = findFightRole();
                    setFightRole(role, tmpRole7);
                    speak(AiInterface.SpeakAlert);
                }
            }
            else if (status == AiInterface.Run)
            {
                // While walking the role stays in Run; once stopped it switches to Fight within 1
                // unit on XZ of _walkTargetPosition or after more than 5 units since lastWalkTime.
                if (role.isWalking())
                {
                }
                else if (MathUtil.distanceXZ(role.sprite.position, _walkTargetPosition) < 1f || getTimer() - role.fightBean.lastWalkTime > 5f)
                {
                    status = AiInterface.Fight;
                    role.standUp = true;
                    _startTime = getTimer();
                }
            }
            else if (status == AiInterface.StandUpIDLE)
            {
                if (getTimer() - _startTime > MathUtil.random(2f, 6f))
                {
                    speak(AiInterface.SpeakWartime);
                    // A result of 0 puts the role into DefenceHide with standUp false; anything
                    // else returns it to Fight with cleared shots and a new target.
                    int i = MathUtil.randomInt(0, 1);
                    if (i == 0)
                    {
                        status = AiInterface.DefenceHide;
                        role.fightBean.lastDefenceHideTime = getTimer();
                        role.standUp = false;
                        _startTime = getTimer();
                    }
                    else
                    {
                        status = AiInterface.Fight;
                        role.fightBean.shotList.Clear();
                        role.standUp = true;
                        Role tmpRole41 = findFightRole();
                        setFightRole(role, tmpRole41);
                    }
                }
            }
            else if (status == string.Empty || status == AiInterface.Fight)
            {
                if (role.fightRole == null)
                {
                    Role tmpRole44 = findFightRole();
                    setFightRole(role, tmpRole44);
                }
                else if (role.fightRole != null)
                {
                    if (!role.fightRole.canAttacked || role.fightRole.isDead || role.fightRole.isFree)
                    {
                        setFightRole(role, null);
                        return;
                    }
                    // lastFightTime[skillIndex - 1] holds the cooldown stamp, so skillIndex starts
                    // at 1; a last shot at 10 with fightDelay 1.5 allows the next after 11.5.
                    if (getTimer() - role.lastFightTime[_gunSkillModule.skillIndex - 1] > _gunSkillModule.skillBean.fightDelay)
                    {
                        role.lastFightTime[_gunSkillModule.skillIndex - 1] = getTimer();
                        if (!role.fightRole.standUp)
                        {
                            speak(AiInterface.SpeakSuspicious);
                        }
                        Vector3 vector8 = role.fightRole.sprite.rolePosition;
                        vector8.y += GameConstants.fightWalkableBoxHeight;
                        // The module gets its hit test and aim point, and the role turns, before
                        // readySkill so the shot uses them; the aim is rolePosition lifted by
                        // fightWalkableBoxHeight.
                        _gunSkillModule.isGunHitObject = isHitObject(_gunSkillModule);
                        _gunSkillModule.targetPosition = vector8;
                        role.lookAt(vector8);
                        if (_gunSkillModule.readySkill())
                        {
                        }
                        // A target brought to 0 HP or below is reported to the scene as dead and
                        // released.
                        if (role.fightRole != null && role.fightRole.hp <= 0)
                        {
                            CitySceneManager.instance.sceneRoleDead(role.fightRole);
                            setFightRole(role, null);
                        }
                    }
                }
            }
        }

        protected override void defenceFight()
        {
            // Shots older than 15 timer units are removed first, scanning from the end so a
            // removal does not move entries not yet visited.
            List<ShotBean> shotList = role.fightBean.shotList;
            int count = shotList.Count;
            for (int i = 0; i < count; i++)
            {
                ShotBean shotBean = shotList[count - 1 - i];
                if (shotBean == null)
                {
                    continue;
                }
                if (getTimer() - shotBean.shotTime > 15f)
                {
                    shotList.Remove(shotBean);
                }
            }
            // Cover needs at least a drawn 5 to 10 shots and a drawn 5 to 10 units since the last
            // cover; with that many entries index 0 exists, and only a shot there under 4 units
            // old triggers it.
            if (shotList.Count >= MathUtil.random(5f, 10f) && getTimer() - role.fightBean.lastDefenceHideTime > MathUtil.random(5f, 10f))
            {
                ShotBean firstShotBean = shotList[0];
                if (getTimer() - firstShotBean.shotTime < 4f && status != AiInterface.DefenceHide)
                {
                    status = AiInterface.DefenceHide;
                    role.fightBean.lastDefenceHideTime = getTimer();
                    role.standUp = false;
                    _startTime = getTimer();
                }
            }
            else if (getTimer() - role.fightBean.findFightRoleLastTime > MathUtil.random(2f, 4f) && role.fightRole != null)
            {
                // Reached only when the cover test fails: a target held past a drawn 2 to 4 units
                // after findFightRoleLastTime is released and the role waits in StandUpIDLE.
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
            // Without a live last target the distance stays 50, so nearness forces a move only if
            // fightRoleMinDistance is 50 or more.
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
            // Speaks when HP drops or starts at 0: 100 to 80 speaks, 80 to 100 does not.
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
