/*
 * Three gun skills built on SkillModule share one cycle. activeAIUpdate reads the module's hit and
 * hitRole, picks a fight role through setFightRole, sets isGunHitObject and calls readySkill.
 * readySkill stamps role.lastFightTime[skillIndex-1], finds and caches the QiangKou child object,
 * applies damage, plays effects and may send a pooled arms object along a path.
 * SkillModuleGunHuoJianDan damages every role near the impact point only when its SinPath
 * projectile arrives; the other two apply flat skill_hurt at once when isGunHitObject is set.
 * fightDelay, measured against lastFightTime, spaces the shots, and _lastShowEffectTime limits how
 * often a new projectile is spawned.
 */
using UnityEngine; 
using System.Collections.Generic;
 

namespace VelteLix
{
    /// <summary>
    /// Gun skill whose shot launches a SinPath projectile from QiangKou to the target; damage is
    /// dealt later, in arriveMethod, to roles within skill_range of the landing point.
    /// </summary>
    public class SkillModuleGunHuoJianDan : SkillModule
    {
        private XffectPlayer 	_attackedEffectPlayer;
        private XffectPlayer 	_attackEffectPlayer;  
        /// <summary>
        /// Path currently carrying _armsGo; replaced on each new throw and registered with
        /// arriveMethod as its arrival callback.
        /// </summary>
        private SinPath			_line;
        /// <summary>
        /// Pooled projectile object from GamePool, returned with gcGameObject before a replacement
        /// is created.
        /// </summary>
        GameObject _armsGo;
        /// <summary>
        /// Time of the last projectile launch. Calls within 2 seconds of it still run role.fight
        /// but start no new path, so they cause no area damage.
        /// </summary>
        private float 			_lastShowEffectTime;
       

        public SkillModuleGunHuoJianDan()
        {
        }

        override public void init(Role r)
        {
            base.init(r);
            
        }
          
        /// <summary>
        /// Returns false if the base refuses, the role cannot attack or no QiangKou child exists.
        /// Otherwise it plays role.fight toward targetPosition and, subject to the 2-second limit,
        /// launches the projectile and the attack effect. It returns true even when that limit
        /// suppresses the launch.
        /// </summary>
        public override bool readySkill()
        {
            if (!base.readySkill())
            {
                return false;
            }
            
            // Aborts before lastFightTime is written, so a role that cannot attack does not start
            // its cooldown. The log text reports the role name and index.
            if(!role.canAttack)
            {
                Debug.Log("不能攻击别的角色:name:" + role.name + " roleIndex:" + role.roleIndex );
                return false;
            }
            Vector3 targetPos = this.targetPosition; 
            
            
            
            // The cooldown starts here, so it is already running if the QiangKou lookup below
            // fails.
            role.lastFightTime[skillIndex-1] = getTimer();
            
              
            // QiangKou is kept on the module, so the name search in role.sprite.unityGO runs only
            // until the child has been found once.
            GameObject qiangKouGo = QiangKou;
            
            if(qiangKouGo == null)
            { 
                qiangKouGo = GameObjectUtil.findChild(role.sprite.unityGO, "QiangKou");
                if (qiangKouGo == null)
                {
                    Debug.Log("no find qiangKouGo");
                    return false;
                }
                QiangKou = qiangKouGo;
            }
            
            role.lastFightTime[skillIndex-1] = getTimer();
            role.fight(targetPos, skillBean.skillName, true, true);
            // Example: a launch at t=10 sets the stamp to 10. A call at 11.5 gives 1.5, which is
            // not above 2, so it spawns nothing; a call at 12.1 launches again.
            if (getTimer() - _lastShowEffectTime > 2)
            {
                _lastShowEffectTime = getTimer();
             
                if (skillBean.isThrow)
                {
                    // Only one path and one projectile are held at a time; an earlier one is freed
                    // before the new launch.
                    if(_line!=null)
                    {
                        _line.free();
                        _line = null;
                    }
                    
                    if (_armsGo != null)
                    {
                        VelteLix.GamePool.instance.gcGameObject(_armsGo);
                        _armsGo = null;
                    }
                    // The projectile prefab is named by skillBean.arms.
                    _armsGo = VelteLix.GamePool.instance.createGameObject(skillBean.arms);
                    GameObjectUtil.show(_armsGo);
                    
                    _armsGo.transform.position = qiangKouGo.transform.position;
                    // The path ends at the target captured at the start of this call.
                    Vector3 t = new Vector3(targetPos.x, targetPos.y, targetPos.z);
                    _line = new SinPath();
                    _line.arriveMethod = new Dispatcher.Method(arriveMethod);
                    
                    _line.start(qiangKouGo.transform.position, t, _armsGo, skillBean.armsSpeed, 5, false);
                }
                playAttackEffect(qiangKouGo.transform.position, targetPos);
            }
            return true;
        }

