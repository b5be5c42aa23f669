/// <summary>
/// The tutorials. The number is the guide index that PlayerStoreData.RunGuide and HasGuide keep,
/// so each value must match the index GuideManager checks for it.
/// </summary>
public enum GuideIdentifier
{
	BattlePlayOperation = 0,
	EnterShopOperation = 1,
	BuySkillOperation = 2,
	DamageItem = 3,
	CollectItem = 4,
	UseBattleShop = 5,
	UpgradeWeapon = 6,
	LearnInnate = 7,
	UseResurrection = 8,
	UseHealthBag = 9,
}
