/*
 * Makes a role blow itself up next to an enemy. init stores the opposite side's list. When
 * readySkill finds a listed role within 1.5 by MathUtil.getSimpleDistance, the role turns to face
 * it, queues its attack animation, sets _boom and hands boom to BatchManager with a short delay.
 * boom damages every listed role within skill_range, using the same distance falloff with a 70%
 * floor, dispatches DEAD for roles at zero HP and frees its own role. The effect it plays is freed
 * by a second BatchManager task.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
    /// <summary>
    /// 士兵自爆
    /// </summary>
    public class SkillModuleArmyZiBao:SkillModule
    {
        //所有要攻击的角色
        private List<Role> _fightRoleList;
        //被攻击时,被攻击人身上的特效
        private XffectPlayer _attackedEffectPlayer;
        //是否已自爆
        private bool _boom;
        public SkillModuleArmyZiBao()
        {
        }

        public override void init(Role r)
        {
            base.init(r);
            if (role.groupName == GameConstants.defence)
            {
                _fightRoleList = CitySceneManager.instance.getAttackerList();
            }
            else
            {
                _fightRoleList = CitySceneManager.instance.getArmyList();
            }
        }
        public override bool readySkill()
        {
            if (!base.readySkill())
            {
                return false;
            }

            // _boom is set as soon as the blast is scheduled, so later readySkill calls during the
            // delay do not queue a second boom.
            if (_boom)
            {
                return false;
            }
            if ((_fightRoleList==null || _fightRoleList.Count == 0))
            {
                return false;
            }
            Vector3 rolePosition = role.sprite.position;
            Role cp;
            int len;
            int i;
            len = _fightRoleList.Count;
            for (i = 0; i < len; i++)
            {
                cp = _fightRoleList[i];
                if (cp == null)
                {
                    continue;
                }
               
                // The test is inclusive, so a role exactly 1.5 away does trigger the blast.
                if (MathUtil.getSimpleDistance(cp.sprite.position, rolePosition) <= 1.5f)
                {                  
                    role.lookAt(cp.sprite.position);
                    role.addAnimationTask(AnimationType.GongJi, 1);
                    _boom = true;
                    // The wait is shortened so the blast lands during the attack animation. A
                    // fightDelay below 0.5 is scaled by 0.8, for example 0.4 gives 0.32, and any
                    // longer fightDelay is capped at 0.5, for example 1.2 gives 0.5.
                    float dt = skillBean.fightDelay;
                    if (dt < 0.5)
                    {
                        dt = dt * 0.8f;
                    }
                    else
                    {
                        dt = 0.5f;
                    }
                    BatchManager.instance.addTask(null, this.boom, dt);
                    return true;
                }
            }
            return false;
        }        
        /// <summary>
        /// Called by BatchManager and ignores its event. Worked example with skill_range 4 and
        /// skill_hurt 100: a role 0.8 away takes 80, and a role 2 away takes the 70 floor.
        /// </summary>
        private void boom(Events evt)
        {
            List<Role> list = null;
            float distance;
            float per;
            float dhp;
            Role tempRole;
            int len;
            Vector3 sitePosition = role.sprite.position;
            //播放攻击时,人身上的特效            
            playAttackedEffect(sitePosition);
            GameUtil.shakeCamera();
            list = _fightRoleList;
            len = list.Count;
            for (int i = 0; i < len; i++)
            {
                tempRole = list[i];
                if (tempRole == null)
                {
                    continue;
                }

                distance = MathUtil.getSimpleDistance(tempRole.sprite.position, sitePosition);
                if (distance > skillBean.skill_range)
                {
                    continue;
                }
                per = 1 - (distance / skillBean.skill_range);
                if (per < 0.7f)
                {
                    per = 0.7f;
                }
                dhp = skillBean.skill_hurt * per;
                tempRole.setHP(role, this, tempRole.hp - dhp);
                if (tempRole.isMain)
                {
                    PushMessageModule.instance.alert("自爆兵爆炸了...");
                }
                if (tempRole.hp == 0)
                {
                    events = new Events();
                    events.type = Events.DEAD;
                    events.data.put("role", tempRole);
                    dispatch(events);
                }
            }    
            // Freeing the role ends the unit after a single blast; unlike the mine skill, this one
            // makes no scene-manager removal call.
            role.free();
            
        }
        public override void receiveSkill(Role activeRole, int skillIndex, float delay)
        {
            
            base.receiveSkill(activeRole, skillIndex, delay);
           
        }
        public override void dead()
        {
            base.dead();
           
        }
        public override void update()
        {
            base.update();
        }

        public override void free()
        {
            base.free();
            // Clearing the list makes any later readySkill exit at the null check.
            _fightRoleList = null;
        }

        /// <summary>
        /// Reuses the attackedEffect setup of the mine skill: it adds an XffectPlayer to the role's
        /// GameObject once, reinitialises it and plays it at pos. It then gives BatchManager a 2f
        /// task that frees the player.
        /// </summary>
        private void playAttackedEffect(Vector3 pos)
        {
            if (role.isDead || role.isFree)
            {
                return;
            }
            if (skillBean.attackedEffect == string.Empty || skillBean.attackedEffect == null)
            {
                return;
            }
            GameObject go = role.sprite.unityGO;

            if (_attackedEffectPlayer == null)
            {
                _attackedEffectPlayer = go.AddComponent<XffectPlayer>();
            }
            if (_attackedEffectPlayer != null)
            {
                _attackedEffectPlayer.effectName = skillBean.attackedEffect;
                _attackedEffectPlayer.offset = Vector3.zero;
                _attackedEffectPlayer.isMoveEffect = false;
                _attackedEffectPlayer.init();
            }
            _attackedEffectPlayer.setPosition(pos);
            _attackedEffectPlayer.play();
            BatchManager.instance.addTask(null, this.playBoomEffectComplete, 2f);

        }

        /// <summary>
        /// Frees the blast effect and clears the field, so a later call would have to add a new
        /// component.
        /// </summary>
        private void playBoomEffectComplete(Events evt)
        {
            if (_attackedEffectPlayer != null)
            {
                _attackedEffectPlayer.free();
                _attackedEffectPlayer = null;
            }
        }
        public override bool activeAIUpdate()
        {
            if (!base.activeAIUpdate())
            {
                return false;
            }


            return true;

        }
        public override bool skillActiveStart()
        {
            base.skillActiveStart();

            return true;
        }
        public override void skillActiveStop()
        {
            base.skillActiveStop();
        }
    }
}
