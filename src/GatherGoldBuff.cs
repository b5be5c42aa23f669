/// <summary>
/// Marks the time a gather-gold item pulls the gold to the character; the item skill does the
/// pulling, buffValue is the item's strength.
/// </summary>
public class GatherGoldBuff : BuffBase
{
	public GatherGoldBuff(CharacterStatus state)
		: base(PlayerBuff.GatherGold, state)
	{
	}
}