        /// <summary>
        /// Arrival handler. It ignores a null event or null data. It takes the impact point from
        /// the event's "targetPosition" entry when present, otherwise from the module's current
        /// targetPosition. It then plays the hit effect, shakes the camera, damages nearby roles
        /// and forwards the event to the role's AI.
        /// </summary>
        void arriveMethod(Events evt)
        {
            List<Role> roles = null;
            if (evt == null || evt.data == null)
            {
                return;
            }

            Vector3 targetPos;
            if (evt.data.contains("targetPosition"))
            {
                targetPos = (Vector3)evt.data.get("targetPosition");
            }
            else
            {
                targetPos = this.targetPosition;
            }

            playAttackedEffect(targetPos);
            GameUtil.shakeCamera();

             
                // Candidates come from findRangeFightRole; each one is still filtered by distance
                // below.
                roles = findRangeFightRole(true);
         
            int len = roles.Count;
            for (int i = 0; i < len; i++)
            {
                Role r = roles[i];
                if (r == null)
                {
                    continue;
                }
                // Roles without an attack skill are skipped, and so are roles whose gun's shop
                // entry has the ai value "FightRoleHuoJianAI".
                if (!r.isHaveAttackSkill())
                {
                    continue;
                }
                string s = r.gunGoodsID;
                // The gun is looked up by gunGoodsID in the shop goods map; a missing entry is
                // logged and the role is skipped.
                ShopGoodsListBean sb = (ShopGoodsListBean)VelteLix.GameData.shopGoodsListXMLMap.get(s);
                if (sb == null)
                {
                    Debug.Log("gun is null:" + s);
                    continue;
                }
                if (sb.ai == "FightRoleHuoJianAI")
                {
                    continue;
                }
                // rPos is a local copy raised by bodyHeight, so distance is measured from body
                // height and the sprite itself is not moved.
                Vector3 rPos = r.sprite.position;
                rPos.y += GameConstants.bodyHeight;
                float distance = MathUtil.getSimpleDistance(rPos, targetPos);
                if (distance > skillBean.skill_range)
                {
                    continue;
                }
                // Falloff example with skill_range 10 and skill_hurt 100: at distance 2, t=0.8 and
                // power=80; at distance 5, t=0.5 is raised to 0.7, so power=70. Distance equal to
                // the range passes the check above and also gets 0.7.
                float t = 1 - distance / skillBean.skill_range;
                if (t < 0.7f)
                {
                    t = 0.7f;
                }
                float power = skillBean.skill_hurt * t;
                // setHP receives the attacker and this module along with the reduced hp.
                r.setHP(role, this, r.hp - power);
                 
              
                // Records the hit time and attacker in the target's shot list.
                ShotBean shotBean = new ShotBean();
                shotBean.shotTime = getTimer();
                shotBean.role = role;
                r.fightBean.shotList.Add(shotBean);
                r.addRecvSkillModule(role, skillIndex, skillBean.fightDelay);
                // A DEAD event carrying the role under "role" is dispatched when hp is 0 after
                // setHP.
                if (r.hp == 0)
                {
                    events = new Events();
                    events.type = Events.DEAD;
                    events.data.put("role", r);
                    dispatch(events);
                }
            }


            // The role's AI gets the same arrival event after damage is applied.
            if (role.ai != null)
            {
                role.ai.throwArmsArrive(evt);
            }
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


        /// <summary>
        /// Base cleanup runs first, then the effect players and the path are released and the
        /// projectile reference is cleared.
        /// </summary>
        override public void free()
        {
            base.free();
            if (this._attackedEffectPlayer != null)
            {
                this._attackedEffectPlayer.free();
                this._attackedEffectPlayer = null;
            }
            if (this._attackEffectPlayer != null)
            {
                this._attackEffectPlayer.free();
                this._attackedEffectPlayer = null;
            } 
            if (_line != null)
            {
                _line.free();
                _line = null;
            }
             _armsGo = null;
        }

        /// <summary>
        /// Skipped when the owner is dead or freed, or when attackedEffect is null or empty. One
        /// XffectPlayer is added to the role's object on first use and reused after that. Each call
        /// reassigns its effect name and calls init before positioning and playing it.
        /// </summary>
        void playAttackedEffect(Vector3 pos)
        {

            if (this.role.isDead || this.role.isFree)
            {
                return;
            }

            if (skillBean.attackedEffect == string.Empty || skillBean.attackedEffect == null)
            {
                return;
            }
            GameObject g = role.sprite.unityGO;
            if (this._attackedEffectPlayer == null)
            {
                this._attackedEffectPlayer = g.AddComponent<XffectPlayer>();
            }
            if (this._attackedEffectPlayer != null)
            {
                _attackedEffectPlayer.effectName = skillBean.attackedEffect;
                _attackedEffectPlayer.offset = Vector3.zero;
                _attackedEffectPlayer.isMoveEffect = false;
                _attackedEffectPlayer.init();
            }
            _attackedEffectPlayer.setPosition(pos);
            _attackedEffectPlayer.play();
        }

        /// <summary>
        /// Works like playAttackedEffect but uses its own player, configured from attackEffect, and
        /// also sets targetPos so the effect runs from the muzzle to the target.
        /// </summary>
        void playAttackEffect(Vector3 pos, Vector3 targetPos)
        {

            if (this.role.isDead || this.role.isFree)
            {
                return;
            }
            if (skillBean.attackEffect == string.Empty || skillBean.attackEffect == null)
            {
                return;
            }
            GameObject g = role.sprite.unityGO;
            if (this._attackEffectPlayer == null)
            {
                this._attackEffectPlayer = g.AddComponent<XffectPlayer>();
            }
            if (this._attackEffectPlayer != null)
            {
                _attackEffectPlayer.effectName = skillBean.attackEffect;
                _attackEffectPlayer.offset = Vector3.zero;
                _attackEffectPlayer.isMoveEffect = false;
                _attackEffectPlayer.init();
            }

            _attackEffectPlayer.setPosition(pos);
            _attackEffectPlayer.setTargetPosition(targetPos);
            _attackEffectPlayer.play();
        }

        /// <summary>
        /// AI tick. After the base check and the cooldown, it aims at the module's raycast hit
        /// point. If nothing was hit, it still fires and returns false. A hit role in mainHero's
        /// group, when the skill is not isFriend, clears the fight role without firing. Otherwise
        /// it fires only when the role is within armsRange. With no hit role it fires at the point.
        /// </summary>
        public override bool activeAIUpdate()
        {
            if (!base.activeAIUpdate())
            {
                return false;
            }
            // Example: with fightDelay 1.5 and a last shot at 10, every tick before 11.5 returns
            // false.
            if (getTimer() - role.lastFightTime[skillIndex - 1] < skillBean.fightDelay)
            {
                return false;
            }
            
            
            
            RaycastHit h;
            Role hitRole = null;
            Role mainHero = null; 
            SkillModule sm = this; 
            hitRole = sm.hitRole;
            h = sm.hit;
            // The attacker passed to setFightRole is CitySceneManager's mainAttacker, not
            // this.role.
            mainHero = CitySceneManager.instance.mainAttacker;
            // Reset on every tick, so only the in-range branch below marks a confirmed role hit.
            sm.isGunHitObject = false;
            sm.targetPosition = h.point;
            
            if (h.transform == null)
            {
                sm.readySkill(); 
                return false;
            }
            if (hitRole != null)
            {
                    
                    
            	// Blocks friendly fire: no shot this tick, yet the method still returns true.
            	if(!sm.skillBean.isFriend && hitRole.groupName == mainHero.groupName)
            	{
                    sm.isGunHitObject = false;
            		sm.setFightRole(mainHero, null);
            	}else
            	{
                    
                    float distance = Vector3.Distance(mainHero.sprite.position, hitRole.sprite.position);
                    
                    // Example: with armsRange 20 and a role 25 away, nothing fires, but the tick
                    // returns true and the hp check below still runs.
                    if (sm.skillBean.armsRange > distance)
                    {
                        sm.isGunHitObject = true;
                        sm.setFightRole(mainHero, hitRole);
                        sm.readySkill(); 
                    }
                    
                    // A hit role with hp at or below 0 is reported to the scene whether or not a
                    // shot was fired.
                    if(hitRole.hp<=0)
                    {
                        CitySceneManager.instance.sceneRoleDead(hitRole);
                    }
            	}
            	 
            }
            else
            {
                sm.readySkill();
            }
           
            return true;
        }


        /// <summary>
        /// The base result is ignored; the skill refuses to start only while its cooldown is
        /// running.
        /// </summary>
        override public bool skillActiveStart()
        {
            base.skillActiveStart();
            if (getTimer() - role.lastFightTime[skillIndex - 1] < skillBean.fightDelay)
            {
                return false;
            }
            return true;
        }

        override public void skillActiveStop()
        {
            base.skillActiveStop();
        }
    }


