/// <summary>
/// The buffs a player can carry. The number goes over the network in PlayerGetBuff, so the order
/// must stay the same on every client.
/// </summary>
public enum PlayerBuff
{
	SpeedUp,
	ExtraHp,
	DmgAbsorb,
	ChangeGun,
	SpeedFast,
	CarryBurden,
	GatherGold,
}
