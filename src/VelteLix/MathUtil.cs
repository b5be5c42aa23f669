namespace VelteLix{
	using UnityEngine;
	/// <summary>
	/// 数学运算类
	/// </summary>
	public class MathUtil{
		public MathUtil (){}
		static private Vector2 _pos1 = new Vector2();
		static private Vector2 _pos2 = new Vector2();
		static private GameObject _lookAtGo = null;
		static private Transform _lookAtTransform = null;
		static System.Random _random = new System.Random();
		/// <summary>
		/// 得到随机小数值
		/// </summary>
		public static float random(float start,float end){
			// Next(1, 100) yields 1 to 99, so random(0, 10) returns 0.1 to 9.9 in 0.1 steps and
			// never exactly start or end.
			int temp = _random.Next(1, 100);
			float result = start + (end - start)*((float)temp/100);
			return result;
		}
		/// <summary>
		/// 得到随机整数值
		/// </summary>
		public static int randomInt(int start,int end){
			// Next excludes its upper bound, so adding 1 makes end reachable. If end is
			// int.MaxValue, end + 1 wraps negative and Next throws.
			int maxInt = end + 1;
			int rValue = _random.Next(start, maxInt);
			if(rValue > end)
			{
				rValue = end;
			}
			return rValue;
		}
		/// <summary>
		/// Create a series of numbers with a non-constant range, and the range increases as time goes. 
		/// It is often used in simplation: start slowly, then increases fast. 
		/// The start and end are the range, the value is the time in the range. 
		/// </summary>
		/// <returns>
		/// The out cubic.
		/// </returns>
		/// <param name='start'>
		/// Start.
		/// </param>
		/// <param name='end'>
		/// End.
		/// </param>
		/// <param name='value'>
		/// Value.
		/// </param>
		public static float easeOutCubic(float start, float end, float value)
		{
			// value is expected in 0..1: 0 gives start and 1 gives end. For start 0, end 10 and
			// value 0.5: (-0.5)^3 + 1 = 0.875, giving 8.75.
			value--;
			end -= start;
			return end * (value * value * value + 1) + start;
		}
		/// <summary>
		/// 以原点为基准随机得到一个坐标
		/// </summary>
		/// <param name="range">随机范围.</param>
		public static Vector3 getRandomRangePos(float range, Vector3 srcPos)
		{
			float angle = MathUtil.random(0, 2 * Mathf.PI);
			float s = MathUtil.random(0, range);
			float x ;
			// y is always 0. The distance from srcPos is at most 0.99 * range.
			float z = srcPos.z + s * Mathf.Sin(angle);
			x = srcPos.x + s * Mathf.Cos(angle);
			Vector3 useVector3temp = new Vector3(x, 0, z);
			return useVector3temp;
		}
		/// <summary>
		/// 得到两点之间的距离的平方
		/// </summary>
		/// <returns>返回实际距离的平方</returns>
		/// <param name="srcPos">开始点.</param>
		/// <param name="destPos">结束点.</param>
		public static float getDistanceSqr (Vector3 srcPos, Vector3 destPos){
			// y is ignored. Compare the result against a squared distance.
			float a = Mathf.Abs(srcPos.x - destPos.x);
			float b = Mathf.Abs(srcPos.z - destPos.z);
			return a * a + b * b;
		}
		/// <summary>
		/// 得到两点之间的距离
		/// </summary>
		/// <returns>返回xz坐标中最大值，提高速度.</returns>
		/// <param name="srcPos">开始点.</param>
		/// <param name="destPos">结束点.</param>
		public static float getSimpleDistance (Vector3 srcPos, Vector3 destPos){
			// The larger axis gap is never more than the true XZ distance.
			float a = Mathf.Abs(srcPos.x - destPos.x);
			float b = Mathf.Abs(srcPos.z - destPos.z);			
			if(a > b)
			{
				return a;
			}else{
				return b;
			}
		}
		/// <summary>
		/// This is the same as getSimpleDistance but in x and y, with z ignored.
		/// </summary>
		public static float getSimple2DDistance (Vector3 srcPos, Vector3 destPos){
			float a = Mathf.Abs(srcPos.x - destPos.x);
			float b = Mathf.Abs(srcPos.y - destPos.y);			
			if(a > b)
			{
				return a;
			}else{
				return b;
			}
		}
		/// <summary>
		/// 得到两点之间的距离
		/// </summary>
		/// <returns>返回实际距离.</returns>
		/// <param name="srcPos">开始点.</param>
		/// <param name="destPos">结束点.</param>
		public static float distanceXZ (Vector3 srcPos, Vector3 destPos){
			_pos1.x = srcPos.x;
			_pos1.y = srcPos.z;
			_pos2.x = destPos.x;
			_pos2.y = destPos.z;
			return Vector2.Distance(_pos1, _pos2);
		}
		/// <summary>
		/// 判断距离是否小于等于指定距离
		/// </summary>
		public static bool distanceXZ (float distance, Vector3 srcPos, Vector3 destPos){
			//通过最大极限比较
			if(Mathf.Abs(srcPos.x - destPos.x)  > distance 
				|| Mathf.Abs(srcPos.z - destPos.z) > distance)
			{
				return false;
			}
			_pos1.x = srcPos.x;
			_pos1.y = srcPos.z;
			_pos2.x = destPos.x;
			_pos2.y = destPos.z;
			if(Vector2.Distance(_pos1, _pos2) <= distance)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// 得到两点之间的距离
		/// Vector2.Distance 消耗性能较多，因此先做大概的矩形比较
		/// </summary>
		/// <returns>distance为0时，计算真实距离,否则在distance范围内的距离计算返回.</returns>
		/// <param name="srcPos">开始点.</param>
		/// <param name="destPos">结束点.</param>
		public static float distance (float distance, Vector3 srcPos, Vector3 destPos){
			if(distance > 0)
			{
			//通过最大极限比较
				if(Mathf.Abs(srcPos.x - destPos.x)  > distance 
					|| Mathf.Abs(srcPos.z - destPos.z) > distance)
				{
					// Outside the box this gives the fixed 1000, not the real distance. A distance
					// of 0 or less skips the box test.
					return 1000;
				}
			}
			
			_pos1.x = srcPos.x;
			_pos1.y = srcPos.z;
			_pos2.x = destPos.x;
			_pos2.y = destPos.z;
			return Vector2.Distance(_pos1, _pos2);
		}
		/// <summary>
		/// 两点是否相等
		/// </summary>
		public static bool comparePosition (Vector3 pos1,Vector3 pos2){
			float minDis = GameConstants.minDistance;
			// In 2.5D mode z is ignored. pos1 and pos2 are struct copies, so the caller's values
			// are untouched.
			if(GameData.is25D)
			{
				pos1.z = pos2.z = 0;
			}
			if (Mathf.Abs(pos1.x - pos2.x) <= minDis && Mathf.Abs(pos1.y - pos2.y) <= minDis && Mathf.Abs(pos1.z - pos2.z) <= minDis) {
				return true;
			}
			return false;
		}
		/// <summary>
		/// 两点是否相等
		/// </summary>
		public static bool comparePosition (Vector3 pos1,Vector3 pos2, float min){
			if(GameData.is25D)
			{
				pos1.z = pos2.z = 0;
			}
			if (Mathf.Abs(pos1.x - pos2.x) <= min && Mathf.Abs(pos1.y - pos2.y) <= min && Mathf.Abs(pos1.z - pos2.z) <= min) {
				return true;
			}
			return false;
		}
		/**
		 * 两点相互看的角度，返回的度
		 */
		public static float getLookAtAngle(Vector3 srcPos, Vector3 destPos)
		{
			// This reuses one hidden GameObject and returns the yaw in degrees, from 0 up to 360.
			checkLookAtGo();
			
			_lookAtTransform.position = srcPos;
			_lookAtTransform.LookAt(destPos);
			return _lookAtTransform.rotation.eulerAngles.y;
		}
		/// <summary>
		/// 生成gameobject，优化unity的运算消耗
		/// </summary>
		static private void checkLookAtGo()
		{
			// Unity's == null is also true for a destroyed object, so the object is recreated
			// after a scene unload.
			if(_lookAtGo == null)
			{
				_lookAtGo = new GameObject();
				_lookAtGo.name = "LookAtGo";
				_lookAtTransform = _lookAtGo.transform;
			}
		}
		public static float formatFloat(float f, int len) {
			// len is a multiplier, not a digit count. formatFloat(3.149f, 100) gives 3.14,
			// truncated toward zero. A len of 0 gives NaN.
			f = (int)(f * len);
			f = f / len;
			return f;
		}
		/**
		 * 格式化角度，unity存在360度槽后累加的值
		 */
		public static float formatAngle(float angle)
		{
			// Only values of 360 or more are wrapped. For example, 370 becomes 10 and 270 becomes
			// -90, but -200 stays -200.
			if(angle >= 360)
			{
				angle = angle % 360;
			}
			if(angle > 180)
			{
				angle = angle - 360;
			}
			return angle;
		}
		public static float angle(Vector3 pos1,Vector3 pos2){
			// Vector3.Angle returns 0 to 180, so formatAngle leaves it unchanged.
			return formatAngle(Vector3.Angle(pos1, pos2));
		}
		/**
		 * 是否相交
		 */
		public static bool isCrossRange(Rect rect1, Rect rect2)
		{
			float x1 = Mathf.Max(rect1.x, rect2.x);
			float y1 = Mathf.Max(rect1.y, rect2.y);
			float x2 = Mathf.Min(rect1.x + rect1.width, rect2.x + rect2.width);
			float y2 = Mathf.Min(rect1.y + rect1.height, rect2.y + rect2.height);
			// Rects that only touch at an edge still count as crossing.
			if(x1 > x2 || y1 > y2)
			{
				return false;
			}
			return true;
		}
	}
}
