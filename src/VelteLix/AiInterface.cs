/*
 * Runs the combat and movement logic for one non-main role or building. update() passes only after
 * its gates hold. start() loads the gun and boss skills from the role's gun goods entry and fills
 * _standList with stand spots. Spots are claimed and released through each spot's standRole field
 * by findMovePosition, changeStandPosition and free(). Fight moves go out through findPath and
 * come back in fightFindPathComplete, which queues the path as a role task. Targets are found
 * through the findRoleMethod callback on the shared _event object, or through the ready skill
 * module's findRole.
 */
namespace VelteLix {
  using System;
  using System.Collections.Generic;
  using UnityEngine;
  
  /// <summary>
  /// 人物逻辑接口
  /// </summary>
  public class AiInterface : EventDispatcher {
    
    /// <summary>
    /// 索引
    /// </summary>
    public int AiIndex = INDEX++;
    
    /// <summary>
    ///是否进入战斗模式 
    /// </summary>
    public static bool FightRoleAIStart = false;
    
    /// <summary>
    /// Hands out AiIndex: each new instance reads and then increments it, so the first instance
    /// gets 1000, the next 1001.
    /// </summary>
    static public int INDEX = 1000;
    
    /// <summary>
    /// The Speak* values become the status part of the sound path that speak() builds.
    /// </summary>
    static public string SpeakAlert = "alert";
    
    static public string SpeakBosses = "bosses";
    
    static public string SpeakInjured = "injured";
    
    static public string SpeakReloading = "reloading";
    
    static public string SpeakStunned = "stunned";
    
    static public string SpeakSuspicious = "suspicious";
    
    static public string SpeakWartime = "wartime";
    
    /// <summary>
    /// The status strings below go into status; start() sets Fight and findMovePosition sets Run.
    /// </summary>
    static public string LevelUp = "LevelUp";
    
    static public string GongZuo = "GongZuo";
    
    static public string XingZou = "XingZou";
    
    static public string ChangeShot = "ChangeShot";
    
    static public string DefenceHide = "DefenceHide";
    
    static public string StandUpIDLE = "StandUpIDLE";
    
    static public string Run = "Run";
    
    static public string Fight = "Fight";
    
    static public string DaiJi = "DaiJI";
    
    static public string XiuXian = "XiuXian";
    
    static public string ToTargetTurn = "ToTargetTurn";
    
    static public string XingZouDianDaiJi = "XingZouDianDaiJi";
    
    static public string WarHide = "WarHide";
    
    /// <summary>
    ///是否开始 
    /// </summary>
    protected bool _isStart = false;
    
    /// <summary>
    ///创建时间 
    /// </summary>
    protected float _createTime = 0;
    
    /// <summary>
    ///存活时间 
    /// </summary>
    protected float _life = 0;
    
    /// <summary>
    /// Both timers start at creation, so canStart stays false for the first second and the first
    /// chat cloud waits 20–50 s unless ignoreTime is passed.
    /// </summary>
    public AiInterface() {
      _createTime = getTimer();
      _lastChatTime = getTimer();
      _event = new Events();
      _citySceneManager = CitySceneManager.instance;
    }
    
    /// <summary>
    ///角色对象 
    /// </summary>
    private Role _role;
    
    /// <summary>
    ///战力点 
    /// </summary>
    private GameObject _zhanLiDianGo;
    
    /// <summary>
    ///建筑对象 
    /// </summary>
    protected GameObject _buildingGo;
    
    protected SaveData _saveData;
    
    protected SceneBuildingBean _buildingBean;
    
    protected CitySceneManager _citySceneManager;
    
    /// <summary>
    ///说话间隔 
    /// </summary>
    protected float _lastChatTime = 0;
    
    /// <summary>
    ///地图id 
    /// </summary>
    private string _mapID = string.Empty;
    
    protected float _startTime = 0;
    
    /// <summary>
    /// Stand spot that findMovePosition picked as the walk target; update() passes it to
    /// changeStandPosition once the role is within 0.5 of it, then clears it.
    /// </summary>
    protected StandPositionBean _standBean;
    
    /// <summary>
    /// Stand spots kept by start(); findMovePosition picks cover from it and changeStandPosition
    /// scans it to release spots.
    /// </summary>
    protected List<StandPositionBean> _standList = new List<StandPositionBean>();
    
    /// <summary>
    /// Pooled objects that free() hands back to GamePool before clearing the list.
    /// </summary>
    protected List<GameObject> _standPointGoList = new List<GameObject>();
    
    /// <summary>
    /// Copy of the last destination passed to findPath from findMovePosition.
    /// </summary>
    protected Vector3 _walkTargetPosition = Vector3.zero;
    
    /// <summary>
    ///更新 
    /// </summary>
    virtual public bool update() {
      // The gates run in order: started, timeScale exactly 1, 0.15 s throttle, usable map id or
      // role flag, and not the main role.
      if (!isStart) {
        return false;
      }
      if ((UnityEngine.Time.timeScale != 1)) {
        return false;
      }
      // _lastUpdateTime is stamped before the map and main-role checks, so a call they reject
      // still uses up the 0.15 s slot.
      if ((getTimer() - _lastUpdateTime) < 0.15f) {
        return false;
      }
      _lastUpdateTime = getTimer();
      // A building AI whose getMapID is empty, including ids that start with C, never gets past
      // here; roles skip this check.
      if (((this.getMapID() == string.Empty) 
                  && !isRole)) {
        return false;
      }
      // 如果是主角, 不处理
      if (((role != null) 
                  && role.isMain)) {
        return false;
      }
      if (role != null) {
        RoleTask roleTask = role.getCurrentTask();
        // The claim waits until the role has a current task that is not a PATH walk and more than
        // 0.1 s have passed since lastWalkTime.
        if (((((_standBean != null) 
                    && (roleTask != null)) 
                    && (roleTask.taskName != RoleTask.PATH)) 
                    && ((getTimer() - role.fightBean.lastWalkTime) > 0.1f))) {
          float distance = 0.5f;
          if (MathUtil.comparePosition(_standBean.pos, role.sprite.position, distance)) {
            changeStandPosition(_standBean);
            _standBean = null;
          }
        }
      }
      // true only when every gate above has passed.
      return true;
    }
    
