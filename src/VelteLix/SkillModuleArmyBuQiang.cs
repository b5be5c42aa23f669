/*
 * Fires a gun skill. readySkill records the shot time, finds and caches the QiangKou muzzle,
 * scatters the aim unless a role was hit directly, damages or marks the target, and plays sound,
 * projectile and muzzle effects. activeAIUpdate drives it each tick after skillActiveStart: it
 * waits out fightDelay, drops the ray's role half the time, and assigns targets to
 * CitySceneManager's main attacker. update and checkPlayingAttackEffect hide the muzzle flash
 * shortly after each shot, and free releases the pooled and component effects.
 */
using System;
using UnityEngine;

namespace VelteLix{
	public class SkillModuleArmyBuQiang : SkillModule{
		private XffectPlayer _attackedEffectPlayer;//被攻击效果1
		private GameObject _attackGo;//开枪播放的效果
		private XffectPlayer _zidanKe;
		
		private LinePath _line;
		private GameObject _armsGo;
		private float _lastShowEffectTime = 0;
		private float _playAttackEffectTime = 0;
		public SkillModuleArmyBuQiang()
		{
		}
		
		public override void init(Role r){
			base.init(r);
		}
		
		public override bool readySkill(){
			if(!base.readySkill()){
					return false;
			}
			if(!role.canAttack){
				Debug.Log("不能攻击别的角色:name:"+role.name+" roleIndex:"+role.roleIndex);
				return false;
			}
			
			Role tempAttackRole = role.fightRole;

			Vector3 attackPos = targetPosition;
			Transform hitTransform = null;
			
			// skillIndex is 1-based, so skill 1 writes slot 0 of lastFightTime; activeAIUpdate
			// compares against the same slot.
			role.lastFightTime[skillIndex-1] = getTimer();
			
			// Falls back to a child named QiangKou on the role's object and caches it, so later
			// shots and the effect players reuse it.
			GameObject qiangKouGo = QiangKou;
			if(qiangKouGo == null){
				qiangKouGo = GameObjectUtil.findChild(role.sprite.unityGO,"QiangKou");
				if(qiangKouGo == null){
					Debug.Log("no find qiangKouGo");
					return false;
				}
				QiangKou = qiangKouGo;
			}
			
			// Unless the ray already landed on a role, the aim point is scattered and that ray's
			// hit is kept. Only then can the impact effect play.
			if(!isGunHitObject){
				attackPos = getNewNoShotTarget(QiangKou.transform.position,attackPos);
				hitTransform = hit.transform;
			}
			
			if(tempAttackRole != null){
				if(!tempAttackRole.canAttacked){
					setFightRole(role,null);
					Debug.Log("fight role can't canAttacked : n:"+tempAttackRole.name+" gn:"+tempAttackRole.groupName+" i:"+tempAttackRole.roleIndex);
					return false;
				}
				
				ShotBean shotBean = new ShotBean();
				shotBean.shotTime = getTimer();
				shotBean.role = role;
				tempAttackRole.fightBean.shotList.Add(shotBean);


				// A direct hit takes skill_hurt from hp. Reaching exactly 0 dispatches DEAD;
				// otherwise the target is pushed 50 units along the attacker-to-target direction,
				// e.g. from (0,0,0) toward (3,0,4) gives a force of (30,0,40).
				if(isGunHitObject){
					String url = "Sound/killer2/guns_bullet_shot_ricochet_"+MathUtil.randomInt(1,3);
					SoundManager.instance.play(url,1f);


					tempAttackRole.setHP(role,this,tempAttackRole.hp - skillBean.skill_hurt);

					if(tempAttackRole.hp == 0){
						events = new Events();
						events.type = Events.DEAD;
						events.data.put("role",tempAttackRole);
						dispatch(events);
					}else{
						Vector3 backForce = tempAttackRole.sprite.position - role.sprite.position;
						backForce.Normalize();
						backForce *= 50;
						tempAttackRole.addForce(backForce);
						tempAttackRole.defend(true);
					}

				}else{
					playShotSound();
				}
				// Queues the receive side with fightDelay for hits and misses alike, then
				// refreshes the shot time again.
				tempAttackRole.addRecvSkillModule(role,skillIndex,skillBean.fightDelay);

				role.lastFightTime[skillIndex-1] = getTimer();
				role.fight(attackPos,skillBean.skillName,true,true);
			}else{
				playShotSound();
			}

			// Projectiles spawn at most once per 0.2 timer units. The previous line and pooled
			// object are released first, so only one projectile is in flight at a time.
			if(getTimer() - _lastShowEffectTime > 0.2f){
				_lastShowEffectTime = getTimer();

				if(skillBean.isThrow){
					if(_line != null){
						_line.free();
						_line = null;
					}
					if(_armsGo != null){
						GamePool.instance.gcGameObject(_armsGo);
						_armsGo = null;
					}
					_armsGo = GamePool.instance.createGameObject(skillBean.arms);
					GameObjectUtil.show(_armsGo);
					_armsGo.transform.position = qiangKouGo.transform.position;
					
					_line = new LinePath();
					_line.start(qiangKouGo.transform.position,attackPos,_armsGo,skillBean.armsSpeed);
				}
			}

			playAttackEffect(qiangKouGo.transform.position,attackPos);

			if(hitTransform != null){
				playAttackedEffect(attackPos);
			}
			
			return true;
		}

