/*
 * Moves a projectile straight along its forward axis, counts down its lifetime and reacts to hits
 * by spawning an effect and passing damage to DamageManager. When enabled it picks one of two hit
 * paths. Fast bullets whose damage layers leave out both player layers switch their collider off,
 * raycast once and schedule a delayed OnTriggerEnter for the estimated arrival time. All others
 * keep the collider on and wait for physics triggers. Both paths end in triggerEvent, which
 * filters out the shooter and ignored layers and decides whether the bullet stops; subclasses
 * override the Unity callbacks and reuse triggerEvent, ShowSparkle and ShowBloodSpray.
 */
using System.Collections;
using System.Collections.Generic;
using VelteLix;
using UnityEngine;

/// <summary>
/// Damage payload handed to DamageManager.applyDamage, which adds up dmg over repeated hits on one
/// target and keeps the latest shooter, direction, effect and weaponData.
/// </summary>
[System.Serializable]
public class BulletInfo
{
    public float dmg;

    public GameObject shooter;

    public Vector3 direction;

    public int effect;

    public WeaponData weaponData;
}

public class Bullet : MonoBehaviour
{
    public BulletKind bulletKind = BulletKind.Bullet;

    public GameObject playerGo = null;

    public float speed;

    public float lifeTime;
    // 是否可以穿透
    public bool canPenetrate;

    public BulletInfo bulletInfo;

    /// <summary>
    /// Hits on these layers take damage; if the mask includes otherPlayer or myPlayer, OnEnable
    /// forces the trigger path instead of the raycast path.
    /// </summary>
    public LayerMask damageObjectLayer;

    public GameObject sparkelPrefab;
    public GameObject bloodSprayPrefab;
    public Transform[] gunTransforms;

    /// <summary>
    /// Remaining lifetime in seconds; Update decrements it, and subclasses overwrite it after
    /// base.OnEnable to set their own durations.
    /// </summary>
    protected float timeCounter;
    /// <summary>
    /// A hit on any of these layers is dropped before any effect or damage.
    /// </summary>
    public LayerMask ignoreLayers;
    public bool canKillPlayer = false;
    /// <summary>
    /// When set and a first child exists, Update turns that child toward the main camera every
    /// frame.
    /// </summary>
    public bool billbroad = false;
    public bool destroyOnHit = false;

    protected RaycastHit rayBulletHit=new RaycastHit();
    public bool DisableRayBullet = false;

    private GameObject sparkelObj;
    private GameObject bloodSprayObj;

    /// <summary>
    /// Filled in Awake; Update switches these renderers only when the on-screen state flips,
    /// checking at most once per 0.1 s.
    /// </summary>
    private MeshRenderer[] _meshRenderArray = null;
    private float _lastCheckInScreenTime = 0;
    private bool _isShow = true;

    private Transform _child1 = null;

    protected virtual void Awake()
    {
        _meshRenderArray = GetComponentsInChildren<MeshRenderer>();
        VelteLix.GameObjectUtil.staticGameObject(gameObject);
    }

    private Vector3 _startPostion = Vector3.zero;

    protected virtual void OnEnable()
    {
        // An infinite lifetime is replaced by 0.5 s so the countdown in Update can reach zero.
        if (float.IsInfinity(lifeTime))
        {
            lifeTime = 0.5f;
        }
        timeCounter = lifeTime;
        // Rolls the bullet about its forward axis by atan(-x/y) of the camera's forward in local
        // space, which brings that vector's local x to zero. For example, local (1, 1, z) gives
        // -45 degrees and becomes (0, 1.41, z) after the roll.
        Vector3 pos = transform.InverseTransformDirection(Camera.mainCamera.transform.forward);
        float angle = Mathf.Rad2Deg * Mathf.Atan(-pos.x / pos.y);
        // NaN comes from 0/0 when the camera forward has neither local x nor y, and is treated as
        // no roll.
        if (float.IsNaN(angle))
        {
            angle = 0;
        }
        Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
        transform.rotation =transform.rotation* q;
        // Taken after the roll, which leaves forward unchanged because it turns about the forward
        // axis.
        bulletInfo.direction = transform.forward;
        _startPostion = transform.position;
        if (transform.childCount > 0)
        {
            _child1 = transform.GetChild(0);
        }

        // Bullets that can damage either player layer always use the collider path.
        int cldLayerHit = 1 << LayerMask.NameToLayer("otherPlayer");
        int cldLayerHit2 = 1 << LayerMask.NameToLayer("myPlayer");
        if ((cldLayerHit & damageObjectLayer.value) > 0 || (cldLayerHit2 & damageObjectLayer.value) > 0)
        {
            DisableRayBullet = true;
        }

        // On the raycast path the collider is switched off and the rigidbody put to sleep, so
        // physics triggers do not report the same hit a second time alongside the delayed call.
        if (speed >= VelteLix.GameConstants.RayBulletMinSpeed && !DisableRayBullet)
        {
            if (collider != null)
            {
                collider.enabled = false;
            }
            if (rigidbody != null)
            {
                rigidbody.Sleep();
            }
            //估算击中时间
            float timeCounter1 = timeCounter;
            // If nothing is hit, the delay stays at the full lifetime and the coroutine ends
            // without calling OnTriggerEnter.
            rayBulletHit = CommonFunction.GetBulletHit(transform.position, transform.forward,true);
            if (rayBulletHit.transform != null)
            {
                //这里要向后移动一点，要不然会被僵尸的boxcollider卡主，走不掉

                float v = 0.8f;  //向子弹反方向移动距离

                // The delay is the XZ distance to the hit point, minus the 0.8 back-off, divided
                // by speed. For example, a hit 20.8 units away at speed 100 fires after 0.2 s; a
                // hit closer than 0.8 gives a non-positive wait.
                float dis = VelteLix.MathUtil.distanceXZ(rayBulletHit.point, transform.position);
                dis -= v;
                timeCounter1 = dis / (speed);
            }
            StartCoroutine(RayBulletTriggerEnter(rayBulletHit, timeCounter1));
        }
        else
        {
            if (collider != null)
            {
                collider.enabled = true;
            }
        }
    }

