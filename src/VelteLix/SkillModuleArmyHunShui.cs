/*
 * A ranged skill that keeps its target from moving or attacking for skill_time. On the casting
 * side, activeAIUpdate throttles by fightDelay, reads the module's raycast hit and calls
 * readySkill. readySkill checks a lockout stored in the target's data, records a shot and passes
 * the skill to the target through addRecvSkillModule. It then starts the fight animation and shows
 * a muzzle effect from the QiangKou child. On the receiving side, receiveSkill clears the flags,
 * drops both roles' targets and starts a timer, and update restores the flags once that timer has
 * run out. The two timer fields are used only by the receiving instance, and zero in either one
 * means no effect is running.
 */
using UnityEngine;
namespace VelteLix
{
    /// <summary>
    /// 催眠技能
    /// </summary>
    public class SkillModuleArmyHunShui:SkillModule
    {
        /// <summary>
        /// A pooled effect object created from attackEffect. It is parented to QiangKou while
        /// firing, hidden in skillActiveStop and returned to GamePool in free.
        /// </summary>
        private GameObject _attackGo;
        /// <summary>
        /// A muzzle effect player that is added to QiangKou once and replayed on every shot.
        /// </summary>
        private XffectPlayer _zidanKe;
        /// <summary>
        /// An effect player on the receiving side, built lazily from the attacking module's
        /// attackedEffect.
        /// </summary>
        private XffectPlayer _hunShuiPlayer;
        private LinePath _line;
        //前一个技能受到技能后热程时间
        private float _recvSkillDelay;
        /// <summary>
        /// The getTimer value at which this role received the skill; update resets it to 0 when the
        /// effect ends.
        /// </summary>
        private float _recvSkillStartTime;
        public SkillModuleArmyHunShui()
        {
        }

