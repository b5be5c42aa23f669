/// <summary>
/// The weapon a suitcase lends: which gun, for how many seconds, and who picked it up.
/// HeroChangeGun puts it in the player's hands.
/// </summary>
public class BoxWeaponBuff
{
	public int WeaponId;
	public string WeaponName;
	public string WeaponType;
	public int DurationTime;
	public string PlayerName;
}