    /// <summary>
    ///上次更新时间 
    /// </summary>
    protected float _lastUpdateTime = 0;
    
    /// <summary>
    /// Must run before update() can pass its first gate, because it is the only place _isStart
    /// becomes true.
    /// </summary>
    public virtual void start() {
      this._isStart = true;
      if (role != null)  {
        role.freeSkillModule(1);
        role.freeSkillModule(2);
        // The gun goods entry keyed by role.gunGoodsID names both skills; if the entry is missing,
        // neither module is set and getReadySkillModule returns null.
        _gunGoodsListBean = ((ShopGoodsListBean)(GameData.shopGoodsListXMLMap.@get(role.gunGoodsID)));
        if (_gunGoodsListBean != null)  {
          _gunSkillModule = role.playSkill(_gunGoodsListBean.skillName, false);
          // A module that already has a findRoleMethod keeps it; only modules without one get this
          // instance's callback.
          if (((_gunSkillModule != null) 
                      && (_gunSkillModule.findRoleMethod == null))) {
            _gunSkillModule.findRoleMethod = findRoleMethod;
          }
          _bossSkillModule = role.playSkill(_gunGoodsListBean.bossSkillName, false);
          if (((_bossSkillModule != null) 
                      && (_bossSkillModule.findRoleMethod == null))) {
            _bossSkillModule.findRoleMethod = findRoleMethod;
          }
        }
        status = Fight;
        // Stamped 1–4 s ahead of now, a separate random offset for each role started.
        role.fightBean.findFightRoleLastTime = (getTimer() + MathUtil.random(1f, 4f));
        role.fightBean.lastWalkTime = getTimer();
        // When a gun skill exists, only stand spots within its moveRange of the role's fixed
        // position are kept. Spots farther away are never considered in findMovePosition.
        if ((SceneManager.instance.standList != null)) {
          // The list is rebuilt only when the scene has a stand list; otherwise the earlier list,
          // empty for a new instance, stays.
          _standList = new List<StandPositionBean>();
          {
            StandPositionBean standBean;
            int length = SceneManager.instance.standList.Count;
            int i = 0;
            for (; (i < length); i++) {
              standBean = SceneManager.instance.standList[i];
              if ((standBean == null)) {
                continue;
              }
              // 如果大于移动范围, 不需要入队
              if (((_gunSkillModule != null) 
                          && (_gunSkillModule.skillBean.moveRange < MathUtil.distanceXZ(standBean.pos, role.fixedPosition)))) {
                continue;
              }
              _standList.Add(standBean);
            }
          }
        }
      }
    }
    
    /// <summary>
    /// Only the flag is cleared; skill modules, stand claims and pooled objects stay until free().
    /// </summary>
    public virtual void stop() {
      this._isStart = false;
    }
    
    /// <summary>
    ///找到技能可用列表和可用列表里需要最短时间的技能 
    /// </summary>
    public SkillModule getReadySkillModule() {
      if (role == null) {
        return null;
      }
      // lastFightTime is read at skillIndex - 1: a boss skill with skillIndex 2 and fightDelay 8
      // is returned only when more than 8 s have passed since lastFightTime[1]. Otherwise the gun
      // module is returned, which can be null.
      if (((_bossSkillModule != null) 
                  && ((getTimer() - role.lastFightTime[(_bossSkillModule.skillIndex - 1)]) 
                  > _bossSkillModule.skillBean.fightDelay))) {
        return _bossSkillModule;
      }
      return _gunSkillModule;
    }
    
    /// <summary>
    ///当血量发生变化时的监听处理 
    /// </summary>
    public virtual void hpChange(float oldHp, float newHp) {
    }
    
    public virtual void throwArmsArrive(Events evt) {
    }
    
    /// <summary>
    /// Every spot in _standList held by this role is released before newStandBean is claimed;
    /// passing null only releases, which free() uses.
    /// </summary>
    public void changeStandPosition(StandPositionBean newStandBean) {
      StandPositionBean standBean = null;
      for (int i = 0; (i < _standList.Count); i++) {
        standBean = _standList[i];
        if (standBean == null) {
          continue;
        }
        if ((standBean.standRole == role)) {
          standBean.standRole = null;
        }
      }
      if ((newStandBean != null)) {
        newStandBean.standRole = role;
      }
    }
    
    public bool speak(string status) {
      if (status == null) {
        return false;
      }
      if ((_lastSpeakLength < 1)) {
        _lastSpeakLength = 1;
      }
      // The wait is drawn again on each call, 1–4 s or 0.7–1.5 s for SpeakInjured. Because
      // _lastSpeakTime is static, the wait counts from the last line spoken by any instance.
      float lastTime = MathUtil.random(1f, 4f);
      if (status == SpeakInjured) {
        lastTime = MathUtil.random(0.7f, 1.5f);
      }
      if (((getTimer() - _lastSpeakTime) < lastTime)) {
        return false;
      }
      _lastSpeakTime = getTimer();
      string url = ("Sound/killer2/ck2_gameplay_" 
            + (status + ("_" 
            + (MathUtil.randomInt(1, 10) + "_chn"))));
      // Sound/killer2/ck2_gameplay_alert_1_chn
      _lastSpeakLength = SoundManager.instance.play(url, 1f);
      return true;
    }
    