    /// <summary>
    /// Automatic-fire gun. Each readySkill applies flat skill_hurt at once on a confirmed hit and
    /// sends a straight LinePath projectile for show only. A muzzle object parented to QiangKou
    /// stays visible for about 0.2 seconds after each shot.
    /// </summary>
    public class SkillModuleGunJiQiang : SkillModule
    {
        private XffectPlayer 	_attackedEffectPlayer;
        /// <summary>
        /// Pooled muzzle object, created once from attackEffect and then reused and shown or
        /// hidden.
        /// </summary>
        private GameObject 		_attackGo;
        /// <summary>
        /// Effect player added to QiangKou and bound to its transform, so it follows the muzzle.
        /// </summary>
        private XffectPlayer   _zidanKe;
        private LinePath		_line;
        GameObject _armsGo;
        private float 			_lastShowEffectTime;
        /// <summary>
        /// Time playAttackEffect last ran; checkPlayingAttackEffect hides the muzzle object once
        /// more than 0.2 seconds have passed.
        /// </summary>
        private float 			_playAttackEffectTime; 

        public SkillModuleGunJiQiang()
        {
        }

        override public void init(Role r)
        {
            base.init(r); 
        }

        /// <summary>
        /// Returns false when the base refuses, the role cannot attack, QiangKou is missing or the
        /// fight role cannot be attacked. Damage, knockback and a DEAD event happen only when
        /// isGunHitObject is set. Every successful call plays the muzzle effect.
        /// </summary>
        public override bool readySkill()
        {
            if (!base.readySkill())
            {
                return false;
            }
            if(!role.canAttack)
            {
                Debug.Log("不能攻击别的角色:name:" + role.name + " roleIndex:" + role.roleIndex );
                return false;
            }
            Role fightRole = role.fightRole;
            Vector3 targetPos = this.targetPosition;
            Transform hitTransform = null;
            
           

            role.lastFightTime[skillIndex-1] = getTimer();
            
         
              
            GameObject qiangKouGo = QiangKou;
            
            if (qiangKouGo == null)
            {
                qiangKouGo = GameObjectUtil.findChild(role.sprite.unityGO, "QiangKou");
                if(qiangKouGo == null)
                {
                    return false;
                }
                QiangKou = qiangKouGo;
            }
            // Without a confirmed role hit, the target is recomputed from the muzzle and
            // hitTransform is captured. Only these shots can show the impact effect below.
            if(! isGunHitObject)
            {
                targetPos = getNewNoShotTarget(QiangKou.transform.position,targetPos);
                hitTransform = hit.transform;
            }
            
            
            
            if (fightRole != null)
            {   
            	// An untargetable fight role is cleared with setFightRole(role, null); the
            	// cooldown stamped above stays in place.
            	if (fightRole.canAttacked == false)
            	{
            		setFightRole(role, null);
            		Debug.Log("fight role can't canAttacked : n:" + fightRole.name + " gn:" + fightRole.groupName + " i:" + fightRole.roleIndex );
            		return false;
            	}
            
                ShotBean shotBean = new ShotBean();
                shotBean.shotTime = getTimer();
                shotBean.role = role;
                fightRole.fightBean.shotList.Add(shotBean);


                if (isGunHitObject)
                {
                    // The ricochet sound name ends with the number from MathUtil.randomInt(1,3).
                    string soundUrl = "Sound/killer2/guns_bullet_shot_ricochet_" + MathUtil.randomInt(1,3) ;
                    VelteLix.SoundManager.instance.play(soundUrl, 1);
                    fightRole.setHP(role, this, fightRole.hp - skillBean.skill_hurt);
                    if (fightRole.hp == 0)
                    {
                        events = new Events();
                        events.type = Events.DEAD;
                        events.data.put("role", fightRole);
                        dispatch(events);
                    } else
                    {
                        
                        // Knockback points from shooter to target and is scaled to length 50.
                        // Example: a target 3 units along +x gives the force (50,0,0).
                        Vector3 f = fightRole.sprite.position - role.sprite.position;
                        f.Normalize();
                        f *= 50;
                        fightRole.addForce(f);
                        fightRole.defend(true);
                    }
                }
                else
                {
             
                    // A fight role without a confirmed hit gets only the shot sound, yet the
                    // ShotBean above and addRecvSkillModule below are still recorded.
                    playShotSound();
                }
                fightRole.addRecvSkillModule(role, skillIndex, skillBean.fightDelay); 
                
                
                role.lastFightTime[skillIndex - 1] = getTimer();
                role.fight(targetPos,skillBean.skillName, true, true);
                
   
            }else
            {
                // With no fight role, only the sound plays; role.fight is called only in the
                // branch above.
                playShotSound();
            }
            
            
            // New projectiles are limited to one per 0.2 seconds and are visual only, since damage
            // was already applied.
            if (getTimer() - _lastShowEffectTime > 0.2f)
            {
                _lastShowEffectTime = getTimer();
                
                if (skillBean.isThrow)
                {
                    if(_line!=null)
                    {
                        _line.free();
                        _line = null;
                    }
                     
                    if (_armsGo != null)
                    {
                        VelteLix.GamePool.instance.gcGameObject(_armsGo);
                        _armsGo = null;
                    }
                    _armsGo = VelteLix.GamePool.instance.createGameObject(skillBean.arms);
                    GameObjectUtil.show(_armsGo);
                    
                    _armsGo.transform.position = qiangKouGo.transform.position;
                    _line = new LinePath();
                    _line.start(qiangKouGo.transform.position, targetPos, _armsGo, skillBean.armsSpeed);
                }
            }

            // The muzzle effect plays on every successful call, outside the 0.2-second limit.
            playAttackEffect(qiangKouGo.transform.position, targetPos);
                
                 
            if(hitTransform!=null)
            { 
                playAttackedEffect(targetPos);
            }
            return true;
        }
        
