/// <summary>
/// Mad: the zombie runs faster by buffValue (0.5 is 50%) until the buff is removed. A negative
/// value slows it down instead.
/// </summary>
public class MadBuff : ZombieBuffBase
{
	private float addedPer;

	public MadBuff(ZombieBuffManager manager)
		: base(ZombieBuff.Mad, manager)
	{
	}

	public override void OnBuffBegin()
	{
		if (buffManager.Status == null)
		{
			return;
		}
		addedPer = buffValue;
		buffManager.Status.SpeedPer += addedPer;
	}

	public override void OnBuffEnd()
	{
		if (buffManager.Status == null)
		{
			return;
		}
		buffManager.Status.SpeedPer -= addedPer;
		addedPer = 0;
	}
}
