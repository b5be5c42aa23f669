/*
 * Shotgun weapon that fires a whole round of pellets from the shotGun spawner each time
 * OnStartShooting runs. InitWeapon copies the spread angle and pellets per round from weaponData,
 * sizes the pool per round, and matches the shoot clip to one cooldown. Each shot takes one from
 * the loader and starts the reload when the loader is empty.
 */
using UnityEngine;
using VelteLix;

public class ShotGun : Weapon {

	public override void InitWeapon(WeaponData weaponData, CharacterStatus charState, int weaponGrade)
	{
		base.InitWeapon(weaponData, charState, weaponGrade);
		
		AnimationClip shootClip = GetComponent<PlayerAnimation>().shoot;
		animation[shootClip.name].speed = shootClip.length  / CDTime;

		shotGun.angleRange = weaponData.angle;
		shotGun.bulletNumPerRound = weaponData.roundSize;
		// e.g. range 20, bulletSpeed 20, CDTime 0.5 gives 2 + 2 = 4 rounds in flight; times 6
		// pellets per round, that is 24 pooled bullets.
		int bulletObjAmount = (int) (attribute.range / (attribute.bulletSpeed * CDTime)) + 2;
		bulletObjAmount = bulletObjAmount * shotGun.bulletNumPerRound;
		
		Debug.Log("ShotGun attribute.range:" + attribute.range);
		BulletInfo bullet = new BulletInfo();
		bullet.dmg = attribute.dmgPerBullet;
		bullet.effect = 0;
		bullet.shooter = gameObject;
		
		GameObject bulletPrefab = (GameObject) Resources.Load("Weapons/Weapons/Bullet/InstantBullet_" + gunName, typeof(GameObject));
		
		shotGun.bulletPrefab = bulletPrefab;
		shotGun.InitSpawner(bulletObjAmount, attribute.bulletSpeed, attribute.range / attribute.bulletSpeed, 
		                    "shotGun", bullet, canKillPlayer, null, true);
		
		shotGun.flashLight = transform.GetComponentInChildren<GunFlashLight>();
		
		if(shotGun.flashLight!=null){
			shotGun.flashLight.lightPanel = gunFlashLight ;
		}
			
		timeCounter = CDTime;
	}

	public override void OnStartShooting()
	{
		currentLoaderSize--;
		
		PlayFireSoundFX();
		SpawnBullet(shotGun, 0, null);
		
		if (CurrentLoaderSize == 0)
		{
			isReloading = true;
			PlayReloadSoundFX();
			GetComponent<PlayerAnimation>().OnStartReload();
		}
	}
	
	protected override void ExpandSpawner(int inSize)
	{
		// inSize plays no part; the size is always recomputed the same way as in InitWeapon.
		int size = ((int) (attribute.range / (attribute.bulletSpeed * CDTime)) + 2) * shotGun.bulletNumPerRound;
		this.shotGun.ExpendBulletObjAmount(size);
	}
}
