/*
 * Base for path skills, with a per-instance index drawn from a static counter.
 */
namespace VelteLix
{
	public class SkillBase : EventDispatcher
	{
		public int skillIndex = SKILL_INDEX ++;

		public SkillBase()
		{
		}

		public static int SKILL_INDEX = 1000;

		public virtual void update()
		{
			
		}
		
		public virtual void free()
		{
			
		}
	}
}
