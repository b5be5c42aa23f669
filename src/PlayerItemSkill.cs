using UnityEngine;

/// <summary>
/// The battle items that act on the player (as the Item table describes them): the medical kit and
/// the health potion (the battle screen's fixed health button) heal 30% of the HP at once,
/// adrenaline and the shield give their buff for the item's duration, the rage potion raises the
/// gun's damage for it, and the cheese bait draws the zombies for it. Effects on the player go
/// through its PlayerController, as a pickup's do.
/// </summary>
public class PlayerItemSkill : ItemSkillBase
{
	public const int MedicalKitID = 2001;
	public const int AdrenalineID = 2002;
	public const int RagePotionID = 2003;
	public const int DecoyID = 2006;
	public const int HealthPotionID = 2007;
	public const int ShieldID = 2008;

	public const float HealPer = 0.3f;
	public const float SpeedUpPer = 0.3f;
	public const float DmgUpPer = 0.3f;

	private Weapon weapon;
	private GameObject decoy;

	public PlayerItemSkill(ItemData itemData, SpecialSkillsController controller)
		: base(itemData, controller)
	{
	}

	public static bool Handles(int itemID)
	{
		return itemID == MedicalKitID || itemID == HealthPotionID || itemID == AdrenalineID || itemID == RagePotionID
			|| itemID == DecoyID || itemID == ShieldID;
	}

	public override void StartSkill()
	{
		base.StartSkill();
		PlayerController player = controller.GetComponent<PlayerController>();
		switch (itemData.ItemID)
		{
		case MedicalKitID:
		case HealthPotionID:
			CharacterStatus status = controller.GetComponent<CharacterStatus>();
			if (player != null && status != null)
			{
				player.OnTryHpRecovery(Mathf.RoundToInt(status.MaxHp * HealPer));
			}
			break;
		case AdrenalineID:
			if (player != null)
			{
				player.OnTryAddBuff(PlayerBuff.SpeedUp, itemData.Duration, SpeedUpPer);
			}
			break;
		case ShieldID:
			if (player != null)
			{
				player.OnTryAddBuff(PlayerBuff.DmgAbsorb, itemData.Duration, float.MaxValue);
			}
			break;
		case RagePotionID:
			weapon = controller.GetComponent<Weapon>();
			if (weapon != null)
			{
				weapon.buffAttribute.dmgPerBulletPer += DmgUpPer;
			}
			break;
		case DecoyID:
			GameObject prefab = Resources.Load("Skill/TeddyBearDecoy") as GameObject;
			decoy = prefab != null ? Object.Instantiate(prefab) as GameObject : new GameObject("TeddyBearDecoy");
			decoy.transform.position = controller.transform.TransformPoint(new Vector3(0, 0, 1f));
			// LocalEnemyController goes for the object tagged Decoy before anything else.
			decoy.tag = "Decoy";
			break;
		}
	}

	public override void EndSkill()
	{
		if (weapon != null)
		{
			weapon.buffAttribute.dmgPerBulletPer -= DmgUpPer;
			weapon = null;
		}
		if (decoy != null)
		{
			Object.Destroy(decoy);
			decoy = null;
		}
		base.EndSkill();
	}
}
