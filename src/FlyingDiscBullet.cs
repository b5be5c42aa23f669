/*
 * A disc that flies level, spins its sprite and either passes through several damageable targets
 * or bounces off other surfaces. OnEnable forces the trigger path and sets a 10 s life, or 2 s
 * without hitBack. OnTriggerEnter counts damageable hits and reflects the flight direction off
 * anything else, using a fresh raycast.
 */
using UnityEngine;

public class FlyingDiscBullet : Bullet
{
    public float rotationSpeed = 3;

    /// <summary>
    /// Number of damageable hits allowed before the disc stops; earlier hits call triggerEvent with
    /// destory false. Without hitBack the count starts at 1, so colliderCount 2 stops the disc on
    /// its first hit.
    /// </summary>
    public int colliderCount = 1;

    public bool hitBack = true;

    public GameObject spriteGo;

    private int _currentColliderCount = 0;

    private Vector3 _srcPos = Vector3.zero;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        DisableRayBullet = true;
        base.OnEnable();
        timeCounter = 10;
        _currentColliderCount = 0;

		// Pitch and roll are cleared and only yaw is kept, so the disc travels level; this also
		// undoes the camera roll applied in base.OnEnable.
		Vector3 e= transform.rotation.eulerAngles;
		e.x=e.z=0;
		transform.rotation= Quaternion.Euler(e);

        _srcPos = transform.position;
        if(!hitBack)
        {
            _currentColliderCount = 1;
            timeCounter = 2;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

    }

    protected override void Update()
    {
        base.Update();
        if (spriteGo!=null)
        {
            spriteGo.transform.localEulerAngles = new Vector3(0, spriteGo.transform.localEulerAngles.y + Time.deltaTime * rotationSpeed, 0);
        }
    }

    protected override void OnTriggerEnter(Collider other)
    {
        int hitLayer = 1 << other.gameObject.layer;
        if ((hitLayer & ignoreLayers.value) > 0)
        {
            return;
        }
        if ((damageObjectLayer.value & hitLayer) > 0)
        {
            _currentColliderCount++;
            if (colliderCount <= _currentColliderCount)
            {
                triggerEvent(other, true);
            }
            else
            {
                triggerEvent(other, false);
            }
        }
        else
        {
            if (hitBack)
            {
                // The bounce ray starts up to 2 units back toward the last bounce point, or the
                // start point, so it begins outside the surface just touched. After 5 units of
                // travel it starts 2 units back; after 1.5 units it starts at that point itself.
                float dis = Vector3.Distance(_srcPos, transform.position);
                float maxDis = 2;
                if (dis >= maxDis)
                {
                    dis = maxDis;
                }
                Ray newSrcRay = new Ray(transform.position, _srcPos - transform.position);
                Vector3 newSrcPos = newSrcRay.GetPoint(dis);

                Ray ray = new Ray(newSrcPos, transform.forward);
                RaycastHit hit = new RaycastHit();
                // If the ray hits nothing, the disc keeps its course and still shows a spark.
                if (!Physics.Raycast(ray, out hit))
                {
                    return;
                }
                // The reflected direction is flattened to yaw only, like in OnEnable, and becomes
                // the new reference point for the next bounce.
                Vector3 dir = Vector3.Reflect(transform.forward, hit.normal);
                transform.forward = dir;

				Vector3 e= transform.rotation.eulerAngles;
				e.x=e.z=0;
				transform.rotation= Quaternion.Euler(e);

                _srcPos = transform.position;

            }
            ShowSparkle();
        }
    }
}
