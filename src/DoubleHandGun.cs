/*
 * Drives a two-pistol weapon that fires from the left and right gun spawners in turn. InitWeapon
 * sizes both bullet pools, gives them one shared prefab and flash panel, and stretches the shoot
 * clip over two cooldowns. Update then fires at most one bullet per frame once the cooldown
 * counter fills, switching sides after each shot. The starting side is reset on each new burst and
 * after each reload, and a failed spawn grows both pools.
 */
using UnityEngine;

public class DoubleHandGun : Weapon
{
	public bool startFromLeftGun;
	/// <summary>
	/// True when the next shot comes from leftGun; it is flipped after every shot.
	/// </summary>
	bool isLeftTurn;

	void Start()
	{
		isLeftTurn = startFromLeftGun;
	}

	public override void ChangeCDTime()
	{
		AnimationClip clip = GetComponent<PlayerAnimation>().shoot;
		// Speed length / (2 × CDTime) makes the shoot clip last two cooldowns, since each gun
		// fires only every other shot.
		animation[clip.name].speed = clip.length / CDTime * 0.5f;

		ExpandSpawner(0);
	}

	public override void InitWeapon(WeaponData weaponData,CharacterStatus charState, int weaponGrade)
	{
		base.InitWeapon(weaponData,charState, weaponGrade);
		Debug.Log("InitWeapon speed : " + weaponData.speed);
		if(weaponData != null) {
			attribute.bulletSpeed = weaponData.speed;
		}

		AnimationClip shootClip = GetComponent<PlayerAnimation>().shoot;
		animation[shootClip.name].speed = shootClip.length / CDTime * 0.5f;

		int bulletObjAmount = 0;

		if (attribute.bulletSpeed > 0 && CDTime > 0) {
			// The factor 2 is there because each gun fires only every second cooldown; e.g. range
			// 30, bulletSpeed 10, CDTime 0.5 gives 30 / 10 = 3, plus 2 = 5 pooled bullets per gun.
			bulletObjAmount = (int)(attribute.range / (attribute.bulletSpeed * CDTime * 2)) + 2;
		} else {
			bulletObjAmount = 20;
		}

		BulletInfo bullet = new BulletInfo();
		bullet.dmg = attribute.dmgPerBullet;
		bullet.effect = 0;
		bullet.shooter = gameObject;

		GameObject bulletPrefab = (GameObject) Resources.Load("Weapons/Weapons/Bullet/InstantBullet_" + gunName, typeof(GameObject));
		if(bulletPrefab == null) {
			Debug.Log("bulletPrefab is null, gunName:" + gunName);
		}
		
		leftGun.bulletPrefab = bulletPrefab;
		rightGun.bulletPrefab = bulletPrefab;

		leftGun.InitSpawner(bulletObjAmount, attribute.bulletSpeed, attribute.range / attribute.bulletSpeed, "left", bullet, canKillPlayer, null, true);
		rightGun.InitSpawner(bulletObjAmount, attribute.bulletSpeed, attribute.range / attribute.bulletSpeed, "right", bullet, canKillPlayer, null, true);

		// The left gun gets the second GunFlashLight found under this object and the right gun the
		// first.
		leftGun.flashLight = transform.GetComponentsInChildren<GunFlashLight>()[1];
		rightGun.flashLight = transform.GetComponentsInChildren<GunFlashLight>()[0];
		
		if(leftGun.flashLight!=null){
			leftGun.flashLight.lightPanel = gunFlashLight ;
		}
		if(rightGun.flashLight!=null){
			rightGun.flashLight.lightPanel = gunFlashLight ;
		}
		// Starting the counter at one cooldown lets the first shot go out on the first Update with
		// fire held.
		timeCounter = CDTime;
	}

	public override void OnStartShooting()
	{
		isLeftTurn = startFromLeftGun;
		base.OnStartShooting();
	}

	public override void OnReloadComplete()
	{
		isLeftTurn = startFromLeftGun;
		base.OnReloadComplete();
	}

	void Update()
	{
		if (isReloading)
			return ;
		if (timeCounter < attribute.cdTime) 
			timeCounter += Time.deltaTime;
		
		if (!isOpenFire)
			return ;
		
		if (CurrentLoaderSize == 0)
		{
			isReloading = true;
			PlayReloadSoundFX();
			GetComponent<PlayerAnimation>().OnStartReload();
			return ;
		}
		bool success = true;
		
		// The cooldown is subtracted rather than zeroed, so leftover time carries into the next
		// shot.
		if (timeCounter >= CDTime) {
			timeCounter -= CDTime;
			currentLoaderSize--;
			PlayFireSoundFX();
			
			if (isLeftTurn)
			{
				success = SpawnBullet(leftGun, 0, null);
			}
			else
			{
				success = SpawnBullet(rightGun, 0, null);
			}
			
			isLeftTurn = !isLeftTurn;
		}
		
		// success stays true on frames with no shot; after a failed spawn both pools grow to the
		// left pool's size plus 3.
		if (!success)
		{
			int size = leftGun.bulletSize;
			ExpandSpawner(size + 3);
		}
	}

	protected override void ExpandSpawner(int inSize)
	{
		// This per-gun size from InitWeapon is used when inSize is 0 or less, as it is when
		// ChangeCDTime calls.
		int size = (int) (attribute.range / (attribute.bulletSpeed * CDTime * 2)) + 2;
		if (inSize > 0)
		{
			size = inSize;
		}
		leftGun.ExpendBulletObjAmount(size);
		rightGun.ExpendBulletObjAmount(size);
	}
}