        public override void init(Role r)
        {
            base.init(r);
        }
        public override bool readySkill()
        {
            if (!base.readySkill())
            {
                return false;
            }
            if (!role.canAttack)
            {
                UnityEngine.Debug.Log("不能攻击别的角色:name:" + role.name + " roleIndex:" + role.roleIndex);
                return false;
            }
            
            Role cpRole = role.fightRole;
            Vector3 checkTargetPosition = targetPosition;
            // lastFightTime is indexed by skillIndex - 1, so skill indices start at 1. Stamping
            // the time here, before the checks below, makes a failed attempt still count against
            // fightDelay in activeAIUpdate.
            role.lastFightTime[this.skillIndex - 1] = getTimer();
            // The muzzle child is looked up by name only once and then kept in QiangKou. Without
            // it there is no origin for the effect, so the cast is refused.
            GameObject go = QiangKou;
            if (go == null)
            {
                go = GameObjectUtil.findChild(role.sprite.unityGO, "QiangKou");
                if (go == null)
                {
                    UnityEngine.Debug.Log("no find qiangKouGo");
                    return false;
                }
                QiangKou = go;
            }
            // When the raycast did not land on a role, getNewNoShotTarget adjusts the target point
            // as seen from the muzzle.
            if (!isGunHitObject)
            {
                checkTargetPosition = getNewNoShotTarget(QiangKou.transform.position, checkTargetPosition);
            }            
            if (cpRole != null)
            {
                // A target that cannot be attacked is dropped from this role and the cast is
                // refused.
                if (!cpRole.canAttacked)
                {
                    setFightRole(role, null);
                    UnityEngine.Debug.Log("fight role can't canAttacked : n:" + cpRole.name + " gn:" + cpRole.groupName + " i:" + cpRole.roleIndex);
                    return false;
                }
                //当前有魂水在战斗
                float tempTime = StringUtil.chgFloat(cpRole.data.get("lastHunShuiTime"));
                // The lockout lasts twice skill_time from the last cast on this target. For
                // example, with skill_time 3 and lastHunShuiTime 10, a cast at 15 is refused (5 <
                // 6) and a cast at 16.5 goes through. A missing entry is read as a time from
                // chgFloat, so the first cast depends on that conversion.
                if (getTimer() - tempTime < skillBean.skill_time * 2)
                {
                    setFightRole(role, null);

                    return false;
                }
                // The stamp sits in the target's data under a shared key, so it blocks every
                // caster of this skill, not just this one.
                cpRole.data.put("lastHunShuiTime", getTimer());
                ShotBean shotBean = new ShotBean();
                shotBean.shotTime = getTimer();
                shotBean.role = role;
                cpRole.fightBean.shotList.Add(shotBean);               
                
                // skill_time is passed as the duration, and the target's module receives it as
                // delay in receiveSkill.
                cpRole.addRecvSkillModule(role, this.skillIndex, skillBean.skill_time);
                role.lastFightTime[this.skillIndex - 1] = getTimer();
                role.fight(checkTargetPosition, skillBean.skillName, true, true);
            }


            
            // The muzzle effect plays even when there is no target role, so a shot at a bare point
            // still returns true.
            playAttackEffect(go.transform.position, checkTargetPosition);

            return true;
        }
        /// <summary>
        /// Runs on the target's own instance of this module. It stops the role, drops both fight
        /// targets, tells listeners the attacker is idle and starts the timer that update checks.
        /// </summary>
        public override void receiveSkill(Role activeRole, int skillIndex, float delay)
        {            
            base.receiveSkill(activeRole, skillIndex, delay);

            if (activeRole == null || role == null)
            {
                return;
            }
            
            // The player is built only once, from the first attacking module with a non-empty
            // attackedEffect; later hits reuse it even if another attacker uses a different effect
            // name.
            if (_hunShuiPlayer == null)
            {
                SkillModule sm = activeRole.getSkillModule(skillIndex);
                if (sm != null)
                {
                    if (sm.skillBean.attackedEffect != string.Empty)
                    {
                        _hunShuiPlayer = role.sprite.addXffectComponent();
                        if (_hunShuiPlayer != null)
                        {
                            _hunShuiPlayer.effectName = sm.skillBean.attackedEffect;
                            _hunShuiPlayer.bondTransform = role.sprite.getTransform();
                            _hunShuiPlayer.isMoveEffect = true;
                            _hunShuiPlayer.init();
                        }
                    }
                }
                
            }
            if (_hunShuiPlayer != null)
            {
                _hunShuiPlayer.play();
            }

            // getTimer is taken as the start and delay as the length. Both must be above zero for
            // update to act on them.
            _recvSkillStartTime = getTimer();
            _recvSkillDelay = delay;
            //初始化
            canMove = false;
            canAttacked = true;
            canAttack = false;
            // Clearing the caster's target together with this role's target stops either side from
            // keeping the other locked as its target during the effect.
            setFightRole(activeRole, null);
            setFightRole(role, null);
            
            
            events = new Events();
            events.type = Events.IDLE;
            events.data.put("role", activeRole);
            dispatch(events);

            role.idle();
            if (role.isMain)
            {
                PushMessageModule.instance.alert("你被催眠了"+delay+"秒...");
            }
            
        }
       
        public override void dead()
        {
            base.dead();
           
        }
        public override void update()
        {
            base.update();
            // Worked example: received at 20 with delay 3, the flags are restored on the first
            // update where getTimer passes 23. Setting both fields back to 0 makes the restore run
            // only once.
            if (_recvSkillStartTime > 0 && _recvSkillDelay > 0)
            {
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

                    if (_hunShuiPlayer != null)
                    {
                        _hunShuiPlayer.stop();
                    }
                }
            }

        }