        private void playShotSound()
        {

            string soundUrl = "Sound/killer2/test_shot";
            VelteLix.SoundManager.instance.play(soundUrl, 1);
        }

        public override void receiveSkill(Role activeRole,int skillIndex,float delay)
        { 
            base.receiveSkill(activeRole,skillIndex,delay);

        }

        public override void dead()
        {
            base.dead();

        }

        /// <summary>
        /// Checked every frame so the muzzle object is hidden promptly.
        /// </summary>
        public override void update()
        {
            base.update();
            checkPlayingAttackEffect();
        }


        /// <summary>
        /// Unlike the other two skills, this also returns the muzzle object to the pool and frees
        /// the QiangKou-bound player.
        /// </summary>
        public override void free()
        {
            base.free();
            if (this._attackedEffectPlayer != null)
            {
                this._attackedEffectPlayer.free();
                this._attackedEffectPlayer = null;
            }


            if (_attackGo != null)
            {
                VelteLix.GamePool.instance.gcGameObject(_attackGo);
                _attackGo = null;
            }

            if (_zidanKe != null)
            {
                this._zidanKe.free();
                this._zidanKe = null;
            }

            if (_line != null)
            {
                _line.free();
                _line = null;
            }
             _armsGo = null;
          
        }


        void playAttackedEffect(Vector3 pos)
        {

            if (this.role.isDead || this.role.isFree)
            {
                return;
            }

            if (skillBean.attackedEffect == string.Empty || skillBean.attackedEffect == null)
            {
                return;
            }

            GameObject g = role.sprite.unityGO;
            if (this._attackedEffectPlayer == null)
            {
                 this._attackedEffectPlayer = g.AddComponent<XffectPlayer>();
            }
            if (this._attackedEffectPlayer != null)
            {
                _attackedEffectPlayer.effectName = skillBean.attackedEffect;
                _attackedEffectPlayer.offset = Vector3.zero;
                _attackedEffectPlayer.isMoveEffect = false;
                _attackedEffectPlayer.init();
            }
            _attackedEffectPlayer.setPosition(pos);

            _attackedEffectPlayer.play();
        }
	
		
        /// <summary>
        /// Both objects are created lazily, and the method returns if either is missing. QiangKou
        /// must already be set, which readySkill does before calling here.
        /// </summary>
        void playAttackEffect(Vector3 pos, Vector3 targetPos)
        {

            if (this.role.isDead || this.role.isFree)
            {
                return;
            }
            if (skillBean.attackEffect == string.Empty || skillBean.attackEffect == null)
            {
                return;
            }

            if (_attackGo == null)
            {
                _attackGo = GamePool.instance.createGameObject(skillBean.attackEffect); 
            }
             
            if (_zidanKe == null)
            {
                _zidanKe = QiangKou.AddComponent<XffectPlayer>();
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
            // Parenting at the local origin keeps the muzzle object on QiangKou; aiming it at a
            // point one unit along QiangKou's forward lines it up with the barrel.
            _attackGo.transform.parent = QiangKou.transform;
            _attackGo.transform.localPosition = Vector3.zero;
            Vector3 qiankou = QiangKou.transform.position + QiangKou.transform.forward;
            _attackGo.transform.LookAt(qiankou);
            
            _zidanKe.play();
            // Stamp read by checkPlayingAttackEffect for the 0.2-second display window.
            _playAttackEffectTime = getTimer();
            
        }

        /// <summary>
        /// Same decision flow as the other guns. Two additions: the muzzle check runs before the
        /// cooldown test, so the flash also hides on cooldown ticks, and isChangeShot blocks
        /// firing.
        /// </summary>
        public override bool activeAIUpdate()
        {
            if (!base.activeAIUpdate())
            {
                return false;
            }

            checkPlayingAttackEffect();
            
            if (getTimer() - role.lastFightTime[skillIndex - 1] < skillBean.fightDelay)
            {
                return false;
            }
            
            if (role.isChangeShot)
            {
                return false;
            }
             
                
            RaycastHit h;
            Role hitRole = null;
            Role mainHero = null;
            SkillModule sm = this;
            hitRole = sm.hitRole;
            h = sm.hit;
            mainHero = CitySceneManager.instance.mainAttacker;
            sm.isGunHitObject = false;
            sm.targetPosition = h.point;
            
           if (h.transform == null)
            {
                sm.readySkill();
                return false;
            }
            if (hitRole != null)
            {
                
                // Role hits are dropped when MathUtil.random(0,1) returns below 0.5. Example: a
                // roll of 0.3 nulls hitRole, so the else branch fires at the hit point with
                // isGunHitObject false, and the shot goes through getNewNoShotTarget with no
                // damage.
                float roll = MathUtil.random(0, 1);
                if (roll < 0.5f)
                {
                    hitRole = null;
                }
            }

            if (hitRole != null)
            {
            	if(!sm.skillBean.isFriend && hitRole.groupName == mainHero.groupName)
            	{
                    sm.isGunHitObject = false;
            		sm.setFightRole(mainHero, null);
            	}else
            	{
                        float distance = Vector3.Distance(mainHero.sprite.position, hitRole.sprite.position);
                        if (sm.skillBean.armsRange > distance)
                        {
                            sm.isGunHitObject = true;
                            sm.setFightRole(mainHero, hitRole);
                            sm.readySkill();
                            
                        }
                        if (hitRole.hp <= 0)
                        {
                            CitySceneManager.instance.sceneRoleDead(hitRole);
                        }
            	}
            }
            else
            {
                sm.readySkill();
            }
           
            return true;
        }

        /// <summary>
        /// Leaves the object alone if it is already hidden or the role has no current task.
        /// Otherwise it hides it when the skill is inactive, the role is not standing up, it is
        /// changing shot, or more than 0.2 seconds have passed. Example: a shot at 5.00 and a check
        /// at 5.25 hide it.
        /// </summary>
        void checkPlayingAttackEffect()
        {
            if (_attackGo == null || !_attackGo.activeSelf)
            {
                return;
            }
            
            RoleTask t = role.getCurrentTask();
            if (t == null)
            {
                return;
            }
            
            
            if (!isActiveStart || 
                role.standUp == false ||
                getTimer() - _playAttackEffectTime > 0.2f ||
                role.isChangeShot)
            {

                GameObjectUtil.hide(_attackGo);
            }
        }

        /// <summary>
        /// Always reports success; unlike the other two guns, starting does not depend on the
        /// cooldown.
        /// </summary>
        override public bool skillActiveStart()
        {
            base.skillActiveStart();
            return true;
        }

        /// <summary>
        /// Hides the muzzle object so it does not stay visible after the skill stops.
        /// </summary>
        override public void skillActiveStop()
        {
            base.skillActiveStop();
          
            if (_attackGo != null)
            {
                GameObjectUtil.hide(_attackGo);
            }
        }
    }


/// <summary>
/// Gun that applies flat skill_hurt at once on a confirmed hit, like SkillModuleGunJiQiang, but
/// without knockback, the plain shot sound or the pooled muzzle object. It uses two XffectPlayers
/// on the role instead, and both effects play only inside the 0.2-second limit.
/// </summary>
public class SkillModuleGunJuJiQiang : SkillModule
{
    private XffectPlayer _attackedEffectPlayer;
    private XffectPlayer _attackEffectPlayer;
    private LinePath _line;
    GameObject _armsGo;
    private float _lastShowEffectTime;

