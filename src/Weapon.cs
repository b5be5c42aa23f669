/*
 * Holds a weapon's stats and spawners and turns them into shots. InitWeapon links each spawner
 * back to this weapon and its GameObject, reads per-grade values from WeaponData into attribute,
 * and fills the magazine. The derived properties apply buffAttribute fractions on top of
 * attribute. SpawnBullet rolls a crit and passes the damage to a spawner, while subclasses
 * override the virtual hooks to decide when to fire and how to size pools. Sounds come from the
 * AudioSource components on gunTransforms[0] and play through soundFX, and WeaponBonding lines a
 * gun model's grip up with its parent.
 */
using UnityEngine;
using System;
using VelteLix;

[Serializable]
public class WeaponAttribute
{
    [HideInInspector]
    public float cdTime;
    public float range;
	public float bulletSpeed = 20f;
    [HideInInspector]
    public int loaderSize;
    [HideInInspector]
    public float dmgPerBullet;
    [HideInInspector]
    public float critProb;
    [HideInInspector]
    public float critRate;
}

/// <summary>
/// Fractions added to 1 to form multipliers, so 0.2 means 20 percent more; cdTimePer divides
/// instead.
/// </summary>
public class WeaponBuffAttribute
{
	public float cdTimePer;
	public float rangePer;
	public float loaderSizePer;
	public float dmgPerBulletPer;
	public float critScalePer;
	public float critProbPer;
}

[RequireComponent(typeof(Animation))]
public class Weapon : MonoBehaviour
{
    public BulletSpawner handGun;
    public MultiBulletSpwaner shotGun;
    public BulletSpawner leftGun;
    public BulletSpawner rightGun;
    public string gunName;
    public Transform gunFlashLight;

    public bool canKillPlayer;

    public Transform[] gunTransforms;

    public WeaponAttribute attribute;

    public SoundFXController soundFX;

    [HideInInspector]
    public WeaponBuffAttribute buffAttribute = new WeaponBuffAttribute();

    protected bool isOpenFire = false;
    protected bool isReloading = false;
    protected int currentLoaderSize;
    protected float timeCounter;
    private WeaponData weaponData;


    /// <summary>
    /// Base critProb 0.1 with critProbPer 0.5 gives 0.15.
    /// </summary>
    protected float CritProb
    {
        get { return attribute.critProb * (1 + buffAttribute.critProbPer); }
    }

    protected float CritRate
    {
        get { return attribute.critRate * (1 + buffAttribute.critScalePer); }
    }

    protected float DmgPerBullet
    {
        get { return attribute.dmgPerBullet * (1 + buffAttribute.dmgPerBulletPer); }
    }

    /// <summary>
    /// cdTime 0.5 with cdTimePer 0.25 gives 0.4, so a larger buff shortens the cooldown.
    /// </summary>
    protected float CDTime
    {
        get { return attribute.cdTime / (1 + buffAttribute.cdTimePer); }
    }

    public Boolean IsShooting
    {
        get { return isOpenFire; }
        set { isOpenFire = value; }
    }


    /// <summary>
    /// InnateManager.Load is added to the buff fraction and the result is truncated. For example,
    /// loaderSize 30 with 0.1 and 0.05 gives 34.5, which becomes 34.
    /// </summary>
    public int LoaderSize
    {
        get { return (int)(attribute.loaderSize * (1 + buffAttribute.loaderSizePer + InnateManager.Load)); }
    }
    public int CurrentLoaderSize { get { return currentLoaderSize; } }

    /// <summary>
    /// Sets the shoot animation's speed so that one play of the clip lasts CDTime; a 1 second clip
    /// with CDTime 0.25 plays at speed 4. It then calls the subclass hook, which can resize pools
    /// from the new cooldown.
    /// </summary>
    public virtual void ChangeCDTime()
    {
        AnimationClip clip = this.GetComponent<PlayerAnimation>().shoot;
        this.animation[clip.name].speed = clip.length / CDTime;

        ExpandSpawner(0);
    }

    public void hideGun()
    {
        if (gunTransforms == null)
        {
            return;
        }

        foreach (Transform g in gunTransforms)
        {
            if (g == null)
            {
                continue;
            }
            g.gameObject.hide();
        }
    }