		private void playShotSound(){
			String url = "Sound/killer2/test_shot";
			SoundManager.instance.play(url,1f);
		}
		
		public override void receiveSkill(Role activeRole,int skillIndex,float delay){
			base.receiveSkill(activeRole,skillIndex,delay);
		}
		
		public override void dead(){
			base.dead();
		}
		
		public override void update(){
			base.update();
			checkPlayingAttackEffect();
		}
		
		public override void free(){
			base.free();
			if(_attackedEffectPlayer != null){
				_attackedEffectPlayer.free();
				_attackedEffectPlayer = null;
			}
			if(_attackGo != null){
				GamePool.instance.gcGameObject(_attackGo);
				_attackGo = null;
			}
			if(_zidanKe != null){
				_zidanKe.free();
				_zidanKe = null;
			}
			if(_line != null){
				_line.free();
				_line = null;
			}
			_armsGo = null;
		}
		
		//播放被攻击效果
		private void playAttackedEffect(Vector3 pos){
			if(role.isDead || role.isFree){
				return;
			}
			if(skillBean.attackedEffect == string.Empty || skillBean.attackedEffect == null){
				return;
			}
			GameObject roleGo = role.sprite.unityGO;
			if(_attackedEffectPlayer == null){
				_attackedEffectPlayer = roleGo.AddComponent<XffectPlayer>();
			}
			if(_attackedEffectPlayer != null){
				_attackedEffectPlayer.effectName = skillBean.attackedEffect;
				_attackedEffectPlayer.offset = Vector3.zero;
				_attackedEffectPlayer.isMoveEffect = false;
				_attackedEffectPlayer.init();
			}
			_attackedEffectPlayer.setPosition(pos);
			_attackedEffectPlayer.play();
		}
		
		/// <summary>
		/// The pooled flash object and the muzzle XffectPlayer are created once. Each call
		/// reparents the flash to the muzzle, points it along the muzzle's forward, and stamps the
		/// time that checkPlayingAttackEffect uses to hide it.
		/// </summary>
		private void playAttackEffect(Vector3 pos,Vector3 targetPos){
			if(role.isDead || role.isFree){
				return;
			}
			if(skillBean.attackEffect == string.Empty || skillBean.attackEffect == null){
				return;
			}
			
			if(_attackGo == null){
				_attackGo = GamePool.instance.createGameObject(skillBean.attackEffect);
			}
			if(_zidanKe == null){
				_zidanKe = QiangKou.AddComponent<XffectPlayer>();
				_zidanKe.effectName = "e_qiangkouzidanke";
				_zidanKe.bondTransform = QiangKou.transform;
				_zidanKe.offset = Vector3.zero;
				_zidanKe.isMoveEffect = true;
				
				_zidanKe.init();
			}
			if(_attackGo == null || _zidanKe == null){
				return;
			}
			
			if(!_attackGo.activeSelf){
				GameObjectUtil.show(_attackGo);
			}
			if(!QiangKou.activeSelf){
				GameObjectUtil.show(QiangKou);
			}
			_attackGo.transform.parent = QiangKou.transform;
			_attackGo.transform.localPosition = Vector3.zero;
			Vector3 toPos = QiangKou.transform.position + QiangKou.transform.forward;
			_attackGo.transform.LookAt(toPos);
			_zidanKe.play();
			_playAttackEffectTime = getTimer();

		}
		