    public SkillModuleGunJuJiQiang()
    {
    }

    override public void init(Role r)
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
            Debug.Log("不能攻击别的角色:name:" + role.name + " roleIndex:" + role.roleIndex );
            return false;
        }
        Role fightRole = role.fightRole;
        Vector3 targetPos = this.targetPosition;


        role.lastFightTime[skillIndex-1] = getTimer();



        GameObject qiangKouGo = QiangKou;

        if (qiangKouGo == null)
        {
            qiangKouGo = GameObjectUtil.findChild(role.sprite.unityGO, "QiangKou");
            if (qiangKouGo == null)
            {
                Debug.Log("no find qiangKouGo");
                return false;
            }
            QiangKou = qiangKouGo;
        }
        // Without a confirmed role hit, the aim point is recomputed from the muzzle.
        if (!isGunHitObject)
        {

            targetPos = getNewNoShotTarget(QiangKou.transform.position, targetPos);
        }



        if (fightRole != null)
        {
            if (fightRole.canAttacked == false)
            {
                setFightRole(role, null);
                Debug.Log("fight role can't canAttacked : n:" + fightRole.name + " gn:" + fightRole.groupName + " i:" + fightRole.roleIndex);
                return false;
            }

            ShotBean shotBean = new ShotBean();
            shotBean.shotTime = getTimer();
            shotBean.role = role;
            fightRole.fightBean.shotList.Add(shotBean);


            // Damage and the DEAD event need isGunHitObject; a fight role without it still gets
            // the ShotBean, addRecvSkillModule and role.fight below.
            if (isGunHitObject)
            {
                string soundUrl = "Sound/killer2/guns_bullet_shot_ricochet_" + MathUtil.randomInt(1, 3);
                VelteLix.SoundManager.instance.play(soundUrl, 1);
                fightRole.setHP(role, this, fightRole.hp - skillBean.skill_hurt);


                if (fightRole.hp == 0)
                {
                    events = new Events();
                    events.type = Events.DEAD;
                    events.data.put("role", fightRole);
                    dispatch(events);
                }
            }



            fightRole.addRecvSkillModule(role, skillIndex, skillBean.fightDelay);



            role.lastFightTime[skillIndex - 1] = getTimer();
            // role.fight is called only when a fight role exists.
            role.fight(targetPos, skillBean.skillName, true, true);
        }