    public void showGun()
    {
        if (gunTransforms == null)
        {
            return;
        }

        foreach (Transform g in gunTransforms)
        {
            if (g == null)
            {
                continue;
            }
            g.gameObject.show();
        }
    }

    /// <summary>
    /// Every spawner except rightGun uses gun transform 0, and rightGun uses 1. weaponGrade indexes
    /// atkRate, dmg and loaderSize, so it must be within their bounds. atkRate serves as both the
    /// cooldown and the multiplier on the character's Atk. For example, dmg 10, Atk 50 and atkRate
    /// 0.2 give a cooldown of 0.2 and 10 + 50 * 0.2 = 20 damage per bullet.
    /// </summary>
    public virtual void InitWeapon(WeaponData iWeaponData, CharacterStatus charState, int weaponGrade)
    {
        if (handGun != null)
        {
            handGun.weapon = this;
            handGun.gunTransformIndex = 0;
            handGun.playerGo = this.gameObject;
        }
        if (shotGun != null)
        {
            shotGun.weapon = this;
            shotGun.gunTransformIndex = 0;
            shotGun.playerGo = this.gameObject;
        }
        if (leftGun != null)
        {
            leftGun.weapon = this;
            leftGun.gunTransformIndex = 0;
            leftGun.playerGo = this.gameObject;
        }

        if (rightGun != null)
        {
            rightGun.weapon = this;
            rightGun.gunTransformIndex = 1;
            rightGun.playerGo = this.gameObject;
        }
        
        Debug.Log("weaponGrade:" + weaponGrade + " weaponData:" + iWeaponData);
        weaponData = iWeaponData;
        attribute.cdTime = weaponData.atkRate[weaponGrade];

        attribute.dmgPerBullet = weaponData.dmg[weaponGrade] + charState.Atk * weaponData.atkRate[weaponGrade];
        attribute.loaderSize = weaponData.loaderSize[weaponGrade];

        attribute.critProb = charState.CritProb;
        attribute.critRate = charState.CritRate;
        attribute.bulletSpeed = weaponData.speed;
        OnReloadComplete();
        Debug.Log("InitWeapon : attribute.bulletSpeed:" + attribute.bulletSpeed + " weaponID:" + weaponData.id + " weaponName:" + weaponData.WeaponName + " cdTime:" + attribute.cdTime);
    }

    /// <summary>
    /// Refills to LoaderSize, so the buffs in effect at reload time decide the magazine size.
    /// </summary>
    public virtual void OnReloadComplete()
    {
        isReloading = false;
        currentLoaderSize = LoaderSize;
    }

    /// <summary>
    /// Plays the Animation on each gun transform that has one; OnStopShooting stops them the same
    /// way.
    /// </summary>
    public virtual void OnStartShooting()
    {
        isOpenFire = true;
        foreach (Transform t in gunTransforms){
            if(t.animation){
				t.animation.Play();
            }
        }
    }

    public virtual void OnStopShooting()
    {
        isOpenFire = false;
        foreach (Transform t in gunTransforms){
        	if(t.animation){
				t.animation.Stop();
            }
        }
    }

    /// <summary>
    /// Rolls a crit with probability CritProb; a crit multiplies DmgPerBullet by CritRate, so 20
    /// damage with CritRate 1.5 deals 30. A false result means the spawner found no free bullet.
    /// </summary>
    protected bool SpawnBullet(BulletSpawner spawner, float warmUpTime = 0, GameObject preBulletGo = null)
    {
        float randomRange = 0;
        Boolean shootSucessFul = true;

        if (weaponData != null)
        {
            randomRange = weaponData.randomRange;
        }

        if (UnityEngine.Random.value < CritProb)
        {
            shootSucessFul = spawner.Spawn(DmgPerBullet * CritRate, randomRange, warmUpTime, weaponData, preBulletGo);
        }
        else
        {
            shootSucessFul = spawner.Spawn(DmgPerBullet, randomRange, warmUpTime, weaponData, preBulletGo);
        }

        return shootSucessFul;
    }

