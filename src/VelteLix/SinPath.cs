/*
 * Moves a GameObject along a precomputed arc: a straight line from start to destination with a
 * sine-shaped height offset added. start samples _splitCount points, their times and their facing
 * rotations up front; update then picks the segment for the current time and lerps position and
 * rotation within it. arriveTarget ends the flight when the last segment is reached, when the
 * index falls out of range, or after 5 units of getTimer. It fires hitMethod if within hitDistance
 * of the target and arriveMethod regardless, then pools the object. The unit sine table is cached
 * in GameData.sinPath and scaled by _pathHeight per flight.
 */
using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// 正弦曲线线路, 弓箭的物体
	/// </summary>
	public class SinPath : SkillBase
	{
		private Vector3 _srcPos;	/// 开始的位置
		private Vector3 _destPos;/// 目标位置
		private Vector3[] _posList;	/// 核心 路径点
		private Quaternion[] _rotationList; /// 物体每一帧的角度
		private float[] _timeList;	/// 每一帧的时间
		private Transform _arms;		/// 具体路径移动的物体
		private IGameObject _targetSprite;/// 目标物体
		private Quaternion _srcRotation;
		private Quaternion _destRotation;
		private float _startTime;
		private int _index;
		private bool _start;			/// 开始
		private float _time;			/// 总时间
		private float _arriveTime;		/// 到达的时间
		public Dispatcher.Method arriveMethod;
		public Dispatcher.Method hitMethod;
		
		private Role _role;
		private Role _targetRole;
		private Events _event;		/// 通知结束事件
		/// <summary>
		/// True gives a curve that starts at its peak and falls to zero offset; false gives a full
		/// hump that rises and falls.
		/// </summary>
		private bool _isHalf;	/// true 固定是半径为90度
		/// <summary>
		/// The number of path samples. Every start resets it and halves it for a half curve.
		/// </summary>
		private int _splitCount = 200;	/// 份数 !!!部份数多，则速度慢
		private float _pathHeight = 2.5f;
		public float hitDistance = 0.1f; /// 命中精灵的距离
		
		public SinPath()
		{
		}
		/// <summary>
		/// </summary>
		/// <param name="srcPosition"></param>
		/// <param name="destPosition"></param>
		/// <param name="arms">物体</param>
		/// <param name="speed"></param>
		/// <param name="maxHeight">最高高度</param>
		/// <param name="isHalf"></param>
		public void start( Vector3 srcPosition, Vector3 destPosition, GameObject arms,
							   float speed, float maxHeight, bool isHalf )
		{
			// Null arms aborts; otherwise the flight starts from the object's current position,
			// and srcPosition is never read.
			if ( arms == null )
				return;
			// 箭物体
			_arms = arms.transform;
			// 起始位置和目标位置
			_srcPos = _arms.position;
			_destPos = destPosition;
			
			//判断是否半支撑的曲线
			_isHalf = isHalf;
			this._splitCount = 200;
			_pathHeight = maxHeight;
			if ( _isHalf == true )
			{
				/// 在半支撑曲线上, 切分为原先的1/2大小
				this._splitCount /= 2;
			}
			
			// Height is capped by distance, with a 0.7 floor: maxHeight 2.5 over distance 1.2
			// gives 1.2, over 0.5 gives 0.7, and over 4 gives 2.5.
			if ( Vector3.Distance( _srcPos, _destPos ) >= maxHeight )
			{
				_pathHeight = maxHeight;
			} else {
				_pathHeight = Vector3.Distance( _srcPos, _destPos );
				//设置一个最小高度，使速图上视觉上有弧度产生
				if( _pathHeight < 0.7f )
					_pathHeight = 0.7f;
			}
			
			Vector3 pos;
			/// 计算为秒
			_arriveTime = ( Vector3.Distance( _srcPos, _destPos ) / speed ) + getTimer();
			// Per-segment duration: distance 10 at speed 5 over 200 samples gives 2 / 199, about
			// 0.01 each, and _arriveTime is the start time plus 2.
			_time = ( Vector3.Distance( _srcPos, _destPos ) / speed / ( _splitCount - 1 ) );

			_event = new Events();
			
			_posList = new Vector3[ _splitCount ];
			_rotationList = new Quaternion[ _splitCount ];
			_timeList = new float[ _splitCount ];
			
			float[] singPath = getSinPath();

			float distanceX = _destPos.x - _srcPos.x;
			float distanceY = _destPos.y - _srcPos.y;
			float distanceZ = _destPos.z - _srcPos.z;
			
			float spaceX = distanceX / ( _splitCount - 1 );
			float spaceY = distanceY / ( _splitCount - 1 );
			float spaceZ = distanceZ / ( _splitCount - 1 );
			
			for ( int i = 0; i < _splitCount; i ++ )
			{
				pos = new Vector3();
				pos.x = _srcPos.x + spaceX * i;
				// Each sample adds the scaled sine offset to the straight-line height, so sample 0
				// of a half curve already sits _pathHeight above the start.
				pos.y = _srcPos.y + spaceY * i + singPath[ i ];
				pos.z = _srcPos.z + spaceZ * i;
				
				_posList[ i ] = pos;
				_timeList[ i ] = i * _time + getTimer();
			}
			// _destPos is reset to the start here; update later overwrites it with each segment's
			// end, and that value is what destPosition and the arrival event report.
			_destPos.x = _srcPos.x;
			_destPos.y = _srcPos.y;
			_destPos.z = _srcPos.z;
			
			GameObject temp = new GameObject();
			// A temporary GameObject computes each sample's facing toward the next one; the last
			// sample has no successor, so it copies the previous rotation.
			for ( int j = 0; j < _splitCount - 1; j ++ )
			{
				temp.transform.position = _posList[ j ];
				pos = _posList[ j + 1 ];
				temp.transform.LookAt( pos );
				_destRotation = temp.transform.rotation;
				_rotationList[ j ] = _destRotation;
			}
			GameObject.Destroy( temp );
			_arms.rotation = _rotationList[ 0 ];
			_rotationList[ _splitCount - 1 ] = _rotationList[ _splitCount - 2 ];
			_startTime = getTimer();
			_start = true;
			
			//每帧调用
			addEventListener( Events.ENTER_FRAME, new Dispatcher.Method( enterFrame ) );
		}
		private void enterFrame( Events evt )
		{
			update();
		}

		/// <summary>
		/// This overload skips the height cap, uses maxHeight as is, and registers no ENTER_FRAME
		/// listener, so update runs only when called from outside.
		/// </summary>
		public void start( Role role, GameObject arms, Role targetRole,
							   float speed, float maxHeight, bool isHalf )
		{
			if ( arms == null )
				return;
			// 箭物体
			_arms = arms.transform;
			// 起始位置和目标位置
			_srcPos = _arms.position;
			_destPos = targetRole.sprite.position;
			_targetSprite = targetRole.sprite;
			
			_role = role;
			_targetRole = targetRole;
			
			_isHalf = isHalf;
			this._splitCount = 200;
			_pathHeight = maxHeight;
			if ( _isHalf == true )
			{
				/// 在半支撑曲线上, 切分为原先的1/2大小
				this._splitCount /= 2;
			}
			// The aim point comes from GameUtil.getArmsPosition at the target's center height,
			// replacing the sprite position read above.
			_destPos = GameUtil.getArmsPosition( role, targetRole, speed );
			_destPos.y = targetRole.sprite.getCenterY();
			
			// 总移动的距离 
			Vector3 pos;
			_arriveTime = Vector3.Distance( _srcPos, _destPos ) / speed + getTimer();
			_time = ( Vector3.Distance( _srcPos, _destPos ) / speed / ( _splitCount - 1 ) );
			
			_event = new Events();
			
			_posList = new Vector3[ _splitCount ];
			_rotationList = new Quaternion[ _splitCount ];
			_timeList = new float[ _splitCount ];
			
			float[] singPath = getSinPath();
			
			float distanceX = _destPos.x - _srcPos.x;
			float distanceY = _destPos.y - _srcPos.y;
			float distanceZ = _destPos.z - _srcPos.z;
			
			float spaceX = distanceX / ( _splitCount - 1 );
			float spaceY = distanceY / ( _splitCount - 1 );
			float spaceZ = distanceZ / ( _splitCount - 1 );
			
			for ( int i = 0; i < _splitCount; i ++ )
			{
				pos = new Vector3();
				pos.x = _srcPos.x + spaceX * i;
				pos.y = _srcPos.y + spaceY * i + singPath[ i ];
				pos.z = _srcPos.z + spaceZ * i;
				
				_posList[ i ] = pos;
				_timeList[ i ] = i * _time + getTimer();
			}
			_destPos.x = _srcPos.x;
			_destPos.y = _srcPos.y;
			_destPos.z = _srcPos.z;
			
			GameObject temp = new GameObject();
			for ( int j = 0; j < _splitCount - 1; j ++ )
			{
				temp.transform.position = _posList[ j ];
				pos = _posList[ j + 1 ];
				temp.transform.LookAt( pos );
				_destRotation = temp.transform.rotation;
				_rotationList[ j ] = _destRotation;
			}
			GameObject.Destroy( temp );
			_arms.rotation = _rotationList[ 0 ];
			_rotationList[ _splitCount - 1 ] = _rotationList[ _splitCount - 2 ];
			_startTime = getTimer();
			_start = true;
		}
		
		public Vector3 destPosition
		{
			get
			{
				return _destPos;
			}
		}
		
		/// 获取sin 曲线的主要函数, 返回的数组为偏离开始平坦的 y 值
		/// @return 
		private float[] getSinPath()
		{
			float[] valueList;
			float[] sinPath = GameData.sinPath;
			
			float middle;
			float quarter;
			// Full (200) and half (100) tables differ in length, so a length mismatch is enough to
			// rebuild the shared cache.
			if ( sinPath == null || sinPath.Length != _splitCount )
			{
				sinPath = new float[ _splitCount ];
				if ( _isHalf == false )
				{
					middle = Mathf.PI;
					// Full curve: sin of 0 to π across the samples, which is 0 at both ends and 1
					// in the middle.
					quarter = Mathf.PI / ( _splitCount - 1 );
					for ( int j = 0; j < _splitCount; j ++ )
					{
						//触发为一条sin 曲线
						sinPath[ j ] = Mathf.Sin( j * quarter );
					}
				} else {
					middle = Mathf.PI / 2;
					quarter = Mathf.PI / 2;
					quarter = quarter / ( _splitCount - 1 );
					for ( int g = 0; g < _splitCount; g ++ )
					{
						// Half curve: sin of π/2 to π, falling from 1 at the start to 0 at the
						// end.
						sinPath[ g ] = Mathf.Sin( middle + g * quarter );
					}
				}
				GameData.sinPath = sinPath;
			}
			valueList = new float[ _splitCount ];
			for ( int i = 0; i < _splitCount; i ++ )
			{
				// The scaled copy is made per call, so the cached table keeps unit height.
				valueList[ i ] = sinPath[ i ] * _pathHeight;
			}
			
			return valueList;
		}
		
		public void stop()
		{
			_start = false;
		}

		/// 清空数据
		public override void free()
		{
			base.free();
			
			if ( _arms != null )
			{
				GamePool.instance.gcGameObject( _arms.gameObject );
			}

			if ( _posList != null )
			{
				_posList = null;
			}
			
			if ( _rotationList != null )
			{
				_rotationList = null;
			}
			
			_role = null;
			_targetRole = null;
			_targetSprite = null;
			_event = null;
			
			arriveMethod = null;
			hitMethod = null;
			_start = false;
		}
		
		/// 主刷新
		/// 
		public override void update()
		{
			if ( !_start ) return;
			if ( _timeList == null || _timeList.Length == 0 || _posList == null ||
				_rotationList == null )
				return;

			// Flights longer than 5 units of getTimer end at once, whatever the path length.
			float currTime = getTimer();

			// 以下会发生的问题
			// 1。运动快，则时间刷新块，触发无限大
			if ( currTime - _startTime > 5f )
			{
				Debug.Log( "arms arrive over time : " + ( currTime - _startTime ) );
				arriveTarget();
				return;
			}
			
			// The index scales elapsed time by total duration over _splitCount: 1 of 2 units
			// elapsed with 200 samples gives index 100.
			_index = (int)( ( currTime - _startTime ) / ( _arriveTime - _startTime ) * _splitCount );
			if ( _timeList.Length - 1 < _index || _index < 0 )
			{
				// 理论上不存在
				arriveTarget();
				return;
			}
			
			/// 当时间超过最后一个的时候, 直接最后一个值来.
			float t;
			if ( _timeList.Length - 1 > _index && _index >= 0 )
			{
				// t is the fraction through the current segment by sample times, and Lerp clamps
				// it to 0..1; equal sample times, as at zero distance, yield NaN, which is treated
				// as the segment end.
				t = ( currTime - _timeList[ _index ] ) / ( _timeList[ _index + 1 ] - _timeList[ _index ] );
			} else {
				t = 1f;
			}
			if ( float.IsNaN( t ) )
			{
				t = 1f;
			}
			
			// Arrival needs both the last segment and t within 0.01 of 1.
			if ( _index >= _posList.Length - 2 && Mathf.Abs( 1f - t ) <= 0.01f )
			{
				// 到达末尾的位置 模拟一点时间差了。
				arriveTarget();
			} else {
				_srcPos = _posList[ _index ];
				_destPos = _posList[ _index + 1 ];
				_destRotation = _rotationList[ _index ];
				_srcRotation = _rotationList[ _index + 1 ];
				
				_arms.rotation = Quaternion.Lerp( _srcRotation, _destRotation, t );
				_arms.position = Vector3.Lerp( _srcPos, _destPos, t );
			}
		}
		
		private void arriveTarget()
		{
			_start = false;
			// The frame handler is stopped first, so no further update touches the object after it
			// is pooled.
			removeEventListener( Events.ENTER_FRAME, new Dispatcher.Method( enterFrame ) );
			if ( _targetSprite != null )
			{
				Vector3 aimPos = _targetSprite.position;
				aimPos.y = _targetSprite.getCenterY();
				float len = Vector3.Distance( _arms.position, aimPos );
				if ( len <= hitDistance && hitMethod != null )
				{
					_event.type = Events.HIT_TARGET;
					_event.data.put( "target", _targetSprite );
					_event.data.put( "role", _role );
					_event.data.put( "targetRole", _targetRole );
					_event.data.put( "targetPosition", _destPos );
					hitMethod( _event );
				}
			}
			
			if ( arriveMethod != null )
			{
				_event.type = Events.ARRIVE_POS;
				_event.data.put( "target", _targetSprite );
				_event.data.put( "role", _role );
				_event.data.put( "targetRole", _targetRole );
				_event.data.put( "targetPosition", _destPos );
				arriveMethod( _event );
			}
			
			if ( _arms != null )
				GamePool.instance.gcGameObject( _arms.gameObject );
			// Clearing _arms keeps free from pooling the same object again.
			_arms = null;
		}
	}
}
