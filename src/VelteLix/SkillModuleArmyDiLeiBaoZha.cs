/*
 * Turns its role into a proximity mine aimed at the opposite side. init stores the list of roles
 * that can set it off. On each readySkill, the mine checks whether any listed role is within 1.5
 * by MathUtil.getSimpleDistance and, if so, calls boom at once. boom plays an effect at the mine,
 * shakes the camera and damages every listed role within skill_range, using a distance falloff. It
 * then dispatches DEAD for each role left at zero HP, removes the mine from the scene manager and
 * frees its role. init must run before readySkill, because the list reference is only set there.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
    /// <summary>
    /// 士兵地雷爆炸
    /// </summary>
    public class SkillModuleArmyDiLeiBaoZha:SkillModule
    {
        //所有要攻击的角色
        private List<Role> _fightRoleList;
        //被攻击时,被攻击人身上的特效
        private XffectPlayer _attackedEffectPlayer;
        public SkillModuleArmyDiLeiBaoZha()
        {
        }

        public override void init(Role r)
        {
            base.init(r);
            // A defence-group role takes the attacker list as its targets, and any other group
            // takes the army list; the field stays null until init runs.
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
            // With a null or empty list nothing can set the mine off, so it stays in place and
            // reports no cast.
            if (_fightRoleList==null || _fightRoleList.Count == 0)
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
               
                // The comparison is strict, so a role exactly 1.5 away does not trigger it. The
                // first qualifying entry ends the scan, because boom damages the whole list
                // anyway.
                if (MathUtil.getSimpleDistance(cp.sprite.position, rolePosition) < 1.5f)
                {                   
                    boom();
                    // Returns true only when the mine fired.
                    return true;
                }
            }
            return false;
        }        
        /// <summary>
        /// Damage is scaled by distance from the mine, with a floor, and each hit passes this role
        /// and this module to setHP as the source.
        /// </summary>
        private void boom()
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
                // Worked example with skill_range 4 and skill_hurt 100: at distance 0.8, per is
                // 0.8 and the role takes 80 damage; at distance 2, per is 0.5, raised to 0.7, so
                // the role takes 70. Every role farther out than 30% of the range takes the 70%
                // floor.
                per = 1 - (distance / skillBean.skill_range);
                if (per < 0.7f)
                {
                    per = 0.7f;
                }
                dhp = skillBean.skill_hurt * per;
                tempRole.setHP(role, this, tempRole.hp - dhp);
                if (tempRole.isMain)
                {
                    PushMessageModule.instance.alert("你踩到了一颗地雷...");
                }
                // This is an exact-zero test, so DEAD is only dispatched for roles that setHP
                // leaves at exactly 0.
                if (tempRole.hp == 0)
                {
                    events = new Events();
                    events.type = Events.DEAD;
                    events.data.put("role", tempRole);
                    dispatch(events);
                }
            }
            // Removal and free happen only after the loop, so role.sprite is still readable for
            // the whole damage pass.
            CitySceneManager.instance.removeLandmine(role);            
            role.free();
            
        }

        /// <summary>
        /// Does nothing for a dead or freed mine, or when attackedEffect is null or empty. It adds
        /// an XffectPlayer to the mine's GameObject on first use, then reconfigures, reinitialises
        /// and plays that same player at pos on every call, without movement.
        /// </summary>
        private void playAttackedEffect(Vector3 pos)
        {
            if (role.isDead || role.isFree)
            {
                return;
            }
            if (skillBean.attackedEffect == string.Empty || skillBean.attackedEffect==null)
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