    /// <summary>
    /// Shares the first GunFlashLight among this object's children with each spawner that has none,
    /// and points its lightPanel at the gunFlashLight transform. Spawners call this while their
    /// flashLight is null, so the link is made on first fire; with no GunFlashLight nothing
    /// changes, and the lookup repeats on later shots.
    /// </summary>
    public void refreshGunFlashLight()
    {
        Debug.Log("refreshGunFlashLight");

        GunFlashLight gunFlashLight = GetComponentInChildren<GunFlashLight>();
        if (gunFlashLight == null)
        {
            return;
        }

        if (handGun != null && handGun.flashLight == null)
        {
            handGun.flashLight = gunFlashLight;
            handGun.flashLight.lightPanel = this.gunFlashLight;
            Debug.Log("refreshGunFlashLight handGun : " + gunFlashLight);
        }
        if (shotGun != null && shotGun.flashLight == null)
        {
            shotGun.flashLight = gunFlashLight;
            shotGun.flashLight.lightPanel = this.gunFlashLight;
            Debug.Log("refreshGunFlashLight shotGun : " + gunFlashLight);
        }
        if (leftGun != null && leftGun.flashLight == null)
        {
            leftGun.flashLight = gunFlashLight;
            leftGun.flashLight.lightPanel = this.gunFlashLight;
            Debug.Log("refreshGunFlashLight leftGun : " + gunFlashLight);
        }
        if (rightGun != null && rightGun.flashLight == null)
        {
            rightGun.flashLight = gunFlashLight;
            rightGun.flashLight.lightPanel = this.gunFlashLight;
            Debug.Log("refreshGunFlashLight rightGun : " + gunFlashLight);
        }
    }

    /// <summary>
    /// Does nothing here; ChangeCDTime calls it after the cooldown changes, and subclasses override
    /// it to grow their pools.
    /// </summary>
    protected virtual void ExpandSpawner(int size)
    {
        return;
    }

    protected void PlayFireSoundFX()
    {
        // Component order on gunTransforms[0] matters: the first AudioSource holds the fire clip,
        // and the second, read in PlayReloadSoundFX, holds the reload clip.
        AudioSource audioSource = gunTransforms[0].GetComponents<AudioSource>()[0];
        if (audioSource.clip)
        {
            soundFX.PlayOneShot(audioSource.clip);
        }
    }
	
	/// <summary>
	/// Sets soundFX to loop the fire clip; StopLoopFireSound stops it.
	/// </summary>
	protected void PlayLoopFireSound()
    {
        AudioSource audioSource = gunTransforms[0].GetComponents<AudioSource>()[0];
        Debug.Log("PlayLoopFireSound : " + audioSource);
        if (audioSource.clip)
        {
        	soundFX.loop = true;
            soundFX.Play(audioSource.clip);
        }
    }
	
	public virtual void StartFire(){
		
	}
	
	public virtual void StopFire(Boolean destory = false){
		
	}
	
	protected void StopLoopFireSound(){
		AudioSource audioSource = gunTransforms[0].GetComponents<AudioSource>()[0];
        if (audioSource.clip)
        {
        	soundFX.Stop();
        }
	}

    protected void PlayReloadSoundFX()
    {
        AudioSource audioSource = gunTransforms[0].GetComponents<AudioSource>()[1];
        if (audioSource.clip)
        {
            soundFX.PlayOneShot(audioSource.clip);
        }
    }

    /// <summary>
    /// Pooled bullets are separate scene objects, so each spawner destroys its own pool along with
    /// the weapon.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (handGun != null)
        {
            handGun.Destroy();
        }
        if (shotGun != null)
        {
            shotGun.Destroy();
        }
        if (leftGun != null)
        {
            leftGun.Destroy();
        }
        if (rightGun != null)
        {
            rightGun.Destroy();
        }
    }
}

/// <summary>
/// Applies the inverse of gunHandlePoint's local pose to this transform, so the grip point lands on
/// the parent's origin with the parent's orientation.
/// </summary>
public class WeaponBonding : MonoBehaviour {
	public Transform gunHandlePoint;

    private void Start()
    {
        // The base should be place inverse to the grip point, so when the grip is
        // alligend to the hand the gun itself will be positioned accordingly
        transform.localRotation = Quaternion.Inverse(gunHandlePoint.localRotation);
        // Position is the negated grip offset, turned by the inverse of the grip's local rotation.
        transform.localPosition = -(Quaternion.Inverse(gunHandlePoint.localRotation) * gunHandlePoint.localPosition);
	}
}
