/*
 * Pushes a role away from a main role with a single velocity change, then waits out the role's
 * task animation before stopping it. role, mainRole, task and the role's rigidBody must all be set
 * before start. update returns true when the role is gone or the animation time has passed. In the
 * second case it first zeroes non-kinematic velocity, restores canMove and levels the role.
 */
namespace VelteLix
{
	using UnityEngine;
	
	public class BackWardsPhysicsPlayer : EventDispatcher
	{
		private Role _role;
		private Role _mainRole;
		private RoleTask _task;
		private Transform _roleTransform;
				
		private float _startTime;
		private float _aniLength;
		
		private bool _oldCanMove;
		private float _power = 6f;
		
		public BackWardsPhysicsPlayer()
		{
		}
		
		public static int BOOM_ID = 100000;
		
		public float power
		{
			get
			{
				return _power;
			}
			set
			{
				_power = value;
			}
		}
		
		public void start()
		{
			if(_role == null || _role.sprite == null)
			{
				return;
			}
			
			Vector3 dPos = _mainRole.sprite.position;
			Vector3 dir = dPos - _role.sprite.position;
			dir.Normalize();
			
			// The look point is 0.5 beyond the main role on the far side, so the role faces the
			// main role while being pushed backwards from it.
			Ray ray = new Ray(_mainRole.sprite.position,dir);
			
			Vector3 hp = ray.GetPoint(0.5f);
			
			_oldCanMove = _role.canMove;
			_role.canMove = false;
			
			_role.lookAt(hp);
			
			
			// VelocityChange adds power straight to the velocity and ignores mass. If both roles
			// share a position, Normalize gives a zero vector and there is no push.
			_role.rigidBody.AddForce(-dir * _power,ForceMode.VelocityChange);
			
			_roleTransform = _role.sprite.getTransform();
			
			_startTime = getTimer();
			
			_aniLength = _role.sprite.getAniLength(_role.getLinkAniName(_task.aniName));
			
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
			}
		}
		
		public Role mainRole
		{
			get
			{
				return _mainRole;
			}
			set
			{
				_mainRole = value;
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
		
		public bool update()
		{
			if(_role == null || _role.sprite == null || _role.sprite.unityGO == null)
			{
				if(_role != null)
				{
					_role.stopAnimation(true,true);
				}
				return true;
			}
			
			if(getTimer() - _startTime > _aniLength)
			{
				if(!_role.rigidBody.isKinematic)
				{
					_role.rigidBody.velocity = new Vector3(0,0,0);
				}
				
				_role.canMove = _oldCanMove;
				
				Vector3 rr = _roleTransform.rotation.eulerAngles;
				// Keeps only the yaw, so any tilt gained while flying is removed.
				rr.x = 0;
				rr.z = 0;
				_roleTransform.rotation = Quaternion.Euler(rr);
				
				return true;
			}
			
			return false;
		}
		
		
		
		public void free()
		{
			if(_role != null)
			{
				_role.canAttack = true;
				_role.canMove = true;
			}
			
			_role = null;
		}
	}
}
