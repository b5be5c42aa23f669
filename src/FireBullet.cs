/*
 * Adds no behaviour: each override only calls the Bullet version, so it acts exactly like a plain
 * Bullet.
 */
using UnityEngine;

public class FireBullet : Bullet
{
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
    }
}
