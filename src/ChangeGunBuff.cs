using UnityEngine;

/// <summary>
/// Gun pickup: the weapon fires as the gun buffValue (a gun id) while the buff lasts, then as the
/// character's own gun again.
/// </summary>
public class ChangeGunBuff : BuffBase
{
	public ChangeGunBuff(CharacterStatus state)
		: base(PlayerBuff.ChangeGun, state)
	{
	}

	public override string IconName
	{
		get { return "Buff_ExtraAttack"; }
	}

	public override void OnBuffBegin()
	{
		SetGun((int)buffValue, 0);
	}

	public override void OnBuffEnd()
	{
		if (charState != null && charState.gamingCharData != null)
		{
			SetGun(charState.gamingCharData.gunID, charState.gamingCharData.gunGrade);
		}
	}

	private void SetGun(int gunID, int grade)
	{
		if (charState == null)
		{
			return;
		}
		Weapon weapon = charState.GetComponent<Weapon>();
		WeaponData weaponData = StaticGameData.GetWeaponData(gunID);
		if (weapon == null || weaponData == null)
		{
			return;
		}
		weapon.InitWeapon(weaponData, charState, grade);

		PlayerController controller = charState.GetComponent<PlayerController>();
		if (controller != null && controller.isMain && Camera.mainCamera != null)
		{
			BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
			if (nguiScript != null)
			{
				nguiScript.refreshGunIcon(gunID);
			}
		}
	}
}
