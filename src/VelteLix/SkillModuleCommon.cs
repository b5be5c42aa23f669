/*
 * A plain direct-hit skill. readySkill fires at the role's current fightRole. If that target can
 * no longer be attacked, it drops the target and returns false; otherwise it plays the role's own
 * attack effect and hands this skill to the target with fightDelay through addRecvSkillModule.
 * receiveSkill then runs on the target's module: it subtracts the attacker's skill_hurt,
 * dispatches DEAD and IDLE when hp reaches zero, and plays the attacked effect and playBeiJi.
 * readySkill never searches for a new target; with no fightRole it does nothing and returns true.
 */
using UnityEngine;

namespace VelteLix {
    /// <summary>
    /// 普通技能
    /// </summary>
    public class SkillModuleCommon : SkillModule {
        /// <summary>
        /// Effect played on this role when it is hit; created lazily from the attacker's
        /// attackedEffect and then reused.
        /// </summary>
        private XffectPlayer _xffectPlayer;
        /// <summary>
        /// Effect played on this role when it attacks; created lazily from this skill's
        /// attackEffect.
        /// </summary>
        private XffectPlayer _hitXffectPlayer;

        public SkillModuleCommon() : base() {
        }

        public override void init(Role r) {
            base.init(r);
        }

        /// <summary>
        /// 技能准备
        /// </summary>
        /// <returns>
        /// The skill.
        /// </returns>
        public override bool readySkill() {
            base.readySkill();
            if (role.canAttack == false) {
                return false;
            }
            if (role.fightRole != null) {
                Role f = role.fightRole;
                // A target that can no longer be attacked is dropped and the cast fails.
                if (f.canAttacked == false) {
                    setFightRole(role, null);
                    return false;
                }
                role.lastFightTime[skillIndex - 1] = getTimer();
                // While the role is inside a tower, this effect is not created; once it exists, it
                // is played regardless of tower state.
                if (_hitXffectPlayer == null && !role.tower.isInTower) {
                    string hitXffect = skillBean.attackEffect;
                    if (hitXffect != string.Empty) {
                        _hitXffectPlayer = role.sprite.addXffectComponent();
                        if (_hitXffectPlayer != null) {
                            _hitXffectPlayer.effectName = hitXffect;
                            _hitXffectPlayer.bondTransform = role.sprite.getTransform();
                            _hitXffectPlayer.offset = new Vector3(0, role.sprite.getCenterY(), 0);
                            _hitXffectPlayer.isMoveEffect = true;
                            _hitXffectPlayer.init();
                        }
                    }
                }

                if (_hitXffectPlayer != null) {
                //接上覆盖，清空上一次技能，重新播发
                    _hitXffectPlayer.play();
                }

                // Hands this skill and fightDelay to the target; the damage itself is dealt in the
                // target module's receiveSkill.
                f.addRecvSkillModule(role, skillIndex, skillBean.fightDelay);
                role.lastFightTime[skillIndex - 1] = getTimer();
                role.fight(f.sprite.rolePosition, skillBean.skillName, true, true);
            }
            return true;
        }

        /// <summary>
        /// 受到技能 
        /// </summary>
        /// <param name='activeRole'>
        /// 角色
        /// </param>
        /// <param name='skillIndex'>
        /// 技能Index
        /// </param>
        /// <param name='delay'>
        /// 技能持续时间
        /// </param>
        public override void receiveSkill(Role activeRole, int skillIndex, float delay) {
            base.receiveSkill(activeRole, skillIndex, delay);
            if (activeRole == null || role == null)
                return;
            SkillModule sm = activeRole.getSkillModule(skillIndex);
            // The magic-immunity check is skipped when the attacker has no module for this index.
            if (sm != null) {
                if (role.xml.isMagicUseless && sm.skillBean.magicHit)
                    return;
            }
            role.setHP(activeRole, sm, role.hp - sm.skillBean.skill_hurt);
            // At zero hp the role is sent DEAD, then IDLE, and then its own fight target is
            // cleared, in that order.
            if (role.hp == 0) {
                //走死亡
                events = new Events();
                events.type = Events.DEAD;
                events.data.put("role", role);
                dispatch(events);

                //走发呆
                events = new Events();
                events.type = Events.IDLE;
                events.data.put("role", role);
                dispatch(events);

                //士兵清空攻击目标
                setFightRole(role, null);
            }

            if (_xffectPlayer == null) {
                SkillModule s = activeRole.getSkillModule(skillIndex);
                if (s != null && s.skillBean.attackedEffect != string.Empty) {
                    _xffectPlayer = role.sprite.addXffectComponent();
                    if (_xffectPlayer != null) {
                        _xffectPlayer.effectName = s.skillBean.attackedEffect;
                        _xffectPlayer.bondTransform = role.sprite.getTransform();
                        _xffectPlayer.offset = new Vector3(0, role.sprite.getCenterY(), 0);
                        _xffectPlayer.isMoveEffect = true;
                        _xffectPlayer.init();
                    }
                }
            }

            if (_xffectPlayer != null) {
                _xffectPlayer.play();
            }

            //如果不是被子弹消灭掉的角色，那么播放被击特效
            if (!role.isDead) {
                // playBeiJi runs only when the role survived the hit.
                playBeiJi(activeRole);
            }
        }

        public override void dead() {
            base.dead();
        }

        public override void update() {
            base.update();
        }

        /// <summary>
        /// Releases whichever effect players were created.
        /// </summary>
        public override void free() {
            base.free();
            if (_xffectPlayer != null) {
                _xffectPlayer.free();
            }
            if (_hitXffectPlayer != null) {
                _hitXffectPlayer.free();
            }
        }
    }
}
