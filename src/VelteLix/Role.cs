/*
 * Models one game character on top of an IGameObject: its HP, the weapons and effects on its
 * model, the skills it casts and the skills other roles cast on it, its current fight target, and
 * a queue of RoleTask objects that drive its animations and movement. initRole reads the
 * RoleXMLBean config for the library name, stores this Role in the GameObject's SaveData under
 * "role" and gives it a unique roleIndex. After start(), the enterFrame handler runs every frame:
 * AI, created skills, received skills, thrown skills and then the task at the head of _taskList.
 * Tasks enter only through addTask, and an empty queue on a living role falls back to idle().
 * free() tears everything down before pooling, and most fields are null afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix{
public class Role:EventDispatcher{
	/// <summary>
	/// Shared counter for every Role. initRole increments it before copying it, so the first role
	/// gets 10001, the next 10002, and so on. activeRoleThrowArrive compares these indexes to tell
	/// roles apart.
	/// </summary>
	public static int ROLE_INDEX = 10000;
	private bool _isPVPPlayer;
	private int _roleIndex;
	/// <summary>
	/// One Events object reused for touch, TASK_COMPLETE, FIND_PATH_COMPLETE and the dead-hide
	/// callback. Its type and data are overwritten on every use, so a listener must read what it
	/// needs during the call and not keep the object.
	/// </summary>
	private Events _event;
	private Vector3 _fightRoleOldPos;
	private float _hp;
	private float _maxHP;
	private Vector3 _destPosition;
	private float _oldHP;
	private Role _fightRole;
	private bool _isDead;
	/// <summary>
	/// Set by the isDead setter. enterFrame unsubscribes itself once more than 10 seconds have
	/// passed since this time.
	/// </summary>
	private float _deadTime;
	private RoleXMLBean _xml;
	private ArrayList _throwList;
	private TowerRoleBean _tower;
	/// <summary>
	/// Becomes true only at the very end of free(). enterFrame, addTask, changeSkin,
	/// addRecvSkillModule and setFightRole check it so a pooled role stops acting.
	/// </summary>
	private bool _free = false;
	private HashMap _effectMap;
	private float _lastUpdateTime;
	/// <summary>
	/// Throttle stamp for updateRecvSkill, which runs at most every 0.2 seconds.
	/// </summary>
	private float _lastUpdateRecvSkillTime;
	private float _lastUpdateSkillTime;
	private XffectPlayer[] _xffectArray;
	private AudioPlayer[] _audioArray;
	private HashMap _audioMap;
	private bool _stopAnimation;
	private bool _stopTask;
	private IGameObject _currentSceneGO;
	private IGameObject _roleGO;
	private GameObject _addArmsGO;
	private GameObject _roleHead;
	public HashMap data = new HashMap();
	/// <summary>
	/// Idle timers used by updateTask: _lastIdleTime and _xiuXianDelay decide when an idle role
	/// plays XiuXian, and _randomRotationDelay decides when a role inside a tower turns at random.
	/// </summary>
	private float _xiuXianDelay;
	private float _randomRotationDelay;
	private float _lastIdleTime;
	private bool _canMove = true;
	private bool _canAttack = true;
	private bool _canAttacked = true;
	private Vector3 _fixedPosition;
	private bool _moveAroundFixed;
	private bool _isStart;
	private float _lastPlayBeiJiTime;
	private bool _onlyFightLookAt;
	private GameObject _leftArmsGo;
	private GameObject _rightArmsGo;
	private AiInterface _ai;
	/// <summary>
	/// Roles whose current fight target is this role. setFightRole adds and removes entries on the
	/// target's list, and the attackedList getter prunes stale entries at most once a second.
	/// </summary>
	private List<Role> _attackedList;
	private float _lastGetAttackedListTime;
	private RoleGunFightBean _fightBean;
	private Dispatcher.Method _newRecvSkillEvent;
	private DynamicGridObstacle _dynaWalkableGrid;
	private Rigidbody _rigidBody;
	private float _lastDefenceTime;
	/// <summary>
	/// Animation name parts: _aniRoleName or, when set, _changedLinkAniName is the prefix, and
	/// _linkAniName is that prefix plus "_" plus _aniName.
	/// </summary>
	private string _aniName = string.Empty;
	private string _libraryName = string.Empty;
	private string _aniRoleName = string.Empty;
	private string _linkAniName = string.Empty;
	private string _roleSkinName = string.Empty;
	private string _changedLinkAniName = string.Empty;
	/// <summary>
	/// Task queue. Index 0 is the running task. updateTask removes it when it completes, and
	/// addTask with now set to true can rebuild the list.
	/// </summary>
	private List<RoleTask> _taskList = new List<RoleTask>();
	private bool _isInitRole;
	private float _speed = 1f;
	private float _oldSpeed = 1f;
	/// <summary>
	/// 100 time slots exposed through lastFightTime. Nothing in this class reads or writes the
	/// slots.
	/// </summary>
	private float[] _lastFightTime = new float[100];
	/// <summary>
	/// Flags indexed by RoleStatusEnum (canMove, canAttack, canAttacked). updateRoleStatus derives
	/// them from the received skills, and the matching properties AND them with the role's own
	/// flags.
	/// </summary>
	private bool[] _tempRoleStatus = new bool[3];
	private List<ReceivedSkillBean> _receiveSkillList = new List<ReceivedSkillBean> ();
	private List<SkillModule> _createSkillList = new List<SkillModule> ();
	/// <summary>
	/// Next index handed out by playSkill. The first created skill gets 3, the second 4, and so on.
	/// Attackers pass this index to addRecvSkillModule.
	/// </summary>
	private int _skillIndex = 3;
	private string _groupName = string.Empty;
	private string _subGroupName = string.Empty;
	private string _tempLibraryName = string.Empty;
	/// <summary>
	/// Extra seconds added to the delay of every received skill before updateRecvSkill may free it.
	/// </summary>
	private float _skillDelay = 2;
	/// <summary>
	/// Attacker Role to ThrowArmsSkillBean. Each entry holds a received throw skill until that
	/// attacker dispatches ARRIVE_POS for this role.
	/// </summary>
	private HashMap _throwArmsSkillMap = new HashMap();
	private string _leftArmsLibName = string.Empty;
	private string _rightArmsLibName = string.Empty;
	private string _gunGoodsID = string.Empty;
	private bool _standUp = true;
	/// <summary>
	/// Prefix joined with "_" to the idle and XiuXian names while fightBean.addXiaDunAniName is
	/// true. addAnimationTask strips it otherwise.
	/// </summary>
	private string _commonAniPlus = "XiaDun";
	/// <summary>
	/// Copied onto every task in addTask and onto the current task by the physicsWalk setter.
	/// </summary>
	private bool _physicsWalk = true;
	//同样库名创建多个
	public Role (string libraryName, GameObject sceneGO = null, GameObject roleGO = null) {
		// Uses the global GameData.is25D for the is2D argument.
		initRole (libraryName, sceneGO, roleGO, GameData.is25D);
	}

	//同样库名创建多个
	public Role (string libraryName, GameObject sceneGO, GameObject roleGO, bool is2D) {
		initRole (libraryName, sceneGO, roleGO, is2D);
	}

	/// <summary>
	/// Order matters here. The IGameObject wrapper and its physics parts come first, then the
	/// SaveData link, config, index, scene parenting, HP, speed, animation prefix, and finally the
	/// effect and audio tables read from the model.
	/// </summary>
	public void initRole (string libraryName, GameObject sceneGO, GameObject roleGO, bool is2D) {
		if (sceneGO != null) {
			_currentSceneGO = new IGameObject (string.Empty, sceneGO);
		}

		_fightBean = new RoleGunFightBean();
		_roleGO = new IGameObject (libraryName, roleGO);
		if (_roleGO != null) {
			// The sleep thresholds, joint enabling and DynamicGridObstacle are set up only when
			// the model has a Rigidbody. _dynaWalkableGrid stays null otherwise, and addForce does
			// nothing.
			_rigidBody = _roleGO.unityGO.GetComponent<Rigidbody> ();
			if (_rigidBody != null) {
				_rigidBody.sleepVelocity = GameConstants.sleepVelocity;
				_rigidBody.sleepAngularVelocity = GameConstants.sleepAngularVelocity;
				GameObjectUtil.enableBodyJoint (_roleGO.unityGO);
				_dynaWalkableGrid = _roleGO.unityGO.GetComponent<DynamicGridObstacle> ();
				if (_dynaWalkableGrid == null) {
					_dynaWalkableGrid = _roleGO.unityGO.AddComponent<DynamicGridObstacle> ();
				}
			}
		}
		// Code that has only the GameObject can get this Role back from SaveData.data under
		// "role". A SaveData component is added when the model lacks one.
		SaveData save = _roleGO.unityGO.GetComponent<SaveData> ();
		if (save == null) {
			Debug.Log ("create role save data is null, add savedata");
			save = _roleGO.unityGO.AddComponent<SaveData> ();
		}
		save.data.put ("role", this);

		// All three status flags start true, so the role can move, attack and be attacked until a
		// received skill turns one off.
		for(int i=0; i<_tempRoleStatus.Length; i++) {
			_tempRoleStatus[i] = true;
		}

		_xml = GameData.roleXMLMap.get (libraryName) as RoleXMLBean;
		// With no config row, a default RoleXMLBean is used, so hp, speed and the dead settings
		// take that bean's defaults. The log is written only for models that have animation clips.
		if (_xml == null) {
			if(_roleGO.getAnimationClipCount() != 0) {
				Debug.Log ("错误！！Role.xml文件没有角色:" + libraryName +" 对应的配置! 请到角色Excel配置文件添加角色信息");
			}
			_xml = new RoleXMLBean ();
		}

		ROLE_INDEX++;
		_roleIndex = ROLE_INDEX;
		_tempLibraryName = libraryName;

		if(_currentSceneGO != null && _roleGO != null) {
			_currentSceneGO.addChild (_roleGO);
		}

		// Optional child found by name, exposed as addArmsGO. It may be null.
		_addArmsGO = GameObjectUtil.findChild(_roleGO.unityGO, GameConstants.towerAddArmsGoName);

		this.name = libraryName;
		_throwList = new ArrayList ();
		_tower = new TowerRoleBean ();
		_event = new Events ();
		
		// The maxHP setter also fills _hp. setHP then changes nothing visible, because _isStart is
		// still false and the damage is forced to 0.
		this.maxHP = _xml.hp;
		this.setHP (null, null, _xml.hp);
		
		_oldSpeed = _xml.speed;
		_speed = _xml.speed;
		
		// Strips the first "_"-separated segment, plus its underscore, from the library name. For
		// example, "lib_knight" becomes "knight", so the DaiJi clip is looked up as
		// "knight_DaiJi". Replace removes every occurrence of that prefix, not only the leading
		// one.
		_aniRoleName = libraryName.Replace (libraryName.Split (new char[]{'_'})[0]+"_", string.Empty);
		_libraryName = libraryName;
		
		_attackedList = new List<Role>();

		initEffect ();
		initAudio ();
	}

	/// <summary>
	/// The requested names are stored first so changeSkin can re-apply them on a new model. The old
	/// weapons go back to the pool before new ones are attached.
	/// </summary>
	public void setArms (string leftArmsLibName, string rightArmsLibName) {
		_leftArmsLibName = StringUtil.chgSpace(leftArmsLibName);
		_rightArmsLibName = StringUtil.chgSpace(rightArmsLibName);

		freeArms();
			
		GameObject goi,goj;
		GameObject left = GameObjectUtil.findChild (_roleGO.unityGO, GameConstants.leftArmsBipName);
		GameObject right = GameObjectUtil.findChild (_roleGO.unityGO, GameConstants.rightArmsBipName);

		// A side is skipped when its name is empty or the model has no bone with the configured
		// name. The weapon is placed at the bone's origin with zero local rotation.
		if (_leftArmsLibName != string.Empty && left != null) {
			goi = _leftArmsGo = GamePool.instance.createGameObject (_leftArmsLibName) as GameObject;
			GameObjectUtil.show(goi);
			goi.transform.parent = left.transform;
			goi.transform.localPosition = Vector3.zero;
			goi.transform.localRotation = Quaternion.Euler(Vector3.zero);
		}
		
		if (_rightArmsLibName != string.Empty && right != null){
			goj = _rightArmsGo = GamePool.instance.createGameObject (_rightArmsLibName) as GameObject;
			GameObjectUtil.show(goj);
			goj.transform.parent = right.transform;
			goj.transform.localPosition = Vector3.zero;
			goj.transform.localRotation = Quaternion.Euler(Vector3.zero);
		}
	}
	
	/// <summary>
	/// Returns both weapon objects to GamePool and clears the references, so calling it twice does
	/// nothing the second time.
	/// </summary>
	public void freeArms() {
		if (_leftArmsGo != null) {
			GamePool.instance.gcGameObject (_leftArmsGo);
			_leftArmsGo = null;
		}	
		if (_rightArmsGo != null) {
			GamePool.instance.gcGameObject (_rightArmsGo);
			_rightArmsGo = null;
		}			
	}
	
	//人物换装
	public void characterCustomize(string hat, string hair,string glass,string face,string beard,string top,string trousers,string shoes,string gun){
		// Each part name goes through GameUtil.getSkinName before CharacterCustomize builds the
		// character on the current model.
		hat = GameUtil.getSkinName(hat);
		hair = GameUtil.getSkinName(hair);
		glass = GameUtil.getSkinName(glass);
		face = GameUtil.getSkinName(face);
		beard = GameUtil.getSkinName(beard);
		top = GameUtil.getSkinName(top);
		trousers = GameUtil.getSkinName(trousers);
		shoes = GameUtil.getSkinName(shoes);
		gun = GameUtil.getSkinName(gun);
		CharacterCustomize.instance.createCharacter(_roleGO.unityGO, hat,hair,glass,face,beard,top,trousers,shoes,gun);
	}
	
	/// <summary>
	/// Swaps the model for another pooled GameObject. The name is stored even when the call then
	/// returns early on a freed role or missing model. _tempLibraryName keeps the previous library
	/// name for rollbackSkin. After the base "a", changeSkin("b") stores "a" and a later
	/// changeSkin("c") stores "b".
	/// </summary>
	public void changeSkin(string libraryName, GameObject skinGo) {
		_roleSkinName = StringUtil.chgSpace(libraryName);
		if (this.isFree) {
			return;
		}
		if (_roleGO == null) {
			return ;
		}
		
		IGameObject skinIGo = new IGameObject(_roleSkinName, skinGo);
				
		GameObjectUtil.show (skinIGo.unityGO);
		
		// The old model goes back to the pool and its weapons are released before the wrapper is
		// pointed at the new model, so the weapons can be re-attached to the new model's bones.
		GamePool.instance.gcGameObject (_roleGO.unityGO);
		freeArms ();
	

		libraryName = _roleSkinName;
		_tempLibraryName = _libraryName;
		
		_aniRoleName = libraryName.Replace (libraryName.Split (new char[]{'_'})[0]+"_", string.Empty);
		_libraryName = libraryName;
		
	
		_roleGO.changeUnityGo(libraryName, skinIGo.unityGO);
		
		setArms(_leftArmsLibName, _rightArmsLibName);
		
		// The link name is rebuilt from the new prefix. Queued tasks are dropped because they
		// played clips on the old model, and idle() starts the new model in a known state.
		setPlayAniName (_aniName);
		
		clearTask();
		
		idle ();
	}

	/// <summary>
	/// Passes a null GameObject together with the stored library name to changeSkin.
	/// </summary>
	public void rollbackSkin() {
		changeSkin (_tempLibraryName, null);
	}
	
	/// <summary>
	/// Replaces the prefix part of every linked animation name. The queue is cleared without
	/// queuing a new task, so updateTask adds idle() on the next frame if the role is alive.
	/// </summary>
	public void changeAniLinkName(string linkName) {
		_changedLinkAniName = StringUtil.chgSpace(linkName);
		setPlayAniName(_aniName);
		
		clearTask();
	}

	//在角色头顶创建头顶标签
	public void createHeadLabel(){
		// Creates at most one label. It is placed at the model's top Y, starts at a full HP bar,
		// is scaled to 1% of its prefab size and gets an empty name.
		if (_roleHead != null) {
			return;
		}
		_roleHead = HeadLabelManager.instance.createLabel(_roleGO.unityGO, _roleGO.getMaxY(), "UI_Role", true);
		setHeadHP (1);
		
		//设置标签大小
		Vector3 oldScale = _roleHead.transform.localScale;
		_roleHead.transform.localScale = oldScale * 0.01f;

		HeadLabelManager.instance.setLabelValue (_roleHead, "HeadName", string.Empty);
	}

	/// <summary>
	/// Picks one of eleven sprites named "hp0" to "hp100". The percentage is cut down to a multiple
	/// of ten: 0.57 becomes (int)5.7 = 5, then 50, giving "hp50". Values outside 0–1 are clamped,
	/// so 1.3 gives "hp100".
	/// </summary>
	private void setHeadHP(float percent) {
		if(_roleHead == null) {
			return;
		}
		
		GameObject hpGo = GameObjectUtil.findChild(_roleHead, "HP");
		if(hpGo == null) {
			return;
		}
		
		UISprite sprite = hpGo.GetComponent<UISprite>();
		if(sprite == null) {
			return;
		}
		
		int cur = (int)(percent * 10) * 10;
		
		if(cur < 0) {
			cur = 0;
		}
		if(cur > 100) {
			cur = 100;
		}
		
		sprite.spriteName = "hp"+ cur;
	}

	//设置角色名
	public void setHeadName(string displayName){
		// Does nothing until createHeadLabel has made the label.
		if (_roleHead == null) {
			return;
		}
		displayName = StringUtil.chgSpace(displayName);
		HeadLabelManager.instance.setLabelValue(_roleHead, "HeadName", displayName);
	}
	
	/// <summary>
	/// For touch event types, touchDown is also subscribed on the model, so a touch on the model is
	/// re-sent from this Role with the role attached.
	/// </summary>
	public override void addEventListener(string type, Dispatcher.Method method) {
		if (type == Events.TOUCH_DOWN || type == Events.TOUCH_CLICK || type == Events.TOUCH_UP) {
			_roleGO.addEventListener(type, touchDown);
		}
		
		base.addEventListener (type, method);	
	}
	
	/// <summary>
	/// Enables animation and body joints, subscribes enterFrame, sets the SaveData ID to group,
	/// subgroup and id joined by "_", moves the model to the role layer and makes its collider
	/// solid again, because dead() turns it into a trigger.
	/// </summary>
	public void start() {
		_isStart = true;
		
		startAnimation (true);
		
		addEventListener (Events.ENTER_FRAME, enterFrame);
		
		SaveData data = sprite.unityGO.GetComponent<SaveData>();
		if(data != null) {
			data.ID = groupName +"_"+ subGroupName +"_"+ id;
		}
		
		GameObjectUtil.changeLayer(sprite.unityGO, GameConstants.roleLayer);
		
		if(sprite.unityGO != null && sprite.unityGO.collider != null) {
			sprite.unityGO.collider.isTrigger = false;

		}
		
		// HP is taken from the level tables only on the first start. A level of 0 or a missing row
		// keeps the configured HP of the role's xml.
		if(_isInitRole == false) {
			// The flag is set before the lookup, so later start() calls after stop() keep the
			// current HP instead of refilling it.
			_isInitRole = true;
			maxHP = getXMLHpValue();
			setHP(null, null, maxHP);
		}
	}
	
	/// <summary>
	/// The main role reads GameData.mainRole.level and the hp column of MainRoleLevelUpXMLBean. Any
	/// other role reads its ShiBingBean level and the baseHP column of ArmyLevelUpXMLBean. Both
	/// tables are keyed by the level as a string, so level 3 looks up "3".
	/// </summary>
	private float getXMLHpValue() {
		float hp = _xml.hp;
		int level = 0;
		if(this.isMain == true){
			level = GameData.mainRole.level;
			if(level <= 0) {
				return hp;
			}
			
			MainRoleLevelUpXMLBean model = null;
			model = GameData.mainRoleLevelUpXMLMap.get(level.ToString()) as MainRoleLevelUpXMLBean;
			if(model == null) {
				return hp;
			}
			
			hp = model.hp;
		}else{
			ShiBingBean bean = GameUtil.getShiBingBean(_roleGO.unityGO);
			if(bean != null) {
				level = bean.level;
			}
			if(level <= 0) {
				return hp;
			}
			
			ArmyLevelUpXMLBean model = null;
			model = GameData.armyLevelUpXMLMap.get(level.ToString()) as ArmyLevelUpXMLBean;
			if(model == null) {
				return hp;
			}
			hp = model.baseHP;
		}
		return hp;
	}
	
	public bool isStart {
		get {
			return _isStart;
		}
	}
	
	public bool isStopTask {
		get {
			return _stopTask;
		}
		set {
			_stopTask = value;
		}
	}
	
	/// <summary>
	/// disableBody also turns off the body joints. stopNow stops the clip at once, instead of only
	/// preventing new animation updates.
	/// </summary>
	public void stopAnimation(bool disableBody=true, bool stopNow = true) {
		_stopAnimation = true;
		sprite.isAnimationEnabled = false;
		
		if(sprite.unityGO != null && disableBody == true) {
			GameObjectUtil.disableBodyJoint(sprite.unityGO);
		}
		
		if (sprite != null && stopNow == true) {
			sprite.stopAnimation ();
		}
	}
	
	/// <summary>
	/// Reverses stopAnimation. With enableBody set to true, the body joints are turned back on.
	/// </summary>
	public void startAnimation(bool enableBody=true) {
		_stopAnimation = false;
		sprite.isAnimationEnabled = true;
		
		if(sprite.unityGO != null && enableBody == true) {
			GameObjectUtil.enableBodyJoint(sprite.unityGO);
		}
	}
	
	public bool isStopAnimation {
		get{
			return _stopAnimation;
		}
	}
	//清除所有的游戏任务
	public void clearTask() {
		// Frees every queued task, including the running one, and empties the list. The list
		// object itself is kept.
		if (_taskList != null) {
			RoleTask task;
			int len = _taskList.Count;
			for(int i = 0; i < len; i++) {
				task = _taskList[i] as RoleTask;
				if(task == null) {
					Debug.Log("task is null");
					continue;
				}	
				task.free();
			}
			
			_taskList.Clear();
		}
	}
	
	//当角色挂掉后 角色创建的技能全部挂掉
	public void skillModuleDeadEvent() {
		// Every created skill gets dead() but stays in _createSkillList. free() later frees and
		// removes them.
		SkillModule skillModule = null;
		for(int i=0; i<_createSkillList.Count; i++) {
			skillModule = _createSkillList[i] as SkillModule;
			if(skillModule == null) {
				continue;
			}
			skillModule.dead();
		}
	}
	
	/// <summary>
	/// Linear search by the index playSkill assigned. Returns null when no created skill has that
	/// index.
	/// </summary>
	public SkillModule getSkillModule(int index) {
		SkillModule skillModule = null;
		for(int i=0; i<_createSkillList.Count; i++) {
			skillModule = _createSkillList[i] as SkillModule;
			if(skillModule == null) {
				continue;
			}
			
			if(skillModule.skillIndex == index) {
				return skillModule;
			}
		}
		return null;
	}

	public List<SkillModule> skillModuleList {
		get{
			return _createSkillList;
		}
	}
	
	//判断当前角色 是否有攻击技能
	public bool isHaveAttackSkill(){
		// Towers, and roles inside a tower, always count as armed. Any other role counts as armed
		// once it has at least one created skill.
		if(this.tower.isTower ||this.tower.isInTower){//炮塔
			return true;
		}
		if(_createSkillList.Count>0){//有技能
			return true;
		}
		return false;
	}
	
	//通过技能名获取技能对象
	public SkillModule getSkillModule(string skillName) {
		// Returns the first created skill with this name. playSkill relies on this to reuse a
		// module instead of building a second one.
		SkillModule skillModule = null;
		for(int i=0; i<_createSkillList.Count; i++) {
			skillModule = _createSkillList[i] as SkillModule;
			if(skillModule == null) {
				continue;
			}
			if(skillModule.skillName == skillName) {
				return skillModule;
			}
		}
		return null;
	}
	
	//释放一个技能
	public void freeSkillModule(int index) {
		// Frees and removes only the first match. The loop stops right after Remove, so the list
		// shifting does not affect it.
		SkillModule skillModule = null;
		for(int i=0; i<_createSkillList.Count; i++) {
			skillModule = _createSkillList[i] as SkillModule;
			if(skillModule == null) {
				continue;
			}
			if(skillModule.skillIndex == index) {
				skillModule.free();
				_createSkillList.Remove(skillModule);
				skillModule = null;
				break;
			}
		}
	}
	
	/// <summary>
	/// Same as freeSkillModule but matched by name. The module is removed from the list before it
	/// is freed.
	/// </summary>
	public void removeSkill(string skillName) {
		if(_createSkillList == null || _createSkillList.Count == 0) {
			return;
		}
		
		SkillModule skillModule = null;
		for(int i=0; i<_createSkillList.Count; i++) {
			skillModule = _createSkillList[i] as SkillModule;
			if(skillModule == null) {
				continue;
			}
			if(skillModule.skillName == skillName) {
				_createSkillList.Remove(skillModule);
				skillModule.free();
				skillModule = null;
				break;
			}
		}
	}
	
	/// <summary>
	/// Returns the existing module of that name when there is one. Otherwise it builds one from
	/// SkillXMLBean: from the class named by the base skill config, or SkillModuleCommon when the
	/// base skill is unset or not found. The new module gets the global receive hook, a DEAD
	/// listener and init(this), in that order.
	/// </summary>
	public SkillModule playSkill(string skillName, bool play = false) {
		if (skillName == null || skillName == string.Empty) {
			return null;
		}
		
		SkillModule skillModule = null;
		
		skillModule = getSkillModule (skillName);
		if (skillModule != null) {
			if (play == true) {
				skillModule.readySkill ();
			}
			return skillModule;
		}
		
		SkillXMLBean xml = GameData.skillXMLMap.get (skillName) as SkillXMLBean;
		if (xml == null) {
			Debug.Log (libraryName + " no find SkillXMLBean, skillName:" + skillName);
			return null;
		}

		
		if (xml.baseSkill != null) {
			BaseSkillXMLBean baseSkillModel = GameData.baseSkillXMLMap.get (xml.baseSkill) as BaseSkillXMLBean;
			
			if (baseSkillModel != null) {
				skillModule = ClassUtil.getClass (baseSkillModel.className) as SkillModule;
				skillModule.className = baseSkillModel.className;
				skillModule.skillName = xml.skillName;
				skillModule.baseSkillName = xml.baseSkill;
				
				// Set before init, so the module has the hook available while it initializes.
				skillModule.newRecvSkillMethod = newRecvSkillEvent;
				
				skillModule.addEventListener (Events.DEAD, skillModuleDispacheDeadEvent);
				skillModule.init (this);
			}
		}
		
		if (skillModule == null) {
			skillModule = new SkillModuleCommon();
			skillModule.className = "SkillModuleCommon";
			skillModule.skillName = xml.skillName;
			skillModule.baseSkillName = xml.baseSkill;
			
			skillModule.newRecvSkillMethod = newRecvSkillEvent;
			
			skillModule.addEventListener (Events.DEAD, skillModuleDispacheDeadEvent);
			skillModule.init (this);
		}
		
		// With an AI attached, the module uses the AI's target finder.
		if (ai != null) {
			skillModule.findRoleMethod = ai.findRoleMethod;
		}
		
		// Indexes are never reused. If indexes 3 and 4 exist and 3 is freed, the next skill still
		// gets 5.
		skillModule.skillIndex = _skillIndex;	
		_skillIndex++;
		_createSkillList.Add (skillModule);
		
		if (play == true) {
			skillModule.readySkill ();
		}
		
		return skillModule;
	}
	
	/// <summary>
	/// A skill reports DEAD with the role in its event data, and that role is passed on to
	/// CitySceneManager.
	/// </summary>
	private void skillModuleDispacheDeadEvent(Events evt) {
		if(evt == null) {
			return;
		}
		
		Role role = evt.data.get("role") as Role;
		if(role == null) {
			return;
		}
		CitySceneManager.instance.sceneRoleDead(role);
	}
	
	//添加一个要接收的技能 activeRole：发起技能释放人 skillIndex:自身的技能索引 delay:轮回攻击发起者的最长轮回时间 偏差小者优先
	public SkillModule addRecvSkillModule(Role activeRole, int skillIndex, float delay) {
		SkillModule activeSkillModule = activeRole.getSkillModule (skillIndex);
		if (activeSkillModule == null) {
			Debug.Log ("activeSkillModule is null, skillIndex:" + skillIndex);
			return null;
		}
		
		// Dead or freed roles receive nothing. The caller gets null and no bean is created.
		if (_free == true || _isDead == true) {
			Debug.Log ("role is dead");
			return null;
		}
		
		Dispatcher.Method recvSkillMethod = newRecvSkillEvent;
		if (recvSkillMethod == null) {
			Debug.Log ("newRecvSkillMethod is null");
		}
		
		ReceivedSkillBean receiveSkillBean = null;
		ReceivedSkillBean tempBean = null;
		int len = _receiveSkillList.Count;
		for (int i = 0; i < len; i++) {
			tempBean = _receiveSkillList [i] as ReceivedSkillBean;
			if (tempBean == null) {
				continue;
			}
			if (tempBean.skillName == activeSkillModule.skillName) {
				receiveSkillBean = tempBean;
				receiveSkillBean.delayTime = delay + _skillDelay;
				receiveSkillBean.startTime = getTimer ();
				break;
			}
		}
		if (receiveSkillBean == null) {
			receiveSkillBean = new ReceivedSkillBean ();
			receiveSkillBean.skillName = activeSkillModule.skillName;
			receiveSkillBean.baseSkillName = activeSkillModule.baseSkillName;
			SkillModule skillModule = ClassUtil.getClass (activeSkillModule.className) as SkillModule;
			skillModule.className = activeSkillModule.className;
			skillModule.skillName = activeSkillModule.skillName;
			skillModule.baseSkillName = activeSkillModule.baseSkillName;
			skillModule.newRecvSkillMethod = recvSkillMethod;
			
			skillModule.addEventListener (Events.DEAD, skillModuleDispacheDeadEvent);
			skillModule.init (this);
			
			receiveSkillBean.skillModule = skillModule;
			_receiveSkillList.Add (receiveSkillBean);
			//事件
			Events evt = new Events ();
			evt.data.put ("skillModule", skillModule);
			if (recvSkillMethod != null) {
				recvSkillMethod (evt);
			}
		}
		
		receiveSkillBean.delayTime = delay + _skillDelay;
		receiveSkillBean.startTime = getTimer ();
		
		// A throw skill takes effect only when the weapon lands. The bean is parked per attacker,
		// so a second throw from the same attacker before landing replaces the first entry. Other
		// skills are applied at once.
		if (activeSkillModule.skillBean.isThrow == true) {
			activeRole.addEventListener (Events.ARRIVE_POS, activeRoleThrowArrive);
			ThrowArmsSkillBean skillBean = new ThrowArmsSkillBean ();
			skillBean.activeRole = activeRole;
			skillBean.skillIndex = skillIndex;
			skillBean.delay = delay;
			skillBean.skillModule = receiveSkillBean.skillModule;
			_throwArmsSkillMap.put (activeRole, skillBean);
		} else {
			receiveSkillBean.skillModule.receiveSkill (activeRole, skillIndex, delay);
		}
		
		return receiveSkillBean.skillModule;
	}
	
	/// <summary>
	/// ARRIVE_POS reaches every role listening on the attacker, so roleIndex filters out landings
	/// meant for other targets. The listener and the map entry are removed before the skill is
	/// applied.
	/// </summary>
	private void activeRoleThrowArrive(Events evt) {	
		Role activeRole = evt.data.get ("role") as Role;
		Role targetRole = evt.data.get ("targetRole") as Role;
		if(targetRole == null || activeRole == null) {
			return;
		}
		if(targetRole.roleIndex != _roleIndex) {
			return;
		}
		
		activeRole.removeEventListener(Events.ARRIVE_POS, activeRoleThrowArrive);
		ThrowArmsSkillBean bean = _throwArmsSkillMap.get(activeRole) as ThrowArmsSkillBean;
		if(bean == null) {
			return;
		}
		_throwArmsSkillMap.remove (activeRole);
		
		bean.skillModule.receiveSkill (bean.activeRole, bean.skillIndex, bean.delay);
	
		bean.skillModule = null;
		bean.activeRole = null;		
		bean = null;
	}
	
	/// <summary>
	/// The getter is the AND of the role's own flag and the received-skill flag. Setting true
	/// cannot override a received skill that blocks movement. canAttack and canAttacked below work
	/// the same way.
	/// </summary>
	public virtual bool canMove {
		get {
			return _tempRoleStatus[RoleStatusEnum.canMove] && _canMove;
		}
		set{ 
			_canMove = value;
		}
	}
	
	public virtual bool canAttack {
		get {
			return _tempRoleStatus[RoleStatusEnum.canAttack] && _canAttack;
		}
		set{ 
			_canAttack = value;
		}
	}

	public virtual bool canAttacked {
		get{
			return _tempRoleStatus [RoleStatusEnum.canAttacked] && _canAttacked;
		}
		set{ 
			_canAttacked = value;
		}
	}
	
	//如果技能释放中，角色不能重复释放技能
	public void updateRoleStatus() {
		// All three flags are reset to true, then any received module that forbids an action turns
		// it off. The result stays in place until the next call.
		_tempRoleStatus [0] = _tempRoleStatus [1] = _tempRoleStatus [2] = true;
		
		int len = _receiveSkillList.Count;
		for (int i=0; i<len; i++) {
			ReceivedSkillBean tempBean = _receiveSkillList [i] as ReceivedSkillBean;
			if (tempBean == null) {
				continue;
			}

			if (tempBean.skillModule == null) {
				continue;
			}

			if (tempBean.skillModule.canMove == false) {
				_tempRoleStatus [RoleStatusEnum.canMove] = false;
			}
			if (tempBean.skillModule.canAttack == false) {
				_tempRoleStatus [RoleStatusEnum.canAttack] = false;
			}
			if (tempBean.skillModule.canAttacked == false) {
				_tempRoleStatus [RoleStatusEnum.canAttacked] = false;
			}
		}
	}
	
	/// <summary>
	/// Re-sends a model touch as this role's own event, carrying role, screenPos and worldPos and
	/// keeping the incoming type. Exceptions from listeners are logged instead of propagating into
	/// the input code.
	/// </summary>
	private void touchDown(Events evt) {
		try {
			_event.type = evt.type;
			_event.data.put ("role", this);
			_event.data.put ("screenPos", evt.data.get ("screenPos"));
			_event.data.put ("worldPos", evt.data.get ("worldPos"));
			dispatch (_event);
		} catch (Exception ex) {
			Debug.Log (ex.Message + "\n" + ex.StackTrace);
		}
	}
	
	//将角色身上的特效保存起来
	private void initEffect () {
		_effectMap = new HashMap();
		_xffectArray = _roleGO.getXffectPlayers ();
		if (_xffectArray == null) {
			return;
		}
		
		XffectPlayer player;
		int len = _xffectArray.Length;
		for (int i=0; i<len; i++) {
			player = _xffectArray[i];
			player.init ();
			if (player.playOnStart == true) {
				player.play ();
			}
			if (player.effectName != null && player.effectName != string.Empty) {
				_effectMap.put (player.effectName, player);
			}			
			if (player.animationClip != null) {
				_effectMap.put (player.animationClip.name, player);
			}
		}
	}
	
	//将角色身上的音频保存起来
	private void initAudio() {
		_audioMap = new HashMap();
		_audioArray = _roleGO.getAudioPlayer();
		if(_audioArray == null) {
			return;
		}
		
		AudioPlayer audioPlayer;
		int len = _audioArray.Length;
		for(int i=0; i<len ; i++) {
			audioPlayer = _audioArray[i];
			if(audioPlayer == null) {
				continue;
			}
			
			if(audioPlayer.animation != null) {
				_audioMap.put(audioPlayer.getAnimationName(), audioPlayer);
			}
		}
	}
	
	public HashMap getAudioMap() {
		return _audioMap;
	}
	
	public HashMap getEffectMap () {
		return _effectMap;
	}

	//当角色被击中执行的方法
	public void hitMethod(Events evt) {
		// Returns early unless both roles are present and the target is alive. It has no other
		// effect.
		Role role = evt.data.get ("role") as Role;
		Role targetRole = evt.data.get ("targetRole") as Role;
		if(targetRole == null || role == null) {
			return ;
		}
		
		if(targetRole.isDead == true) {
			return;
		}
	}

	/// <summary>
	/// Forwards the same event object from this role, but only when it carries both role and
	/// targetRole.
	/// </summary>
	public void armsArriveMethod(Events evt) {
		Role role = evt.data.get ("role") as Role;
		Role targetRole = evt.data.get ("targetRole") as Role;
		if(targetRole == null || role == null) {
			return ;
		}
		
		dispatch (evt);
	}
	
	//设置角色动画名
	public void setPlayAniName(string aniName) {
		// With _changedLinkAniName set to "alt", aniName "Pao" gives "alt_Pao". Otherwise, with
		// _aniRoleName "knight", it gives "knight_Pao".
		_aniName = aniName;
		if (_changedLinkAniName != string.Empty) {
			_linkAniName = _changedLinkAniName + "_"+ _aniName;
		} else {
			_linkAniName = _aniRoleName +"_"+ _aniName;
		}
	}
	
	/// <summary>
	/// Same naming as setPlayAniName without storing anything. Used for sprite.play and the
	/// containsAnimation checks.
	/// </summary>
	public string getLinkAniName(string aniName) {
		if (_changedLinkAniName != string.Empty) {
			return _changedLinkAniName + "_"+ aniName;
		} else {
			return _aniRoleName +"_"+ aniName;
		}
	}
	
	//角色停止下来 这样就可以不用每帧更新了
	public void stop() {
		// The task queue and skills are left untouched. start() subscribes enterFrame again.
		_isStart = false;
		removeEventListener(Events.ENTER_FRAME, enterFrame);
	}
	
	public void clearHeadLabel() {
		if (_roleHead != null) {
			HeadLabelManager.instance.gcLabel (_roleHead);
			_roleHead = null;
		}
	}
	
	/// <summary>
	/// A null scene is ignored. Otherwise the model is re-parented under the new scene object.
	/// </summary>
	public void setSceneGO(GameObject sceneGo) {
		if (sceneGo == null) {
			return;
		}
		_currentSceneGO = new IGameObject(null, sceneGo);
		_currentSceneGO.addChild(_roleGO);
	}
	
	//更新角色 帧事件
	private void enterFrame(Events evt) {
		// A freed role unsubscribes on its first frame. A dead role stops updating AI and skills,
		// but keeps running thrown skills and tasks so the SiWang task can finish, until 10
		// seconds after death.
		if (_free == true) {
			removeEventListener (Events.ENTER_FRAME, enterFrame);
			return;
		}
		
		
		if (_isDead == false) {
			updateAI ();
			updateSkill ();
			updateRecvSkill ();
		} else {
			if(getTimer() - _deadTime > 10) {
				removeEventListener (Events.ENTER_FRAME, enterFrame);
			}
		}
		
		updateThrowList ();
		
		
		if (isStopTask == false) {
			updateTask();
		}
	}
	
	//更新AI 根据AI来释放技能
	private void updateAI() {
		// The AI runs before the skills each frame, so skills it readies are updated in the same
		// frame.
		if (_ai != null) {
			_ai.update ();
		}
	}

	//更新技能
	private void updateSkill() {
		// Returns early when less than 0.05 seconds have passed since _lastUpdateSkillTime.
		// Otherwise every created skill is updated.
		if (getTimer () - _lastUpdateSkillTime < 0.05f) {
			return;
		}
		if (_createSkillList != null) {
			SkillModule skillModule = null;
			for (int i = 0; i < _createSkillList.Count; i++) {
				skillModule = _createSkillList [i] as SkillModule;
				if (skillModule == null) {
					continue;
				}
				skillModule.update ();
			}
		}
	}
	
	//更新接收的技能
	private void updateRecvSkill() {
		// A bean is freed and removed once more than delayTime seconds have passed since its last
		// refresh, and only if its module allows timed freeing. After a removal the loop moves on
		// to the next index, so the entry shifted into the freed slot waits for the next
		// 0.2-second pass.
		if (getTimer () - _lastUpdateRecvSkillTime < 0.2f) {
			return;
		}
		_lastUpdateRecvSkillTime = getTimer ();
		if (_receiveSkillList == null || _receiveSkillList.Count == 0) {
			return;
		}
		ReceivedSkillBean bean;
		int len = _receiveSkillList.Count;
		for (int i=0; i<len; i++) {
			bean = _receiveSkillList[i] as ReceivedSkillBean;
			if(bean == null) {
				_receiveSkillList.RemoveAt(i);
				len = _receiveSkillList.Count;
				continue;
			}
			
			if (bean.skillModule != null && getTimer () - bean.startTime > bean.delayTime && bean.skillModule.timeOverFreeEnabled == true) {
				if(bean.skillModule != null) {
					bean.skillModule.free ();
				}
				_receiveSkillList.Remove(bean);
				len = _receiveSkillList.Count;
			} else {
				if(bean.skillModule != null) {
					bean.skillModule.update();
				}
			}
		}
	}
	
	/// <summary>
	/// Each SkillBase in throwList is updated. An exception is logged so the rest of enterFrame
	/// still runs.
	/// </summary>
	private void updateThrowList() {	
		try {
			if (_throwList == null) {
				return;
			}
			int len = _throwList.Count;
			for (int i=0; i<len; i++) {
				SkillBase skillBase = _throwList[i] as SkillBase;
				if(skillBase == null) {
					Debug.Log("skill base is null");
					continue;
				}
				
				skillBase.update();
			}
		} catch (Exception ex) {
			Debug.Log(ex.Message +"\n"+ ex.StackTrace);
		}
	}
	
	/// <summary>
	/// True only while the running task plays HuanZiDan or PaoHuanZiDan.
	/// </summary>
	public bool isChangeShot {
		get{
			RoleTask task = getCurrentTask();
			if(task == null) {
				return false;
			}
			
			if(task.aniName == AnimationType.HuanZiDan ||
				task.aniName == AnimationType.PaoHuanZiDan) {
				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// Returns the head of the queue, or null when the list is missing or empty.
	/// </summary>
	public RoleTask getCurrentTask() {
		if (_taskList == null) {
			return null;
		}
		
		if (_taskList.Count == 0) {
			return null;
		}

		return _taskList[0] as RoleTask;
	}
	
	/// <summary>
	/// Runs the head task. An empty queue gets idle() unless the role is dead. A completed head
	/// task fires its completeMethod and TASK_COMPLETE, then is freed, and the next task starts in
	/// the same frame.
	/// </summary>
	private void updateTask() {
		try {
			if (_taskList == null) {
				return;
			}
			if (_taskList.Count == 0 && this.isDead == false) {
				idle ();
				return;
			}
			
			if (_taskList.Count == 0) {
				return;
			}
			
			RoleTask task = _taskList [0] as RoleTask;
			
			// Idle extras for roles that can attack and are not towers. Roles inside a tower turn
			// to a random direction every 10 to 20 seconds. Others play XiuXian every 10 to 60
			// seconds, the first time 1 to 10 seconds after idle() set the timer.
			if (task.taskName == RoleTask.IDLE && canAttack == true
			    && this.tower.isTower == false) {
				if (getTimer () - tower.towerBean.lastRotationTime
				    > _randomRotationDelay && tower.isInTower == true) {
					randomRotation (sprite.position, true);
					tower.towerBean.lastRotationTime = getTimer ();
					_randomRotationDelay = MathUtil.random (10, 20);
				} else {
					if (getTimer () - _lastIdleTime > _xiuXianDelay) {
						xiuXian (true);
						_lastIdleTime = getTimer ();
						_xiuXianDelay = MathUtil.random (10, 60);
					}
				}
			}
			
			
			if (task.isRun () == false) {
				task.start ();
			}
			
			// A task counts as done only after its own update finishes and any animation inserted
			// into it has also finished.
			if (task.update () && task.isInsertAniComplete() == true) {	
				_event.type = Events.TASK_COMPLETE;
				_event.data.put("role", this);
				_event.data.put("task", task);
				if (task.completeMethod != null) {
					task.completeMethod (_event);
				}
				dispatch (_event);
				
				if(_taskList == null || _taskList.Count == 0) {
					return;
				}
				
				// The completion callbacks may have rebuilt the queue, for example through addTask
				// with now set to true. The head is removed only if it is still this task. The
				// task is freed in both cases.
				if(_taskList[0] == task) {
					_taskList.RemoveAt (0);
				}

				task.free();
				
				if (_taskList.Count == 0) {
					return;
				} else {
					task = _taskList[0] as RoleTask;
					
					task.start ();
					
					// A new path task's destination is copied into _destPosition so destPosition
					// reports where the role is heading.
					if (task.taskName == RoleTask.PATH) {
						_destPosition.x = task.destPosition.x;
						_destPosition.y = task.destPosition.y;
						_destPosition.z = task.destPosition.z;
					}
				}
			}
		} catch (Exception ex) {
			Debug.Log (ex.Message + "\n" + ex.StackTrace);
		}
	}
	
	/// <summary>
	/// Returns null when no AI is attached.
	/// </summary>
	public SkillModule getReadySkillModule() {
		if (ai == null) {
			return null;
		}
		return ai.getReadySkillModule ();
	}
	
	/// <summary>
	/// Checks, in order: a stopped queue accepts nothing; a dead or freed role accepts only SiWang;
	/// a null task or missing model is refused; a non-pausable task is refused when the same name,
	/// animation and loop count are already queued. With now set to true, pausable tasks are
	/// stopped and freed and non-pausable ones are kept ahead of the new task. For example,
	/// [HuanZiDan (non-pausable), path] plus fight becomes [HuanZiDan, fight].
	/// </summary>
	public bool addTask(RoleTask task, bool now) {
		if (isStopTask == true) {
			return false;
		}
		
		if (isDead == true || isFree == true) {
			//角色死亡的情况下只能添加死亡任务
			if(task.aniName != AnimationType.SiWang) {
				return false;
			}
		}
		
		if (task == null) {
			Debug.Log ("can't add task, task is null");
			return false;
		}
		
		if (_roleGO == null) {
			Debug.Log ("can't add task, _roleGO is null");
			task.free();
			return false;
		}
		
		// Every task follows the role's physicsWalk setting at the time it is added.
		task.physicsWalk = _physicsWalk;
		if (task.canPause == false && _taskList != null) {
			RoleTask tempTask;
			int len = _taskList.Count;
			for (int j=0; j<len; j++) {
				tempTask = _taskList [j] as RoleTask;
				if (tempTask == null) {
					continue;
				}
				
				if (tempTask.taskName == task.taskName && tempTask.aniName == task.aniName
				    && tempTask.loopCount == task.loopCount) {
					Debug.Log ("have same task");
					return false;
				}
			}
		}
		
		//当有新任务时 如果任务是马上执行 把当前任务转换成回收状态 插入到最上层立刻回收
		if (now == true) {
			List<RoleTask> taskList = new List<RoleTask>();
			
			RoleTask tempTask = null;
			if(_taskList != null) {
				int len = _taskList.Count;
				for (int j=0; j<len; j++) {
					tempTask = _taskList [j] as RoleTask;
					if (tempTask.canPause == false) {
						taskList.Add(tempTask);
					}else {
						tempTask.stop();
						tempTask.free();
					}
				}
				_taskList.Clear();
			}
			_taskList = taskList;
		}
		
		task.setRole (this);
		_taskList.Add (task);
		return true;
	}
	
	/// <summary>
	/// Only the plain DaiJi and XiuXian names match. The prefixed names that idle() and xiuXian()
	/// build while crouched differ from these constants, so those cases return false.
	/// </summary>
	public bool isIdle() {
		RoleTask task = getCurrentTask();
		if(task == null) {
			return false;
		}
		
		if(task.aniName == AnimationType.DaiJi
			|| task.aniName == AnimationType.XiuXian) {
			return true;
		}
		
		return false;
	}
	
	//角色闲待
	public RoleTask idle () {
		// Queued with now set to true, so every pausable task is dropped. The task starts right
		// away instead of waiting for the next frame. The XiuXian timer restarts with a 1 to 10
		// second delay.
		string idleAniName = AnimationType.DaiJi;
		
		if(fightBean.addXiaDunAniName) {
			idleAniName = _commonAniPlus +"_"+ AnimationType.DaiJi;
		}
		
		RoleTask task = new RoleTask ();
		task.setRole (this);
		task.aniName = idleAniName;
		task.taskName = RoleTask.IDLE;
		task.loopCount = 0;
		if (addTask (task, true) == false) {
			return null;
		}
		task.start ();
		_lastIdleTime = this.getTimer ();
		_xiuXianDelay = MathUtil.random (1, 10);
		return task;
	}
	
	/// <summary>
	/// Rate limited by a fresh random 0.5 to 1.5 second gap on each call. A GongJi task is never
	/// interrupted. A walking role gets the hit animation inserted into its path task so it keeps
	/// moving. Otherwise a separate task is queued, which always uses AnimationType.BeiJi. The
	/// stamp also feeds the 2-second check in setHP.
	/// </summary>
	public RoleTask defend(bool isNow, string aniName) {
		if(getTimer() - _lastDefenceTime < MathUtil.random(0.5f, 1.5f)) {
			return null;
		}
		
		_lastDefenceTime = getTimer();
		
		RoleTask task = null;
		RoleTask currentTask = null;
		currentTask = getCurrentTask ();
		
		if(aniName == string.Empty) {
			aniName = AnimationType.BeiJi;
		}
		
		if (currentTask != null && currentTask.aniName == AnimationType.GongJi) {
			return null;
		}
		
		if (currentTask != null && currentTask.taskName == RoleTask.PATH) {
			return insertAnimationTask(aniName, 1);
		}
		
		task = new RoleTask ();
		task.setRole (this);
		task.taskName = RoleTask.ANIMATION;
		task.aniName = AnimationType.BeiJi;
		task.loopCount = 1;
		if (this.addTask (task, isNow) == false) {
			return null;
		}
		
		// The blood effect is played only if the task was accepted and the effect is not already
		// playing.
		EffectPlayer player = getPenXueXffectPlayer();
		if(player != null && player.isPlay() == false) {
			player.play();
		}
		
		return task;
	}
	
	public RoleTask defend(bool isNow) {
		return defend(isNow, AnimationType.BeiJi);
	}
	
	//添加一个任务 name:动画名字 loopCount:动画循环次数 isNow是否立刻执行
	public RoleTask addAnimationTask (string name, int loopCount, bool isNow) {
		// Outside crouch mode, every "_" + _commonAniPlus in the name is replaced by a single "_",
		// so crouch variants fall back to the standing clips.
		if(fightBean.addXiaDunAniName == false) {
			name = name.Replace("_"+  _commonAniPlus, "_");
		}
		RoleTask task = new RoleTask ();
		task.setRole (this);
		task.taskName = RoleTask.ANIMATION;
		task.aniName = name;
		task.loopCount = loopCount;
		if (this.addTask (task, isNow) == false) {
			return null;
		}
		return task;
	}
	
	/// <summary>
	/// The attack group's main soldier takes its walking state from the camera controller. Other
	/// roles use whether their head task is a path. The task is non-pausable, so later immediate
	/// tasks do not cancel it and a second identical one is refused.
	/// </summary>
	public RoleTask huanZiDan () {
		bool walking = false;
		if(groupName == GameConstants.attack &&subGroupName == GameConstants.mainSoldier) {
			walking = TPSCameraManager.instance.isWalking;	
		}else {
			walking = isWalking();
		}
		
		string aniName = string.Empty;
		if(walking == true) {
			aniName = AnimationType.PaoHuanZiDan;
		}else {
			aniName = AnimationType.HuanZiDan;
		}

		RoleTask task = new RoleTask ();
		task.setRole (this);
		task.aniName = aniName;
		task.taskName = RoleTask.ANIMATION;
		task.loopCount = 1;
		task.canPause = false;
		if (this.addTask (task, true) == false) {
			return null;
		}
		return task;
	}

	/// <summary>
	/// Plays the linked clip on the model directly, without going through the task queue.
	/// </summary>
	public void playAnimation (string name) {
		sprite.play (getLinkAniName (name));
	}

	//添加一个动画任务
	public RoleTask addAnimationTask (string name, int loopCount = 0) {
		// Always queued with now set to true.
		RoleTask task = addAnimationTask (name, loopCount, true);
		return task;
	}


	//角色修仙
	public RoleTask xiuXian(bool isNow) {
		// Uses the crouch prefix under the same condition as idle().
		string xiuXianAniName = AnimationType.XiuXian;
		
		if(fightBean.addXiaDunAniName) {
			xiuXianAniName = _commonAniPlus +"_"+ AnimationType.XiuXian;
		}

		RoleTask task = new RoleTask ();
		task.setRole (this);
		task.aniName = xiuXianAniName;
		task.taskName = RoleTask.ANIMATION;
		task.loopCount = 1;
		if (this.addTask (task, isNow) == false) {
			return null;
		}
		return task;
	}

	//判断角色是不是自动寻路
	public bool isActiveWalking() {
		// True only when the head task is a path task that was flagged active when it was created.
		if (isWalking () == false) {
			return false;
		}
		RoleTask task = getCurrentTask ();
		if (task.isActive == true) {
			return true;
		}
		return false;
	}

	//自动寻路 走到世界坐标worldPos
	public void findPath (Vector3 worldPos)	{
		// The path is built by AStarManager, which later calls findPathComplete with the result.
		AStarManager.instance.findNoLinePath (sprite.position, worldPos,
		                                     findPathComplete, this, null);
	}
	
	//自动寻路完成 查找路径完成后 开始走
	private void findPathComplete(Events evt) {
		// The destination is read before addPathTask, because addPathTask removes the first point
		// from this same list and may zero its z values.
		if (evt == null || evt.data == null) {
			return;
		}
		
		List<Vector3> list = evt.data.get("list") as List<Vector3>;
		if (list == null || list.Count <= 0 ) {
			Debug.Log("no find path:"+ this.libraryName);
			return;
		}
		
		Vector3 destPos = list[list.Count -1];
		addPathTask(list, false);
		
		//派发角色主动寻路事件
		_event.type = Events.FIND_PATH_COMPLETE;
		_event.data.put("role", this);
		_event.data.put("destPos", destPos);
		dispatch(_event);
	}

	public bool isWalking() {
		RoleTask task = null;
		task = getCurrentTask ();
		if(task == null) {
			return false;
		}
		
		if (task.taskName == RoleTask.PATH) {
			return true;
		} 
		
		return false;
	}

	//角色直线行走 destPos 目的点
	public RoleTask walk (Vector3 destPos, bool isNow) {
		// The role faces the destination before the single-point path task is queued.
		List<Vector3> array = new List<Vector3> ();
		array.Add (destPos);		
		lookAt (destPos);
		RoleTask task = addPathTask (array, false);
		
		return task;
	}

	//添加一个行走任务 path:寻路路径 isActive:是否是自动寻路添加的任务
	public RoleTask addPathTask(List<Vector3> path, bool isActive = false) {
		// Refused when the destination is within GameConstants.cellWidth on the XZ plane. The
		// first point becomes destPosition and is removed from the caller's list, so [A, B, C]
		// gives destPosition A and path [B, C]. In 2.5D the z values of the caller's list are
		// zeroed in place.
		if (path == null || path.Count == 0) {
			return null;
		}
		
		Vector3 pos;
		
		float distance = MathUtil.distanceXZ(path[path.Count-1], sprite.position);
		if (distance <= GameConstants.cellWidth) {
			Debug.Log ("No move destpos = rolepos destPos:" + path[path.Count-1]
			           +" rolePos:" + sprite.position);
			return null;
		}
		
		// A crouched role stands up first. Through the standUp setter, this can queue a ZhanQi
		// task before the path task.
		if (standUp == false) {
			standUp = true;
		}
		
		if (GameData.is25D == true) {
			for(int i=0; i<path.Count; i++) {
				pos = path[i];
				pos.z = 0;
				path[i] = pos;
			}
		}

		string aniName = AnimationType.Pao;

		RoleTask task = new RoleTask ();
		task.setRole (this);
		task.taskName = RoleTask.PATH;
		task.path = path;

		task.isActive = isActive;
		task.aniName = aniName;
		task.loopCount = 0;
		task.destPosition = path[0];
		task.setTargetLookAt (path[0]);
		path.RemoveAt(0);
		
		// An active path clears the whole queue and turns off the role's own canAttack flag.
		// Nothing in this method turns it back on.
		if(isActive) {
			clearTask();
			canAttack = false;
		}
		
		if (addTask (task, true) == false) {
			return null;
		}
		return task;
	}

	//滚地匹趣
	public RoleTask luoDiPaQi(bool isNow) {
		// Returns null when the model has no linked LuoDiPaQi clip, so the task is never queued
		// without its clip.
		bool find = sprite.containsAnimation(getLinkAniName(AnimationType.LuoDiPaQi));
		if(find == false) {
			Debug.Log ("No LuoDiPaQi animation, role:"+ libraryName);
			return null;
		}

		RoleTask task = new RoleTask ();
		task.setRole (this);
		task.taskName = RoleTask.ANIMATION;
		task.aniName = AnimationType.LuoDiPaQi;
		task.loopCount = 1;
		if (addTask(task, isNow) == false) {
			return null;
		}
		return task;
	}

	//添加向后跳任务 mainRole：向后跳，跟在哪个角色之后
	public RoleTask addBackWardsTask(Role mainRole) {
		// Falls back to the BeiJi clip when the model lacks HouTui. The player gets its task only
		// after addTask accepts it, and a role that cannot move only triggers a log entry.
		BackWardsPhysicsPlayer player = new BackWardsPhysicsPlayer();
		player.role = this;
		player.mainRole = mainRole;
		
		string aniName = AnimationType.HouTui;
		bool find = sprite.containsAnimation(getLinkAniName(AnimationType.HouTui));
		if(find == false) {
			aniName = AnimationType.BeiJi;
			Debug.Log ("No HouTui animation, role:"+ libraryName);
		}

		RoleTask task = new RoleTask ();
		task.setRole (this);
		task.taskName = RoleTask.BACK_WARDS;
		task.backWardsPlayer = player;
		task.aniName = aniName;
		task.loopCount = 1;
		if (addTask (task, true) == false) {
			Debug.Log ("can't add task");
			return null;
		}
		player.task = task;
		
		if (canMove == false) {
			Debug.Log ("walk: error role can't move:" + name + " " + groupName);
		}
		return task;
	}

	//跟着主控飞
	public RoleTask addGroupWalkTask(Vector3 followPosition, Role followRole=null) {
		// Runs a looping Pao task that a GroupWalkPlayer moves toward followPosition or
		// followRole.
		GroupWalkPlayer player = new GroupWalkPlayer ();
		player.role = this;
		player.leaderPosition = followPosition;
		player.followRole = followRole;

		RoleTask task = new RoleTask ();
		task.setRole (this);
		task.taskName = RoleTask.GROUP_WALK;
		task.groupWalkPlayer = player;
		task.aniName = AnimationType.Pao;
		task.loopCount = 0;
		
		if (addTask (task, true) == false) {
			return null;
		}
		
		player.task = task;
		return task;
	}

	//添加爆破任务
	public RoleTask addBoomTask(Role mainRole) {
		// Uses JiFei, or BeiJi when the model lacks JiFei, with a BoomPhysicsPlayer that is given
		// the task once it is queued.
		BoomPhysicsPlayer player = new BoomPhysicsPlayer();
		player.role = this;
		player.mainRole = mainRole;
		
		string aniName = AnimationType.JiFei;
		bool find = sprite.containsAnimation(getLinkAniName(AnimationType.JiFei));
		if(find == false) {
			Debug.Log ("No JiFei animation, role:"+ libraryName);
			aniName = AnimationType.BeiJi;
		}
		
		RoleTask task = new RoleTask ();
		task.setRole (this);
		task.taskName = RoleTask.BOOM;
		task.aniBoomPlayer = player;
		task.aniName = aniName;
		task.loopCount = 1;
		if (this.addTask (task, true) == false) {
			return null;
		}
		player.task = task;
		
		if (this.canMove == false) {
			Debug.Log ("walk: error role can't move:"+ this.name +" "+ this.groupName);
		}
		return task;
	}

	//大范围进攻，可以攻击 到某个人 挥剑，降头术等
	public RoleTask bigFight(Vector3 attackPosition, string skillName, bool isNow) {
		// Walking state is read the same way as in huanZiDan, and a walking role uses the
		// PaoGongJi variant.
		bool walking = false;
		if(groupName == GameConstants.attack &&subGroupName == GameConstants.mainSoldier) {
			walking = TPSCameraManager.instance.isWalking;	
		}else {
			walking = isWalking();
		}
		
		string aniName = string.Empty;
		if(walking == true) {
			aniName = AnimationType.PaoGongJi;
		}else {
			aniName = AnimationType.GongJi;
		}

		RoleTask task = new RoleTask ();
		task.setRole (this);
		task.aniName = aniName;
		task.taskName = RoleTask.ANIMATION;
		task.setTargetLookAt (attackPosition);
		task.skillName = skillName;
		task.attackPosition = attackPosition;
		task.loopCount = 1;
		if (this.addTask (task, isNow) == false) {
			return null;
		}
		return task;
	}

	//攻击 当附近有敌人攻击的时候 发起攻击
	public RoleTask fight(Vector3 attackPosition, string skillName, 
	                     bool isNow, bool canPause=true) {
		// Checks the combined canAttack, so a received skill that blocks attacking also blocks
		// this call.
		if(canAttack == false) {
			Debug.Log ("目前不能攻击敌人：canAttack:"+ canAttack +" name:"+ sprite.name);
			return null;
		}
		
		RoleTask task = new RoleTask ();
		task.setRole (this);
		task.taskName = RoleTask.ANIMATION;
		
		task.aniName = AnimationType.GongJi;
		task.skillName = skillName;
		task.attackPosition = attackPosition;
		task.setTargetLookAt (attackPosition);
		task.loopCount = 1;
			
		if (addTask (task, isNow) == false) {
			return null;
		}
		return task;
	}

	//跑动攻击 一边走一边攻击敌人
	public RoleTask addPaoGongJi(Vector3 destPos, string skillName, int loopCount) {
		// A path task that plays GongJi. Only destPosition is set; the task's path list is left
		// unset.
		RoleTask task = new RoleTask ();
		task.setRole (this);		
		task.aniName = AnimationType.GongJi;
		task.taskName = RoleTask.PATH;
		task.setTargetLookAt (destPos);
		task.skillName = skillName; 
		task.destPosition = destPos;
		task.loopCount = loopCount;
		if (this.addTask (task, true) == false) {
			return null;
		}
		return task;
	}

	//随机旋转
	public RoleTask randomRotation(Vector3 pos, bool isNow) {		
		// Plays Pao once, with a random facing near pos.
		string aniName = AnimationType.Pao;
		
		RoleTask task = new RoleTask ();
		task.setRole (this);
		task.aniName = aniName;
		task.taskName = RoleTask.ANIMATION;
		task.isRandomLookAt = true;
		task.setTargetLookAt (pos);
		task.skillName = string.Empty;		
		task.attackPosition = pos;
		task.loopCount = 1;
		if (this.addTask (task, isNow) == false) {
			return null;
		}
		return task;
	}

	//持续进攻 一直朝着一个方向开枪
	public RoleTask loopFight(Vector3 attackPosition, string skillName,
	                       bool isNow, bool isRandomLookAt) {
		// Uses loopCount 0, as idle and path tasks do, instead of 1 like fight.
		RoleTask task = new RoleTask ();
		task.setRole (this);
		task.aniName = AnimationType.GongJi;
		task.taskName = RoleTask.ANIMATION;
		task.isRandomLookAt = isRandomLookAt;
		task.setTargetLookAt (attackPosition);
		task.skillName = skillName;
		task.attackPosition = attackPosition;
		task.loopCount = 0;
		if (this.addTask (task, isNow) == false) {
			return null;
		}
		return task;
	}

	//添加一个转身朝向任务 destPost:转身朝向的世界坐标 isNow:是否立刻转身
	public RoleTask setTargetLookAt (Vector3 destPos, bool isNow) {;
		
		// An IDLE task that turns the role toward destPos.
		RoleTask task = new RoleTask ();
		task.setRole (this);
		task.aniName = AnimationType.DaiJi;
		task.taskName = RoleTask.IDLE;
		
		task.setTargetLookAt (destPos);
		
		if (this.addTask (task, isNow) == false) {
			return null;
		}
		return task;
	}
	
	
	//角色死亡 如果有角色死亡动画 播放死亡动画 如果没有 那么直接方法特效
	public RoleTask dead (Dispatcher.Method method, bool isNow) {
		// The role's skills die and DEAD is dispatched before isDead is set, so listeners still
		// see the role as alive. Config is looked up again by libraryName. A missing row returns
		// null after the role is already marked dead.
		skillModuleDeadEvent ();
		
		Events evt = new Events ();
		evt.type = Events.DEAD;
		evt.data.put("role", this);
		dispatch (evt);
		
		isDead = true;
		
		RoleXMLBean model = GameData.roleXMLMap.get (this.libraryName) as RoleXMLBean;
		if (model == null) {
			Debug.Log ("No find XMLBean : "+ this.libraryName);
			return null;
		}
		
		// The death effect is placed at ground level and lasts 3 seconds. The explosion object is
		// pooled, shakes the view and is handed to BatchManager, which returns it to the pool
		// through deadBoomComplete.
		if(model.deadEffect != string.Empty) {
			EffectPlayer player = getXffectPlayer(model.deadEffect, 3);
			if(player != null) {
				player.play();
			}
		}
		
		if(model.deadBoomLibName != string.Empty) {
			GameObject boomGo = GamePool.instance.createGameObject(model.deadBoomLibName);
			
			if(boomGo != null) {
				boomGo.transform.position = sprite.position;
				GameObjectUtil.show(boomGo);
				
				//震动
				GameUtil.buildingBoomShake();
				
				Events boomEvt = new Events();
				boomEvt.data.put("go", boomGo);
				BatchManager.instance.addTask(boomEvt, deadBoomComplete, 2);
			}
		}
		
		RoleTask task = null;
		// With deadHide set, the model moves to the hidden layer and the callback runs at once
		// with a null task. The method then returns null because no task is queued. Otherwise the
		// SiWang task calls the callback when it completes, and the collider becomes a trigger so
		// other bodies pass through.
		if (model.deadHide == true) {
			GameObjectUtil.changeLayer (sprite.unityGO, GameConstants.hideLayer);
			
			_event.type = Events.TASK_COMPLETE;
			_event.data.put ("role", this);
			_event.data.put ("task", null);
			if (method != null) {
				method (_event);
			}
		} else {
			task = new RoleTask ();
			task.aniName = AnimationType.SiWang;
			task.loopCount = 1;
			task.taskName = RoleTask.ANIMATION;
			task.completeMethod = method;
			
			if(sprite.unityGO != null && sprite.unityGO.collider != null) {
				sprite.unityGO.collider.isTrigger = true;
			}

			if (this.addTask (task, isNow) == false) {
				return null;
			}
		}
		
		return task;
	}
	
	/// <summary>
	/// Returns the explosion object stored under "go" to GamePool.
	/// </summary>
	private void deadBoomComplete(Events evt) {
		if(evt == null || evt.data == null) {
			return;
		}

		GameObject boomGo = evt.data.get("go") as GameObject;
		GamePool.instance.gcGameObject(boomGo);
	}

	/// <summary>
	/// Both roles go idle. This role is moved to sanLianJiDistance from the follower along their
	/// current line, and they face each other. KongZhongSanLianJi is inserted into this role's new
	/// idle task, and the follower gets a KongZhongBeiJi task that is made non-pausable after it is
	/// queued.
	/// </summary>
	public RoleTask addKongZhongSanLianJi(Role followRole) {
		if(followRole == null || followRole.sprite == null) {
			Debug.Log("follow role is null");
			return null;
		}
		idle ();
		followRole.idle ();

		Vector3 dirNormal = sprite.position - followRole.sprite.position;
		Vector3 resultPos = followRole.sprite.position + GameUtil.getDirDistancePos(dirNormal, GameConstants.sanLianJiDistance);
		sprite.position = resultPos;
		lookAt (followRole.sprite.position);
		followRole.lookAt(sprite.position);

		RoleTask task = this.getCurrentTask ();
		
		if (task != null) {
			task.insertAnimation (AnimationType.KongZhongSanLianJi, 1);
			_lastIdleTime = this.getTimer ();
		}

		RoleTask sFollowTask = followRole.addKongZhongBeiJi ();
		if(sFollowTask != null) {
			sFollowTask.canPause = false;
		}
		return task;
	}

	/// <summary>
	/// addTask calls setRole itself, so no earlier setRole call is needed.
	/// </summary>
	public RoleTask addKongZhongBeiJi () {
		RoleTask task = new RoleTask();
		task.aniName = AnimationType.KongZhongBeiJi;
		task.loopCount = 1;
		task.taskName = RoleTask.ANIMATION;

		if (this.addTask (task, true) == false) {
			return null;
		}

		return task;
	}

	/// <summary>
	/// Adds the animation to the running task instead of queuing a new one. Returns null when the
	/// queue is empty.
	/// </summary>
	public RoleTask insertAnimationTask(string ani, int count) {
		RoleTask task = this.getCurrentTask();
		if(task != null) {
			task.insertAnimation(ani, count);
			_lastIdleTime = this.getTimer();
		}
		return task;
	}

	public List<RoleTask> getTaskList () {
		return _taskList;
	}

	/// <summary>
	/// Applies a uniform local scale. Nothing happens when the model or its transform is missing.
	/// </summary>
	public void setScale (float scale) {
		if(_roleGO == null || _roleGO.getTransform()	== null) {
			return ;
		}

		_roleGO.getTransform().localScale = (Vector3.one * scale);
	}

	public IGameObject sprite {
		get {
			return _roleGO;
		}
	}
	
	/// <summary>
	/// In 2.5D the role faces the object's grid center shifted by half a tile in x and y. In 3D it
	/// faces the object's transform position.
	/// </summary>
	public void lookAtGo(GameObject go) {
		if(go == null || go.transform == null) {
			return;
		}
		
		if(GameData.is25D == true) {
			Vector3 pos = GridUtil.getGoCenterPos(go);
			pos.x += GameConstants.tileW / 2;
			pos.y += GameConstants.tileH/ 2;
			_roleGO.lookAt(pos);
		}else {
			_roleGO.lookAt(go.transform.position);
		}
	}
	
	/// <summary>
	/// In 3D the target's height is set to the role's own height so the model only turns around the
	/// vertical axis.
	/// </summary>
	public void lookAt(Vector3 pos) {
		if(GameData.is25D == false && _roleGO != null) {
			pos.y = _roleGO.position.y;
		}
		
		if (_roleGO != null) {
			_roleGO.lookAt (pos);
		}
	}
	
	public string libraryName {
		get {
			return _libraryName;
		}
	}
	
	public string linkAniName {
		get {
			return _linkAniName;
		}
	}
	
	/// <summary>
	/// ForceMode.Acceleration ignores the body's mass. Roles without a Rigidbody ignore the call.
	/// </summary>
	public void addForce(Vector3 force) {
		if(_rigidBody == null) {
			return;
		}
		_rigidBody.AddForce(force, ForceMode.Acceleration);
	}
	
	public Rigidbody rigidBody {
		get {
			return _rigidBody;
		}
	}
	
	/// <summary>
	/// newHP is clamped to 0 through maxHP. The local hp holds damage as old minus new, so healing
	/// makes it negative. Damage counts as 0 when HP is full or the role has not started. A magic
	/// hit on a magic-immune role, or a hit on a flying role from a skill that cannot reach fliers,
	/// returns before _hp changes.
	/// </summary>
	public void setHP (Role attackRole, SkillModule attackSkillModule, float newHP) {
		if(newHP < 0) {
			newHP = 0;
		}
		if(newHP > maxHP) {
			newHP = maxHP;
		}
		float hp = _hp - newHP;

		if(newHP >= maxHP || _isStart == false) {
			hp = 0;
		}

		if(hp > 0 && attackSkillModule != null && attackRole != null) {
			if(attackSkillModule.skillBean.magicHit == true
				&&  xml.isMagicUseless == true) {
				return;
			}
			
			if(xml.isFly == true && attackSkillModule.skillBean.canAttackFly == false) {
				return;
			}
		}
		
		_hp = newHP;
		
		if (hp != 0) {
			// The number shown for a main-role attacker is ten times the damage plus the integer
			// part of MathUtil.random(0, 10). For example, damage 5 plus 3 shows "-53". Only the
			// display is scaled; _hp is already set.
			if (hp > 0 && attackRole != null && attackRole.isMain == true) {
				hp = (hp * 10) + (int)MathUtil.random(0, 10);
				Vector3 pos = this.sprite.position;
				pos.y = this.sprite.getMaxY();
				GameUtil.playNumberEffect("-"+ hp, pos, 1.25f, null, false);
			}

			if(hp > 0) {
				if(attackSkillModule != null) {
					// A hit on a tower prefers the skill's building sound when it has one,
					// otherwise the role sound is used.
					if(tower.isTower == true
					   && attackSkillModule.skillBean.attackBuildingSound != string.Empty) {
						SoundManager.instance.play(attackSkillModule.skillBean.attackBuildingSound, 0.2f);
					} else if(attackSkillModule.skillBean.attackRoleSound != string.Empty) {
						SoundManager.instance.play(attackSkillModule.skillBean.attackRoleSound, 0.2f);
					}
				}
				
				EffectPlayer player = getPenXueXffectPlayer();
				if(player != null && player.isPlay() == false) {
					player.play();
				}
				
				if(isMain == true) {
					XueYunModule.instance.play();
					
					// Pushing back the main role requires an attacker from another group, a skill
					// with backWardsForce, and more than 2 seconds since the last defend.
					if(attackRole != null && attackSkillModule != null
					   && attackSkillModule.skillBean.backWardsForce > 0 &&
					   attackRole.groupName != groupName
					   && getTimer() - _lastDefenceTime > 2) {
						RoleTask bTask = addBackWardsTask(attackRole);
						if(bTask != null && bTask.backWardsPlayer != null) {
							bTask.backWardsPlayer.power = 4;
						}
					}
				}
			}
			
			if (ai != null) {
				ai.hpChange (_hp, newHP);
			}
		} else {
			// When the damage is zero, the AI is told only when HP is 0.
			if (_hp == 0 && ai != null) {
				ai.hpChange (_hp, newHP);
			}
		}
	
		if(_roleHead != null) {
			setHeadHP(_hp/_maxHP);
		}
	}
	public float hp {
		get {
			return _hp;
		}
	}

	public Vector3 destPosition {
		get {
			return _destPosition;
		}
		set {
			_destPosition = value;
		}
	}

	public float speed {
		get {
			return _speed;
		}
		set {
			_speed = value;
		}
	}

	public  float oldSpeed {
		get {
			return _oldSpeed;
		}
	}

	public float oldHP {
		get {
			return _oldHP;
		}
		set {
			_oldHP = value;
		}
	}
	
	public Role fightRole {
		get {
			return _fightRole;
		}
	}
	
	//获取所有与本人战斗的角色
	public List<Role> attackedList {
		// Pruning runs at most once a second and removes null entries, dead or freed roles, roles
		// that now target someone else, and towers without an attack skill. The i-- after each
		// RemoveAt makes sure no entry is skipped. Callers get the live list, so changes they make
		// persist.
		get {
			if(getTimer() - _lastGetAttackedListTime > 1) {
				_lastGetAttackedListTime = getTimer();
				
				Role role = null;
				for(int i=0; i<_attackedList.Count; i++) {
					role = _attackedList[i];
					if(role == null) {
						_attackedList.RemoveAt(i);
						i--;
						continue;
					}
					if(role.isDead == true || role.isFree == true) {
						_attackedList.RemoveAt(i);
						i--;
						continue;
					}
					if(role.fightRole != this) {
						_attackedList.RemoveAt(i);
						i--;
						continue;
					}
					if(role.tower.isTower == true && role.isHaveAttackSkill() == false) {
						_attackedList.RemoveAt(i);
						i--;
						continue;
					}
				}
			}
			
			return _attackedList;
		}
	}
		
	//找到最合适的角色 进行战斗
	public void setFightRole(Role fRole) {
		// Dead or freed roles keep their target. The role is taken off the old target's list
		// before the new target is checked.
		if(_isDead == true || isFree == true) {
			return;
		}
		Role old = _fightRole;
		if(old != null) {
			old.attackedList.Remove(this);
		}
		
		// With onlyFightLookAt set, a target more than 80 degrees away from the facing direction
		// is refused. The angle test is skipped when the target is straight above or below. An
		// accepted target resets the GongJi clip to its first frame.
		if(fRole != null && _onlyFightLookAt == true) {
			Vector3 roleLook = GameUtil.getRoleLookAt(this);
			
			Vector3 destPos = fRole.sprite.position;
			Vector3 rolePos = this.sprite.position;
			
			Vector3 dirNormal = destPos - rolePos;
			if(dirNormal.x != 0 || dirNormal.z != 0) {
				float angle = Mathf.Abs(MathUtil.angle(roleLook, dirNormal));
				if(angle > 80) {
					return;
				}
			}
			
			sprite.setPlayClipIndex(getLinkAniName(AnimationType.GongJi), 0);
		}

		_fightRole = fRole;
		if(_fightRole != null 
		   && _fightRole.attackedList.Contains(this) == false) {
			// The target records this role only when they are in different groups and this role
			// has an attack skill.
			if(_fightRole.groupName != groupName && this.isHaveAttackSkill()) {
				_fightRole.attackedList.Add(this);
			}
		}
	}
	
	public bool isDead {
		get {
			return _isDead;
		}
		set {
			// The time is stamped on every set, including false. Setting true also removes the
			// role from its target's list.
			_isDead = value;
			_deadTime = getTimer();
			if(_isDead == true && _fightRole != null) {
				_fightRole.attackedList.Remove(this);
			}
		}
	}
	
	/// <summary>
	/// The effect is placed at the role's XZ at height 0, does not follow the role, and is handed
	/// to EffectManager with the given delay.
	/// </summary>
	private EffectPlayer getXffectPlayer(string libName, float delay=2){
		EffectPlayer player = new EffectPlayer(libName);
		if (player == null) {
			return null;
		}

		if (player != null) {
			Vector3 pos = sprite.position;
			pos.y = 0;
			player.setPosition(pos);
			player.offset = Vector3.zero;
			player.isMoveEffect = false;
		}
		EffectManager.instance.addEffect (player, delay);
		
		return player;
	}
	
	//添加一个飘血特效
	private EffectPlayer getPenXueXffectPlayer() {
		// Same placement as getXffectPlayer, using the "e_penxue" library and a delay of 2.
		// Callers play it only when it is not already playing.
		EffectPlayer player = new EffectPlayer("e_penxue");
		if (player == null) {
			return null;
		}
		
		if (player != null) {
			Vector3 pos = sprite.position;
			pos.y = 0;
			player.setPosition(pos);
			player.offset = Vector3.zero;
			player.isMoveEffect = false;
		}
		EffectManager.instance.addEffect (player, 2);
		
		return player;
	}
	
	/// <summary>
	/// Played at once at height 0.15 under the role, and handed to EffectManager with a delay of 2.
	/// </summary>
	public void playJianQi() {
		Vector3 pos = sprite.position;
		pos.y = 0.15f;
		EffectPlayer player = new EffectPlayer ("e_jian_qi");
		player.setPosition (pos);
		player.offset = Vector3.zero;
		player.isMoveEffect = false;
		player.play ();
		EffectManager.instance.addEffect (player, 2);
	}

	public RoleXMLBean xml {
		get {
			return _xml;
		}
	}
	
	public ArrayList throwList {
		get {
			return _throwList;
		}
		set {
			_throwList = value;
		}
	}

	public TowerRoleBean tower {
		get {
			return _tower;
		}
		set {
			_tower = value;
		}
	}

	public int roleIndex {
		get {
			return _roleIndex;
		}
	}

	/// <summary>
	/// The setter also refills current HP, so changing the maximum fully heals the role. Call setHP
	/// afterwards to keep a partial value.
	/// </summary>
	public float maxHP {
		get {
			return _maxHP;
		}
		set {
			_maxHP = value;
			_hp = _maxHP;
		}
	}

	public bool isFree {
		get {
			return _free;
		}
	}

	public GameObject addArmsGO {
		get {
			return _addArmsGO;
		}
	}

	public float[] lastFightTime {
		get {
			return _lastFightTime;
		}
		set {
			_lastFightTime = value;
		}
	}

	public float lastUpdateTime {
		get {
			return _lastUpdateTime;
		}
		set {
			_lastUpdateTime = value;
		}
	}

	public List<ReceivedSkillBean> receiveSkillList {
		get {
			return _receiveSkillList;
		}
		set {
			_receiveSkillList = value;
		}
	}

	public string groupName {
		get {
			return _groupName;
		}
		set {
			_groupName = value;
		}
	}

	public string subGroupName {
		get {
			return _subGroupName;
		}
		set {
			_subGroupName = value;
		}
	}
	
	public Vector3 fixedPosition {
		get {
			return _fixedPosition;
		}
		set {
			_fixedPosition = value;
		}
	}
	
	public float lastPlayBeiJiTime {
		get {
			return _lastPlayBeiJiTime;
		}
		set {
			_lastPlayBeiJiTime = value;
		}
	}
	
	public bool moveAroundFixed {
		get {
			return _moveAroundFixed;
		}
		set {
			_moveAroundFixed = value;
		}
	}
	
	public bool isPVPPlayer {
		get {
			return _isPVPPlayer;
		}
		set {
			_isPVPPlayer = value;
		}
	}
	
	
	public bool onlyFightLookAt {
		get {
			return _onlyFightLookAt;
		}
		set {
			_onlyFightLookAt = value;
		}
	}

	public AiInterface ai {
		get {
			return _ai;
		}
		set {
			_ai = value;
		}
	}

	/// <summary>
	/// An empty ID is stored without asking the AI to refresh its skill data.
	/// </summary>
	public string gunGoodsID {
		get {
			return _gunGoodsID;
		}
		set {
			_gunGoodsID = value;
			if(_gunGoodsID == string.Empty) {
				return;
			}
			
			if(ai != null) {
				ai.refreshSkillBean();
			}
		}
	}

	//清空该对象 在进入缓冲池之前必须转调用的方法
	public void free () {
		// Calling it again does nothing, because _free is checked first and set last. The model is
		// returned to the hidden-layer-free, collider-enabled state before the wrapper frees it.
		// Listeners, tasks, thrown skills, created and received skills, effect and audio tables,
		// and target links are released, then references are nulled.
		if(this._free == true) {
			return;
		}
		
		if (_roleGO != null && _roleGO.unityGO != null) {
			if( _roleGO.unityGO.layer == GameConstants.hideLayer) {
				GameObjectUtil.changeLayer(_roleGO.unityGO, GameConstants.roleLayer);
			}
			
			if(_roleGO.unityGO.collider != null) {
				GameUtil.enabledCollider(_roleGO.unityGO);
			}
		}

		
		if (_ai != null) {
			_ai.free ();
			_ai = null;
		}
		if(_attackedList != null) {
			_attackedList.Clear();
		}

		if(_newRecvSkillEvent != null) {
			_newRecvSkillEvent = null;
		}
		
		if(_dynaWalkableGrid != null) {
			GameObject.Destroy(_dynaWalkableGrid);
			_dynaWalkableGrid = null;
		}
		
		if (_fightRole != null) {
			_fightRole.attackedList.Remove (this);
		}

		freeArms ();
		
		if (_roleGO.isChangeColor == true) {
			_roleGO.color = GameConstants.normalColor;
		}
		
		if(_roleHead != null) {
			HeadLabelManager.instance.gcLabel(_roleHead);
			_roleHead = null;
		}
		
		// All of this role's own listeners are removed, including enterFrame. The touch listeners
		// were registered on the model, so they are removed from it separately before it is freed.
		removeAllEvents ();

		removeEventListener (Events.ENTER_FRAME, enterFrame);
		
		_roleGO.removeEventListener (Events.TOUCH_DOWN, touchDown);
		_roleGO.removeEventListener (Events.TOUCH_CLICK, touchDown);
		_roleGO.removeEventListener (Events.TOUCH_UP, touchDown);
		_roleGO.free (true);
		
		if(_event != null) {
			_event.data.clear();
		}
		
		if (_taskList != null) {
			clearTask();
		}
		
		if (_throwList != null) {
			SkillBase skillBase;
			int len = _throwList.Count;
			for (int j=0; j<len; j++) {
				skillBase = _throwList[j] as SkillBase;
				if(skillBase == null) {
					Debug.Log("skill base is null");
					continue;
				}
				skillBase.free();
			}
			_throwList.Clear();
		}
		
		SkillModule skillModule = null;
		for(int i=0; i<_createSkillList.Count; i++) {
			skillModule = _createSkillList[i] as SkillModule;
			if(skillModule == null) {
				continue;
			}
			
			skillModule.free();
			skillModule = null;
		}

		_createSkillList.Clear();
		
		if(_receiveSkillList != null) {
			ReceivedSkillBean bean;
			int len = _receiveSkillList.Count;
			for (int i=0; i<len; i++) {
				bean = _receiveSkillList[i] as ReceivedSkillBean;
				if(bean == null) {
					continue;
				}
				if(bean.skillModule != null) {
					bean.skillModule.free ();
				}
			}
			_receiveSkillList.Clear();
		}

		if (_xffectArray != null) {
			_xffectArray = null;
		}

		if (_audioArray != null) {
			_audioArray = null;
		}

		// Parked throw beans are emptied but their attackers still hold the ARRIVE_POS listener.
		// Because _roleGO and the map are cleared afterwards, a late landing only reaches an empty
		// map.
		ArrayList throwKeyList = _throwArmsSkillMap.getKeyList();
		Role tempRole = null;
		int tempRoleLen = throwKeyList.Count;
		for (int i=0; i < tempRoleLen; i++) {
			tempRole = throwKeyList[i] as Role;
			if(tempRole == null) {
				continue;
			}
			
			ThrowArmsSkillBean bean = _throwArmsSkillMap.get(tempRole) as ThrowArmsSkillBean;
			if(bean == null) {
				continue;
			}
			
			bean.skillModule = null;
			bean.activeRole = null;		
			bean = null;
		}

		if (_addArmsGO != null) {
			_addArmsGO = null;
		}

		if (_effectMap != null) {
			_effectMap.clear ();
		}
		_effectMap = null;
		
		if (_audioMap != null) {
			_audioMap.clear ();
		}
		_audioMap = null;

		if(data != null) {
			data.clear ();
		}
		if(_throwArmsSkillMap != null) {
			_throwArmsSkillMap.clear();
		}
		if(_tower != null) {
			_tower = null;
		}
		
		_fightRole = null;
		
		_roleGO = null;
		_currentSceneGO = null;

		_fightRole = null;
		_throwList = null;
		_taskList = null;
		_receiveSkillList = null;
		_event = null;

		_xffectArray = null;
		_addArmsGO = null;
		_free = true;
	}
	
	/// <summary>
	/// Setting the same value does nothing. When the fight bean allows crouching, crouching turns
	/// the XiaDun prefix on, queues XiaDun and disables the collider, and standing reverses all
	/// three with ZhanQi. Otherwise the prefix stays off. The prefix flag changes before the
	/// animation is queued, so addAnimationTask sees the new mode.
	/// </summary>
	public bool standUp {
		get {
			return _standUp;
		}
		set {
			if(_standUp == value) {
				return;
			}
			
			fightBean.standUpTime = getTimer();
			
			_standUp = value;
			if(fightBean.canXiaDun) {
				fightBean.addXiaDunAniName = !_standUp;
				
				if(_standUp == false) {
					addAnimationTask(AnimationType.XiaDun, 1);
					//蹲下则取消障碍物
					if(sprite != null && sprite.unityGO != null) {
						GameUtil.disabledCollider(sprite.unityGO);
					}
					
				}else {
					addAnimationTask(AnimationType.ZhanQi, 1);
					//站起来则添加障碍物
					if(sprite != null && sprite.unityGO != null) {
						GameUtil.enabledCollider(sprite.unityGO);
					}
				}
			} else {
				fightBean.addXiaDunAniName = false;
			}
		}
	}
	
	public RoleGunFightBean fightBean {
		get {
			return _fightBean;
		}
	}

	public DynamicGridObstacle dynaWalkableGrid {
		get {
			return _dynaWalkableGrid;
		}
	}

	/// <summary>
	/// Every role shares the one hook stored in GameData. A missing hook is only logged.
	/// </summary>
	public Dispatcher.Method newRecvSkillEvent {
		get {
			if(GameData.newRecvSkillEvent == null) {
				Debug.Log ("_newRecvSkillEvent event is null, index"+ roleIndex);
			}
			
			return GameData.newRecvSkillEvent;
		}
	}
	
	/// <summary>
	/// Also updates the running task. A walking role re-aims at its current destination so the new
	/// movement mode starts on course.
	/// </summary>
	public bool physicsWalk {
		get {
			return _physicsWalk;
		}
		set {
			_physicsWalk = value;
			
			RoleTask task = getCurrentTask();
			if(task != null) {
				task.physicsWalk = _physicsWalk;
				if(isWalking() == true) {
					lookAt(task.destPosition);
					task.setTargetLookAt(task.destPosition);
				}
			}
		}
	}
	
	/// <summary>
	/// True for the role the TPS camera follows, and for the main soldier of the attack group.
	/// </summary>
	public bool isMain {
		get{
			if(this == TPSCameraManager.instance.getFollowCameraRole()) {
				return true;
			}
			if(this.groupName == GameConstants.attack
				&& this.subGroupName == GameConstants.mainSoldier) {
				return true;
			}
			return false;
		}
	}
}
}