    /// <summary>
    ///全局事件处理 
    /// </summary>
    public Events evt {
      get {
        return _event;
      }
    }
    /// <summary>
    /// Static, so all instances share one speech cooldown.
    /// </summary>
    static protected float _lastSpeakTime = 0;
    
    protected float _lastSpeakLength = 0;
    
    /// <summary>
    ///藏宝阁对象 
    /// </summary>
    public GameObject cangKuGo {
      get {
        return GameData.cangKuGo;
      }
    }
    
    /// <summary>
    ///获得战力点 
    /// </summary>
    public GameObject zhanLiDianGo {
      get {
        return _zhanLiDianGo;
      }
      set {
        _zhanLiDianGo = value;
      }
    }
    
    /// <summary>
    ///是否start 
    /// </summary>
    public bool isStart {
      get {
        return this._isStart;
      }
    }
    
    /// <summary>
    ///是否可以开始 
    /// </summary>
    public bool canStart {
      get {
        // True only once more than 1 s has passed since creation or since createTime was last set.
        if ((getTimer() - _createTime) > 1) {
          return true;
        }
        return false;
      }
    }
    
    /// <summary>
    ///创建时间 
    /// </summary>
    public float createTime {
      get {
        return _createTime;
      }
      set {
        _createTime = value;
      }
    }
    
    /// <summary>
    ///存活时间 
    /// </summary>
    public float life {
      get {
        return _life;
      }
      set {
        _life = value;
      }
    }
    
    protected SkillModule _gunSkillModule;
    
    protected SkillModule _bossSkillModule;
    
    protected ShopGoodsListBean _gunGoodsListBean;
    
    protected SkillBean _skillBean;
    
    public SkillBean skillBean {
      get {
        return this._skillBean;
      }
    }
    
    /// <summary>
    ///在srcPos附近找一个随机的站立位置 
    /// </summary>
    public Vector3 findNearRandomPos(Vector3 srcPos, float distance) {
      // x and z offsets are drawn separately within ±|distance|, giving a square around srcPos; y
      // of the result stays 0 and is not taken from srcPos.
      float randomX = MathUtil.random(-Mathf.Abs(distance), Mathf.Abs(distance));
      float randomZ = MathUtil.random(-Mathf.Abs(distance), Mathf.Abs(distance));
      Vector3 pos = Vector3.zero;
      pos.x = (srcPos.x + randomX);
      pos.z = (srcPos.z + randomZ);
      return pos;
    }
    
    public Vector3 findNearRandomPos(Vector3 srcPos) {
      int rangeLength = 1;
      // The default area is one cell width on each side of srcPos.
      return findNearRandomPos(srcPos, (GameConstants.cellWidth * rangeLength));
    }
    
    /// <summary>
    ///头上弹出气泡谈话 
    /// </summary>
    protected void playChatCloud(string roleLibName, Vector3 pos) {
      playChatCloud(roleLibName, pos, false);
    }
    
    protected void playChatCloud(string roleLibName, Vector3 pos, bool ignoreTime) {
      // The 20–50 s threshold is drawn again on each call, so the interval between clouds varies;
      // ignoreTime skips the wait but still resets _lastChatTime.
      if ((((getTimer() - this._lastChatTime) < MathUtil.random(20f, 50f)) 
                  && !ignoreTime)) {
        return;
      }
      this._lastChatTime = getTimer();
      string message = GameUtil.getChatCloudMessage(roleLibName, false);
      // Coordinates are truncated toward zero before the 1.3 lift: pos (3.7, 2.2, 5.9) in 2.5D
      // becomes x 3 and z 6.3, with y left at 2.2.
      pos.x = ((int)(pos.x));
      if (GameData.is25D) {
        pos.z = ((int)(pos.z) + 1.3f);
      }
      else {
        pos.y = ((int)(pos.y) + 1.3f);
      }
      GameUtil.playChatCloudEffect(message, pos, null, false);
    }
    
    /// <summary>
    ///获得城池系数 
    /// </summary>
    protected string getCityIsGood() {
      return GameUtil.getCityIsGood();
    }
    
    /// <summary>
    ///获得藏宝阁门口地点 
    /// </summary>
    static public Vector3 getCangKuMenPosition() {
      if ((GameData.cangKuGo == null)) {
        return Vector3.zero;
      }
      // The door is the warehouse child named men; zero comes back when the warehouse or that
      // child is missing.
      GameObject doorGo = GameObjectUtil.findChild(GameData.cangKuGo, "men");
      if ((doorGo == null)) {
        return Vector3.zero;
      }
      return doorGo.transform.position;
    }
    
    /// <summary>
    ///释放 
    /// </summary>
    public virtual void free() {
      // The stand spot is released first, while role is still set, because changeStandPosition
      // finds spots by matching the role; role itself is not cleared here.
      changeStandPosition(null);
      if (_standPointGoList != null) {
        for (int i = 0; i < _standPointGoList.Count; i++) {
          GamePool.instance.gcGameObject(_standPointGoList[i]);
        }
        _standPointGoList.Clear();
      }
      _gunSkillModule = null;
      _bossSkillModule = null;
      _followRole = null;
      _buildingGo = null;
      _saveData = null;
    }
    
    /// <summary>
    ///启动 
    /// </summary>
    public virtual void fight(Role role) {
    }
    
    /// <summary>
    /// Caches the building's SaveData component and the SceneBuildingBean stored under that key in
    /// its data. Passing null clears only _buildingGo and leaves the earlier _saveData and
    /// _buildingBean in place.
    /// </summary>
    public virtual void setBuildingGo(GameObject go) {
      _buildingGo = go;
      if ((_buildingGo == null)) {
        return;
      }
      SaveData saveData = _buildingGo.GetComponent<SaveData>();
      _saveData = saveData;
      _buildingBean = ((SceneBuildingBean)(saveData.data.@get("SceneBuildingBean")));
    }
    
