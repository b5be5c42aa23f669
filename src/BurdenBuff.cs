/// <summary>
/// Carrying a collected box: the walk speed drops by buffValue (0.3 is 30%) until the box is
/// delivered and the buff removed.
/// </summary>
public class BurdenBuff : BuffBase
{
	public BurdenBuff(CharacterStatus state)
		: base(PlayerBuff.CarryBurden, state)
	{
	}

	public override string IconName
	{
		get { return "Buff_slow"; }
	}

	public override void OnBuffBegin()
	{
		charState.buffAttribute.mSpeedPer -= buffValue;
	}

	public override void OnBuffEnd()
	{
		charState.buffAttribute.mSpeedPer += buffValue;
	}
}
