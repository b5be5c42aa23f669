/*
 * Moves a role after a leader position using A* paths. update measures the XZ distance to
 * leaderPosition and returns true once it is within destRange. Otherwise it calls followPath,
 * which requests paths from AStarManager, tracks a moving followRole, and repaths when a raycast
 * finds something blocking the next node. Paths arrive asynchronously in findPathComplete and are
 * handed to task.path, so task must be set before update runs.
 */
namespace VelteLix
{
	using System.Collections.Generic;
	using UnityEngine;
	
	public class GroupWalkPlayer : EventDispatcher
	{
		private Role _role;
		private Role _followRole;
		private RoleTask _task;
		private Transform _transform;
		private Rigidbody _rigidbody;
		
		private List<Vector3> _path;
		
		private Vector3 _destPosition;
		
		private Vector3 _attackPosition;
		
		private Quaternion _destRotation;
		
		private float _pathNodeDistance;
		
		private RaycastHit _hit;
		
		private Vector3 _leaderPosition = Vector3.zero;
		
		private float _moveDamp = 100f;
		
		private float _destRange = 1f;
		
		private float _lastFindPathTime;
		private float _findPathDelay = 1f;
		
		private float _leaderDistance;
		
		public GroupWalkPlayer()
		{
		}
		
		
		public void start()
		{
			if(_role == null || _role.sprite == null || _transform == null)
			{
				return;
			}
		}
		
		
		public Role role
		{
			get
			{
				return _role;
			}
			set
			{
				_role = value;
				if(_role != null)
				{
					// Setting a non-null role caches its transform and rigidbody and stops any
					// leftover velocity. The role must already have a sprite at this point.
					_transform = _role.sprite.getTransform();
					_rigidbody = _role.rigidBody;
					
					if(_rigidbody != null)
					{
						_rigidbody.velocity = new Vector3(0,0,0);	
					}
					
				}
			}
		}
		
		public Role followRole
		{
			get
			{
				return _followRole;
			}
			set
			{
				_followRole = value;
			}
		}

		public RoleTask task
		{
			get
			{
				return _task;
			}
			set
			{
				_task = value;
			}
		}
		
		public Vector3 leaderPosition
		{
			get
			{
				return _leaderPosition;
			}
			set
			{
				_leaderPosition = value;
			}
		}
		
		public float destRange
		{
			get
			{
				return _destRange;
			}
			set
			{
				_destRange = value;
			}
		}
		
		public bool update()
		{
			if(_role == null || _role.sprite == null || _role.sprite.unityGO == null)
			{
				return true;
			}
			

			// _leaderDistance is stored for followPath, which relies on this call having run
			// first.
			_leaderDistance = MathUtil.distanceXZ(_leaderPosition,_role.sprite.position);
			if(_leaderDistance <= _destRange)
			{
				return true;
			}
			
			
			followPath();
			
			return false;
		}
		
		private void followPath()
		{
			
			if(_path == null || _path.Count == 0)
			{
				// With no path yet, a path is requested and the rest of the work waits for the
				// callback.
				if(_leaderDistance > _destRange)
				{
					AStarManager.instance.findNoLinePath(_transform.position,_leaderPosition,findPathComplete,_role);
					return;
				}
			}
			
			
			Vector3 pos = _transform.position;
			Vector3 nextPos = task.destPosition;
			_pathNodeDistance = Vector3.Distance(pos, nextPos);
			
			
			// When followRole has moved, leaderPosition follows it. A new path is still requested
			// at most once per _findPathDelay (1).
			if(_followRole != null && _followRole.sprite != null && !MathUtil.comparePosition(_followRole.sprite.position,_leaderPosition))
			{
				_leaderPosition = _followRole.sprite.position;
				
				if(getTimer() - _lastFindPathTime >_findPathDelay)
				{
					_lastFindPathTime = getTimer();
					AStarManager.instance.findNoLinePath(_transform.position,_leaderPosition,findPathComplete,_role);
				}
				
			}
			
			
			
			// Once per delay, a blocked straight line to a node more than cellWidth away triggers
			// a repath, unless the blocker is followRole itself. Without a followRole the timer
			// still resets, but no path is requested.
			if(getTimer() - _lastFindPathTime > _findPathDelay && _pathNodeDistance > GameConstants.cellWidth && Physics.Raycast(_transform.position,nextPos - pos,out _hit,_pathNodeDistance))
			{
				_lastFindPathTime = getTimer();
				if(_followRole != null && _followRole.sprite != null  && !_followRole.isFree && _hit.transform != _followRole.sprite.getTransform())
				{
					
					AStarManager.instance.findNoLinePath(_transform.position,_leaderPosition,findPathComplete,_role);
				}
				
			}
			
			
			
		}
		
		private void findPathComplete(Events evt)
		{
			if(evt == null || evt.data == null || _role == null)
			{
				return;
			}
			
			
			List<Vector3> path = (List<Vector3>)evt.data.@get("list");
			
			//无法到达
			if(path == null || path.Count == 0)
			{
				Debug.Log("无法到达, RolePos:" + role.sprite.position + "DestPos:" + evt.data.@get("destPosition") + " Role:"+role.libraryName);
				return;
			}
			
			_path = path;
			
			// A first node within cellWidth of the role is dropped, so the role does not step back
			// to where it already stands.
			if(MathUtil.distanceXZ(_path[0],_role.sprite.position) < GameConstants.cellWidth)
			{
				_path.RemoveAt(0);
			}
			
			task.path = _path;
			
		}
		
		public void followPosition()
		{
			
			
			if(_followRole != null && _followRole.sprite != null)
			{
				_leaderPosition = _followRole.sprite.position;
			}
			
			Vector3 pos = _transform.position;
			
			// Zeroing y on the field itself leaves leaderPosition at ground height afterwards.
			_leaderPosition.y = 0;
			pos.y = 0;
			
			
			
			Debug.Log("folow position");
			
			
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
		
		public void free()
		{
			// Stops any residual movement before the role is released.
			if(_rigidbody != null && !_rigidbody.isKinematic)
			{
				_rigidbody.velocity = new Vector3(0,0,0);
			}
			
			
			_role = null;
		}
	}
}
