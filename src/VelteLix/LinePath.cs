/*
 * Flies a GameObject in a straight line with iTween at constant speed, either at a target role or
 * between two points. Both start overloads face the object at the destination, start a linear
 * MoveTo lasting distance / speed, and schedule moveComplete through BatchManager after that same
 * time. moveComplete fires hitMethod only when the object ends within hitDistance of the target's
 * center, always fires arriveMethod if set, then returns the object to GamePool.
 */
using UnityEngine;
using System.Collections;

namespace VelteLix
{
	/// <summary>
	/// 路径自由选择角度, 对应的是直线寻路的算法技能
	/// 该类都是为自由直线的攻击准备的, 一旦受阻不能继续
	/// </summary>
	public class LinePath : SkillBase
	{
		private GameObject _armsGO;			/// 具体路径移动的物体
		private IGameObject _targetSprite;			/// 目标物体
		private Events _event;		/// 通知结束事件
		private Role _role;
		private Role _targetRole;
		public Dispatcher.Method arriveMethod;
		public Dispatcher.Method hitMethod;
		private Vector3 _targetPosition = Vector3.zero;/// 目标位置
		public float hitDistance = 0.1f; /// 命中精灵的距离 箭头的距离
		
		public LinePath()
		{
			_event = new Events();
		}
		
		public Vector3 targetPosition
		{
			get
			{
				return _targetPosition;
			}
			set
			{
				_targetPosition = value;
			}
		}
		
		public void start( Role role, GameObject arms, Role targetRole, float speed )
		{
			// Dead or freed roles abort before any state is set, so no completion callback
			// follows.
			if ( arms == null || role == null || targetRole == null || role.isDead || role.isFree ||
				targetRole.isDead || targetRole.isFree )
				return;
			Vector3 pos = arms.transform.position;
			Vector3 destPos = targetRole.sprite.position;
			_armsGO = arms;
			_targetSprite = targetRole.sprite;
			
			_role = role;
			_targetRole = targetRole;
			destPos = GameUtil.getArmsPosition( role, targetRole, speed );
			destPos.y = targetRole.sprite.getCenterY();
			
			// A preset targetPosition that comparePosition reports as differing from zero
			// overrides the computed aim point.
			if ( MathUtil.comparePosition( _targetPosition, Vector3.zero ) == false )
			{
				destPos = _targetPosition;
			}
			
			_armsGO.transform.LookAt( destPos );
			float distance = Vector3.Distance( pos , destPos ); /// 总移动的距离 
			// Duration comes from speed: 10 units at speed 5 gives moveTime 2, which is used for
			// both the tween and the scheduled completion.
			float moveTime = distance / speed; /// 移动的时间
			// 移动
			Hashtable objectTable = new Hashtable( );
			objectTable[ "position" ] = destPos;
			objectTable["easetype"] = iTween.EaseType.linear;
			objectTable["time"] = moveTime;			/// 这个必须设置，表示具体的移动速度
			iTween.MoveTo( _armsGO, objectTable );	
			
			BatchManager.instance.addTask( null, new Dispatcher.Method( moveComplete ), 
				moveTime, true );
		}
		
		/// 
		/// @param srcPosition 目标的开始爆炸静止的位置
		/// @param destPosition 目标的结束爆炸静止的位置
		/// @param arms 目标爆炸物体
		/// @param speed 速度
		/// 
		public void start( Vector3 srcPosition, Vector3 destPosition, GameObject arms, float speed )
		{
			// srcPosition only sets the distance, and so the duration; the tween starts from
			// wherever arms currently is.
			Vector3 pos = srcPosition;
			Vector3 destPos = destPosition;
			
			_armsGO = arms;
			// There is no target here, so moveComplete can only report arrival.
			_targetSprite = null;
			_role = null;
			_targetRole = null;
			
			_armsGO.transform.LookAt( destPos );
			float distance = Vector3.Distance( pos , destPos ); /// 总移动的距离 
			float moveTime = distance / speed; /// 移动的时间
			// 移动
			Hashtable objectTable = new Hashtable( );
			objectTable[ "position" ] = destPos;
			objectTable["easetype"] = iTween.EaseType.linear;
			objectTable["time"] = moveTime;			/// 这个必须设置，表示具体的移动速度
			iTween.MoveTo( _armsGO, objectTable );	

			BatchManager.instance.addTask( null, new Dispatcher.Method( moveComplete ), 
				moveTime, true );
		}
		
		public void stop()
		{
		}
		
		public override void free()
		{
			base.free();
			
			if ( _armsGO != null )
				GamePool.instance.gcGameObject( _armsGO );
			
			_role = null;
			_targetRole = null;
			_targetSprite = null;
		}
		
		private void moveComplete( Events evt )
		{
			if ( _targetSprite != null && hitMethod != null )
			{
				Vector3 aimPos = _targetSprite.position;
				aimPos.y = _targetSprite.getCenterY();
				float len = Vector3.Distance( _armsGO.transform.position, aimPos );
				
				// Example: ending 0.05 from the target's center height counts as a hit; 0.15 does
				// not, yet arrival still fires.
				if ( len <= hitDistance && hitMethod != null )
				{
					_event.type = Events.HIT_TARGET;
					_event.data.put( "target", _targetSprite );
					_event.data.put( "role", _role );
					_event.data.put( "targetRole", _targetRole );
					hitMethod( _event );
				}
			}
			
			if ( arriveMethod != null )
			{
				_event.type = Events.ARRIVE_POS;
				// The same event object is reused, with its type switched from HIT_TARGET to
				// ARRIVE_POS and its data entries put again.
				_event.data.put( "target", _targetSprite );
				_event.data.put( "role", _role );
				_event.data.put( "targetRole", _targetRole );
				arriveMethod( _event );
			}
			
			if ( _armsGO != null )
				GamePool.instance.gcGameObject( _armsGO );
			_armsGO = null;
			hitMethod = null;
			arriveMethod = null;
			_event = null;
		}
	}
}
