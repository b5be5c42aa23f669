/*
 * Throws a role back from a main role with one velocity change and ends the effect once the role's
 * task animation has played. role, mainRole, task and a rigidBody on the role are all needed
 * before start. update reports true when the role has vanished or the animation length has
 * elapsed. In the second case it first zeroes non-kinematic velocity, restores the saved canMove
 * flag and removes tilt.
 */
namespace VelteLix
{
	using UnityEngine;
	
	public class BoomPhysicsPlayer : EventDispatcher
	{
		private Role _role;
		private Role _mainRole;
		private Transform _roleTransform;
		private RoleTask _task;
		
		private float _startTime;
		private float _aniLength;
		
		private bool _oldCanMove;
		private float _power = 6.0f;
		
		public BoomPhysicsPlayer()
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
			
			Ray ray = new Ray(_mainRole.sprite.position,dir);
			
			// This point lies 0.5 past the main role on the line from the role, so lookAt turns
			// the role toward the main role.
			Vector3 hp = ray.GetPoint(0.5f);
			
			_oldCanMove = _role.canMove;
			_role.canMove = false;
			
			_role.lookAt(hp);
			
			
			// The push runs opposite to dir, away from the main role, and is scaled by power
			// regardless of mass.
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
				rr.x = 0;
				rr.z = 0;
				_roleTransform.rotation = Quaternion.Euler(rr);
				
				return true;
			}
			
			return false;
		}
		
		
		
		/// <summary>
		/// Sets attacking and moving back to true, not to the canMove value saved in start.
		/// </summary>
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