    public GameObject getBuildingGo() {
      return _buildingGo;
    }
    
    /// <summary>
    ///状态(Idle待机/Run行军/Fight战斗/Dead死亡) 
    /// </summary>
    private string _status = string.Empty;
    
    public string status {
      get {
        return _status;
      }
      set {
        _status = value;
      }
    }
    
    /// <summary>
    ///是否角色类型 
    /// </summary>
    protected bool _isRole = false;
    
    public bool isRole {
      get {
        return this._isRole;
      }
      set {
        // Setting the flag rebuilds the skill bean, so the order in which role and isRole are set
        // does not matter.
        _isRole = value;
        refreshSkillBean();
      }
    }
    
    /// <summary>
    /// Called from both the role and isRole setters; _skillBean is built only once both are set. It
    /// reads the same gun goods entry as start() but only builds the bean, without playing the
    /// skill.
    /// </summary>
    public void refreshSkillBean() {
      if (!isRole || role == null) {
        return;
      }
      //gunGoodsID 决定了
      ShopGoodsListBean goodsBean = ((ShopGoodsListBean)(GameData.shopGoodsListXMLMap.@get(role.gunGoodsID)));
      if (goodsBean == null) {
        return;
      }
      _skillBean = SkillModule.initSkillBean(goodsBean.skillName, role);
    }
    
    private string _workStatus = string.Empty;
    
    public string workStatus {
      get {
        return _workStatus;
      }
      set {
        _workStatus = value;
      }
    }
    
    private string _subStatus = string.Empty;
    
    public string subStatus {
      get {
        return _subStatus;
      }
      set {
        _subStatus = value;
      }
    }
    
    /// <summary>
    /// The result is cached in _mapID after the first lookup. Ids starting with C are reset to
    /// empty, and since the cache check needs a non-empty value, those buildings repeat the lookup
    /// on every call.
    /// </summary>
    public string getMapID() {
      if (_isRole) {
        return string.Empty;
      }
      if ((_buildingGo == null)) {
        return string.Empty;
      }
      if (_mapID != string.Empty) {
        return _mapID;
      }
      _mapID = StringUtil.chgSpace(GameUtil.getMapID(_buildingGo));
      if ((_mapID.IndexOf("C") == 0)) {
        _mapID = string.Empty;
      }
      return _mapID;
    }
    
    /// <summary>
    /// method is the callback the A* manager gets for the result; findMovePosition passes
    /// fightFindPathComplete.
    /// </summary>
    public virtual void findPath(Vector3 srcPos, Vector3 targetPos, Dispatcher.Method method) {
      AStarManager.instance.findPath(srcPos, targetPos, method, false, null, null);
    }
    
    /// <summary>
    ///发送添加物品的订单 
    /// </summary>
    public void sendAddGoodsOrder() {
      // The order carries a one-element list holding this building's map id, which is empty for
      // roles.
      string[] mapIds = new string[1];
      mapIds[0] = getMapID();
      SetGoodsToCangKuSendBean sendBean = new SetGoodsToCangKuSendBean();
      sendBean.cmd = "add_goods";
      sendBean.array = StringUtil.stringArrayToList(mapIds);
      GameData.socket.send(sendBean);
    }
    
    public void send(object orderBean) {
      if (orderBean == null) {
        return;
      }
      GameData.socket.send(orderBean);
    }
    
    /// <summary>
    ///找到攻击范围的角色 
    /// </summary>
    public List<Role> findRangeRole() {
      return findRangeRole(role, _skillBean);
    }
    
    /// <summary>
    /// Returns an empty list rather than null when there is no callback, role, sprite or skill
    /// bean.
    /// </summary>
    private List<Role> findRangeRole(Role role, SkillBean skillBean) {
      List<Role> list = new List<Role>();
      if (_findRoleMethod == null) {
        return list;
      }
      if (((role == null) 
                  || ((role.sprite == null) || (skillBean == null)))) {
        return list;
      }
      Vector3 pos = role.sprite.position;
      float range = skillBean.armsRange;
      bool isFriend = skillBean.isFriend;
      List<Role> tmpRoleList = null;
      // _event belongs to this instance and is reused on every search; role_list is reset to null
      // first so that a list left from an earlier search is never read back as the callback's
      // result.
      _event.type = Events.FIND_RANGE_ROLE;
      _event.data.put("range", range);
      _event.data.put("isFriend", isFriend);
      _event.data.put("position", pos);
      _event.data.put("group_name", _role.groupName);
      _event.data.put("role_list", null);
      _event.data.put("isRangeHit", skillBean.isRangeHit);
      _findRoleMethod(_event);
      tmpRoleList = ((List<Role>)(_event.data.@get("role_list")));
      if ((tmpRoleList == null)) {
        return list;
      }
      {
        Role fightRole;
        int length1 = tmpRoleList.Count;
        int i1 = 0;
        for (; (i1 < length1); i1++) {
          fightRole = tmpRoleList[i1];
          if ((fightRole == null)) {
            continue;
          }
          // Dead roles are always dropped; for friendly skills only null and dead entries are
          // filtered, and the fly, magic, tower and canAttacked checks apply to hostile searches
          // only.
          if (fightRole.isDead) {
            continue;
          }
          if (!isFriend) {
            if ((fightRole.xml.isFly && !skillBean.canAttackFly)) {
              continue;
            }
            if ((fightRole.xml.isMagicUseless && skillBean.magicHit)) {
              continue;
            }
            if ((fightRole.tower.isInTower && !skillBean.canAttackTower)) {
              continue;
            }
            if (!fightRole.canAttacked) {
              continue;
            }
          }
          list.Add(fightRole);
        }
      }
      return list;
    }
    