        // Example: shots at 1.00 and 1.15 give a gap of 0.15, so the second spawns no projectile
        // and no effects; a shot at 1.25 does.
        if (getTimer() - _lastShowEffectTime > 0.2f)
        {

            _lastShowEffectTime = getTimer();

            if (skillBean.isThrow)
            {
                if (_line != null)
                {
                    _line.free();
                    _line = null;
                }

                if (_armsGo != null)
                {
                    VelteLix.GamePool.instance.gcGameObject(_armsGo);
                    _armsGo = null;
                }
                _armsGo = VelteLix.GamePool.instance.createGameObject(skillBean.arms);
                GameObjectUtil.show(_armsGo);

                _armsGo.transform.position = qiangKouGo.transform.position;
                _line = new LinePath();
                _line.start(qiangKouGo.transform.position, targetPos, _armsGo, skillBean.armsSpeed);
            }

            playAttackEffect(qiangKouGo.transform.position, targetPos);
                // The impact effect plays at the target on misses as well, limited by the same
                // 0.2-second window.
                playAttackedEffect(targetPos);
        }
        return true;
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


    override public void free()
    {
        base.free();
        if (this._attackedEffectPlayer != null)
        {
            this._attackedEffectPlayer.free();
            this._attackedEffectPlayer = null;
        }
        if (this._attackEffectPlayer != null)
        {
            this._attackEffectPlayer.free();
            this._attackedEffectPlayer = null;
        }

        if (_line != null)
        {
            _line.free();
            _line = null;
        }
        _armsGo = null;
    }

