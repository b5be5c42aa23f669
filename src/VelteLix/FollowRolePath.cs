/*
 * Steers a pooled GameObject toward an enemy role each frame once start registers the ENTER_FRAME
 * handler. For the first _searchTime after start, and again after a target is lost, update turns
 * the object gradually toward a raised point. Otherwise it locks onto the tracked role, replacing
 * a dead or freed one with the lowest-hp role found in range. follow moves the object forward at
 * _moveSpeed, and while chasing it calls moveComplete once within _hitDistance, which fires
 * hitMethod and returns the object to GamePool.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VelteLix
{
	/// <summary>
	/// 参考 LinePath, SinPath
	/// 追踪角色的路径
	/// </summary>
	public class FollowRolePath : SkillBase
	{
		private GameObject _armsGO;			/// 具体路径移动的物体
		private Events _event;		/// 通知结束事件
		private Vector3 _srcPosition;	/// 开始的位置
		private Vector3 _targetPosition;/// 目标位置
		private Role _targetRole;
		private Role _role;
		private float _range;			/// 查询对方的角色范围内
		private float _startFollowTime;///开始追踪的时间
		public Dispatcher.Method hitMethod;
		private float _searchTime = 2f;	/// 查找到达的时间
		private float _hitDistance = 0.6f;		/// 命中精灵的距离, 箭头的距离
		private float _maxHeight = 1.4f;	/// 高度
		private float _rotationSpeed = 2f;	/// 转头的速度
		private float _moveSpeed = 5f;	/// 移动的速度
		
		public FollowRolePath()
		{
			_event = new Events();
		}
		
		/// <summary>
		/// </summary>
		/// <param name="role">发射的角色</param>
		/// <param name="arms">物体</param>
		/// <param name="targetRole">目标角色</param>
		/// <param name="speed">移动的速度</param>
		/// <param name="range">检索范围</param>
		public void start( Role role, GameObject arms, Role targetRole,
							   float speed, float range )
		{
			// Any missing argument aborts before the listener is added, so the object never moves
			// and no hit is reported.
			if ( role == null || arms == null || targetRole == null )
			{
				Debug.Log( "role is null or other is null, role:" + role + " arms:" + arms + " targetRole:" + targetRole );
				return;
			}
			
			// 箭物体
			_armsGO = arms;
			_role = role;
			_targetRole = targetRole;
			_srcPosition = role.sprite.position;
			_range = range;
			_moveSpeed = speed;
			_startFollowTime = getTimer();
			
			// 起始位置和目标位置
			_targetPosition = _srcPosition;
			// The first aim point sits above the launch spot at _maxHeight, and the search phase
			// steers toward it.
			_targetPosition.y = _maxHeight;

			addEventListener( Events.ENTER_FRAME, new Dispatcher.Method( enterFrame ) );
			Debug.Log( "start follow role path" );
		}
		
		public void stop()
		{
			removeEventListener( Events.ENTER_FRAME, new Dispatcher.Method( enterFrame ) );
			Debug.Log( "stop follow role path" );
		}
		
		private void enterFrame( Events evt )
		{
			update();
		} 
		
		/// <summary>
		/// 追踪一个角色，如果角色死亡，则会追踪其他的角色
		/// </summary>
		public override void update()
		{
			List<Role> roleArray;
			// Search phase: for _searchTime (2) units of getTimer after _startFollowTime, no
			// target check is made.
			if ( ( getTimer() - _startFollowTime ) < _searchTime )
			{
				// 查找最近的时间小于某个数，否则, 普通的跟踪
				follow( _targetPosition, true );
				return;
			}
			if ( _targetRole != null )
			{
				if ( _targetRole.isDead || _targetRole.isFree )
				{
					_targetRole = null;
				}
			}
			if ( _targetRole == null )
			{
				// 选中一个进行跟踪 
				Vector3 armsPos = _armsGO.transform.position;
				armsPos.y = 0f;
				roleArray = CitySceneManager.instance.findRangeRole( _role.groupName,
					armsPos, _range, false );
				int roleLen = roleArray.Count;
				Role role;
				Role targetRole = null;
				// Keeps the lowest-hp non-null role, and on equal hp the earlier one stays; for
				// example, hp 30, 20, 20 selects the second role.
				for ( int i = 0; i < roleLen; i ++ )
				{
					role = roleArray[ i ];
					if ( role == null )
						continue;
					if ( targetRole == null )
						targetRole = role;
					
					if ( targetRole.hp > role.hp )
					{
						targetRole = role;
					}
				}
				// 普通跟踪
				_targetRole = targetRole;
			}
			if ( _targetRole != null )
			{
				_targetPosition = _targetRole.sprite.position;
				follow( _targetPosition, false );
			} else {
				_targetPosition.y = _maxHeight;
				// With nobody in range, restarting the clock sends update back into a full search
				// phase before it looks again.
				_startFollowTime = getTimer();
				follow( _targetPosition, true );
			}
		}
		
		private void follow( Vector3 destPos, bool isSearch )
		{
			if ( _armsGO == null )
			{
				Debug.Log( "_armsGo is null" );
				return;
			}
			Transform arms = _armsGO.transform;
			Quaternion lookAt = Quaternion.LookRotation( destPos - arms.position );
			
			// Quaternion.Slerp clamps its factor to 1, so when chasing (factor 2) the object faces
			// the target at once, while searching turns it by deltaTime * 2 of the way per frame.
			if ( isSearch == false )
				arms.rotation = Quaternion.Slerp( arms.rotation, lookAt, _rotationSpeed );
			else
				arms.rotation = Quaternion.Slerp( arms.rotation, lookAt, Time.deltaTime * _rotationSpeed );
			arms.Translate( Vector3.forward * Time.deltaTime * _moveSpeed );
			
			// Hits count only while chasing, so passing near the raised search point does nothing.
			if ( isSearch == false && Vector3.Distance( arms.position, destPos ) < _hitDistance )
				moveComplete( null );
		}
		
		public override void free()
		{
			base.free();
			// Unlike stop, this also hands the object back to GamePool.
			removeEventListener( Events.ENTER_FRAME, new Dispatcher.Method( enterFrame ) );
			
			if ( _armsGO != null )
				GamePool.instance.gcGameObject( _armsGO );
			_targetRole = null;
		}
		
		private void moveComplete( Events evt )
		{
			if ( _targetRole == null )
			{
				Debug.Log( "_targetRole is null" );
				return;
			}
			// The frame handler is unhooked before notifying, so update stops moving the object
			// before it is pooled.
			removeEventListener( Events.ENTER_FRAME, new Dispatcher.Method( enterFrame ) );
			if ( hitMethod != null )
			{
				_event.type = Events.HIT_TARGET;
				_event.data.put( "targetRole", _targetRole );
				hitMethod( _event );
			}
			
			if ( _armsGO != null )
				GamePool.instance.gcGameObject( _armsGO );
			_armsGO = null;
			hitMethod = null;
			_event = null;
		}
		
		public Vector3 destPosition
		{
			get
			{
				return _targetPosition;
			}
		}
		
		public Role targetRole
		{
			get
			{
				return _targetRole;
			}
			set
			{
				_targetRole = value;
			}
		}
	}
}
