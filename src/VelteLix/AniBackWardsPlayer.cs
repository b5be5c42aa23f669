/*
 * Plays the knockback of a role hit by the main role. start() computes a target point farther from
 * the main role, tweens the role there over the HouTui animation length, and schedules two
 * BatchManager callbacks. houTuiComplete queues the DaiJi animation, and moveComplete sets the
 * flag that update() reports, 0.1 s after the tween time. free() stops the tween and drops both
 * references.
 */
namespace VelteLix {
  using UnityEngine;
  
  /// <summary>
  /// 受击后退动画对象
  /// </summary>
  public class AniBackWardsPlayer : EventDispatcher {
    
    /// <summary>
    ///当前角色的唯一标识 
    /// </summary>
    static public int BOOM_ID = 100000;
    
    public AniBackWardsPlayer() {
      // The field initializer runs first, so the push-back distance lands between 2.5 and 5.
      _backDistance = MathUtil.random(_backDistance * 0.5f, _backDistance);
    }
    
    /// <summary>
    ///角色对象 
    /// </summary>
    private Role _role;
    
    public Role role {
      get {
        return _role;
      }
      set {
        _role = value;
      }
    }
    
    private Role _mainRole;
    
    /// <summary>
    ///主角 
    /// </summary>
    public Role mainRole {
      get {
        return _mainRole;
      }
      set {
        _mainRole = value;
      }
    }
    
    public void start() {
      if ((_role == null || _role.sprite == null)) {
        return;
      }
      float distance;
      float tmp;
      float value;
      float rate;
      float _losthp;
      Vector3 rolePosition;
      Vector3 mainRolePosition;
      Vector3 tmpPosition;
      Vector3 pos = default(Vector3);
      pos.y = 0;
      rolePosition = _role.sprite.position;
      mainRolePosition = _mainRole.sprite.position;
      float key = _role.hp / _role.maxHP;
      // The push grows with lost HP but is never below 40%: with a distance of 4 and 75% HP left
      // it is 1.0, raised to 1.6.
      _losthp = (1 - key) * _backDistance;
      if ((_losthp < _backDistance * 0.4f)) {
        _losthp = _backDistance * 0.4f;
      }
      Vector3 roleLookAt = GameUtil.getRoleLookAt(_mainRole);
      tmpPosition = GameUtil.getDirDistancePos(roleLookAt, _losthp);
      pos = mainRolePosition - tmpPosition;
      // When the main role is targeting this role, it is pushed along the main role's facing, in
      // XZ only, with y at 0.
      if ((_mainRole.fightRole == _role)) {
        _targetPos = Vector3.zero;
        _targetPos.x = (mainRolePosition.x + tmpPosition.x);
        _targetPos.z = (mainRolePosition.z + tmpPosition.z);
      }
      else {
        distance = Vector3.Distance(pos, rolePosition);
        if ((distance > 0.1f)) {
          // The role is pushed along the line from pos to itself: at distance 2 with a push of
          // 1.6, the factor is 1.8 and it ends 3.6 from pos.
          tmp = (distance + _losthp);
          value = ((distance == 0) ? 0 : tmp / distance);
          _targetPos = Vector3.zero;
          _targetPos.x = (pos.x + ((rolePosition.x - pos.x) * value));
          _targetPos.z = (pos.z + ((rolePosition.z - pos.z) * value));
        }
        else {
          Vector3 lookAt = (-1 * GameUtil.getRoleLookAt(_role));
          tmpPosition = GameUtil.getDirDistancePos(lookAt, _losthp);
          _targetPos = Vector3.zero;
          _targetPos.x = (pos.x + tmpPosition.x);
          _targetPos.z = (pos.z + tmpPosition.z);
        }
      }
      rate = _role.sprite.getAniLength(_role.getLinkAniName(AnimationType.HouTui));
      BatchManager.instance.addTask(null, new Dispatcher.Method(houTuiComplete), rate);
      // The role looks at the mirror of the target point, so it faces away from its movement and
      // appears to step backward.
      Vector3 aim = (rolePosition - (_targetPos - rolePosition));
      _role.lookAt(aim);
      iTween.MoveTo(_role.sprite.unityGO, iTween.Hash("position", _targetPos, "easetype", iTween.EaseType.easeOutExpo, "time", rate));
      BatchManager.instance.addTask(null, new Dispatcher.Method(moveComplete), (rate + 0.1f));
    }
    
    private void houTuiComplete(Events evt) {
      if ((_role != null)) {
        _role.insertAnimationTask(AnimationType.DaiJi, 100);
      }
    }
    
    private void moveComplete(Events evt) {
      _complete = true;
    }
    
    /// <summary>
    ///获得当前是否动画完成 
    /// </summary>
    public bool update() {
      if (_complete) {
        return true;
      }
      return false;
    }
    
    /// <summary>
    ///释放 
    /// </summary>
    public void free() {
      if (((_role != null) 
                  && (_role.sprite != null))) {
        iTween.Stop(_role.sprite.unityGO);
      }
      this._role = null;
      this._mainRole = null;
    }
    
    private bool _complete = false;
    
    /// <summary>
    ///目标点 
    /// </summary>
    private Vector3 _targetPos;
    
    /// <summary>
    ///后退的距离 
    /// </summary>
    private float _backDistance = 5;
  }
}