    void playAttackedEffect(Vector3 pos)
    {

        if (this.role.isDead || this.role.isFree)
        {
            return;
        }
         

        if (skillBean.attackedEffect == string.Empty || skillBean.attackedEffect == null)
        {
            return;
        }
        GameObject g = role.sprite.unityGO;
        if (this._attackedEffectPlayer == null)
        {
            this._attackedEffectPlayer = g.AddComponent<XffectPlayer>();
        }
        if (this._attackedEffectPlayer != null)
        {
            _attackedEffectPlayer.effectName = skillBean.attackedEffect;
            _attackedEffectPlayer.offset = Vector3.zero;
            _attackedEffectPlayer.isMoveEffect = false;
            _attackedEffectPlayer.init();
        }
        _attackedEffectPlayer.setPosition(pos);
        _attackedEffectPlayer.play();
    }

    void playAttackEffect(Vector3 pos, Vector3 targetPos)
    {

        if (this.role.isDead || this.role.isFree)
        {
            return;
        }
       
        
        if (skillBean.attackEffect == string.Empty || skillBean.attackEffect == null)
        {
            return;
        }
        GameObject g = role.sprite.unityGO;
        if (this._attackEffectPlayer == null)
        {
            this._attackEffectPlayer = g.AddComponent<XffectPlayer>();
        }
        if (this._attackEffectPlayer != null)
        {
            _attackEffectPlayer.effectName = skillBean.attackEffect;
            _attackEffectPlayer.offset = Vector3.zero;
            _attackEffectPlayer.isMoveEffect = false;
            _attackEffectPlayer.init();
        }

        _attackEffectPlayer.setPosition(pos);
        _attackEffectPlayer.setTargetPosition(targetPos);
        _attackEffectPlayer.play();
    }

