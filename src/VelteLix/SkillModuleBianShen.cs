/*
 * Changes the appearance of a target for skill_time. On the casting side, readySkill takes the
 * current fight target or, in some cases, the lowest-HP role from findRole. It starts the fight
 * animation, hands the skill to that target through addRecvSkillModule and clears its own target.
 * On the receiving side, receiveSkill swaps the skin to "R_Zhu", sets speed to 3, blocks attacking
 * and starts a timer. update restores the skin and speed from oldSpeed and lets the role attack
 * again. Roles whose xml marks them isMagicUseless ignore the skill when the caster's skill has
 * magicHit.
 */
using System.Collections.Generic;
using UnityEngine;
namespace VelteLix
{
    public class SkillModuleBianShen:SkillModule
    {
        /// <summary>
        /// Receive effect, built once from the caster's attackedEffect and placed at the role's
        /// vertical center.
        /// </summary>
        private XffectPlayer _xffectPlayer;
        //前一个技能受到技能后热程时间
        private float _recvSkillDelay;
        /// <summary>
        /// getTimer value at which the change began; 0 together with _recvSkillDelay means no
        /// change is active.
        /// </summary>
        private float _recvSkillStartTime;
        public SkillModuleBianShen()
        {
        }

        public override void init(Role r)
        {
            base.init(r);
        }
        public override bool readySkill()
        {
            base.readySkill();
            List<Role> roleList;
            Role fightRole;
            fightRole = null;
            // An existing target is used as is. Without one, a search only runs for roles outside
            // the ogre group, for skills that can attack towers, or in a city fight.
            if(role.fightRole!=null)
            {
                fightRole = role.fightRole;
            }
            else if (role.groupName != GameConstants.ogre || skillBean.canAttackTower || role.tower.isCityFight)
            {
                //搜索血量最少的敌人
                int i, len;
                Role tempRole, minAngleHPRole;
                minAngleHPRole = null;
                roleList = findRole(role, skillBean, false);
                len = roleList.Count;
                for (i = 0; i < len; i++)
                {
                    tempRole = roleList[i];
                    if (tempRole == null)
                    {
                        continue;
                    }
                    if (minAngleHPRole == null)
                    {
                        minAngleHPRole = tempRole;
                    }
                    // Strict greater-than keeps the first role found among equal HP values.
                    if (minAngleHPRole.hp > tempRole.hp)
                    {
                        minAngleHPRole = tempRole;
                    }
                }
                fightRole = minAngleHPRole;
            }
            // readySkill returns true even when no target was found and nothing was cast.
            if (fightRole != null)
            {
                role.lastFightTime[this.skillIndex - 1] = getTimer();
                role.fight(fightRole.sprite.rolePosition, skillBean.skillName, true, true);
                // skill_time reaches the target's module as delay in receiveSkill.
                fightRole.addRecvSkillModule(role, skillIndex, skillBean.skill_time);
                role.setFightRole(null);
                events = new Events();
                events.type = Events.IDLE;
                events.data.put("role", role);
                dispatch(events);
            }

            return true;
        }        
        public override void receiveSkill(Role activeRole, int skillIndex,float delay)
        {
            base.receiveSkill(activeRole, skillIndex, delay);
            if (activeRole == null || role == null)
            {
                return;
            }
            SkillModule sm = activeRole.getSkillModule(skillIndex);
            if (sm != null)
            {
                // An isMagicUseless role ignores a magicHit skill entirely: no effect, skin or
                // timer.
                if (role.xml.isMagicUseless)
                {
                    if (sm.skillBean.magicHit)
                    {
                        return;
                    }
                }

            }
            if (_xffectPlayer == null)
            {
                if (sm != null)
                {
                    if (sm.skillBean.attackedEffect != string.Empty)
                    {
                        _xffectPlayer = role.sprite.addXffectComponent();
                        if (_xffectPlayer != null)
                        {
                            _xffectPlayer.effectName = sm.skillBean.attackedEffect;
                            _xffectPlayer.bondTransform = role.sprite.getTransform();
                            // The effect follows the role's transform, raised to its center
                            // height.
                            _xffectPlayer.offset = new Vector3(0,role.sprite.getCenterY(),0);
                            _xffectPlayer.isMoveEffect = true;
                            _xffectPlayer.init();
                        }
                    }
                }
                
            }
            if (_xffectPlayer != null)
            {
                _xffectPlayer.play();
            }

            _recvSkillStartTime = getTimer();
            _recvSkillDelay = delay;
            //初始化
            canMove = true;
            // Unlike the sleep skill, the role can still move, only at speed 3, but it cannot
            // attack.
            canAttacked = true;
            canAttack = false;
            setFightRole(activeRole, null);
            setFightRole(role, null);
            // The skin and speed are undone in update through rollbackSkin and oldSpeed, so
            // neither should be overwritten while the change is running.
            role.changeSkin("R_Zhu",null);
            role.speed = 3f;
            role.idle();
            events = new Events();
            events.type = Events.IDLE;
            events.data.put("role", activeRole);
            dispatch(events);
            events = new Events();
            events.type = Events.IDLE;
            events.data.put("role", role);
            dispatch(events);

        }
        public override void dead()
        {
            base.dead();
           
        }
        public override void update()
        {
            base.update();
            // Either field being 0 means there is nothing to time. For example, a change received
            // at 20 with delay 5 is undone on the first update after 25.
            if (_recvSkillStartTime == 0 || _recvSkillDelay == 0)
            {
                return;
            }
            if (getTimer() - _recvSkillStartTime > _recvSkillDelay)
            {
                canMove = true;
                canAttacked = true;
                canAttack = true;
                Events se = new Events();
                se.type = Events.IDLE;
                se.data.put("role", role);
                dispatch(se);
                _recvSkillStartTime = 0;
                _recvSkillDelay = 0;
                // Restores the earlier skin and oldSpeed, then zeroes both fields so the restore
                // runs only once.
                role.rollbackSkin();
                role.speed = role.oldSpeed;
                // This replays the effect on restore when the effect exists. The effect is
                // null when the attacker had no attackedEffect.
                if (_xffectPlayer != null)
                {
                    // The receive effect is played again when the change ends.
                    _xffectPlayer.play();
                }
            }
        }

        public override void free()
        {
            base.free();
            // Frees the effect player, but the field keeps its reference after this call.
            if (_xffectPlayer != null)
            {
                _xffectPlayer.free();
            }
        }
    }
}