        public override void free()
        {
            base.free();
            // The effect object goes back to the pool instead of being destroyed, and the field is
            // cleared so it is not returned twice.
            if (_attackGo != null)
            {
                GamePool.instance.gcGameObject(_attackGo);
                _attackGo = null;
            }
            if (_line != null)
            {
                _line.free();
                _line = null;
            }
        }
        //----------------------------------------------------------
        private void playAttackEffect(Vector3 pos, Vector3 targetPos)
        {
            // Needs QiangKou to be set already, which readySkill does before calling this method.
            // It returns early for a dead or freed role or when attackEffect is null or empty.
            if (role.isDead || role.isFree)
            {
                return;
            }
            if (skillBean.attackEffect == string.Empty || skillBean.attackEffect == null)
            {
                return;
            }
            // The pooled object is created once and kept in between shots; skillActiveStop only
            // hides it.
            if (_attackGo == null)
            {
                _attackGo = GamePool.instance.createGameObject(skillBean.attackEffect);
            }
            if (_zidanKe == null)
            {
                _zidanKe = this.QiangKou.AddComponent<XffectPlayer>();
                _zidanKe.effectName = "e_qiangkouzidanke";
                _zidanKe.bondTransform = QiangKou.transform;
                _zidanKe.offset = Vector3.zero;
                _zidanKe.isMoveEffect = true;
                _zidanKe.init();
                
            }

            if (_attackGo == null || _zidanKe == null)
            {
                return;
            }
            if (!_attackGo.activeSelf)
            {
                GameObjectUtil.show(_attackGo);
            }
            if (!QiangKou.activeSelf)
            {
                GameObjectUtil.show(QiangKou);
            }
            // Parenting the effect to the muzzle at local zero and facing it along the muzzle's
            // forward axis makes each shot start from the gun's current pose.
            _attackGo.transform.parent = QiangKou.transform;
            _attackGo.transform.localPosition = Vector3.zero;

            Vector3 lookAt = QiangKou.transform.position + QiangKou.transform.forward;

            _attackGo.transform.LookAt(lookAt);
            _zidanKe.play();
            
        }
        /// <summary>
        /// Decides each AI tick whether and at what to fire. It returns false when throttled, when
        /// the shot type is changing or when the ray hit nothing.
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
                // fightDelay throttle: with fightDelay 1.5 and the last cast at 10, no shot fires
                // until getTimer passes 11.5.
                return false;
            }
            if (role.isChangeShot)
            {
                return false;
            }
            Role hitRole = null;
            hitRole = player.hitRole;
            RaycastHit hitRay;
            hitRay = player.hit;

            Role mainAttacker = CitySceneManager.instance.mainAttacker;

            player.isGunHitObject = false;
            player.targetPosition = hitRay.point;
            // When the ray hit nothing, the skill still fires at the hit point, but the method
            // reports false.
            if (hitRay.transform == null)
            {
                player.readySkill();
                return false;
            }
            //50%的机会就放弃
            if (hitRole != null)
            {
                // A role that was hit is ignored half the time, which turns that tick into a shot
                // at the point.
                float f = MathUtil.random(0f, 1f);
                if (f < 0.5f)
                {
                    hitRole = null;
                }
            }
            if (hitRole != null)
            {
                // When the skill is not marked isFriend and the hit role is in the main attacker's
                // group, the main attacker's target is cleared and nothing fires.
                if (!player.skillBean.isFriend && hitRole.groupName == mainAttacker.groupName)
                {
                    player.isGunHitObject = false;
                    player.setFightRole(mainAttacker, null);
                }
                else
                {
                    float dis = Vector3.Distance(mainAttacker.sprite.position, hitRole.sprite.position);
                    // The skill only fires when the hit role is within armsRange of the main
                    // attacker. The dead check below runs either way.
                    if (player.skillBean.armsRange > dis)
                    {
                        player.isGunHitObject = true;
                        player.setFightRole(mainAttacker, hitRole);
                        player.readySkill();

                    }
                    if (hitRole.hp <= 0)
                    {
                        CitySceneManager.instance.sceneRoleDead(hitRole);
                    }
                }

            }
            else
            {
                // With no role, isGunHitObject stays false, so readySkill sends the shot to the
                // adjusted point.
                player.readySkill();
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
            if (_attackGo != null)
            {
                GameObjectUtil.hide(_attackGo);
            }
        }
    }
}
