/// <summary>
/// Shoes: the walk speed grows by buffValue (0.3 is 30%) while the buff lasts.
/// </summary>
public class SpeedUpBuff : BuffBase
{
	public SpeedUpBuff(CharacterStatus state)
		: base(PlayerBuff.SpeedUp, state)
	{
	}

	public override string IconName
	{
		get { return "Buff_SpeedUp"; }
	}

	public override void OnBuffBegin()
	{
		charState.buffAttribute.mSpeedPer += buffValue;
	}

	public override void OnBuffEnd()
	{
		charState.buffAttribute.mSpeedPer -= buffValue;
	}
}
