/*
 * A melee attack that can hit several roles at once. readySkill collects candidates from findRole
 * within moveRange. Roles inside the hit range and the attack animation's angle become targets,
 * with the one at the smallest angle chosen as the main target. Roles that are only within
 * moveRange make the role step toward the closest of them by angle. hits starts a fight task, and
 * hitAniProcessMethod applies damage partway through the animation and advances a combo counter.
 * fightTaskComplete then calls readySkill again, so attacks chain until no target is left or the
 * role is being walked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VelteLix;
namespace VelteLix
{
    public class SkillModuleBaoJi : SkillModule
    {
        /// <summary>
        /// Combo counter advanced once per landed hit. It runs 1, 2, 3, 4 on the same target and
        /// resets when the target changes.
        /// </summary>
        private int _baoJiCount;
        //寻路范围内最靠近的一个角色
        private Role _minAngleRole;
        public SkillModuleBaoJi()
        {
        }
        public override void init(Role r)
        {
            base.init(r);
        }
        /// <summary>
        /// Returns true only when hits was called. A false result can still have started a short
        /// walk through moveRangeFind.
        /// </summary>
        public override bool readySkill()
        {
            base.readySkill();
            if (!role.canAttack)
            {
                UnityEngine.Debug.Log("不能攻击别的角色:name:" + role.name + " roleIndex:" + role.roleIndex);
                return false;
            }
            if (role.isDead || role.isFree)
            {
                UnityEngine.Debug.Log("baoji role is dead");
                return false;
            }
		
            if (role.fightRole != null)
            {
                // The target is dropped when it is dead or freed, or when this role is
                // walking under player control.
                if ((role.fightRole.isDead || role.fightRole.isFree) || role.isActiveWalking())
                {
                    setFightRole(role, null);
                }
            }
            List<Role> roleList, moveRangeFindList;
            Role r, minAngleRole;
            int len, i;
            Vector3 towerPosition, roleLookAt;
            float angle = 0;
            float distance;
            float angleOffset = 0.5f;
            roleLookAt = GameUtil.getRoleLookAt(role);
            towerPosition = role.sprite.position;
            minAngleRole = null;
            roleList = new List<Role>();
            //移动范围内找到的角色
            moveRangeFindList = new List<Role>();
            float hitRange;
            string aniName = role.getLinkAniName(AnimationType.GongJi);
            string aniLinkName = role.sprite.getPlayAniLinkName(aniName);
            // The allowed angle comes from the attack animation currently linked to GongJi, so
            // different animations cover different arcs.
            float checkAngle = GameUtil.getAttackAniAngle(aniLinkName);
            //搜索移动范围内的角色
            List<Role> findList = findRole(role.groupName, towerPosition, skillBean.moveRange,false);
            // Each candidate is stamped with its angle in r.data, and those stamps are what the
            // minimum-angle comparisons below read.
            len = findList.Count;
            for (i = 0; i < len; i++)
            {
                r = findList[i];
                if (r == null)
                {
                    continue;
                }
                if (!r.isHaveAttackSkill())
                {
                    continue;
                }
                if (r.xml.isFly && !skillBean.canAttackFly)
                {
                    continue;
                }
                Vector3 tp = r.sprite.position;
                Vector3 rp = tp - towerPosition;
                angle = 180f;
                // A role at the same x and z position keeps angle 180 and skips the arc test.
                if (rp.x != 0 || rp.z != 0)
                {
                    angle = Mathf.Abs(MathUtil.angle(roleLookAt, rp));
                    if (angle > checkAngle)
                    {
                        // A role outside the arc is still kept when its angle is at most 80 and it
                        // is within 0.5 on both x and z. For example, with checkAngle 60, a role
                        // at angle 70 and offset (0.3, 0, 0.4) is kept, and one at offset (0.6, 0,
                        // 0.2) is dropped.
                        if (!(angle <= 80 && Mathf.Abs(rp.x) <= angleOffset && Mathf.Abs(rp.z) <= angleOffset))
                        {
                            continue;
                        }
                    }
                }
                hitRange = GameUtil.getTowerHitRange(r, skillBean.armsRange);
                distance = MathUtil.distanceXZ(tp, towerPosition);
                // Roles beyond the tower-adjusted hit range but within moveRange are set aside as
                // walk targets and are not attacked this turn.
                if (distance > hitRange && distance <= skillBean.moveRange)
                {
                    UnityEngine.Debug.Log(distance + " hitRange:" + hitRange + " moveRange:" + skillBean.moveRange +" armsRange:"+ skillBean.armsRange);
                    moveRangeFindList.Add(r);
                    r.data.put("angle", angle);
                    continue;
                }                
                // Keeps the smallest angle seen, so the role most directly in front becomes the
                // main target; on a tie, the first one found is kept.
                if (minAngleRole == null || ((float)(minAngleRole.data.get("angle")) > angle))
                {
                    minAngleRole = r;
                    minAngleRole.data.put("angle", angle);
                }
                roleList.Add(r);
            }
            // With nothing in reach, an existing fight target is attacked alone. Without one, the
            // role may step toward a walk target and the cast fails.
            if (roleList.Count == 0)
            {
                if (role.fightRole != null)
                {
                    roleList.Add(role.fightRole);
                    minAngleRole = role.fightRole;
                }
                else
                {
                    if (moveRangeFindList.Count > 0)
                    {
                        moveRangeFind(moveRangeFindList);
                    }
                    return false;
                }
            }
            // An existing fight target always overrides the smallest-angle pick as the main
            // target.
            if (role.fightRole != null)
            {
                minAngleRole = role.fightRole;
            }
            hits(roleList, minAngleRole);
            return true;
        }
        /// <summary>
        /// Picks the stored role with the smallest angle, then walks up to 2.5 toward it along a
        /// ray in steps of 0.5, stopping before the first point that cannot be walked on. For
        /// example, if 0.5 and 1.0 are walkable and 1.5 is not, the role walks to 1.0. If even 0.5
        /// is blocked, the role stays where it is.
        /// </summary>
        private void moveRangeFind(List<Role> moveRangeFindList)
        {
            if (moveRangeFindList == null)
            {
                return;
            }
            int len = moveRangeFindList.Count;
            Role minAngleRole = null;
            Role r;
            float ang;
            for (int i = 0; i < len; i++)
            {
                r = moveRangeFindList[i];
                if (r == null)
                {
                    return;
                }
                ang = (float)(r.data.get("angle"));
                if (minAngleRole == null || ((float)(minAngleRole.data.get("angle")) > ang))
                {
                    minAngleRole = r;
                }
            }
            if (minAngleRole == null)
            {
                return;
            }
            Vector3 dir = minAngleRole.sprite.position - role.sprite.position;
            
            Ray ray = new Ray(role.sprite.position, dir);
            Vector3 targetPos = role.sprite.position;
            Vector3 pos;
            for (float dis = 0.5f; dis <= 2.5f; dis+= 0.5f)
            {
                pos = ray.GetPoint(dis);
                if (AStarManager.instance.isWalkable(pos))
                {
                    targetPos = pos;
                }
                else
                {
                    break;
                }
            }
            if (MathUtil.comparePosition(targetPos, role.sprite.position))
            {
                return;
            }
            role.walk(targetPos, true);
        }
        /// <summary>
        /// Starts one attack at the main target: it stamps lastFightTime, attaches the completion
        /// and hit callbacks to the fight task with the target list in its data, turns the role to
        /// face the target and pushes it forward.
        /// </summary>
        private void hits(List<Role> roleList, Role minAngleRole)
        {

            if (roleList == null || roleList.Count == 0 || minAngleRole == null)
            {
                return;
            }
            if (role.fightRole == null)
            {
                if (!minAngleRole.isDead && !minAngleRole.isFree && !role.isActiveWalking())
                {
                    setFightRole(role, minAngleRole);
                }
            }
            // The stamp is taken before the range check, so an attack aborted for range still
            // counts toward fightDelay.
            role.lastFightTime[this.skillIndex - 1] = getTimer();
            RoleTask roleTask;
            float distance = MathUtil.distanceXZ(minAngleRole.sprite.position, role.sprite.position);
            // A lone target beyond its tower-adjusted hit range aborts the attack. With several
            // targets, the attack goes ahead even when the main target is out of range.
            if (roleList.Count == 1 && distance > GameUtil.getTowerHitRange(minAngleRole, skillBean.armsRange))
            {
                UnityEngine.Debug.Log("over range : " + skillBean.armsRange + " distance:" + distance);
                return;
            }
            // The main target is kept so hitAniProcessMethod can tell setBaoJiCount whether the
            // target changed.
            _minAngleRole = minAngleRole;
            roleTask = role.fight(minAngleRole.sprite.position, skillName, true, false);
            roleTask.completeMethod = fightTaskComplete;
            roleTask.data.put("roleList", roleList);

            string aniName = AnimationType.GongJi;
            string clipName = role.getLinkAniName(aniName);
            string aniLinkName = role.sprite.getPlayAniLinkName(clipName);
            float hitPercent = GameUtil.getAttackAniPercent(aniLinkName);
            
            // hitPercent is where the hit frame sits in the attack animation, and damage is
            // applied only when the animation reaches it.
            roleTask.setAniProcessMethod(this.hitAniProcessMethod, hitPercent, false);
            role.lookAt(minAngleRole.sprite.position);
            float addForcePower;
            // The forward lunge is 3 for an ordinary target and 6 for a tower or a role inside
            // one, applied as an instant velocity change.
            if (!minAngleRole.tower.isTower && !minAngleRole.tower.isInTower)
            {
                addForcePower = 3;
            }
            else
            {
                addForcePower = 6;
            }
            role.rigidBody.AddForce(role.sprite.getTransform().forward * addForcePower, ForceMode.VelocityChange);
        }
        /// <summary>
        /// Runs at the hit frame of the animation. It gives up when the role's current task is no
        /// longer the task that scheduled it or belongs to another skill, so stale callbacks deal
        /// no damage.
        /// </summary>
        private void hitAniProcessMethod(Events evt)
        {
            if (evt == null || evt.data == null)
            {
                return;
            }
            RoleTask roleTask;
            List<Role> roleList, hitRoleList;
            Vector3 position;
            try
            {
                roleTask = (RoleTask)evt.data.get("task");
                RoleTask checkRoleTask = role.getCurrentTask();
                if (checkRoleTask != roleTask)
                {
                    return;
                }
                if (roleTask.skillName != skillName)
                {
                    UnityEngine.Debug.Log("no same skill task: task.skillName:" + roleTask.skillName + " this.skillName:" + skillName);
                    return ;
                }
                roleList = (List<Role>)roleTask.data.get("roleList");
                if (roleList == null || roleList.Count == 0)
                {
                    return;
                }
                position = role.sprite.position;

                hitRoleList = new List<Role>();
                Role hitRole;
                for (int i = 0; i < roleList.Count; i++)
                {
                    hitRole = roleList[i];
                    if (hitRole == null)
                    {
                        continue;
                    }
                    if (hitRole.sprite == null || hitRole.sprite.unityGO == null)
                    {
                        continue;
                    }
                    // Every listed target that still has a sprite and GameObject takes the full
                    // skill_hurt, with no falloff by distance.
                    hitRole.setHP(this.role, this, hitRole.hp - skillBean.skill_hurt);
                    // When a target dies, this role's fight target is cleared. setBaoJiCount then
                    // sees the main target differ from a null fight role and restarts the count at
                    // 1.
                    if (hitRole.hp == 0f)
                    {
                        events = new Events();
                        events.type = Events.DEAD;
                        events.data.put("role", hitRole);
                        dispatch(events);
                        setFightRole(this.role, null);
                    }
                    hitRoleList.Add(hitRole);
                }

                setBaoJiCount(_minAngleRole);
                AniBoomPlayerManager.instance.boom(this.role, position, hitRoleList, skillBean.armsRange);
                // The JianQi effect plays only when clip index 0 of the GongJi animation is the
                // one playing.
                int aniPlayClipIndex = role.sprite.getPlayClipIndex(role.getLinkAniName(AnimationType.GongJi));
                if (aniPlayClipIndex == 0)
                {
                    role.playJianQi();
                }

                string name = string.Empty;
                // Only counts 1 to 3 get a floating label; the fourth hit in a row shows none.
                if (this.getBaoJiCount() == 1)
                {
                    name = "一";
                }
                else if (this.getBaoJiCount() == 2)
                {
                    name = "二";
                }
                else if (this.getBaoJiCount() == 3)
                {
                    name = "三";
                }
                if (name != string.Empty)
                {
                    GameUtil.playNumberEffect(name, role.sprite.position, 2f, null, true);
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.Log(e.Message + "\n" + e.StackTrace);
            }
        }
        /// <summary>
        /// Plays the hit reaction unless the role is dead, and drops its own target when it cannot
        /// attack back.
        /// </summary>
        public override void receiveSkill(Role activeRole, int skillIndex, float delay)
        {
            base.receiveSkill(activeRole, skillIndex, delay);
            if (activeRole == null || role == null)
            {
                return;
            }
            if (!role.isDead)
            {
                playBeiJi(activeRole);
            }
            if (!role.canAttack)
            {
                setFightRole(role, null);
                return;
            }
        }
        public override void dead()
        {
            base.dead();
        }

        public override void update()
        {
            base.update();
        }

        /// <summary>
        /// Turns the role toward the target and adds a one-point path task that stops 0.1 short of
        /// it along the look direction.
        /// </summary>
        public void addWalkTask(List<Role> roleList,Role minAngleRole)
        {
            if (minAngleRole == null)
            {
                return;
            }
            UnityEngine.Debug.Log("addWalkTask ======");
            role.lookAt(minAngleRole.sprite.position);
            Vector3 look,targetPos;

            float distance = Vector3.Distance(minAngleRole.sprite.position,role.sprite.position)-0.1f;
            look = GameUtil.getDirDistancePos(GameUtil.getRoleLookAt(role), distance);
            targetPos = role.sprite.position + look;
            List<Vector3> target = new List<Vector3>();
            target.Add(targetPos);
            role.addPathTask(target,false);
        }
        /// <summary>
        /// Chains attacks: when a fight task finishes, the current task is marked pausable and
        /// readySkill runs again, unless the role is being walked.
        /// </summary>
        private void fightTaskComplete(Events evt)
        {
            RoleTask roleTask = role.getCurrentTask();
            if (roleTask != null)
            {
                roleTask.canPause = true;
            }
            if (role.isActiveWalking())
            {
                UnityEngine.Debug.Log("is active walking");
                return;
            }
            readySkill();

        }
        /// <summary>
        /// Throttles by fightDelay and stamps lastFightTime before any other check, so a skipped
        /// tick still restarts the interval.
        /// </summary>
        public override bool activeAIUpdate()
        {
            if (!base.activeAIUpdate())
            {
                return false;
            }
            SkillModule player = this;
            //发射间隔未到
            if (getTimer() - role.lastFightTime[this.skillIndex - 1] < skillBean.fightDelay)
            {
                return false;
            }

            role.lastFightTime[this.skillIndex - 1] = getTimer();
            RoleTask roleTask = role.getCurrentTask();
            if (roleTask != null)
            {
                // An attack from this skill that is still running is not interrupted by a new one.
                if (roleTask.skillName == this.skillName)
                {
                    return false;
                }
            }
            if (role.isActiveWalking())
            {
                //35度范围，可能有敌人，继续攻击，否则停下移动
                if (!isHaveMinAngleFightRole(35f))
                {
                    return false;
                }
                // While the role is being walked, attacking is re-enabled only when
                // isHaveMinAngleFightRole finds a role in a 35-degree arc.
                canAttack = true;
                role.canAttack = true;
            }

            
            player.readySkill();

            return true;

        }
        /// <summary>
        /// Worked sequence on a single target: 0 to 1, 1 to 2, 2 to 3, 3 to 4, and then, because 4
        /// is above 3, it resets to 0 and becomes 1. A new target resets it so that it also becomes
        /// 1.
        /// </summary>
        public void setBaoJiCount(Role fightRole)
        {
            if (fightRole != role.fightRole)
            {
                _baoJiCount = 0;
            }
            if (_baoJiCount > 3)
            {
                _baoJiCount = 0;
            }
            _baoJiCount++;
        }
        public int getBaoJiCount()
        {
            return _baoJiCount;
        }
        public override void free()
        {
            base.free();
        }
    }
}
