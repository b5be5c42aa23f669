/*
 * A queued unit of work for a Role: an animation with optional loops and inserted clips, idling,
 * walking one or more waypoints, or driving a boom, backwards or group-walk player. A caller
 * creates it, calls setRole, sets its name and targets, and calls start. start captures the
 * starting state in refresh, and update is then called repeatedly until it returns true. Rotation
 * is eased towards a look target, and movement either pushes the role's Rigidbody or interpolates
 * its position. free releases pooled objects and players. After free, start does nothing and
 * update reports the task as finished.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace VelteLix
{
	public class RoleTask : EventDispatcher
	{
		/// <summary>
		/// Shared counter across all tasks; each constructor increments it, so task indexes rise in
		/// creation order starting at 10001.
		/// </summary>
		public static int TASK_INDEX = 10000;

		public static string ANIMATION = "animation";
		public static string IDLE = "idle";
		public static string ARROW_ATTACK = "arrow_attack";
		public static string PATH = "path";
		public static string BOOM = "boom";
		public static string BACK_WARDS = "backWards";
		public static string BAOJI = "baoji";
		public static string GROUP_WALK = "group_walk";

		private bool _isRandomLookAt = false; 
		/// <summary>
		/// Sentinel: a destination whose y is at or below this counts as unset, and setRole then
		/// replaces it with the sprite's position.
		/// </summary>
		private float _minValue = -1000;
		private int _currentLoopIndex = 0;
		private int _taskIndex;
		private Role _role;
		private Transform _roleTransform;
		private IGameObject _roleSprite;
		private GameObject _armsGO;
		private GameObject _currentSceneGO;
		private SkillXMLBean _skillXMLBean;
		private bool _start;

		private Vector3  _srcPosition;
		private Vector3 _destPosition;
		private Vector3 _attackPosition;
		private float _distance;
		private float _nowSpeed;
		private List<Vector3> _path;
		private float _posStartTime;
		private bool _isAniComplete;
		private bool _isPosComplete;
		private bool _isBoomComplete;
		private bool _isBackWardsComplete;
		private bool _isGroupWalkComplete;
		private bool _isRatComplete = false;
		private Quaternion _srcRat;
		private Quaternion _destRat;
		private float _ratStartTime;
		/// <summary>
		/// Duration of the rotation ease, used as the divisor that turns elapsed time into a 0-to-1
		/// lerp fraction.
		/// </summary>
		private float _ratDelay = 0.3f;
		private Dispatcher.Method _completeMethod;
		private Dispatcher.Method _aniProcessMethod;
		private float _aniProcessPercent;
		private bool _aniProcessLoop;
		private float _aniProcessAniCountIndex;
		private int _loopCount = 0;
		private bool _isFree;
		private bool _isActive;
		private string _aniName = string.Empty;
		private string _skillName = string.Empty;
		private float _oldRoleSpeed;
		private string _taskName = string.Empty;
		private HashMap _data = new HashMap();
		private float _changeAlphaTime;
		private float _alphaStep;
		private int _insertAniLoopCount;
		private int _insertAniLoopIndex = 0;
		private string _insertBeforeAniName = string.Empty;

		private BoomPhysicsPlayer _aniBoomPlayer;
		private BackWardsPhysicsPlayer _backWardsPlayer;
		private GroupWalkPlayer _groupWalkPlayer;
		private Events _evt = new Events();

		private float _aniLength;
		private float _aniPlayStartTime;
		private float _insertAniLength;
		private float _insertAniPlayStartTime;

		private Vector3 _lookDir = Vector3.zero;
		private bool _physicsWalk = true;
		private bool _canPause = true;

		private Rigidbody _rigidBody;

		/// <summary>
		/// Gain applied to the gap between desired and current velocity when walking by physics.
		/// </summary>
		private float _moveDamp = 50;

		/// <summary>
		/// Squared distance from the move's start to its destination, compared with the squared
		/// distance already covered to detect arrival.
		/// </summary>
		private float _pathNodeDistance;

		public RoleTask()
		{
			TASK_INDEX++;
			_taskIndex = TASK_INDEX;
			_destPosition = new Vector3(_minValue, _minValue, _minValue);
		}

		/// <summary>
		/// Ignores a null role or a role without a sprite. The Rigidbody looked up here decides
		/// later whether walking can use forces.
		/// </summary>
		public void setRole(Role role)
		{
			if(role == null || role.sprite == null)
			{
				return;
			}
			_role = role;

			_roleSprite = _role.sprite;
			_currentSceneGO = SceneManager.instance.getCurrentSceneGO();
			_roleTransform = _roleSprite.getTransform();
			_rigidBody = _roleTransform.GetComponent<Rigidbody>();

			if(_roleSprite != null && _destPosition.y <= _minValue) 
			{
				_destPosition = _roleSprite.position;
				if(GameData.is25D) 
				{
					_destPosition.z = 0;
				}
			}
			_oldRoleSpeed = _role.oldSpeed;
		}

		public void start()
		{
			if(_isFree)
			{
				return;
			}
			if(_roleSprite == null || _role == null)
			{
				Debug.Log(_taskIndex + "_roleSprite is null, role:" + _role);
				return;
			}
			_start = true;
			// refresh must run before the players start, because it records the start position,
			// time and animation that update measures against.
			refresh();
			
			if(taskName == BOOM)
			{
				if(_aniBoomPlayer != null) 
				{
					_aniBoomPlayer.start();
				}
			} 
			else if(taskName == BACK_WARDS)
			{
				if(_backWardsPlayer != null) 
				{
					_backWardsPlayer.start();
				}
			} 
			else if(taskName == GROUP_WALK) 
			{
				if(_groupWalkPlayer != null) 
				{
					_groupWalkPlayer.start();
				}
			}
		}

		/// <summary>
		/// Captures the move's start point and time and derives the lerp rate. _nowSpeed = speed /
		/// distance, so a distance of 10 at speed 2 gives 0.2 per time unit and arrival after 5.
		/// ANIMATION and IDLE tasks, or a destination equal to the start, count as already arrived.
		/// </summary>
		private void refresh()
		{



			_posStartTime = getTimer();
			
			_role.setPlayAniName(aniName);
			_srcPosition = _roleSprite.position;

			if(GameData.is25D) 
			{
				_srcPosition.z = 0;
				_destPosition.z = 0;
			}
			
			_distance = Vector3.Distance(_srcPosition, _destPosition);
			_pathNodeDistance = MathUtil.getDistanceSqr(_srcPosition, _destPosition);
			_nowSpeed = 1 / (_distance / _role.speed);
			if(MathUtil.comparePosition(_srcPosition, _destPosition) || taskName == ANIMATION || taskName == IDLE)
			{
				_isPosComplete = true;
			}

			_oldRoleSpeed = _role.oldSpeed;

			string _skillName2 = StringUtil.chgSpace(_skillName);

			// A skill is looked up only for an attack animation on an ANIMATION task; attackStart
			// later uses it to spawn and throw the weapon.
			if(_skillName2 != string.Empty && aniName == AnimationType.GongJi && taskName == ANIMATION) 
			{
				_skillXMLBean = (SkillXMLBean)GameData.skillXMLMap.get(_skillName2);
			}


			if(_role.sprite.getAnimationClipCount() <= 0) 
			{
				_isAniComplete = true;
			}

			if(taskName == PATH) 
			{
				_srcPosition = _roleSprite.position;
				_pathNodeDistance = MathUtil.getDistanceSqr(_srcPosition, _destPosition);
			}

			_aniLength = _roleSprite.getAniLength(_role.linkAniName);
		}

		/// <summary>
		/// Works out the target rotation by turning the sprite with lookAt, keeps its forward
		/// vector as the physics walking direction, then puts the old rotation back so update can
		/// ease between the two. In 3D the target keeps the sprite's height so only the yaw
		/// changes; in 2.5D its z is zeroed.
		/// </summary>
		public void setTargetLookAt(Vector3 destPos)
		{
			if(_roleSprite == null || _roleSprite.unityGO == null) 
			{
				Debug.Log("_roleSprite is null");
				return;
			}
			
			if(GameData.is25D)
			{
				destPos.z = 0;
			} 
			else 
			{
				destPos.y = _roleSprite.position.y;
			}
			
			_srcRat = _roleSprite.rotation;
			_roleSprite.lookAt(destPos);

			_lookDir = _roleSprite.unityGO.transform.forward;


			_destRat = _roleSprite.rotation;
			_roleSprite.rotation = _srcRat;
			_ratStartTime = getTimer();
			_isRatComplete = false;
		}

		/// <summary>
		/// Advances the task by one frame and returns true when it is finished. It returns false
		/// before start and true once freed.
		/// </summary>
		public bool update() 
		{
			if(!_start) 
			{
				return false;
			}
			if(_isFree)
			{
				return true;
			}
			if(!_isAniComplete)
			{
				if(!_roleSprite.isPlaying(_role.linkAniName))
				{
					// The clip is replayed while loops remain, and loopCount 0 means forever. With
					// loopCount 2, plays happen at index 0 and 1; at index 2 the animation is
					// complete.
					if(_currentLoopIndex < loopCount || loopCount == 0)
					{
						if(_isRandomLookAt)
						{
							Vector3 vec3 = _role.sprite.position;
							vec3.x += MathUtil.random(-10f, 10f);
							vec3.z += MathUtil.random(-10f, 10f);
							setTargetLookAt(vec3);
						}

						float moveAniLength = _roleSprite.play(_role.linkAniName);

						_aniPlayStartTime = getTimer();
						_aniLength = moveAniLength;
						_currentLoopIndex++;

						// Each replay during an insertion counts one inserted play. When the count
						// is reached, the saved animation name is restored for the next replay.
						if(_insertAniLoopCount > 0)
						{
							_insertAniLength = _aniLength;
							_insertAniPlayStartTime = _aniPlayStartTime;
							_insertAniLoopIndex++;

							if(_insertAniLoopIndex >= _insertAniLoopCount)
							{
								_aniName = _insertBeforeAniName;
								_insertAniLoopIndex = 0;
								_insertAniLoopCount = 0;
								_insertBeforeAniName = string.Empty;
								_role.setPlayAniName(aniName);
							}
						}

						HashMap effectMap = _role.getEffectMap();
						if(effectMap != null)
						{
							XffectPlayer xff = effectMap.get(_role.linkAniName) as XffectPlayer;
							if(xff != null)
							{
								// An effect bound to this clip plays when it names no skill or
								// names this task's skill.
								if(xff.skillName == string.Empty || _skillName == xff.skillName) 
								{
									xff.setTargetPosition(_attackPosition);
									xff.play();
								}
							}
						}

						HashMap audioMap = _role.getAudioMap();
						if(audioMap != null)
						{
							AudioPlayer aud = audioMap.get(_role.linkAniName) as AudioPlayer;
							if(aud != null)
							{
								aud.play();
							}
						}

						if(aniName == AnimationType.GongJi)
						{
							// Before the attack, the role turns to face its living fight target,
							// unless that target stands on the destination.
							if(_role.fightRole != null && _role.canMove && !_role.fightRole.isDead && _role.fightRole.sprite != null && !MathUtil.comparePosition(_role.fightRole.sprite.position, _destPosition)) 
							{
								setTargetLookAt(_role.fightRole.sprite.position);
							}

							attackStart();
						}
					}
					else
					{
						_isAniComplete = true;
					}
				}
				else
				{
					// Fraction of the current clip already played. The callback fires once per
					// loop when this passes _aniProcessPercent, which must be in (0,1]. Without
					// the loop flag it is cleared after the first call.
					float currentAni = (getTimer() - _aniPlayStartTime) / (_aniLength);
					if(_aniProcessMethod != null && _aniProcessPercent > 0 && _aniProcessPercent <= 1 && currentAni >= _aniProcessPercent && _aniProcessAniCountIndex != _currentLoopIndex)
					{
						_aniProcessAniCountIndex = _currentLoopIndex;
						_evt.data.put("percent", currentAni);
						_evt.data.put("role", _role);
						_evt.data.put("loopCount", loopCount);
						_evt.data.put("currentLoopIndex", _currentLoopIndex);
						_evt.data.put("task", this);
						_aniProcessMethod(_evt);
						if(!_aniProcessLoop)
						{
							_aniProcessPercent = 0;
							_aniProcessMethod = null;
						}
					}
				}
			}
			
			if(!_isRatComplete && _ratStartTime > 0) 
			{
				// The lerp fraction runs from 0 to 1 over _ratDelay; easing stops when the Euler
				// angles match the target.
				Quaternion newRat = Quaternion.Lerp(_srcRat, _destRat, (getTimer() - _ratStartTime) / _ratDelay);
				_roleSprite.rotation = newRat;
				if(MathUtil.comparePosition(newRat.eulerAngles, _destRat.eulerAngles)) 
				{
					_isRatComplete = true;
				}
			}
			
			if(!_isPosComplete && Time.timeScale == 1) 
			{
				float nowDistance = MathUtil.getDistanceSqr(_srcPosition, _roleSprite.position);
				// Arrival is reached when the squared distance covered comes within
				// GameConstants.minDistance of the squared total. For example, a 10-unit move has
				// a squared total of 100, so covering 9.95 units leaves about 1.0.
				if((_pathNodeDistance - nowDistance) <= GameConstants.minDistance || MathUtil.comparePosition(_roleSprite.position, _destPosition))
				{
					_isPosComplete = true;
				}
				else 
				{

					if(_physicsWalk && _rigidBody != null) 
					{
						// Desired velocity is the look direction times role speed. The force
						// corrects the gap, ignoring the vertical part under gravity, and is
						// scaled by moveDamp.
						Vector3 force = _lookDir * _role.speed;
						Vector3 force2 = force - _rigidBody.velocity;
						if(_rigidBody.useGravity == true) 
						{
							force2.y = 0;
						}

						Vector3 force3 = force2 * moveDamp;
						float maxForce = 600;
						// If any component exceeds 600, the whole vector is rescaled to length
						// 600, keeping its direction.
						if(Mathf.Abs(force3.x) > maxForce || Mathf.Abs(force3.y) > maxForce || Mathf.Abs(force3.z) > maxForce)
						{
							force3 = force3.normalized * maxForce;
						}

						_rigidBody.AddForce(force3, ForceMode.Acceleration);
					}
					else 
					{
						Vector3 nowPos = Vector3.Lerp(_srcPosition, _destPosition, (getTimer() - _posStartTime) * _nowSpeed);
						_roleSprite.position = nowPos;
					}

					// A changed role speed re-bases the move from the current position, so the
					// lerp rate and arrival distance match the new speed.
					if(_oldRoleSpeed != _role.speed) 
					{
						_srcPosition = _roleSprite.position;
						_posStartTime = getTimer();
						_distance = Vector3.Distance(_srcPosition, _destPosition);
						_nowSpeed = 1 / (_distance / _role.speed);
						
						_oldRoleSpeed = _role.speed;

						_pathNodeDistance = MathUtil.getDistanceSqr(_srcPosition, _destPosition);
					}
				}
			}
			
			// Only one player advances per frame, checked in the order boom, backwards, group
			// walk, and only while timeScale is 1.
			if(Time.timeScale == 1)
			{
				if(!_isBoomComplete && _aniBoomPlayer != null)
				{
					if(_aniBoomPlayer.update())
					{
						_isBoomComplete = true;
					}
				}
				else if(!_isBackWardsComplete && _backWardsPlayer != null)
				{
					if(_backWardsPlayer.update())
					{
						_isBackWardsComplete = true;
					}
				}
				else if(!_isGroupWalkComplete && _groupWalkPlayer != null)
				{
					if(_groupWalkPlayer.update()) 
					{
						_isGroupWalkComplete = true;
					}
				}
			}

			if(taskName == ANIMATION)
			{
				if(_isAniComplete)
				{
					// A death animation finishes in steps. The first frame records the time and
					// clears the head label. After 2 time units the sprite turns transparent, and
					// after 2 more the task ends.
					if(_aniName == AnimationType.SiWang) 
					{
						float allTime = getTimer() - _changeAlphaTime;
						float step1Time = 2f;

						if(_changeAlphaTime == 0) 
						{
							_changeAlphaTime = getTimer();
							_role.clearHeadLabel();
							_alphaStep = 1;
						} 
						else if(allTime > step1Time && _alphaStep == 1)
						{
							_roleSprite.alpha = 0;
							_alphaStep = 2;
						} 
						else if(allTime > step1Time + 2f && _alphaStep == 2)
						{
							return true;
						}

						return false;
					} 
					else
					{
						return true;
					}
				}
			}
			else if(taskName == IDLE)
			{
				// Idling ends as soon as another task is queued behind it.
				if(_role.getTaskList().Count > 1)
				{
					return true;
				}
			}
			else if(taskName == PATH || _path != null && _path.Count > 0)
			{
				if(_isPosComplete)
				{
					_isPosComplete = false;
					// With no waypoints left, the role may attack again if the task is active, and
					// its Rigidbody is stopped. A PATH task then finishes.
					if(_path.Count <= 0)
					{
						if(!_role.canAttack && isActive)
						{
							_role.canAttack = true;
						}
						_isPosComplete = true;
						if(_rigidBody != null) 
						{
							_rigidBody.velocity = Vector3.zero;
						}
						if(taskName == PATH) 
						{
							return true;
						}
					}

					Vector3 newPos = _path[0];
					_path.RemoveAt(0);
					
					_srcPosition = _roleSprite.position;
					_destPosition = newPos;
					_posStartTime = getTimer();
					
					_distance = Vector3.Distance(_srcPosition, _destPosition);
					_nowSpeed = 1 / (_distance / _role.speed);
					_pathNodeDistance = MathUtil.getDistanceSqr(_srcPosition, _destPosition);

					setTargetLookAt(newPos);
					refresh();
				}
			}
			else if(taskName == BOOM)
			{
				if(_isBoomComplete) 
				{
					if(_aniBoomPlayer != null) 
					{
						_aniBoomPlayer.free();
						_aniBoomPlayer = null;
					}
					return true;
				}
			}
			else if(taskName == BACK_WARDS)
			{
				if(_isBackWardsComplete)
				{
					if(_backWardsPlayer != null) 
					{
						_backWardsPlayer.free();
						_backWardsPlayer = null;
					}
					return true;
				}
			}
			else if(taskName == GROUP_WALK)
			{
				if(_isGroupWalkComplete)
				{
					if(_groupWalkPlayer != null) 
					{
						_groupWalkPlayer.free();
						_groupWalkPlayer = null;
					}
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// In lerp mode, re-derives the start time from the sprite's current position so
		/// interpolation resumes where it stands. If 3 of 10 units remain, 0.7 is covered, so the
		/// start is set back 0.7/_nowSpeed. Physics mode is left alone.
		/// </summary>
		public void refreshRigidbody()
		{
			if(_physicsWalk) 
			{
				return;
			}

			float precent = Vector3.Distance(_roleSprite.position, _destPosition) / Vector3.Distance(_srcPosition, _destPosition);
			
			precent = 1 - precent;
			
			_posStartTime = getTimer() - (precent / _nowSpeed);
			
			Vector3 nowPos = Vector3.Lerp(_srcPosition, _destPosition, (getTimer() - _posStartTime) * _nowSpeed);
			_roleSprite.position = nowPos;
		}

		/// <summary>
		/// Returns the current destination followed by the waypoints not yet taken.
		/// </summary>
		public List<Vector3> getLeavePath() 
		{
			List<Vector3> result = new List<Vector3>();
			result.Add(_destPosition);
			if(_path != null && _path.Count > 0) 
			{
				result.AddRange(_path.ToArray());
			}

			return result;
		}

		/// <summary>
		/// Returns any earlier weapon to the pool and spawns the one the skill names at the role's
		/// arms anchor, then launches it.
		/// </summary>
		private void attackStart()
		{
			if(_skillXMLBean == null)
			{
				return;
			}

			if(_armsGO != null)
			{
				GamePool.instance.gcGameObject(_armsGO);
				_armsGO = null;
			}
			
			_skillXMLBean.arms = StringUtil.chgSpace(_skillXMLBean.arms);
			if(_skillXMLBean.arms != string.Empty)
			{
				_armsGO = GamePool.instance.createGameObject(_skillXMLBean.arms);
			}
			if(_armsGO != null)
			{
				GameObjectUtil.show(_armsGO);
				
				if(_role.addArmsGO != null)
				{
					_armsGO.transform.position = _role.addArmsGO.transform.position;
					_armsGO.transform.rotation = _role.addArmsGO.transform.rotation;
				}
			}

			throwArms();
		}
		
		/// <summary>
		/// Launches from the arms anchor or, without one, from the sprite. "half_sin" flies
		/// inverted from the anchor's height, "sin" arcs at height 2.5 and "line" goes straight.
		/// Any other kind, or no spawned weapon, launches nothing.
		/// </summary>
		private void throwArms()
		{
			GameObject fromGO = null;
			SinPath sinPath = null;
			LinePath linePath = null;
			bool inverse = false;
			float height = 0;
			
			if(_skillXMLBean == null || _role.fightRole == null)
			{
				return;
			}
			
			if(_role.addArmsGO == null)
			{
				fromGO = _roleSprite.unityGO;
			}
			else 
			{
				fromGO = _role.addArmsGO;
			}
			
			if(_skillXMLBean.armsMoveKind == string.Empty) 
			{
				return;
			}
			
			if(_skillXMLBean.armsMoveKind == "sin" || _skillXMLBean.armsMoveKind == "half_sin") 
			{
				if(_armsGO != null) 
				{
					if(_skillXMLBean.armsMoveKind == "half_sin") 
					{
						inverse = true;
						height = fromGO.transform.position.y;
					} 
					else 
					{
						inverse = false;
						height = 2.5f;
					}
					sinPath = new SinPath();
					_armsGO.transform.parent = _currentSceneGO.transform;
					_armsGO.transform.position = fromGO.transform.position;
					_armsGO.transform.rotation = fromGO.transform.rotation;
					sinPath.start(_role, _armsGO, _role.fightRole, _skillXMLBean.armsSpeed, height, inverse);
					sinPath.hitMethod = _role.hitMethod;
					sinPath.arriveMethod = _role.armsArriveMethod;
					
					_role.throwList.Add(sinPath);
				}
			} 
			else if(_skillXMLBean.armsMoveKind == "line") 
			{
				if(_armsGO != null) 
				{
					linePath = new LinePath();
					_armsGO.transform.parent = _currentSceneGO.transform;
					_armsGO.transform.position = fromGO.transform.position;
					_armsGO.transform.rotation = fromGO.transform.rotation;
					linePath.start(_role, _armsGO, _role.fightRole, _skillXMLBean.armsSpeed);
					linePath.hitMethod = _role.hitMethod;
					linePath.arriveMethod = _role.armsArriveMethod;
					
					_role.throwList.Add(linePath);
				}
			}
		}

		public void stop()
		{
			_start = false;
		}

		public bool isRun()
		{
			return _start;
		}

		public GroupWalkPlayer groupWalkPlayer
		{
			get 
			{
				return _groupWalkPlayer;
			}
			set 
			{
				 _groupWalkPlayer = value;
			}
		}

		public BoomPhysicsPlayer aniBoomPlayer
		{
			get 
			{
				return _aniBoomPlayer;
			}
			set 
			{
				 _aniBoomPlayer = value;
			}
		}

		public BackWardsPhysicsPlayer backWardsPlayer
		{
			get 
			{
				return _backWardsPlayer;
			}
			set 
			{
				 _backWardsPlayer = value;
			}
		}

		/// <summary>
		/// Releases the pooled weapon and any players and drops references. The _isFree flag set
		/// here makes later start calls return early and update return true.
		/// </summary>
		public void free()
		{
			if(_armsGO != null)
			{
				GamePool.instance.gcGameObject(_armsGO);
			}

			if(_backWardsPlayer != null) 
			{
				_backWardsPlayer.free();
				_backWardsPlayer = null;
			}
			
			if(_aniBoomPlayer != null) 
			{
				_aniBoomPlayer.free();
				_aniBoomPlayer = null;
			}

			if(_groupWalkPlayer != null)
			{
				_groupWalkPlayer.free();
				_groupWalkPlayer = null;
			}

			_role = null;
			_roleSprite = null;
			_skillXMLBean = null;
			_currentSceneGO = null;
			_armsGO = null;
			_completeMethod = null;
			_path = null;
			
			_isFree =true;
		}

		public Vector3 destPosition
		{
			get 
			{
				return _destPosition;
			}
			set 
			{
				 _destPosition = value;
			}
		}

		public bool isRandomLookAt
		{
			get 
			{
				return _isRandomLookAt;
			}
			set 
			{
				 _isRandomLookAt = value;
			}
		}

		public Vector3 attackPosition
		{
			get 
			{
				return _attackPosition;
			}
			set 
			{
				 _attackPosition = value;
				
				if(GameData.is25D)
				{
					_attackPosition.z = 0;
				}
			}
		}

		public Dispatcher.Method completeMethod
		{
			get 
			{
				return _completeMethod;
			}
			set 
			{
				 _completeMethod = value;
			}
		}

		public void setAniProcessMethod(Dispatcher.Method method, float percent, bool loop)
		{
			_aniProcessMethod = method;
			_aniProcessPercent = percent;
			_aniProcessLoop = loop;
		}

		public string aniName
		{
			get 
			{
				return _aniName;
			}
			set 
			{
				 _aniName = value;
			}
		}

		public string skillName
		{
			get 
			{
				return _skillName;
			}
			set 
			{
				 // The name is normalized with chgSpace on set, matching how the skill table key
				 // is built in refresh.
				 _skillName = StringUtil.chgSpace(value);
			}
		}

		public int loopCount
		{
			get 
			{
				return _loopCount;
			}
			set 
			{
				 _loopCount = value;
			}
		}

		public List<Vector3> path
		{
			get 
			{
				return _path;
			}
			set 
			{
				 _path = value;
			}
		}

		public int taskIndex
		{
			get 
			{
				return _taskIndex;
			}
		}

		public string taskName
		{
			get 
			{
				return _taskName;
			}
			set 
			{
				 _taskName = value;
			}
		}

		public bool isActive
		{
			get 
			{
				return _isActive;
			}
			set 
			{
				 _isActive = value;
			}
		}

		public HashMap data
		{
			get 
			{
				return _data;
			}
			set 
			{
				 _data = value;
			}
		}

		public bool canPause 
		{
			get 
			{
				return _canPause;
			}
			set 
			{
				 _canPause = value;
			}
		}
	
		/// <summary>
		/// Plays an animation count times before going back to the current one. It is ignored while
		/// another insertion is pending. If the loops were already used up, loopCount is raised by
		/// count so the inserted plays happen. Resetting the timing and _isAniComplete makes the
		/// next update replay at once.
		/// </summary>
		public void insertAnimation(string ani, int count) 
		{
			if(_insertAniLoopCount > 0 || _insertBeforeAniName != string.Empty)
			{
				return;
			}

			if(_currentLoopIndex >= loopCount && loopCount > 0) 
			{
				loopCount += count;
			}

			_insertAniLoopIndex = 0;
			_insertAniLoopCount = count;

			if(_insertBeforeAniName == string.Empty)
			{
				_insertBeforeAniName = _aniName;
				_aniName = ani;
			}

			_role.setPlayAniName(aniName);
			_aniPlayStartTime = 0;
			_aniLength = 0;

			_isAniComplete = false;
		}

		/// <summary>
		/// Returns false while the last inserted clip is still within its length. Otherwise it
		/// returns true when no insertion is pending, or when the insert index has passed the
		/// count.
		/// </summary>
		public bool isInsertAniComplete()
		{
			if((getTimer() - _insertAniPlayStartTime) < _insertAniLength && _insertAniPlayStartTime > 0)
			{
				return false;
			} 
			else
			{
				if(_insertAniLoopCount <= 0)
				{
					return true;
				} 
				else
				{
					if(_insertAniLoopIndex > _insertAniLoopCount) 
					{
						return true;
					} 
					else 
					{
						return false;
					}
				}
			}
		}

		public float moveDamp 
		{
			get 
			{
				return _moveDamp;
			}
			set 
			{
				 _moveDamp = value;
			}
		}

		public bool physicsWalk 
		{
			get 
			{
				return _physicsWalk;
			}
			set 
			{
				 _physicsWalk = value;
			}
		}
	}
}
