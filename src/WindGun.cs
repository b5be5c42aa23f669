/*
 * A Weapon whose shotGun spawner fires fans of instant bullets. A special wind bullet replaces a
 * normal shot once more than shootWindDelay seconds have passed since the last one. InitWeapon
 * builds two pools on shotGun: a two-bullet wind pool kept in _windBulletList, then the normal
 * pool that takes its place inside the spawner. OnStartShooting spends one round per call and
 * starts a reload when the magazine reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindGun : Weapon
{
	private GameObject _windBulletPrefab;
	private float _lastShootWindBulletTime;
	private List<GameObject> _windBulletList;
	public float shootWindDelay = 10;
	
    public override void InitWeapon(WeaponData weaponData, CharacterStatus charState, int weaponGrade)
    {
        base.InitWeapon(weaponData, charState, weaponGrade);

        AnimationClip clip = this.GetComponent<PlayerAnimation>().shoot;
        this.animation[clip.name].speed = clip.length / CDTime;

        shotGun.angleRange = weaponData.angle;
        shotGun.bulletNumPerRound = weaponData.roundSize;
		
        // Enough bullets for every round still in flight plus two spare rounds. For example, range
        // 20, speed 20 and CDTime 0.25 give (4 + 2) times roundSize.
        int spawnSize = ((int)(attribute.range / (attribute.bulletSpeed * CDTime)) + 2) * shotGun.bulletNumPerRound;
        Debug.Log("WindGun attribute.range:" + attribute.range + " gunName:" + gunName);
        BulletInfo bulletInfo = new BulletInfo();
        bulletInfo.dmg = attribute.dmgPerBullet;
        bulletInfo.effect = 0;
        bulletInfo.shooter = this.gameObject;
		
		
		_windBulletPrefab = (GameObject)Resources.Load("Weapons/Weapons/Bullet/InstantBullet_" + gunName + "_1", typeof(GameObject));
		// The wind pool is built first, with a fixed size of 2 from the prefab ending in _1.
		// shotGun.bulletPrefab must already be set here, because InitSpawner returns null without
		// it.
		_windBulletList = shotGun.InitSpawner(2, attribute.bulletSpeed, attribute.range / attribute.bulletSpeed, gunName, bulletInfo, canKillPlayer, _windBulletPrefab);
		
		GameObject prefab = (GameObject)Resources.Load("Weapons/Weapons/Bullet/InstantBullet_" + gunName, typeof(GameObject));
        shotGun.bulletPrefab = prefab;
        
        
        // Passing false for destoryOldBullet keeps the wind bullets alive while the spawner
        // switches to the new list.
        shotGun.InitSpawner(spawnSize, attribute.bulletSpeed, attribute.range / attribute.bulletSpeed, gunName, bulletInfo, canKillPlayer, null, false);
		
        shotGun.flashLight = this.transform.GetComponentInChildren<GunFlashLight>();
        if (shotGun.flashLight != null)
        {
            shotGun.flashLight.lightPanel = this.gunFlashLight;
        }
		
        timeCounter = this.CDTime;
    }

    public override void OnStartShooting()
    {
        currentLoaderSize--;

        PlayFireSoundFX();

		// The wind bullet goes through the normal spawner as preBulletGo, so it fires only if a
		// normal pool entry is also free. The timer resets before the search, so when both wind
		// bullets are still active, this call fires nothing.
		if((Time.time - _lastShootWindBulletTime) > shootWindDelay)
		{
			_lastShootWindBulletTime = Time.time;
			GameObject windBulletPrefab = null;
			for(int i = 0; i < _windBulletList.Count; i++)
			{
				windBulletPrefab = _windBulletList[i];
	            if (windBulletPrefab == null)
	            {
	                continue;
	            }
	            
	            if (!windBulletPrefab.activeSelf)
	            {
	                SpawnBullet(shotGun, 0, windBulletPrefab);
	                break;
	            }
			}
		}
		else
		{
			SpawnBullet(shotGun);
		}
		
        if (CurrentLoaderSize == 0)
        {
            isReloading = true;
            PlayReloadSoundFX();
            this.GetComponent<PlayerAnimation>().OnStartReload();
        }
    }

    /// <summary>
    /// Ignores inSize and sizes leftGun and rightGun from range, bullet speed and twice CDTime,
    /// plus two. For example, range 20, speed 20 and CDTime 0.25 give 2 + 2 = 4.
    /// </summary>
    protected override void ExpandSpawner(int inSize)
    {
        Debug.Log("ExpandSpawner");
		int spawnSize = (int)(attribute.range / (attribute.bulletSpeed * CDTime* 2)) + 2;
        leftGun.ExpendBulletObjAmount(spawnSize);
        rightGun.ExpendBulletObjAmount(spawnSize);
    }

}
