/*
 * Automatic weapon that fires from the handGun spawner in its own Update while fire is held.
 * InitWeapon sizes the pool, matches the shoot clip to one cooldown and starts the counter at one
 * cooldown. Update adds frame time to the counter and then spends it in CDTime steps, so a long
 * frame can fire several bullets. An empty loader starts the reload.
 */
using UnityEngine;

public class SubmachineGun : Weapon {
	
	
	public override void InitWeapon(WeaponData weaponData, CharacterStatus charState, int weaponGrade)
	{
		
		base.InitWeapon(weaponData, charState, weaponGrade);

		AnimationClip shootClip = GetComponent<PlayerAnimation>().shoot;
		animation[shootClip.name].speed = shootClip.length / CDTime;


		int bulletObjAmount = (int) (attribute.range / (attribute.bulletSpeed * CDTime)) + 2;


		Debug.Log("id:" + weaponData.id + " range:" + attribute.range + " bulletSpeed:" + attribute.bulletSpeed + " CDTime:" + CDTime + " objAmount:" + bulletObjAmount + " cdTime:" + attribute.cdTime);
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
		
		timeCounter = CDTime;
		
		if(handGun.flashLight!=null){
			handGun.flashLight.lightPanel = gunFlashLight ;
		}
		Debug.Log("GunFlashLight:" + transform.GetComponentInChildren<GunFlashLight>() + " Name:" + transform.name + " flashLight:" + handGun.flashLight) ;
	}
	
	void Update()
	{
		if (isReloading)
		{
			return;
		}
		
		// The counter only grows while it is at or below CDTime, which limits catch-up to about
		// one frame beyond a cooldown.
		if (timeCounter <= CDTime)
			timeCounter += Time.deltaTime;
		
		if (!isOpenFire)
			return ;
		
		if (CurrentLoaderSize <= 0)
		{
			isReloading = true;
			PlayReloadSoundFX();
			GetComponent<PlayerAnimation>().OnStartReload();
			return;
		}
		
		// e.g. CDTime 0.05, a counter of 0.04 and a 0.07 frame give 0.11, which fires twice and
		// leaves 0.01. The leftover time is passed to SpawnBullet.
		while (timeCounter > CDTime && currentLoaderSize > 0)
		{
			timeCounter -= CDTime;
			currentLoaderSize--;
			PlayFireSoundFX();
			SpawnBullet(handGun, timeCounter, null);
		}

		
	}
	
	protected override void ExpandSpawner(int inSize)
	{
		// inSize plays no part; the size is always recomputed from range, speed and CDTime.
		int size = (int) (attribute.range / (attribute.bulletSpeed * CDTime)) + 2;
		this.handGun.ExpendBulletObjAmount(size);
	}
}
