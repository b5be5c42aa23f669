/*
 * Flies straight and explodes when its lifetime runs out or when it touches a collider that is
 * neither ignored nor tagged Player. The explosion spawns sparkelPrefab on the road surface with
 * an ExplosionDmg that carries the bullet's damage and layers. OnEnable and OnTriggerEnter are
 * declared without override and do not call the Bullet versions, so neither the camera roll nor
 * the raycast path runs.
 */
using UnityEngine;

public class RocketBullet : Bullet
{
    public ParticleEmitter smoke;
    public bool shakeCamera = true;
    private void Start()
    {
        Debug.Log("RocketBullet start : " + gameObject.name);
        canPenetrate = false;
    }

    void OnEnable()
    {
        if (smoke != null)
        {
            smoke.Emit();
        }
        timeCounter = lifeTime;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (smoke != null)
        {
            smoke.emit = false;
            smoke.ClearParticles();
        }
    }

    protected override void Update()
    {
        if (timeCounter <= 0)
        {
            Blast();
        }
        timeCounter -= Time.deltaTime;
        transform.position += transform.forward * Time.deltaTime * speed;
    }

    /// <summary>
    /// The enabled check lets the blast happen only once, even if a trigger arrives after the
    /// time-out; setting enabled false also runs OnDisable, which stops the smoke.
    /// </summary>
    void Blast()
    {
        if (!enabled)
        {
            return;
        }
        enabled = false;
        Vector3 pos = CommonFunction.getRoadPosition(transform.position);
        // The explosion is placed 0.1 above the road point found below the rocket.
        pos.y = pos.y + 0.1f;        
        GameObject sparkelObj = (GameObject)Instantiate(sparkelPrefab, pos, Quaternion.identity);
        ExplosionDmg dmg = sparkelObj.AddComponent<ExplosionDmg>();
        dmg.dmgInfo = new BuffDmgInfo(bulletInfo.dmg, bulletInfo.effect, bulletInfo.shooter, DamageType.Weapon, 0);
        dmg.dmgObjectLayer = damageObjectLayer;
    }

    void OnTriggerEnter(Collider other)
    {
        if (shakeCamera)
        {
            VelteLix.GameUtil.damagableItemDestoryShakeCamera();
        }
        // Player-tagged colliders neither set off the blast nor take direct damage, though the
        // camera shake above has already run.
        if (other.gameObject.tag == "Player")
        {
            return;
        }
        int hitLayer = 1 << other.gameObject.layer;
        if ((hitLayer & ignoreLayers.value) == 0)
        {
            Blast();
        }
        // Direct damage is separate from the blast, with effect 1 and DamageType.Other, and
        // applies whenever the layer is in damageObjectLayer, even if that layer is also ignored
        // and no blast happened.
        if ((damageObjectLayer.value & hitLayer) > 0)
        {
            BuffDmgInfo rDmg = new BuffDmgInfo(bulletInfo.dmg, 1, bulletInfo.shooter, DamageType.Other, 0);
            VelteLix.DamageManager.instance.applyDamage(other.gameObject, rDmg);
        }
    }
}