    /// <summary>
    ///设置战斗的角色，同时检测是否远离战斗范围 
    /// </summary>
    public void setFightRole(Role r, Role fighter) {
      // The checks form one chain, and the first one that fails discards fighter, so
      // r.setFightRole receives null and r's target is cleared. Distance is measured from this
      // instance's role, while canAttack and isActiveWalking are read from r.
      Role fightRole = null;
      bool testValue = true;
      fightRole = fighter;
      if ((fightRole != null)) {
        // GameUtil.getTowerHitRange adjusts the skill's armsRange for the target.
        float range = GameUtil.getTowerHitRange(fightRole, _skillBean.armsRange);
        if ((fightRole.isDead || fightRole.isFree)) {
          testValue = false;
        }
        else if (!MathUtil.distanceXZ(range, fightRole.sprite.position, role.sprite.position)) {
          testValue = false;
        }
        else if ((fightRole.xml.isMagicUseless && _skillBean.magicHit)) {
          testValue = false;
        }
        else if ((!fightRole.canAttacked || !r.canAttack)) {
          testValue = false;
        }
        else if ((fightRole.xml.isFly && !_skillBean.canAttackFly)) {
          testValue = false;
        }
        else if ((fightRole.tower.isInTower && (!_skillBean.canAttackTower && !role.tower.isCityFight))) {
          testValue = false;
        } 
        else if(r.isActiveWalking()) {
          // 主动走状态下不能攻击新目标
          testValue = false;
        }
        if (!testValue) {
          fightRole = null;
        }
      }
      // The search time is stamped even when no target survives or fighter was null.
      if ((r.fightBean != null)) {
        r.fightBean.findFightRoleLastTime = getTimer();
      }
      r.setFightRole(fightRole);
    }
    
    /// <summary>
    ///是否击中目标 
    /// </summary>
    protected bool isHitObject(SkillModule skillModule) {
      if (role.fightRole == null) {
        return false;
      }
      bool isHit = false;
      // The hit chance is min(1, 1.1 / distance): at distance 2.2 it is 0.5, and at 0.8 it is
      // 1.375, which is clamped to 1.
      float distance = Vector3.Distance(role.sprite.position, role.fightRole.sprite.position);
      float rate = (1.1f / distance);
      rate = ((rate > 1)? 1 : rate);
      float randomValue = MathUtil.random(0f, 1f);
      if ((randomValue <= rate)) {
        isHit = true;
      }
      if (isHit) {
        Ray ray;
        RaycastHit hit;
        ray = new Ray();
        hit = new RaycastHit();
        Vector3 pos = role.sprite.position;
        // The ray runs between points at 70% of body height on both roles, so the line of sight is
        // taken at torso level rather than at the feet.
        pos.y = (pos.y + (GameConstants.bodyHeight * 0.7f));
        Vector3 tarPos = role.fightRole.sprite.position;
        tarPos.y = (tarPos.y + (GameConstants.bodyHeight * 0.7f));
        ray.origin = pos;
        ray.direction = (tarPos - pos);
        // Any collider within 50 units that is not the target's transform blocks the shot, so a
        // roll that succeeded still misses.
        if ((Physics.Raycast(ray, out hit, 50) 
                    && ((hit.transform != null) 
                    && (hit.transform != role.fightRole.sprite.unityGO.transform)))) {
          return false;
        }
      }
      return isHit;
    }
    
    virtual protected void activeFight() {
    }
    
    virtual protected void defenceFight() {
    }
    
    /// <summary>
    /// A range of 0 makes the search use the ready skill's armsRange.
    /// </summary>
    protected Role findFightRole() {
      return findFightRole(0);
    }

    protected float lastFindFightRoleTime {
        get {
            return _lastFindFightRoleTime;
        }
    }
    
    /// <summary>
    ///找到战斗的角色 
    /// </summary>
    protected Role findFightRole(float range, bool ignoreSelf = true) {
      Role targetRole = null;
      Role tmp = null;
      Role backTmp = null;
      Vector3 pos;
      // Scores of 100 or more never beat the starting minimum; such a target is chosen only as the
      // first candidate that has an attack skill.
      float min = 100;
      targetRole = null;
      tmp = null;
      backTmp = null;
      pos = role.sprite.position;
      _lastFindFightRoleTime = 0;
      SkillModule skillModule = getReadySkillModule();
      if (range == 0) {
        range = skillModule.skillBean.armsRange;
      }
      List<Role> roleList = skillModule.findRole(role.groupName, role.sprite.position, range, false);
      int tmpLength = 0;
      int length = roleList.Count;
      int i;
      int subLen = 0;
      for (i = 0; (i < length); i++) {
        tmp = roleList[i];
        if ((tmp == null)) {
          continue;
        }
        // 是否排除掉自己
        if ((ignoreSelf && (tmp == this.role))) {
          continue;
        }
        if (tmp.subGroupName == GameConstants.mainSoldier) {
          subLen = 1;
        }
        else {
          subLen = 0;
        }
        float tmpDistance = MathUtil.getSimpleDistance(pos, tmp.sprite.position);
        tmpLength = tmp.attackedList.Count;
        // 最短距离为标准, 越多玩家攻击它分值加大
        float value = tmpDistance * 1.5f + tmpLength * 0.5f - 0.5f * subLen;
        if(!tmp.isHaveAttackSkill()) {
          continue;
        }
        if(targetRole == null) {
          targetRole = tmp;
        }
        if(min > value) {
          min = value;
          targetRole = tmp;
        }
        // A candidate that is already attacking this role, within both armsRange and moveRange of
        // _skillBean, is taken at once and ends the scan.
        if(role.attackedList.Contains(tmp) && tmpDistance < skillBean.armsRange && tmpDistance < skillBean.moveRange) {
          targetRole = tmp;
          break;
        }
      }
      if(targetRole == null && getTimer() - role.fightBean.lastDefenceHideTime > MathUtil.random(2f, 7f)) {
        if(backTmp != null) {
          role.fightBean.lastWalkTime = 0;
        }
        return backTmp;
      }
      // Zeroing lastWalkTime means the 0.1 s wait in update() has already passed.
      if(targetRole != null) {
        role.fightBean.lastWalkTime = 0;
      }
      return targetRole;
    }
    