    /// <summary>
    /// Replays the stored hit as if the collider had entered the trigger after the estimated flight
    /// time; no new raycast is made before the call.
    /// </summary>
    protected IEnumerator RayBulletTriggerEnter(RaycastHit rayBulletHit,float triggerTime)
    {
        yield return new WaitForSeconds(triggerTime);
        if (rayBulletHit.transform != null)
        {
            OnTriggerEnter(rayBulletHit.collider);
        }
    }

    /// <summary>
    /// Reached when enabled is set false on a hit or a time-out; the GameObject is either
    /// deactivated or destroyed, depending on destroyOnHit.
    /// </summary>
    protected virtual void OnDisable()
    {
        if (!destroyOnHit)
        {
            gameObject.SetActive(false);
        }
        else
        {
            GameObject.Destroy(gameObject);
        }
    }

    /// <summary>
    /// Once the countdown reaches zero the component disables itself, which runs OnDisable.
    /// Movement is a plain forward translation at speed units per second.
    /// </summary>
    protected virtual void Update()
    {
        if (timeCounter <= 0)
        {
            enabled = false;
        }
        timeCounter -= Time.deltaTime;
        transform.position += transform.forward * Time.deltaTime * speed;
        if (billbroad && null!=_child1)
        {
            _child1.LookAt(Camera.mainCamera.transform);
        }
        // Visibility is checked every 0.1 s rather than every frame, and renderers are touched
        // only when the state changes.
        if (Time.time - _lastCheckInScreenTime > 0.1f)
        {
            _lastCheckInScreenTime = Time.time;
            bool show = VelteLix.GameUtil.isInScreen(transform);
            if (_isShow != show)
            {
                _isShow = show;
                for (int i = 0; i < _meshRenderArray.Length; ++i)
                {
                    _meshRenderArray[i].enabled = show;
                }
            }
        }
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        triggerEvent(other, true);
    }

    /// <summary>
    /// destory says whether a hit may end a non-penetrating bullet; FlyingDiscBullet passes false
    /// for hits before its last allowed one. Damage applies when the layer is in damageObjectLayer,
    /// or when canKillPlayer is set and the target is on otherPlayer.
    /// </summary>
    protected void triggerEvent(Collider other, bool destory)
    {
        if (other.gameObject == bulletInfo.shooter)
        {
            return;
        }
        int hitLayer = 1 << other.gameObject.layer;
        if ((hitLayer & ignoreLayers.value) > 0)
        {
            return;
        }
        if (canPenetrate == false && destory)
        {
            enabled = false;
        }

        if ((damageObjectLayer.value & hitLayer) > 0 ||
            (canKillPlayer && other.gameObject.layer == LayerMask.NameToLayer("otherPlayer")))
        {
            // damagableItem targets get sparks; every other damaged target gets blood.
            if(other.gameObject.layer!= LayerMask.NameToLayer("damagableItem"))
                ShowBloodSpray();
            else
                ShowSparkle();

            VelteLix.DamageManager.instance.applyDamage(other.gameObject, bulletInfo);
        }
        else
        {
            // A hit on a layer that takes no damage ends the bullet whenever destory is true, even
            // if canPenetrate is set.
            ShowSparkle();
            if (destory)
            {
                enabled = false;
            }
        }
    }

    protected virtual void ShowSparkle()
    {
        // The timestamp in GameData is shared by all bullets, so at most one spark appears per 0.3
        // s however many bullets hit.
        if (Time.time - VelteLix.GameData.lastShowBulletSparkleTime > 0.3f)
        {
            VelteLix.GameData.lastShowBulletSparkleTime = Time.time;
            // The spark faces back along the bullet's path.
            sparkelObj = Instantiate(sparkelPrefab, transform.position, Quaternion.LookRotation(-transform.forward)) as GameObject;
            sparkelObj.AddComponent<DestroyInTime>();
            VelteLix.GameObjectUtil.staticGameObject(sparkelObj);
        }
    }

    protected virtual void ShowBloodSpray()
    {
        if (Time.time - VelteLix.GameData.lastShowBulletBloodTime > 0.3f)
        {
            VelteLix.GameData.lastShowBulletBloodTime = Time.time;
            bloodSprayObj = Instantiate(bloodSprayPrefab, transform.position, bloodSprayPrefab.transform.rotation) as GameObject;
            bloodSprayObj.AddComponent<DestroyInTime>();
            VelteLix.GameObjectUtil.staticGameObject(bloodSprayObj);
        }
    }
}