    /// <summary>
    /// Same flow as SkillModuleGunHuoJianDan.activeAIUpdate: cooldown, friendly-fire block,
    /// armsRange check and a dead-role report, with no random dropping of hits.
    /// </summary>
    public override bool activeAIUpdate()
    {
        if (!base.activeAIUpdate())
        {
            return false;
        }
        if (getTimer() - role.lastFightTime[skillIndex - 1] < skillBean.fightDelay)
        {
            return false;
        }
        
        
        
        RaycastHit h;
        Role hitRole = null;
        Role mainHero = null; 
        SkillModule sm = this; 
        hitRole = sm.hitRole;
        h = sm.hit;
        mainHero = CitySceneManager.instance.mainAttacker;
        sm.isGunHitObject = false;
        sm.targetPosition = h.point;
        
        if (h.transform == null)
        {
            sm.readySkill(); 
            return false;
        }
        if (hitRole != null)
        {
                
                
            if(!sm.skillBean.isFriend && hitRole.groupName == mainHero.groupName)
            {
                sm.isGunHitObject = false;
                sm.setFightRole(mainHero, null);
            }else
            {
                
                float distance = Vector3.Distance(mainHero.sprite.position, hitRole.sprite.position);
                
                if (sm.skillBean.armsRange > distance)
                {
                    sm.isGunHitObject = true;
                    sm.setFightRole(mainHero, hitRole);
                    sm.readySkill(); 
                }
                
                if(hitRole.hp<=0)
                {
                    CitySceneManager.instance.sceneRoleDead(hitRole);
                }
            }
             
        }
        else
        {
            sm.readySkill();
        }
       
        return true;
    }


    /// <summary>
    /// The base result is ignored; starting fails only while fightDelay has not elapsed since the
    /// last shot.
    /// </summary>
    override public bool skillActiveStart()
    {
        base.skillActiveStart();
        if (getTimer() - role.lastFightTime[skillIndex - 1] < skillBean.fightDelay)
        {
            return false;
        }
        return true;
    }

    override public void skillActiveStop()
    {
        base.skillActiveStop();
    }
}
    
    
}