    protected float _lastFindMovePositionTime = 0;

    private float _lastFindFightRoleTime = 0;
    
    /// <summary>
    ///寻找新的移动位置 
    /// </summary>
    protected void findMovePosition() {
      List<StandPositionBean> availableList = null;
      List<Role> roleList = null;
      StandPositionBean tmpStandBean = null;
      Vector3 nextPosition;
      Vector3 ePos;
      Vector3 tmpPos;
      Vector3 tmpPos1;
      Vector3 newPosition;
      float rate;
      float sDistance;
      float tmpDistance;
      float enemyBackDistance;
      int testLength;
      bool isLowHp = false;
      // Runs at most once per second; earlier calls return without moving.
      if ((getTimer() - _lastFindMovePositionTime) < 1) {
        return;
      }
      _lastFindMovePositionTime = getTimer();
      Role attacker;
      Role enemyRole = role.fightRole;
      tmpPos = role.sprite.position;
      SkillModule skillModule = this.getReadySkillModule();
      // The attack group consults the attacker list, and every other group consults the army list.
      roleList = role.groupName == GameConstants.attack ? _citySceneManager.getAttackerList() : _citySceneManager.getArmyList();
      // 如果没有攻击者, 就搜索附近真正有攻击者
      if ((enemyRole == null) && (roleList != null)) {
        testLength = roleList.Count;
        for (int i = 0; (i < testLength); i++) {
          attacker = roleList[i];
          if ((attacker == null) || (attacker.sprite == null)) {
            continue;
          }
          if ((attacker == role)) {
            continue;
          }
          // Only allies within simple distance 3 count; the last entry in their attackedList
          // becomes the enemy to react to.
          if ((MathUtil.getSimpleDistance(attacker.sprite.position, tmpPos) > 3)) {
            continue;
          }
          if (((attacker.attackedList != null) 
                      && (attacker.attackedList.Count > 0))) {
            enemyRole = attacker.attackedList[(attacker.attackedList.Count - 1)];
            break;
          }
        }
      }
      // With no enemy the role wanders near its fixedPosition.
      if ((enemyRole == null)) {
        float distance = 2;
        newPosition = role.fixedPosition;
        Vector3 newSprite;
        float moveRange = 0;
        if(skillModule != null) {
          // The wander radius is min(2, moveRange): moveRange 6 gives 2, and moveRange 1.5 gives
          // 1.5.
          moveRange = skillModule.skillBean.moveRange > distance ? distance : skillModule.skillBean.moveRange;
        } else {
          moveRange = distance;
        }
        nextPosition = Vector3.zero;
        // Up to 10 random points are tried; a point must be walkable and reachable in a straight
        // line from the current position.
        for (int i = 0; i < 10; i++)
        {   
            newSprite = findNearRandomPos(newPosition, moveRange);
            // 是否满足走路条件
            if(!AStarManager.instance.isWalkable(newSprite)) {
              continue;
            }
            // 是否满足直接移动条件
            if(!AStarManager.instance.canWalkToTarget(tmpPos, newSprite)) {
              continue;
            }
            nextPosition = newSprite;
            break;
        }
        // nextPosition still at zero means none of the 10 tries passed, so the role stays where it
        // is.
        if(MathUtil.comparePosition(Vector3.zero, nextPosition)) {

          return;
        }
        _walkTargetPosition.x = nextPosition.x;
        _walkTargetPosition.y = nextPosition.y;
        _walkTargetPosition.z = nextPosition.z;
        findPath(role.sprite.position, new Vector3(nextPosition.x, nextPosition.y, nextPosition.z), fightFindPathComplete);
        status = Run;
        role.standUp = true;
        _startTime = getTimer();
        role.fightBean.lastWalkTime = getTimer();
        // The fight target is cleared while the role walks away.
        this.setFightRole(role, null);
        return;
      }
      // 如果我已经快死了, 远离攻击
      isLowHp = false;
      // Low HP means below 10%: 9 HP out of 100 counts, 10 out of 100 does not.
      float lowHpRate = role.hp / role.maxHP;
      if (lowHpRate < 0.1f) {
        isLowHp = true;
      }
      nextPosition = role.sprite.position;
      ePos = enemyRole.sprite.position;
      tmpPos = role.sprite.position;
      tmpDistance = MathUtil.distanceXZ(ePos, tmpPos);
      if (this._standList.Count > 0) {
        availableList = new List<StandPositionBean>();
        testLength = _standList.Count;
        for (int i = 0; i < testLength; i++)
        {
          tmpStandBean = _standList[i];
            if ((tmpStandBean == null)) {
              continue;
            }
            if ((tmpStandBean.standRole != null)) {
              continue;
            }
            sDistance = MathUtil.distanceXZ(tmpStandBean.pos, role.sprite.position);
            // 死亡需要躲避的距离也不能太近
            enemyBackDistance = tmpDistance - sDistance;
            if ((enemyBackDistance < 1.5)) {
              continue;
            }
            if (isLowHp) {
              if ((sDistance < tmpDistance)) {
                continue;
              }
            }
            else if ((sDistance > tmpDistance)) {
              continue;
            }
            availableList.Add(tmpStandBean);
        }
        tmpStandBean = null;
        if ((availableList.Count > 0)) {
          // The index goes up to at most 3 and at most Count - 1, so only the earliest qualifying
          // spots in _standList order can be picked.
          testLength = 3;
          if ((testLength >= availableList.Count)) {
            testLength = (availableList.Count - 1);
          }
          tmpStandBean = availableList[((int)(MathUtil.random(0f, testLength)))];
        }
        _standBean = tmpStandBean;
        if ((tmpStandBean != null)) {
          nextPosition = tmpStandBean.pos;
          // The spot is marked as taken at once so that other roles scanning _standList skip it;
          // update() confirms the claim on arrival.
          _standBean.standRole = role;
        }
      }
      // Without a cover spot, points are tested along the ray from the enemy through this role, in
      // steps of 0.5.
      if (MathUtil.comparePosition(nextPosition, role.sprite.position)) {
        tmpPos1 = Vector3.zero;
        Ray ray = new Ray(ePos, tmpPos - ePos);
        rate = 0.5f;
        // Normal case, tmpDistance 4: rate -0.5 and 8 steps, testing 3.5 down to 0 from the enemy.
        // Points under 1 are skipped. The offset is negative, so the random break never fires and
        // the last passing point, the one nearest the enemy, is kept.
        if ((isLowHp == false)) {
          rate = (-1 * rate);
          testLength = Mathf.Abs(((int)((tmpDistance / rate))));
        }
        else {
          // Low-HP case: with moveRange 3 there are 12 steps outward, and the loop stops once the
          // offset exceeds a random 1–3.
          rate = (1 * rate);
          if(skillModule != null) {
            testLength = Mathf.Abs(((int)((skillModule.skillBean.moveRange*2 / rate))));
          } else {
            testLength = 1;
          }
        }
        tmpPos1 = Vector3.zero;
        for (int i = 1; (i <= testLength); i++) {
          sDistance = (tmpDistance + (rate * i));
          newPosition = ray.GetPoint(sDistance);
          if (!AStarManager.instance.isWalkable(newPosition)) {
            continue;
          }
          if ((sDistance < 1)) {
            continue;
          }
          // Points farther than moveRange from fixedPosition are rejected, so movement stays tied
          // to the role's post.
          if(skillModule != null && MathUtil.distanceXZ(newPosition, role.fixedPosition) > skillModule.skillBean.moveRange) {
            continue;
          }
          if(!AStarManager.instance.canWalkToTarget(tmpPos, newPosition)) {
            continue;
          }
          tmpPos1 = newPosition;
          if ((rate * i) > MathUtil.random(1f, 3f)) {
            break;
          }
        }
        if ((MathUtil.comparePosition(tmpPos1, Vector3.zero) == false)) {
          nextPosition = tmpPos1;
        }
      }
      // A path is requested only when the chosen point differs from the current position.
      if ((MathUtil.comparePosition(nextPosition, role.sprite.position) == false)) {
        _walkTargetPosition.x = nextPosition.x;
        _walkTargetPosition.y = nextPosition.y;
        _walkTargetPosition.z = nextPosition.z;
        findPath(role.sprite.position, new Vector3(nextPosition.x, nextPosition.y, nextPosition.z), fightFindPathComplete);
        status = Run;
        role.standUp = true;
        _startTime = getTimer();
        role.fightBean.lastWalkTime = getTimer();
        this.setFightRole(role, null);
      }
    }
    
