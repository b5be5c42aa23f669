using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
    // The third-person camera of the city battle. It follows the role the player steers (the main
    // attacker) from behind through the camera's FPSVCFollowTarget. While started, the joystick
    // (VCManager) moves that role relative to the camera's yaw, a drag on the right part of the
    // screen turns the camera, and a role standing still faces the nearest enemy in range among
    // the battle's roles (addRole/removeRole).
    public class TPSCameraManager : EventDispatcher
    {
        private static TPSCameraManager _instance = null;

        public static TPSCameraManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TPSCameraManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The vertical drag keeps this pitch value between 130 and 800. It goes to setRotation as
        /// it stands, and 390 is the starting value.
        /// </summary>
        private float _rotationX = 390f;
        /// <summary>
        /// The drag's % 360 keeps the yaw between -360 and 360. The walk uses the camera's own yaw
        /// whenever a camera exists.
        /// </summary>
        private float _rotationY = 0f;
        private float _minRotationX = 130f;
        private float _maxRotationX = 800f;

        private bool _isStart;
        private bool _moveEnabled = true;
        private bool _isWalking;

        private bool _touchMoving;
        private int _touchMoveFinger;
        private Vector2 _lastScreenPos = Vector2.zero;

        private Role _followCameraRole;
        private OtherUserBean _followCameraUserBean;
        private ShopGoodsListBean _gunGoodsListBean;
        private List<Role> _roleList = new List<Role>();

        public TPSCameraManager()
        {
        }

        public bool isStart
        {
            get { return _isStart; }
        }

        // True while the joystick is moving the followed role.
        public bool isWalking
        {
            get { return _isWalking; }
        }

        // While false the joystick is ignored and the role stands (e.g. while a skill's target
        // point is being picked).
        public bool moveEnabled
        {
            get { return _moveEnabled; }
            set
            {
                _moveEnabled = value;
                if (!_moveEnabled)
                {
                    stopWalk();
                }
            }
        }

        public float rotationY
        {
            get { return _rotationY; }
            set
            {
                _rotationY = value;
                // Setting the yaw turns the camera at once, but only while started.
                refreshFollowTarget();
            }
        }

        public void addRole(Role role)
        {
            // Dead or spriteless roles are never added, and the list holds each role once.
            if (role == null || role.isDead || role.sprite == null)
            {
                return;
            }
            if (!_roleList.Contains(role))
            {
                _roleList.Add(role);
            }
        }

        public void removeRole(Role role)
        {
            if (role == null)
            {
                return;
            }
            _roleList.Remove(role);
        }

        public void setFollowCameraRole(Role role, OtherUserBean userBean)
        {
            _followCameraRole = role;
            _followCameraUserBean = userBean;
            // A new role starts out standing. The old role's walk flag is dropped without calling
            // idle on it.
            _isWalking = false;
            // A null userBean keeps the current gun.
            if (userBean != null)
            {
                changeWeapon(userBean.gun);
            }
            if (_isStart)
            {
                refreshFollowTarget();
            }
        }

        public Role getFollowCameraRole()
        {
            return _followCameraRole;
        }

        // Gives the followed role the gun goodsID; its gun skill takes over while the camera runs.
        public void changeWeapon(string goodsID)
        {
            // An unknown goodsID leaves the gun, the role and the running skill unchanged.
            ShopGoodsListBean goodsBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(goodsID);
            if (goodsBean == null)
            {
                Debug.Log("Gun GoodsID is null, goodsID:" + goodsID);
                return;
            }

            // getRoleSkillModule looks the skill up by the current gun, so the old gun's skill has
            // to be stopped before the gun is replaced.
            SkillModule skillModule = getRoleSkillModule();
            if (skillModule != null && _isStart)
            {
                skillModule.skillActiveStop();
            }

            _gunGoodsListBean = goodsBean;
            if (_followCameraUserBean != null)
            {
                _followCameraUserBean.gun = goodsID;
            }
            if (_followCameraRole != null)
            {
                _followCameraRole.gunGoodsID = goodsID;
            }

            // Looked up again, this now gives the new gun's skill.
            skillModule = getRoleSkillModule();
            if (skillModule != null && _isStart)
            {
                skillModule.skillActiveStart();
            }
        }

        // The muzzle of the followed role's gun.
        public GameObject getQiangKou()
        {
            if (_followCameraRole == null || _followCameraRole.sprite == null || _followCameraRole.sprite.unityGO == null)
            {
                return null;
            }
            return GameObjectUtil.findChild(_followCameraRole.sprite.unityGO, "QiangKou");
        }

        public void start()
        {
            _isStart = true;
            _isWalking = false;
            _touchMoving = false;

            addEventListener(Events.ENTER_FRAME, enterFrame);
            TouchControl.instance.addEventListener(Events.TOUCH_MOVE_START, touchMoveStartEvent);
            TouchControl.instance.addEventListener(Events.TOUCH_MOVE, touchMoveEvent);
            TouchControl.instance.addEventListener(Events.TOUCH_MOVE_END, touchMoveEndEvent);

            refreshFollowTarget();

            SkillModule skillModule = getRoleSkillModule();
            if (skillModule != null)
            {
                skillModule.skillActiveStart();
            }

            VCManager.instance.start();
        }

        // Stopping keeps the followed role, so the next start follows it again.
        public void stop()
        {
            // Listeners are removed first, so stop can be called when the camera is not running.
            removeEventListener(Events.ENTER_FRAME, enterFrame);
            TouchControl.instance.removeEventListener(Events.TOUCH_MOVE_START, touchMoveStartEvent);
            TouchControl.instance.removeEventListener(Events.TOUCH_MOVE, touchMoveEvent);
            TouchControl.instance.removeEventListener(Events.TOUCH_MOVE_END, touchMoveEndEvent);

            // Only a started camera has a walk and a skill running to stop.
            if (_isStart)
            {
                stopWalk();
                SkillModule skillModule = getRoleSkillModule();
                if (skillModule != null)
                {
                    skillModule.skillActiveStop();
                }
            }
            _isStart = false;
            _touchMoving = false;

            // Passing false never adds the component. Releasing the target stops the camera
            // following.
            FPSVCFollowTarget followTarget = getFollowTarget(false);
            if (followTarget != null)
            {
                followTarget.stop = true;
                followTarget.target = null;
            }

            VCManager.instance.stop();
        }

        private void enterFrame(Events evt)
        {
            // When the role is dead, freed or spriteless, the frame is skipped and _isWalking is
            // left as it was.
            if (!_isStart || _followCameraRole == null || _followCameraRole.isDead
                || _followCameraRole.isFree || _followCameraRole.sprite == null)
            {
                return;
            }

            float axisX = 0f;
            float axisY = 0f;
            // With moving turned off, or a role that cannot move, the axes stay 0, so the role
            // stands and faces the nearest enemy.
            if (_moveEnabled && _followCameraRole.canMove)
            {
                axisX = VCManager.instance.axisX;
                axisY = VCManager.instance.axisY;
            }

            // Dead zone of 0.1 on each axis, so slight stick drift counts as standing still.
            if (Mathf.Abs(axisX) < 0.1f && Mathf.Abs(axisY) < 0.1f)
            {
                stopWalk();
                faceNearestEnemy();
            }
            else
            {
                walk(axisX, axisY);
            }
        }

        // Moves the role along the joystick direction turned by the camera's yaw, at its speed.
        private void walk(float axisX, float axisY)
        {
            float yaw = _rotationY;
            // When a camera exists, the walk follows its actual yaw. _rotationY is only the
            // fallback.
            if (GameData.camera != null)
            {
                yaw = GameData.camera.transform.eulerAngles.y;
            }
            // For example, the stick straight up (0, 1) with a yaw of 90 gives dir (1, 0, 0),
            // which moves along +X.
            Vector3 dir = Quaternion.Euler(0f, yaw, 0f) * new Vector3(axisX, 0f, axisY);
            dir.y = 0f;
            // Normalized, so a half-pushed stick moves at full speed. Only the direction counts.
            dir.Normalize();

            // Speed is in units per second, scaled by deltaTime so the frame rate does not matter.
            Vector3 pos = _followCameraRole.sprite.position + dir * _followCameraRole.speed * Time.deltaTime;
            _followCameraRole.sprite.position = pos;
            // Looks one unit ahead along dir, so the role faces where it moves.
            _followCameraRole.lookAt(pos + dir);

            // The run animation is queued once per walk, not every frame.
            if (!_isWalking)
            {
                _isWalking = true;
                _followCameraRole.addAnimationTask(AnimationType.Pao, 0);
            }
        }

        private void stopWalk()
        {
            // This runs on every standing frame, so repeated calls must not restart idle.
            if (!_isWalking)
            {
                return;
            }
            _isWalking = false;
            if (_followCameraRole != null && !_followCameraRole.isDead && _followCameraRole.sprite != null)
            {
                _followCameraRole.idle();
            }
        }

        // Turns the standing role toward the nearest live enemy within its gun's range.
        private void faceNearestEnemy()
        {
            // Without a gun range (no skill, or an armsRange of 0 or less), any distance counts.
            float range = float.MaxValue;
            SkillModule skillModule = getRoleSkillModule();
            if (skillModule != null && skillModule.skillBean != null && skillModule.skillBean.armsRange > 0)
            {
                range = skillModule.skillBean.armsRange;
            }

            Vector3 myPos = _followCameraRole.sprite.position;
            Role nearest = null;
            float nearestDistance = range;
            // The loop runs backwards so dead, freed or spriteless roles can be dropped in the
            // same pass without skipping one.
            for (int i = _roleList.Count - 1; i >= 0; i--)
            {
                Role role = _roleList[i];
                if (role == null || role.isDead || role.isFree || role.sprite == null)
                {
                    _roleList.RemoveAt(i);
                    continue;
                }
                // Roles in the same group count as friendly, and so does the followed role itself.
                if (role == _followCameraRole || role.groupName == _followCameraRole.groupName)
                {
                    continue;
                }
                // Distance is measured on the ground plane only. With <=, a role exactly at range
                // counts, and on a tie the lower index wins because it is visited later.
                float distance = MathUtil.distanceXZ(myPos, role.sprite.position);
                if (distance <= nearestDistance)
                {
                    nearest = role;
                    nearestDistance = distance;
                }
            }

            if (nearest != null)
            {
                Vector3 lookAtPos = nearest.sprite.position;
                // The target's height is set to the role's own, so the role turns without tilting.
                lookAtPos.y = myPos.y;
                _followCameraRole.lookAt(lookAtPos);
            }
        }

        private void touchMoveStartEvent(Events evt)
        {
            if (evt == null || evt.data == null)
            {
                return;
            }
            Vector2 screenPos = (Vector2)evt.data.get("screenPos");
            // Only drags that begin on the right 45% of the screen turn the camera; the left side
            // belongs to the joystick.
            if (screenPos.x > Screen.width * 0.55f)
            {
                _touchMoving = true;
                _lastScreenPos = screenPos;
                // Only this finger's moves and its end are followed, so the joystick finger never
                // turns the camera.
                _touchMoveFinger = (int)evt.data.get("touchIndex");
            }
        }

        private void touchMoveEvent(Events evt)
        {
            if (evt == null || evt.data == null || !_touchMoving)
            {
                return;
            }
            if ((int)evt.data.get("touchIndex") != _touchMoveFinger)
            {
                return;
            }
            Vector2 screenPos = (Vector2)evt.data.get("screenPos");
            Vector2 offset = screenPos - _lastScreenPos;
            _lastScreenPos = screenPos;
            // The last position is stored before this check, so a skipped move does not add up
            // into the next one.
            if (Screen.width <= 0 || Screen.height <= 0)
            {
                return;
            }

            // A drag across the whole width turns the camera by 504 degrees.
            _rotationY = (_rotationY + 180f * offset.x / Screen.width * 2.8f) % 360f;
            // A drag over the full height changes the pitch by 1800, well past the 670 span, so
            // the clamp bounds it. Dragging up lowers the value.
            _rotationX = Mathf.Clamp(_rotationX - 180f * offset.y / Screen.height * 10f, _minRotationX, _maxRotationX);
            refreshFollowTarget();
        }

        private void touchMoveEndEvent(Events evt)
        {
            if (evt == null || evt.data == null)
            {
                return;
            }
            // An end from another finger leaves the camera drag running.
            if ((int)evt.data.get("touchIndex") != _touchMoveFinger)
            {
                return;
            }
            _touchMoving = false;
            _lastScreenPos = Vector2.zero;
        }

        // Points the camera's follow target at the followed role with the current rotation.
        private void refreshFollowTarget()
        {
            // There is nothing to follow before start or without a role, and start calls this
            // again.
            if (!_isStart || _followCameraRole == null || _followCameraRole.sprite == null)
            {
                return;
            }
            // The follow component is added to the camera on first use.
            FPSVCFollowTarget followTarget = getFollowTarget(true);
            if (followTarget == null)
            {
                return;
            }
            followTarget.target = _followCameraRole.sprite.getTransform();
            followTarget.setRotation(_rotationX, _rotationY);
            // Clearing the stop flag that stop() set lets the camera follow again.
            followTarget.stop = false;
        }

        private FPSVCFollowTarget getFollowTarget(bool create)
        {
            if (GameData.camera == null)
            {
                return null;
            }
            FPSVCFollowTarget followTarget = GameData.camera.GetComponent<FPSVCFollowTarget>();
            if (followTarget == null && create)
            {
                followTarget = GameData.camera.gameObject.AddComponent<FPSVCFollowTarget>();
            }
            return followTarget;
        }

        private SkillModule getRoleSkillModule()
        {
            // There is no skill without a gun or for a freed role.
            if (_followCameraRole == null || _gunGoodsListBean == null || _followCameraRole.isFree)
            {
                return null;
            }
            return _followCameraRole.playSkill(_gunGoodsListBean.skillName, false);
        }
    }
}
