/*
 * Pistol weapon that fires one pooled bullet from handGun per OnStartShooting call. InitWeapon
 * sizes the pool from range, speed and cooldown and matches the shoot clip to one cooldown. Each
 * shot spends one from the loader, grows the pool if the spawn fails, and starts the reload when
 * the loader is empty.
 */
using UnityEngine;

public class SingleHandGun : Weapon 
{
	public override void InitWeapon(WeaponData weaponData, CharacterStatus charState, int weaponGrade)
	{
		base.InitWeapon(weaponData, charState, weaponGrade);

		AnimationClip shootClip = GetComponent<PlayerAnimation>().shoot;
		animation[shootClip.name].speed = shootClip.length  / CDTime;

		// e.g. range 25, bulletSpeed 50, CDTime 0.1 gives 25 / 5 = 5, plus 2 = 7 pooled bullets.
		int bulletObjAmount = (int) (attribute.range / (attribute.bulletSpeed * CDTime)) + 2;

		BulletInfo bullet = new BulletInfo();
		bullet.dmg = DmgPerBullet;
		bullet.effect = 0;
		bullet.shooter = gameObject;

		GameObject bulletPrefab = (GameObject) Resources.Load("Weapons/Weapons/Bullet/InstantBullet_" + gunName, typeof(GameObject));
		if(bulletPrefab == null) {
			Debug.Log("bulletPrefab is null, gunName:" + gunName);
		}

		handGun.bulletPrefab = bulletPrefab;
		handGun.InitSpawner(bulletObjAmount, attribute.bulletSpeed, attribute.range / attribute.bulletSpeed, 
		                    	gunName, bullet, canKillPlayer, null, true);
		
		handGun.flashLight = transform.GetComponentInChildren<GunFlashLight>();
		
		if(handGun.flashLight!=null){
			handGun.flashLight.lightPanel = gunFlashLight ;
		}
			
		timeCounter = CDTime;
	}

	public override void OnStartShooting()
	{
		currentLoaderSize--;
		PlayFireSoundFX();
		if (!SpawnBullet(handGun, 0, null))
		{
			int size = handGun.bulletSize;
			// Grows the pool to three more than its current size.
			ExpandSpawner(size + 3);
		}
		
		if (CurrentLoaderSize == 0)
		{
			isReloading = true;
			PlayReloadSoundFX();
			GetComponent<PlayerAnimation>().OnStartReload();
		}
	}
	
	protected override void ExpandSpawner(int inSize)
	{
		// This size is used when inSize is 0 or less.
		int size = (int) (attribute.range / (attribute.bulletSpeed * CDTime)) + 2;
		if (inSize > 0)
		{
			size = inSize;
		}

		this.handGun.ExpendBulletObjAmount(size);
	}
}
