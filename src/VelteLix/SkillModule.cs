/*
 * Holds per-role skill state and the shared targeting rules that skill subclasses build on. init
 * binds the module to a role and builds a SkillBean by merging the skill, base-skill and level-up
 * XML tables, and later checks read that bean. findRole asks an injected handler for roles in
 * range, passing the query through the reused _event object, and then filters the reply by the
 * skill's flags. readySkill and setFightRole validate the role's current target. skillActiveStart
 * must run before activeAIUpdate can return true, and getNewNoShotTarget briefly moves the
 * QiangKou object to cast a scattered ray whose result is kept in _hit.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix{
	public class SkillModule : EventDispatcher{
		protected string _baseSkillName = string.Empty;//兵种基础技能名称
		protected string _skillName = string.Empty;//兵种技能名称
		protected long _startTime = 0;//技能使用开始时间
		/// <summary>
		/// Handler set from outside; while it is null, findRole returns an empty list.
		/// </summary>
		protected Dispatcher.Method _findRoleMethod = null;
		protected Dispatcher.Method _newRecvSkillMethod = null;
		
		protected Role _role = null;//此技能属于谁
		protected SkillBean _skillBean;
		protected int _skillIndex = 0;
		protected string _className = string.Empty;
		protected bool _canMove = true;
		protected bool _canAttack = true;
		protected bool _canAttacked = true;
		protected Events _event = new Events();
		/// <summary>
		/// Cleared on every init and set to null by free.
		/// </summary>
		protected HashMap _data = new HashMap();
		/// <summary>
		/// Set by readySkill, receiveSkill and dead to record the last phase this module went
		/// through.
		/// </summary>
		protected int _skillEvents = SkillEvents.NONE;
		protected bool _isGunHitObject = false;
		protected Vector3 _targetPosition = Vector3.zero;

		/// <summary>
		/// Written by setFightRole and read by readySkill, so a target set with ignoreDistance true
		/// keeps skipping range checks until setFightRole is called again.
		/// </summary>
		protected bool _ignoreDistance = false;
		protected GameObject _qiangKouGo = null;
		protected bool _activeStart = false;
		protected Role _hitRole = null;
		protected RaycastHit _hit;

		protected bool _isRunning = false;

		public SkillModule()
		{
		}

		/// <summary>
		/// A null role is rejected before any state changes. Otherwise the cached QiangKou and data
		/// are dropped so a reused module starts fresh, and the bean is rebuilt from _skillName,
		/// which must already be set.
		/// </summary>
		public virtual void init(Role role){
			if(role == null){
				Debug.Log("role is null");
				return;
			}
			QiangKou = null;
			data.clear();
			_role = role;

			_skillBean = initSkillBean(_skillName,_role);

		}

		public bool isRunning{
			get{return _isRunning;}
			set{_isRunning = value;}
		}//当前角色正在使用技能

		/// <summary>
		/// Returns null when the name is empty, the role is null, or the skill or role XML entry is
		/// missing. A missing base-skill entry falls back to all percents 1 and all flags false.
		/// Level comes from the main role data for the main role, otherwise from the soldier bean
		/// on the role's object, and stays 0 if neither gives one.
		/// </summary>
		public static SkillBean initSkillBean(string skillName,Role role){
			SkillBean skillBean = new SkillBean();
			skillBean.skillName = skillName;
			float pvpMinRange = GameConstants.pvpMinRange;

			if(skillName == string.Empty || role == null){
				return null;
			}

			SkillXMLBean skillXMLBean = (SkillXMLBean)GameData.skillXMLMap.get(skillName);
			if(skillXMLBean == null){
				Debug.Log("skillXMLBean is null _skillName:"+skillName);
				return null;
			}

			RoleXMLBean roleXMLBean = (RoleXMLBean)GameData.roleXMLMap.get(role.libraryName);
			if(roleXMLBean == null){
				Debug.Log("no find RoleXMLBean : "+role.libraryName);
				return null;
			}

			BaseSkillXMLBean baseSkillXMLBean = (BaseSkillXMLBean)GameData.baseSkillXMLMap.get(skillXMLBean.baseSkill);
			if(baseSkillXMLBean == null){
				baseSkillXMLBean = new BaseSkillXMLBean();
				baseSkillXMLBean.hpPercent = 1;
				baseSkillXMLBean.hurtPercent = 1;
				baseSkillXMLBean.rangePercent = 1;
				baseSkillXMLBean.speedPercent = 1;
				baseSkillXMLBean.timePercent = 1;
				baseSkillXMLBean.isFriend = false;
				baseSkillXMLBean.isRangeHit = false;
				baseSkillXMLBean.canAttackTower = false;
			}

			int level = 0;
			if(role.isMain){
				level = GameData.mainRole.level;
			}else{
				ShiBingBean shiBingBean = GameUtil.getShiBingBean(role.sprite.unityGO);
				if(shiBingBean != null){
					level = shiBingBean.level;
				}
			}

			PropBean propBean = getXMLPropValue(level);

			// hp multiplies the summed base and level values by the stone value, while the other
			// stats add it. For example, hpPercent 1, level hp 0.2 and hpStone 2 give 2.4, and
			// hurtPercent 1, level hurt 0.3 and hurtStone 0.5 give 1.8.
			skillBean.skill_hp = (baseSkillXMLBean.hpPercent + propBean.hp)*skillXMLBean.hpStone;
			skillBean.skill_hurt = baseSkillXMLBean.hurtPercent + propBean.hurt + skillXMLBean.hurtStone;
			skillBean.skill_range = baseSkillXMLBean.rangePercent + propBean.range +skillXMLBean.rangeStone;
			skillBean.skill_speed = baseSkillXMLBean.speedPercent + propBean.speed + skillXMLBean.speedStone;
			skillBean.skill_time = baseSkillXMLBean.timePercent + propBean.time + skillXMLBean.timeStone;

			// For PVP players a short range is raised to the minimum, e.g. 2 becomes 5 when
			// pvpMinRange is 5. Zero is left as is, so it still means no range.
			if(skillBean.skill_range < pvpMinRange && skillBean.skill_range > 0 && role.isPVPPlayer){
				skillBean.skill_range = pvpMinRange;
			}
			skillBean.attackRoleSound = skillXMLBean.attackRoleSound;
			skillBean.attackBuildingSound = skillXMLBean.attackBuildingSound;
			skillBean.backWardsForce = skillXMLBean.backWardsForce;

			skillBean.armsMoveKind = skillXMLBean.armsMoveKind;
			skillBean.canAttackFly = skillXMLBean.canAttackFly;
			skillBean.isRangeHit = baseSkillXMLBean.isRangeHit;
			skillBean.isFriend = baseSkillXMLBean.isFriend;
			skillBean.canAttackTower = baseSkillXMLBean.canAttackTower;
			skillBean.clickSceneToPlay = skillXMLBean.clickSceneToPlay;
			skillBean.armsRange = skillXMLBean.armsRange;
			if(skillBean.armsRange < pvpMinRange && skillBean.armsRange > 0 && role.isPVPPlayer){
				skillBean.armsRange = pvpMinRange;
			}
			skillBean.moveRange = skillXMLBean.moveRange;
			if(skillBean.moveRange < pvpMinRange && skillBean.moveRange > 0 && role.isPVPPlayer){
				skillBean.moveRange = pvpMinRange;
			}
			skillBean.fightDelay = skillXMLBean.delay;
			skillBean.attackedEffect = skillXMLBean.attackedEffect;
			skillBean.attackEffect = skillXMLBean.attackEffect;
			skillBean.arms = skillXMLBean.arms;//显示子弹
			skillBean.armsSpeed = skillXMLBean.armsSpeed;
			skillBean.isShake = skillXMLBean.isShake;
			if(skillXMLBean.armsMoveKind != string.Empty){
				skillBean.isThrow = true;
			}else{
				skillBean.isThrow = false;
			}
			if(baseSkillXMLBean != null){
				skillBean.magicHit = baseSkillXMLBean.magicHit;
			}else{
				skillBean.magicHit = false;
			}
			// A positive skill range wins; otherwise the projectile range is used. This is the
			// value setFightRole checks distance against.
			if(skillBean.skill_range > 0){
			skillBean.range = skillBean.skill_range;
			}else{
			skillBean.range = skillBean.armsRange;
			}
			// Keeps the computed hurt as a separate copy in old_skill_hurt.
			skillBean.old_skill_hurt = skillBean.skill_hurt;
			return skillBean;
		}

		/// <summary>
		/// Level rows are keyed by the level as a string, e.g. "3". An unknown level yields the
		/// freshly created PropBean untouched, so the skill gets only its base and stone values.
		/// </summary>
		private static PropBean getXMLPropValue(int level){
			PropBean prop = new PropBean();
			SkillLevelUpXMLBean skillLevelUpXMLBean = null;

			skillLevelUpXMLBean = (SkillLevelUpXMLBean)GameData.skillLevelUpXMLMap.get(level.ToString());
			if(skillLevelUpXMLBean == null){
				return prop;
			}
			prop.hp = skillLevelUpXMLBean.hp;
			prop.hurt = skillLevelUpXMLBean.hurt;
			prop.range = skillLevelUpXMLBean.range;
			prop.speed = skillLevelUpXMLBean.speed;
			prop.time = skillLevelUpXMLBean.time;
			return prop;
		}

		public Vector3 targetPosition{
			get{return _targetPosition;}
			set{_targetPosition = value;}
		}

		public GameObject QiangKou{
			get{return _qiangKouGo;}
			set{_qiangKouGo = value;}
		}

		public bool isGunHitObject{
			get{return _isGunHitObject;}
			set{_isGunHitObject = value;}
		}

		/// <summary>
		/// Plays the role's defend reaction at most once per 1.5 getTimer units. The timestamp
		/// lives on the role, so every module of that role shares the limit. Roles set to
		/// onlyFightLookAt never play it.
		/// </summary>
		public void playBeiJi(Role attackRole){
			if(_role.onlyFightLookAt){
				return;
			}
			if(getTimer() - _role.lastPlayBeiJiTime > 1.5){
				_role.defend(true);
				_role.lastPlayBeiJiTime = getTimer();
			}
		}

		public Dispatcher.Method findRoleMethod{
			get{return _findRoleMethod;}
			set{_findRoleMethod = value;}
		}

		public Dispatcher.Method newRecvSkillMethod{
			get{return _newRecvSkillMethod;}
			set{_newRecvSkillMethod = value;}
		}

		/// <summary>
		/// Searches around the role's position with armsRange; a null role or bean logs and yields
		/// an empty list.
		/// </summary>
		public List<Role> findRole(Role role,SkillBean skillBean,bool ignoreFriend){
			if(role == null || skillBean == null){
				Debug.Log("findRole : role or skillBean is null");
				return new List<Role>();
			}
			return findRole(role.groupName,role.sprite.position,skillBean.armsRange,ignoreFriend);
		}
		
		/// <summary>
		/// Uses the handler as a request and reply: the query goes into the shared _event data, and
		/// the handler writes its answer back under role_list. Filtering reads this module's own
		/// skillBean, not the bean passed to the other overload.
		/// </summary>
		public List<Role> findRole(string groupName,Vector3 srcPosition,float range,bool ignoreFriend){
			List<Role> list = new List<Role>();
			List<Role> roleList = null;
			Role r = null;
			if(_findRoleMethod == null){
				Debug.Log("findRole : _findRoleMethod is null, libraryName:"+role.libraryName);
				return list;
			}
			_event.type = Events.FIND_RANGE_ROLE;
			_event.data.put("range",range);
			if(ignoreFriend){
				// Removing the key instead of writing false keeps a value from an earlier call
				// from leaking into this request.
				_event.data.remove("isFriend");
			}else{
				_event.data.put("isFriend",skillBean.isFriend);
			}
			_event.data.put("position",srcPosition);
			_event.data.put("group_name",groupName);
			// Reset before the call so that a list left over from a previous query is not read as
			// this reply.
			_event.data.put("role_list",null);
			_event.data.put("isRangeHit",skillBean.isRangeHit);
			_findRoleMethod(_event);
			roleList = (List<Role>)_event.data.get("role_list");
			if(roleList == null){
				return list;
			}
			
			int count = roleList.Count;
			for(int i=0;i<count;i++){
				r = (Role)roleList[i];
				if(r == null){
					continue;
				}
				// Dead or freed roles are dropped for any skill. The remaining checks apply only
				// to hostile skills, so friendly skills accept flying, tower and untargetable
				// roles.
				if(r.isDead || r.isFree){
					continue;
				}

				if(!skillBean.isFriend){
					if(r.xml.isFly && !skillBean.canAttackFly){
						continue;
					}else if(r.xml.isMagicUseless && skillBean.magicHit){
						continue;
					}else if(r.tower.isInTower && !skillBean.canAttackTower){
						continue;
					}else if(!r.canAttacked){
						continue;
					}
				}
				list.Add(r);
			}
			return list;
		}

		public virtual List<Role> findRangeFightRole(bool ignoreFriend){
			List<Role> list = findRole(role,skillBean,ignoreFriend);
			return list;
		}

		/// <summary>
		/// A current target is cleared when it is dead or freed, when it is outside the
		/// tower-adjusted armsRange (unless distance is ignored or the role only looks at its
		/// target), or when it sits in a tower the skill cannot hit outside a city fight. The
		/// result is false only when an out-of-range target remains or the role cannot attack.
		/// </summary>
		public virtual bool readySkill(){
				_skillEvents = SkillEvents.ACTIVE;
			bool tempAble = true;

			Role tempFightRole = role.fightRole;
			if(tempFightRole != null){
				float range = GameUtil.getTowerHitRange(tempFightRole,skillBean.armsRange);
				if(tempFightRole.isDead || tempFightRole.isFree){//当攻击的目标角色死亡
					tempAble = false;
				}else if(!_ignoreDistance && !MathUtil.distanceXZ(range,tempFightRole.sprite.position,role.sprite.position) && !role.onlyFightLookAt){//当其中一个角色跑出攻击范围
					tempAble = false;
				}else if(tempFightRole.tower.isInTower && !skillBean.canAttackTower && !role.tower.isCityFight){
					tempAble = false;
				}
				if(!tempAble){
					role.setFightRole(null);
				}
				if(role.fightRole != null){
					if(tempFightRole.sprite != null && role.sprite != null){
						if(!_ignoreDistance && !MathUtil.distanceXZ(range,tempFightRole.sprite.position,role.sprite.position) && !role.onlyFightLookAt){
							return false;
						}
					}
				}
			}

				if(!role.canAttack){
					return false;
				}
			return true;
		}

		//收到技能 此时的 role 为 fromSkillModule.role
		public virtual void receiveSkill(Role activeRole,int skillIndex,float delay){
			// Records the receive phase and looks up the sender's module by index; nothing else
			// happens here, so subclasses add the effect.
			_skillEvents = SkillEvents.RECV;
			SkillModule fromSkillModule = activeRole.getSkillModule(skillIndex);
			if(fromSkillModule == null){
				return;
			}
		}

		public virtual void dead(){
			_skillEvents = SkillEvents.DEAD;
		}

		public virtual void update(){
		}

		/// <summary>
		/// Returns false until skillActiveStart has run. Otherwise it clears the previous hit
		/// results, so subclasses never start a tick with a stale ray hit.
		/// </summary>
		public virtual bool activeAIUpdate(){
			if(!_activeStart){
				return false;
			}
			_hitRole = null;
			_hit = new RaycastHit();
			return true;
		}

		public Role hitRole{
			get{return _hitRole;}
		}

		public RaycastHit hit{
			get{return _hit;}
		}

		public virtual bool skillActiveStart(){
			_activeStart = true;
			// Only a role in the attack group with the mainSoldier subgroup takes the muzzle
			// object from the camera manager; other roles keep QiangKou null unless something else
			// sets it.
			if(_role != null && _role.groupName == GameConstants.attack && _role.subGroupName == GameConstants.mainSoldier){//如果是攻城方的角色
				QiangKou = TPSCameraManager.instance.getQiangKou();
			}
			return true;
		}

		public virtual void skillActiveStop(){
			_activeStart = false;
			QiangKou = null;
		}

		public virtual bool isActiveStart{
			get{return _activeStart;}
		}

		/// <summary>
		/// Replaces the shared _event object, so later findRole calls write their queries into this
		/// new instance.
		/// </summary>
		public void dispatchIdleEvent(){
			events = new Events();
			events.type = Events.IDLE;
			events.data.put("role",role);
			dispatch(events);
		}

		public long startTime{
			get{return _startTime;}
			set{_startTime = value;}
		}

		public string baseSkillName{
			get{return _baseSkillName;}
			set{_baseSkillName = value;}
		}
		
		public string skillName{
			get{return _skillName;}
			set{_skillName = value;}
		}
		
		public SkillBean skillBean{
			get{return _skillBean;}
		}

		public int skillIndex{
			get{return _skillIndex;}
			set{_skillIndex = value;}
		}

		public string className{
			get{return _className;}
			set{_className = value;}
		}
		
		public HashMap data{
			get{return _data;}
		}
		
		public Events events{
			get{return _event;}
			set{_event = value;}
		}
		
		public Role role{
			get{return _role;}
		}

		public virtual bool timeOverFreeEnabled{
			get{return true;}
		}

		/// <summary>
		/// Removes listeners and releases data and handlers. Afterwards data is null, and findRole
		/// returns empty lists until a handler is set again.
		/// </summary>
		public virtual void free(){
			removeAllEvents();
			if(_data != null){
				_data.clear();
				_data = null;
			}
			_newRecvSkillMethod = null;
			_findRoleMethod = null;
		}

		/// <summary>
		/// Every change refreshes the role's status. Turning movement off also drops queued tasks
		/// and stops the rigid body at once.
		/// </summary>
		public virtual bool canMove{
			get{return _canMove;}
			set{
				_canMove = value;
				if(!_canMove){
					role.clearTask();
					if(role.rigidBody != null){
						role.rigidBody.velocity = Vector3.zero;
					}
				}
				role.updateRoleStatus();
			}
		}

		public virtual bool canAttack{
			get{return _canAttack;}
			set{_canAttack = value;role.updateRoleStatus();}
		}

		public virtual bool canAttacked{
			get{return _canAttacked;}
			set{_canAttacked = value;role.updateRoleStatus();}
		}

		public void setFightRole(Role r, Role fighter){
			setFightRole(r,fighter,false);
		}

		/// <summary>
		/// Each failing check nulls the candidate, so the role ends up with either a fully valid
		/// target or none; a null fighter simply clears it. Unlike readySkill, this method measures
		/// distance against skillBean.range.
		/// </summary>
		public void setFightRole(Role r, Role fighter, bool ignoreDistance){
			Role tempFightRole = null;
			bool tempAble = true;
			string str = string.Empty;
			_ignoreDistance = ignoreDistance;
			tempFightRole = fighter;
			if(tempFightRole != null){
				if(tempFightRole.isDead || tempFightRole.isFree){
					tempAble = false;
					str = "1";
				}else if(!_ignoreDistance && !MathUtil.distanceXZ(skillBean.range,tempFightRole.sprite.position,role.sprite.position)){//当其中一个角色跑出攻击范围
					tempAble = false;
					str = "2";
				}else if(tempFightRole.xml.isMagicUseless && skillBean.magicHit){
					tempAble = false;
					str = "3";
				}else if(!tempFightRole.canAttacked || !r.canAttack){//当任意一个角色处于不可主动攻击状态
					tempAble = false;
					str = "4";
				}else if(tempFightRole.xml.isFly && !skillBean.canAttackFly){
					tempAble = false;
					str = "5";
				}else if(tempFightRole.tower.isInTower && !skillBean.canAttackTower && !role.tower.isCityFight){
					tempAble = false;
					str = "6";
				}
				if(!tempAble){
					tempFightRole = null;
				}
			}
			r.setFightRole(tempFightRole);
		}

		/// <summary>
		/// Aims QiangKou from srcPos at destPos, tilts it by a random offset on both Euler axes,
		/// and casts a ray up to 50 units. The result is the hit point, or the point 50 units along
		/// the ray, and the hit is kept in _hit. The muzzle's local pose is saved and restored
		/// afterwards. Without a QiangKou the target is returned unchanged.
		/// </summary>
		protected Vector3 getNewNoShotTarget(Vector3 srcPos,Vector3 destPos){
			if(QiangKou == null){
				return destPos;
			}

			float maxAngleY = 1.3f;
			float centerAngleY = 0.5f;
			float range = 50;

				Quaternion oldLocalRotation = QiangKou.transform.localRotation;
				Vector3 oldLocalPosition = QiangKou.transform.localPosition;

			QiangKou.transform.position = srcPos;
			QiangKou.transform.LookAt(destPos);
			Vector3 angle = QiangKou.transform.rotation.eulerAngles;
			    angle.x += getRandomAngle(maxAngleY,centerAngleY);
			    angle.y += getRandomAngle(maxAngleY,centerAngleY);
			    QiangKou.transform.rotation = Quaternion.Euler(angle);
			    Vector3 dir = QiangKou.transform.TransformDirection(Vector3.forward);

				Ray ray = new Ray(srcPos,dir);
				_hit = new RaycastHit();
				Vector3 noShot = Vector3.zero;
				if(Physics.Raycast(ray,out _hit,range)){
					
						noShot = _hit.point;
				}else{

					noShot = ray.GetPoint(range);
				}

				QiangKou.transform.localRotation = oldLocalRotation;
				QiangKou.transform.localPosition = oldLocalPosition;

			return noShot;
		}

		/// <summary>
		/// When randomInt returns 0 the offset is drawn between centerAngle and maxAngle, otherwise
		/// between their negatives. With 0.5 and 1.3 the two branches give a positive or a negative
		/// tilt.
		/// </summary>
		private float getRandomAngle(float maxAngle,float centerAngle){
			float value = 0;
			int randomInt = MathUtil.randomInt(0,1);
			if(randomInt == 0){
				value = MathUtil.random(centerAngle,maxAngle);
			}else{
				value = MathUtil.random(-centerAngle,-maxAngle);
			}
			return value;
		}

		/// <summary>
		/// Reports whether any hostile role that has an attack skill lies within minAngle of the
		/// role's facing. A role also counts when its angle is under 80 and it is within 0.5 on
		/// both x and z. For example, with minAngle 10 an enemy at angle 7 counts, while one at 45
		/// counts only if it stands almost on top of the role.
		/// </summary>
		public bool isHaveMinAngleFightRole(float minAngle){
			List<Role> list = findRole(role.groupName,role.sprite.position,skillBean.armsRange,false);
			int count = list.Count;
			Vector3 playerLocalPos = role.sprite.getTransform().forward;
			Vector3 srcPos = role.sprite.position;
			for(int i=0;i<count;i++){
				Role r = list[i];
				if(r == null){
					continue;
				}
				if(!r.isHaveAttackSkill()){
					continue;
				}
				if(r.xml.isFly && !skillBean.canAttackFly){
					continue;
				}
				Vector3 otherPlayerPos = r.sprite.position;
				Vector3 lPos = otherPlayerPos - srcPos;
				float absAngle = Mathf.Abs(MathUtil.angle(playerLocalPos,lPos));
				float zeroAngle = 0.5f;
				if(absAngle <= minAngle || (absAngle < 80 && Mathf.Abs(lPos.x) <= zeroAngle && Mathf.Abs(lPos.z) <= zeroAngle)){
					return true;
				}
			}
			return false;
		}
	}
}
