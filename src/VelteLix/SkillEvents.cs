/*
 * Integer skill event codes; NONE keeps its default of zero.
 */
namespace VelteLix
{
	/// <summary>
	/// 技能事件定义
	/// </summary>
	public class SkillEvents
	{
		public static int NONE;

		public SkillEvents()
		{
		}
		
		public static int RECV = 1;
		public static int ACTIVE = 2;
		public static int DEAD = 3;
	}
}
