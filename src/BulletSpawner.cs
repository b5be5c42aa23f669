/*
 * Keeps a per-gun pool of pre-instantiated, inactive bullet objects and fires by reactivating one.
 * InitSpawner fills the pool. Spawn takes the first inactive entry, aims it from spawnTrans and
 * places it at the QiangKou child that getQiangKou finds. ExpendBulletObjAmount grows the pool by
 * copying settings from entry 0. The weapon, playerGo and gunTransformIndex fields must be set
 * before InitSpawner, because getQiangKou and bullet setup read them. MultiBulletSpwaner overrides
 * both entry points to fire a fan of bulletNumPerRound bullets per call, and grows the pool itself
 * when too few are idle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using VelteLix;

[Serializable]
public class BulletSpawner
{
    [HideInInspector]
    public string gunName;
    public GameObject bulletPrefab;
    public Transform spawnTrans;
    public GunFlashLight flashLight;
    public Weapon weapon;
    public float lastSpawnerBulletTime;
    public GameObject playerGo;
    public int gunTransformIndex;

    /// <summary>
    /// Lowercased weapon-name prefixes whose bullets get DisableRayBullet set when spawned. They
    /// are compared with the part of WeaponData.modelName before the first underscore.
    /// </summary>
    protected string[] _physicsBulletArray = { "pistol", "shotgun", "submachinegun" };

    /// <summary>
    /// Cached QiangKou children for gun transforms 0 and 1, filled lazily by getQiangKou. The
    /// public properties below let other code set them directly.
    /// </summary>
    protected GameObject _qiangKou1;
    protected GameObject _qiangKou2;

    /// <summary>
    /// Null until the first InitSpawner call; Spawn, bulletSize and ExpendBulletObjAmount read it
    /// without a null check.
    /// </summary>
    private List<GameObject> _bulletInstanceList;
    public List<GameObject> bulletInstanceList
    {
        get { return _bulletInstanceList; }
        set { _bulletInstanceList = value; }
    }

    public GameObject qiangKou1
    {
        get { return _qiangKou1; }
        set { _qiangKou1 = value; }
    }
    public GameObject qiangKou2
    {
        get { return _qiangKou2; }
        set { _qiangKou2 = value; }
    }

    /// <summary>
    /// Returns the cached object for index 0 or 1 when one is present. Otherwise it finds the child
    /// named QiangKou under weapon.gunTransforms[gunTransformIndex] and caches it. It returns null
    /// without caching when weapon is unset or the index is past the end of gunTransforms. Any
    /// index other than 0 is stored in the second slot, but only index 1 reads from it, so index 2
    /// repeats the lookup on every call.
    /// </summary>
    protected GameObject getQiangKou()
    {
        if (_qiangKou1 != null && gunTransformIndex == 0)
        {
            return _qiangKou1;
        }

        if (_qiangKou2 != null && gunTransformIndex == 1)
        {
            return _qiangKou2;
        }

        if (weapon == null)
        {
            return null;
        }

        if (weapon.gunTransforms.Length <= gunTransformIndex)
        {
            return null;
        }


        GameObject qiangKou = weapon.gunTransforms[gunTransformIndex].gameObject.findChild("QiangKou");
        if (gunTransformIndex == 0)
        {
            _qiangKou1 = qiangKou;
        }
        else
        {

            _qiangKou2 = qiangKou;
        }

        return qiangKou;

    }

    /// <summary>
    /// Instantiates size copies of preBulletPrefab, or of bulletPrefab when that is null, and names
    /// them gunName-bullet-i. It copies speed, life time, canKillPlayer and bulletInfo's effect,
    /// dmg and shooter into each Bullet, then leaves them inactive. It returns the new list, or
    /// null when bulletPrefab is unset, even if preBulletPrefab is given.
    /// </summary>
    public virtual List<GameObject> InitSpawner(int size, float bulletSpeed, float bulletLifeTime, string gunName, BulletInfo bulletInfo, bool canKillPlayer, GameObject preBulletPrefab = null, bool destoryOldBullet = true)
    {
        Debug.Log("初始化子弹对象池:" + gunName);

        this.gunName = gunName;

        if (bulletPrefab == null)
        {
            Debug.LogWarning("No Bullet Prefab Attached, gunName:" + gunName);
            return null;
        }


        // When destoryOldBullet is false, the old list is dropped without destroying its objects,
        // so only a caller that kept the earlier returned list can still reach them.
        if (bulletInstanceList != null && destoryOldBullet)
        {
            Debug.Log("子弹池 不是Null");
            foreach (GameObject b in bulletInstanceList)
            {
                MonoBehaviour.Destroy(b);
            }
            bulletInstanceList.Clear();
            Debug.Log("子弹池初始化");
        }

        GameObject bulletInstance;
        Debug.Log("bulletLifeTime:" + bulletLifeTime + "  size:" + size + " gunName:" + gunName);
        GameObject qiangKou = getQiangKou();

        // A new list is made every time, so a list returned by an earlier call stays separate from
        // the pool that Spawn uses next.
        bulletInstanceList = new List<GameObject>();

        for (int i = 0; i < size; i++)
        {        	
            if (preBulletPrefab != null)
            {
                bulletInstance = (GameObject)MonoBehaviour.Instantiate(preBulletPrefab);
            }
            else
            {
                bulletInstance = (GameObject)MonoBehaviour.Instantiate(bulletPrefab);
            }

            bulletInstance.transform.position = qiangKou.transform.position;
            bulletInstance.transform.rotation = spawnTrans.transform.rotation;
            bulletInstance.name = gunName + "-bullet-" + i;
            Bullet bulletScript = bulletInstance.GetComponent<Bullet>();
            // Such objects stay in the scene as instantiated but are never added, so the pool can
            // end up shorter than size.
            if (bulletScript == null)
            {
                Debug.Log("bulletScript is null, bulletInstance.name:" + bulletInstance.name);
                continue;
            }

            bulletScript.speed = bulletSpeed;
            bulletScript.lifeTime = bulletLifeTime;
            bulletScript.canKillPlayer = canKillPlayer;


            bulletScript.bulletInfo.effect = bulletInfo.effect;
            bulletScript.bulletInfo.dmg = bulletInfo.dmg;
            bulletScript.bulletInfo.shooter = bulletInfo.shooter;

            if (weapon != null && weapon.gunTransforms != null)
            {
                bulletScript.gunTransforms = weapon.gunTransforms;
            }

            if (playerGo != null)
            {
                bulletScript.playerGo = playerGo;
            }

            // Inactive marks an entry as free; Spawn only picks entries whose activeSelf is false,
            // so an entry returns to use only after something deactivates it.
            bulletInstance.SetActive(false);

            bulletInstanceList.Add(bulletInstance.gameObject);
        }

        return bulletInstanceList;
    }

    /// <summary>
    /// Fires one bullet from the first inactive entry and returns true; if every entry is active it
    /// returns false. Rotation is spawnTrans plus a random yaw in [-randomRange, randomRange]
    /// degrees. Position is the QiangKou position pushed forward by speed times warmUpTime, so
    /// speed 20 and warmUpTime 0.05 start the bullet 1 unit ahead. dmg replaces the pooled damage
    /// only when it is above zero.
    /// </summary>
    public virtual bool Spawn(float dmg, float randomRange = 0, float warmUpTime = 0, WeaponData iWeaponData = null, GameObject preBulletGo = null)
    {
        GameObject bulletInstance;
        GameObject qiangKou;

        Boolean shootSucessFul = false;

        // Recorded on every call, even when no bullet is free.
        lastSpawnerBulletTime = Time.time;

        qiangKou = getQiangKou();

        if (flashLight == null && weapon != null)
        {
            weapon.refreshGunFlashLight();
        }

        // Empty when no WeaponData is given, and empty matches none of _physicsBulletArray.
        string weaponName = string.Empty;
        if (iWeaponData != null)
        {
            weaponName = iWeaponData.modelName.chgSpace();
            weaponName = weaponName.Split('_')[0].chgSpace();
            weaponName = weaponName.ToLower();
        }

        for (int i = 0; i < bulletInstanceList.Count; i++)
        {
            bulletInstance = bulletInstanceList[i];
            if (!bulletInstance.activeSelf)
            {
                shootSucessFul = true;
                // preBulletGo is fired in place of the free entry, and only when some entry is
                // free; the entry that was found stays inactive.
                if (preBulletGo != null)
                {
                    bulletInstance = preBulletGo;
                }

                bulletInstance.transform.rotation = spawnTrans.transform.rotation;

                if (randomRange > 0)
                {
                    bulletInstance.transform.rotation *= Quaternion.AngleAxis(UnityEngine.Random.Range(-randomRange, randomRange), Vector3.up);
                }

                Bullet bulletScript = bulletInstance.GetComponent<Bullet>();
                bulletScript.bulletInfo.weaponData = iWeaponData;
                if (weapon != null && weapon.gunTransforms != null)
                {
                    bulletScript.gunTransforms = weapon.gunTransforms;
                }

                if (playerGo != null)
                {
                    bulletScript.playerGo = playerGo;
                }

                bulletInstance.transform.position = qiangKou.transform.position + bulletInstance.transform.forward * bulletScript.speed * warmUpTime;

                if (dmg > 0)
                {
                    bulletScript.bulletInfo.dmg = dmg;
                }

                // Only sets the flag on a match and never clears it here, so a pooled bullet keeps
                // a true value from an earlier shot.
                for (int j = 0; j < _physicsBulletArray.Length; j++)
                {
                    if (_physicsBulletArray[j] == weaponName)
                    {
                        bulletScript.DisableRayBullet = true;
                    }
                }
                bulletScript.enabled = true;


                // Every field is set before activation, so any enable callbacks on the Bullet
                // already see this shot's values.
                bulletInstance.SetActive(true);

                if (flashLight != null)
                {
                    flashLight.Flash();

                }
                if (preBulletGo != null)
                {
                    return shootSucessFul;
                }

                return shootSucessFul;
            }
        }

        return shootSucessFul;
    }

    // 每次扩充，都是使用第0个子弹
    public int bulletSize
    {
        get { return bulletInstanceList.Count; }
    }

    /// <summary>
    /// Grows the pool to newSize and never shrinks it. New objects always come from bulletPrefab
    /// and copy speed, life time, canKillPlayer and bulletInfo fields from entry 0, so the pool
    /// must already hold at least one entry with a Bullet component.
    /// </summary>
    public void ExpendBulletObjAmount(int newSize)
    {
        GameObject qiangKou = getQiangKou();

        if (newSize > bulletInstanceList.Count)
        {
            int expendSize = newSize - bulletInstanceList.Count;
            Bullet bulletScript = bulletInstanceList[0].GetComponent<Bullet>();

            for (int i = 0; i < expendSize; i++)
            {
                GameObject bulletInstance = (GameObject)MonoBehaviour.Instantiate(bulletPrefab);
                bulletInstance.transform.position = qiangKou.transform.position;
                bulletInstance.transform.rotation = spawnTrans.transform.rotation;
                bulletInstance.name = gunName + "-bullet-" + (bulletInstanceList.Count + i);
                Bullet bulletScriptTemp = bulletInstance.GetComponent<Bullet>();
                bulletScriptTemp.speed = bulletScript.speed;
                bulletScriptTemp.lifeTime = bulletScript.lifeTime;
                bulletScriptTemp.canKillPlayer = bulletScript.canKillPlayer;


                bulletScriptTemp.bulletInfo.effect = bulletScript.bulletInfo.effect;
                bulletScriptTemp.bulletInfo.dmg = bulletScript.bulletInfo.dmg;
                bulletScriptTemp.bulletInfo.shooter = bulletScript.bulletInfo.shooter;

                if (weapon != null && weapon.gunTransforms != null)
                {
                    bulletScriptTemp.gunTransforms = weapon.gunTransforms;
                }

                if (playerGo != null)
                {
                    bulletScriptTemp.playerGo = playerGo;
                }

                bulletInstance.SetActive(false);

                bulletInstanceList.Add(bulletInstance.gameObject);
            }
        }
    }

    /// <summary>
    /// Destroys every pooled object and empties the list; a later InitSpawner call builds a new
    /// pool.
    /// </summary>
    public void Destroy()
    {
        if (bulletInstanceList != null)
        {
            foreach (GameObject b in bulletInstanceList)
            {
                MonoBehaviour.Destroy(b);
            }
            bulletInstanceList.Clear();
        }
    }
}

/// <summary>
/// Fires a fan of bulletNumPerRound bullets per Spawn call, spread evenly across angleRange degrees
/// of yaw.
/// </summary>
[Serializable]
public class MultiBulletSpwaner : BulletSpawner
{
    public int bulletNumPerRound;
    public float angleRange;
    private float angleInterval;

    /// <summary>
    /// Clamps bulletNumPerRound to at least 2 so the divisor stays positive, then sets the step
    /// between bullets. For example, angleRange 30 with 4 bullets gives 10 degrees, firing at -15,
    /// -5, 5 and 15. angleRange and bulletNumPerRound must be set before this call, because later
    /// changes do not update angleInterval.
    /// </summary>
    public override List<GameObject> InitSpawner(int size, float bulletSpeed, float bulletLifeTime, string gunName, BulletInfo bulletInfo, bool canKillPlayer, GameObject preBulletPrefab = null, bool destoryOldBullet = true)
    {
        if (bulletNumPerRound < 2)
        {
            bulletNumPerRound = 2;
        }

        angleInterval = angleRange / (bulletNumPerRound - 1);
        Debug.Log("bulletLifeTime:" + bulletLifeTime + " gunName:" + gunName);
        return base.InitSpawner(size, bulletSpeed, bulletLifeTime, gunName, bulletInfo, canKillPlayer, preBulletPrefab, destoryOldBullet);
    }

    /// <summary>
    /// Walks the pool and activates free entries, one per fan angle, until bulletNumPerRound have
    /// fired, then returns true. Bullets start at spawnTrans rather than QiangKou, moved along the
    /// turned forward by a random 0.5 to 2.3 units. Speed comes from WeaponData when it is given.
    /// With preBulletGo, only that one object fires and false is returned.
    /// </summary>
    public override bool Spawn(float dmg, float randomRange = 0, float warmUpTime = 0, WeaponData iWeaponData = null, GameObject preBulletGo = null)
    {
        int bulletSpawnFlag = 0;
        GameObject bulletInstance;
        GameObject qiangKou;

        float rotY = -angleRange * 0.5f;

        Boolean shootSucessFul = false;

        string weaponName = string.Empty;
        if (iWeaponData != null)
        {
            weaponName = iWeaponData.modelName.chgSpace();
            weaponName = weaponName.Split('_')[0].chgSpace();
            weaponName = weaponName.ToLower();
        }

        if (flashLight == null && weapon != null)
        {
            weapon.refreshGunFlashLight();
        }

        qiangKou = getQiangKou();

        for (int i = 0; i < bulletInstanceList.Count; i++)
        {
            bulletInstance = bulletInstanceList[i];
            if (!bulletInstance.activeSelf)
            {
                if (preBulletGo != null)
                {
                    bulletInstance = preBulletGo;
                }

                bulletInstance.transform.position = spawnTrans.position;
                Quaternion yQuaternion = Quaternion.AngleAxis(rotY, Vector3.up);
                bulletInstance.transform.rotation = spawnTrans.rotation * yQuaternion;
                bulletInstance.transform.position = bulletInstance.transform.position + yQuaternion * spawnTrans.forward * MathUtil.random(0.5f, 2.3f);

                bulletInstance.SetActive(true);
                Bullet bulletScript = bulletInstance.GetComponent<Bullet>();

                for (int j = 0; j < _physicsBulletArray.Length; j++)
                {
                    if (_physicsBulletArray[j] == weaponName)
                    {
                        bulletScript.DisableRayBullet = true;
                    }
                }
                bulletScript.enabled = true;
                bulletScript.bulletInfo.weaponData = iWeaponData;
                if (weapon != null && weapon.gunTransforms != null)
                {
                    bulletScript.gunTransforms = weapon.gunTransforms;

                }

                if (playerGo != null)
                {
                    bulletScript.playerGo = playerGo;
                }

                if (iWeaponData != null)
                {
                    bulletScript.speed = iWeaponData.speed;
                }

                if (dmg > 0)
                {
                    bulletScript.bulletInfo.dmg = dmg;
                }


                if (flashLight != null)
                {
                    flashLight.Flash();

                }
                bulletSpawnFlag++;
                rotY += angleInterval;

                if (preBulletGo != null)
                {
                    return shootSucessFul;
                }
            }

            // Checked after every entry, free or not, so the loop stops right after the last
            // needed bullet.
            if (bulletSpawnFlag == bulletNumPerRound)
            {
                shootSucessFul = true;
                break;
            }
        }

        // When fewer free entries existed than needed, the ones found have already fired. The pool
        // then grows by one round for later calls, and this shot is not retried.
        if (!shootSucessFul)
        {
            Debug.Log("扩充子弹数量:" + bulletSize);
            int curBulletSize = this.bulletSize;
            this.ExpendBulletObjAmount(curBulletSize + bulletNumPerRound);
        }
        return shootSucessFul;
    }
}