		/// <summary>
		/// A tick with no ray hit still fires a scattered shot through readySkill but returns
		/// false. The cooldown and isChangeShot checks return false without firing.
		/// </summary>
		public override bool activeAIUpdate(){
			if(!base.activeAIUpdate()){
				return false;
			}
			
			checkPlayingAttackEffect();
			
			// Waits fightDelay since this skill's last shot, e.g. with fightDelay 0.5 a shot at
			// 10.0 blocks further shots until after 10.5.
			if(getTimer() - role.lastFightTime[skillIndex-1] < skillBean.fightDelay){
				return false;
			}
			
			if(role.isChangeShot){
				return false;
			}
			RaycastHit hit;
			Role hitRole = null;
			Role roleOrMainAttacker = null;
			SkillModule skillModuleArmyBuQiang = this;
			hitRole = skillModuleArmyBuQiang.hitRole;
			hit = skillModuleArmyBuQiang.hit;
			roleOrMainAttacker = CitySceneManager.instance.mainAttacker;

			skillModuleArmyBuQiang.isGunHitObject = false;
			skillModuleArmyBuQiang.targetPosition = hit.point;
			
			if(hit.transform == null){
				skillModuleArmyBuQiang.readySkill();
				return false;
			}
			
			//50%击中隐形
			if(hitRole != null){
				// Half the time the ray's role is dropped, and the shot is then treated as a
				// scattered miss.
				float random = MathUtil.random(0,1);
				if(random < 0.5){
					hitRole = null;
				}
			}
			
			if(hitRole == null){
				skillModuleArmyBuQiang.readySkill();
			}else{
				//敌对
				if(!skillModuleArmyBuQiang.skillBean.isFriend && hitRole.groupName == roleOrMainAttacker.groupName){
					skillModuleArmyBuQiang.isGunHitObject = false;
					skillModuleArmyBuQiang.setFightRole(roleOrMainAttacker,null);
				}else{
					// Only a role within armsRange of the main attacker becomes a direct target; a
					// farther role gets no shot this tick.
					float distance = Vector3.Distance(roleOrMainAttacker.sprite.position,hitRole.sprite.position);
					if(skillModuleArmyBuQiang.skillBean.armsRange > distance){
						skillModuleArmyBuQiang.isGunHitObject = true;
						skillModuleArmyBuQiang.setFightRole(roleOrMainAttacker,hitRole);
						skillModuleArmyBuQiang.readySkill();
					}
					// A role already at 0 hp or below is reported to the scene whether or not it
					// was in range.
					if(hitRole.hp <= 0){
						CitySceneManager.instance.sceneRoleDead(hitRole);
					}
				}
				
			}
			
			return true;
		}
		
		/// <summary>
		/// Acts only while the flash is visible and the role has a current task. It then hides the
		/// flash once the skill is inactive, the role is not standing, more than 0.2 has passed
		/// since the last shot, or a shot change is under way.
		/// </summary>
		private void checkPlayingAttackEffect(){
			if(_attackGo == null || !_attackGo.activeSelf){
				return;
			}
			RoleTask currentTask = role.getCurrentTask();
			if(currentTask == null){
				return;
			}
			
			if(!isActiveStart || !role.standUp || getTimer() - _playAttackEffectTime > 0.2f || role.isChangeShot){
				GameObjectUtil.hide(_attackGo);
			}
		}
		
		public override bool skillActiveStart(){
			base.skillActiveStart();
			return true;
		}
		
		public override void skillActiveStop(){
			// Hides the flash at once instead of waiting for the next check.
			base.skillActiveStop();
			if(_attackGo != null){
				GameObjectUtil.hide(_attackGo);
			}
		}
	}
}