    protected void fightFindPathComplete(Events evt) {
      if((evt == null || evt.data == null)) {
        return;
      }
      // The A* result arrives under the list key; a null list means the target cannot be reached.
      List<Vector3> path = (List<Vector3>)evt.data.@get("list");
      if(path == null) {
        Debug.Log("无法到达");
        // 如果无法到达目标, 不处理路径信息, 防止异常走位信息
        return;
      }
      role.addPathTask(path, false);
    }
    
    /// <summary>
    /// A camera-followed role must exist even for attackers, who head to fightRoleDoorPosition;
    /// defenders head to that role's position. Either way destRange is 1.
    /// </summary>
    protected void towerSoliderKeepMoving() {
      if(role == null || role.sprite == null) {
        return;
      }
      Vector3 targetPos = Vector3.zero;
      Role taFollowRole = TPSCameraManager.instance.getFollowCameraRole();
      if(taFollowRole == null) {
        return;
      }
      if(role.groupName == GameConstants.attack) {
        targetPos = GameData.fightRoleDoorPosition;
      } else {
        targetPos = taFollowRole.sprite.position;
      }
      if(followDestPosition(targetPos, 1)) {
      }
    }
    
    /// <summary>
    /// Returns a point up to 1.5 ahead that avoids the most crowded front direction of nearby
    /// friends, or the current position when there are none to avoid.
    /// </summary>
    private Vector3 peerAlignment(Vector3 nextPositon) {
      List<Role> friendList = null;
      Vector3 returnValue = role.sprite.position;
      Vector3 targetValue;
      Vector3 currValue;
      Vector3 front;
      Vector3 right;
      Vector3 tmpFriend;
      int testLength;
      Transform mTran;
      Transform tran2;
      HashMap numbericMap;
      float unitNumber;
      float angleValue;
      float angleConfig;
      Role friendSoldier;
      int angleToKey;
      int side;
      int tmpValue;
      int length;
      int left;
      numbericMap = new HashMap(null);
      unitNumber = 30;
      if(role.groupName == GameConstants.defence) {
        friendList = _citySceneManager.getArmyList();
      }
      else if(role.groupName == GameConstants.attack) {
        friendList = _citySceneManager.getAttackerList();
      }
      // At least one other member of the list is needed.
      if(friendList == null || friendList.Count <= 1) {
        return returnValue;
      }
      targetValue = nextPositon - role.sprite.position;
      // 改变方向
      mTran = role.sprite.getTransform();
      currValue = mTran.rotation.eulerAngles;
      mTran.LookAt(nextPositon);
      front = mTran.forward;
      mTran.Rotate(new Vector3(0, 90, 0));
      right = mTran.forward;
      side = 0;
      length = friendList.Count;
      for (int i = 0; i < length; i++) {
        friendSoldier = friendList[i];
        if((friendSoldier == null || friendSoldier.sprite == null || friendSoldier.isDead)) {
          continue;
        }
        // 排除自己
        if(friendSoldier == role) {
          continue;
        }
        tran2 = friendSoldier.sprite.getTransform();
        // 距离过滤
        if(MathUtil.distanceXZ(mTran.position, tran2.position) > 4) {
          continue;
        }
        tmpFriend = tran2.position - mTran.position;
        angleValue = Vector3.Angle(front, tmpFriend);
        if(angleValue > 90) {
          continue;
        }
        angleConfig = Vector3.Angle(right, tmpFriend);
        if(angleConfig > 90) {
          angleValue = -angleValue;
        }
        // Angles fall into 30-degree buckets keyed by their centre: 50 becomes 45 and 20 becomes
        // 15.
        angleValue = ((int)(angleValue / unitNumber) + 0.5f) * unitNumber;
        tmpValue = StringUtil.chgInt(numbericMap.@get((int)angleValue));
        tmpValue++;
        numbericMap.put((int)angleValue, tmpValue);
        side++;
      }
      if(side == 0) {
        return returnValue;
      }
      // The scan checks the bucket centres 15, 45, 75 and 105 on both signs; a later bucket wins
      // only when it is strictly less crowded.
      testLength = 1000;
      angleToKey = 0;
      left = 0;
      while (left <= 90) {
        angleValue = ((int)(left / unitNumber) + 0.5f) * unitNumber;
        tmpValue = StringUtil.chgInt(numbericMap.@get((int)angleValue));
        if(testLength > tmpValue) {
          testLength = tmpValue;
          angleToKey = (int)angleValue;
        }
        tmpValue = StringUtil.chgInt(numbericMap.@get(-1 * (int)angleValue));
        if(testLength > tmpValue) {
          testLength = tmpValue;
          angleToKey = (int)angleValue;
        }
        left += (int)unitNumber;
      }
      if(angleToKey == 0) {
        return returnValue;
      }
      mTran.LookAt(nextPositon);
      mTran.Rotate(new Vector3(0, angleToKey, 0));
      tmpFriend = mTran.forward;
      mTran.rotation = Quaternion.Euler(currValue);
      Debug.DrawRay(mTran.position, tmpFriend, Color.red, 1);
      Debug.DrawRay(role.sprite.position, targetValue, Color.blue, 1);
      var ray = new Ray(mTran.position, tmpFriend);
      Vector3 point = Vector3.zero;
      // Of the points at 0.5, 1.0 and 1.5 along the chosen direction, the farthest walkable one is
      // returned.
      for(float t = 0.5f; t <= 1.5f; t += 0.5f) {
        point = ray.GetPoint(t);
        if(AStarManager.instance.isWalkable(point)) {
          returnValue = point;
        }
      }
      return returnValue;
    }
    
