/*
 * Knocks a role away from a main role. start picks a ground target from both roles' positions and
 * the main role's facing. Each update call then slides the role toward that target by linear
 * interpolation, spread over the length of the role's JiFei animation. role and mainRole must be
 * set before start. update stops the role's animation and returns true when the role or its
 * GameObject is gone, or when the role has reached the target; otherwise it returns false. free
 * drops the role, so any later update reports completion.
 */
namespace VelteLix
{
	using UnityEngine;
	
	public class AniBoomPlayer:EventDispatcher
	{
		private Role _role;
		private Role _mainRole;
		private float _aniTimeLength;
		private Vector3 _targetPos;
		private Vector3 _startPos;
		private float _startTime;
		
		private float _flyDistance = 2.5f;
		
		public AniBoomPlayer()
		{
		}
		
		public static int BOOM_ID = 100000;
		
		public void start()
		{
			if(_role == null || _role.sprite == null)
			{
				return;
			}
			
			Vector3 sPos = _role.sprite.position;
			Vector3 dPos = _mainRole.sprite.position;
			
			_aniTimeLength = _role.sprite.getAniLength(_role.getLinkAniName(AnimationType.JiFei));
			
			Vector3 lookAt = GameUtil.getRoleLookAt(_mainRole);
			
			float angle = MathUtil.angle(lookAt,sPos-dPos);
			
			angle = Mathf.Abs(angle);
			if(angle > GameConstants.maxLookAtAngle)
			{
				angle = GameConstants.maxLookAtAngle;
			}
			
			
			// With a maximum angle of 90, an angle of 30 gives 2.5 × 60/90 ≈ 1.67. From 45 upward
			// the 1.25 floor applies, so roles standing off to the side still move.
			float dis = _flyDistance * ((GameConstants.maxLookAtAngle - angle) / GameConstants.maxLookAtAngle);
			if(dis < _flyDistance*0.5f)
			{
				dis = _flyDistance*0.5f;
			}
			
			
			Vector3 moveRole = GameUtil.getDirDistancePos(GameUtil.getRoleLookAt(_mainRole),dis);
			
			// The reference point sits dis behind the main role along its facing.
			Vector3 mainRolePos = _mainRole.sprite.position - moveRole;
			
		
			
			// When the knocked role is the main role's own target, it lands dis ahead of the main
			// role along its facing.
			if(_mainRole.fightRole == _role)
			{
				_targetPos = Vector3.zero;
				_targetPos.x = _mainRole.sprite.position.x+moveRole.x;
				_targetPos.z = _mainRole.sprite.position.z+moveRole.z;
				
			}
			else
			{
				
				float srcDis = Vector3.Distance(mainRolePos,sPos);
				//计算按dis距离的强制点
			
				if(srcDis > 0.1f)
				{
					// Extends the line from the reference point through the role by dis. For
					// example, srcDis 2 and dis 1.25 give sc 1.625, which puts the target 3.25
					// from the reference point.
					float cDis = srcDis + dis;
				
					float sc = (srcDis == 0 ? 0:cDis / srcDis);
					
					_targetPos = Vector3.zero;
					_targetPos.x = mainRolePos.x + ((sPos.x - mainRolePos.x) * sc);
					_targetPos.z = mainRolePos.z + ((sPos.z - mainRolePos.z) * sc);
				
					
				}
				else
				{
					
					
					
					// The role is too close to the reference point to take a direction from the
					// gap, so its reversed facing is used instead.
					Vector3 roleLookAt = -1.0f *GameUtil.getRoleLookAt(_role);
					
					Vector3 mpos = GameUtil.getDirDistancePos(roleLookAt,dis);
					
					_targetPos = Vector3.zero;
					_targetPos.x = mainRolePos.x+mpos.x;
					_targetPos.z = mainRolePos.z+mpos.z;
					
					
				}
			}
			
			_startPos = _role.sprite.position;
			
			_role.lookAt(_targetPos);
			_startTime = getTimer();
	
			
			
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
			
			if(MathUtil.comparePosition(_role.sprite.position,_targetPos))
			{
				_role.stopAnimation(true,true);
				return true;
			}
			
			// Lerp clamps the fraction to 0..1, so once the animation time has passed the role
			// rests on the target.
			_role.sprite.position = Vector3.Lerp(_startPos,_targetPos,(getTimer()-_startTime)/_aniTimeLength);
		
			return false;
		}
		
		public void free()
		{
			_role = null;
		}
	}
}
