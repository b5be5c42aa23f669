/*
 * Spins the thrown bomb while it moves, and explodes it when its trigger touches anything not
 * tagged "Player". On explosion it spawns the fire prefab just above the road surface and attaches
 * a FireBurn set up from this bomb's fields. It then destroys itself, so it fires only once.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class FireBomb : MonoBehaviour {
    [HideInInspector]
    public float dmg;
    [HideInInspector]
    public GameObject applier;

    public LayerMask dmgMask;
    public float dmgCoeff = 2.5f;
    public GameObject firePrefab;
    public float range = 3;
    public float duration = 2;
    public float baseDmg = 20f;

    // Rotate grenade if the rigidbody is moving
    void FixedUpdate()
    {
        float v2 = rigidbody.velocity.sqrMagnitude;
        if (v2 > 0.1f)
        {
            //转速和速度有关
            transform.RotateAroundLocal(transform.right, v2 * Time.deltaTime);
        }
    }

    // Destory firebomb after it is triggered
    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.tag == "Player") return;

        Vector3 pos = CommonFunction.getRoadPosition(transform.position);
        pos.y += 0.1f;
        GameObject explosion = (GameObject)Instantiate(firePrefab, pos, firePrefab.transform.rotation);
        FireBurn b = explosion.AddComponent<FireBurn>();
        b.dmgMask = this.dmgMask;
        b.applier = this.applier;
        // Spreads the total damage over duration plus one. For example, dmg 0, baseDmg 20 and
        // duration 2 give 20 / 3 ≈ 6.67, used both per second and as the hit value.
        float _dmg = (this.dmg + this.baseDmg) / (this.duration  + 1);
        b.burnDmgPerSec = _dmg;
        b.dmg = _dmg;
        b.range= this.range;
        b.duration = this.duration;
        Destroy(this.gameObject);
    }
}