    public bool followDestPosition(Vector3 destPos, float destRange, Role followRole = null, bool ignoreSkillRange = false) {
      RoleTask roleTask;
      float distance;
      var skillModule = getReadySkillModule();
      // No ready skill means no move, and false comes back.
      if(skillModule == null) {
        Debug.Log("skillModule is null");
        return false;
      }
      if(!ignoreSkillRange) {
        distance = MathUtil.distanceXZ(destPos, role.sprite.position);
        // Unless ignoreSkillRange is set, a destination already within arms range makes the role
        // idle and return false: with armsRange 5, a destination 3 away stops it.
        if(distance < skillModule.skillBean.armsRange) {
          role.idle();
          return false;
        }
      }
      roleTask = role.getCurrentTask();
      // When there is a current task, an existing group walk is redirected rather than a new
      // task being queued.
      if(roleTask != null && roleTask.taskName == RoleTask.GROUP_WALK && roleTask.groupWalkPlayer != null) {
        // 集合行走装饰类
        roleTask.groupWalkPlayer.leaderPosition = destPos;
        roleTask.groupWalkPlayer.followRole = followRole;
        roleTask.groupWalkPlayer.destRange = destRange;
        return true;
      }
      // true comes back even if addGroupWalkTask returned no task.
      roleTask = role.addGroupWalkTask(destPos, followRole);
      if(roleTask != null && roleTask.groupWalkPlayer != null) {
        roleTask.groupWalkPlayer.destRange = destRange;
      }
      return true;
    }
    
    /// <summary>
    ///主要是找到战斗类型的方法 
    /// </summary>
    protected Dispatcher.Method _findRoleMethod;
    
    /// <summary>
    /// The search callback for findRangeRole; start() also copies it into skill modules that lack
    /// one.
    /// </summary>
    public Dispatcher.Method findRoleMethod {
      get {
        return this._findRoleMethod;
      }
      set {
        this._findRoleMethod = value;
      }
    }
    
    private Role _followRole;
    
    /// <summary>
    ///只走动受到控制的人物 
    /// </summary>
    public Role followRole {
      get {
        return _followRole;
      }
      set {
        _followRole = value;
      }
    }
    
    /// <summary>
    ///角色类 
    /// </summary>
    public Role role {
      get {
        return _role;
      }
      // Setting the role rebuilds the skill bean, so a role with a new gunGoodsID gets a matching
      // _skillBean.
      set {
        _role = value;
        refreshSkillBean();
      }
    }
    
    protected Events _event;

    protected Role _lastFightRole;
    
  }
}
