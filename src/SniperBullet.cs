/*
 * An instant beam: a LineRenderer stretches 50 units from the gun's QiangKou child along its
 * negative forward axis, and shortly after, every eligible Zombie or DamagableItem near that line
 * takes damage. OnEnable needs playerGo and a QiangKou child under gunTransforms[0]; without them
 * it disables itself. waitForDestory splits a 0.05 s window into the damage check at 0.015 s and
 * the end at 0.05 s, while Update redraws the beam every frame so it follows the gun. Physics
 * triggers are ignored.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using VelteLix;

public class SniperBullet : Bullet
{
    private LineRenderer _lineRender;
    private Vector3 _endPosition;
    private GameObject _qiangKou;
    /// <summary>
    /// Sets the length of the drawn beam only; the hit test in hitZombie has no distance limit.
    /// </summary>
    private float _maxDistance = 50f;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        if (playerGo == null)
        {
            Debug.Log("SniperBullet PlayerGo is null");
            enabled = false;
            return;
        }
        DisableRayBullet = true;
        base.OnEnable();
        _qiangKou = VelteLix.GameObjectUtil.findChild(gunTransforms[0].gameObject, "QiangKou");
        if (_qiangKou == null)
        {
            Debug.Log("SniperBullet QiangKou is null, gunTransforms: " + gunTransforms[0].name);
            enabled = false;
            return;
        }
        refreshPosition();
        StartCoroutine(waitForDestory());
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    IEnumerator waitForDestory()
    {
        float delay = 0.05f;
        yield return new WaitForSeconds(delay * 0.3f);
        hitZombie();
        yield return new WaitForSeconds(delay * 0.7f);
        if (_lineRender != null)
        {
            _lineRender.enabled = false;
        }
        enabled = false;
    }

    private void refreshPosition()
    {
        // QiangKou's negative forward axis is the firing direction for both the beam and the hit
        // test.
        Ray dwad = new Ray(_qiangKou.transform.position, -_qiangKou.transform.forward);
        _endPosition = dwad.GetPoint(_maxDistance);
        _lineRender = GetComponent<LineRenderer>();
        _lineRender.enabled = true;
        _lineRender.SetPosition(0, _qiangKou.transform.position);
        _lineRender.SetPosition(1, _endPosition);
    }

    /// <summary>
    /// A target counts as hit when its angle to the firing direction is at most 90 degrees and it
    /// lies within 3 units of the firing line, measured as sin(angle) times distance. For example,
    /// a target 10 units away at 15 degrees is 2.59 off the line and is hit; at 20 degrees it is
    /// 3.42 off and is skipped. One shot can hit many targets.
    /// </summary>
    private void hitZombie()
    {
        
        GameObject[] zombies = null;
        GameObject[] zombies2 = null;
        List<GameObject> myZombie = null;
        float hitspace = 3f;
        { 
            //find zombies
            zombies = FindTag.instance.finds("Zombie");
            zombies2 = FindTag.instance.finds("DamagableItem");
            myZombie = new List<GameObject>();
            myZombie.AddRange(zombies);
            myZombie.AddRange(zombies2);
        }
        {
            GameObject zombie;
            for (int i = 0, len = myZombie.Count;i<len;++i)
            {
                zombie = myZombie[i];
                if (zombie == null || !zombie.activeSelf)
                {
                    continue;
                }

                {
                    ZombieAIStateController zombieStatus = zombie.GetComponent<ZombieAIStateController>();
                    if(zombieStatus != null && (zombieStatus.CurrentState == ZombieState.UnderGround || zombieStatus.CurrentState ==ZombieState.DieBlasting || zombieStatus.CurrentState == ZombieState.Dying))
                    {
                        continue;
                    }

                }


                {
                    // Targets whose skinned renderer is disabled are treated as hidden and
                    // skipped.
                    SkinnedMeshRenderer smr = zombie.GetComponentInChildren<SkinnedMeshRenderer>();
                    if(smr!=null&&!smr.enabled)
                    {
                        continue;
                    }
                }
                
                // cal direction
                float angle = Mathf.Acos(Vector3.Dot(-_qiangKou.transform.forward.normalized, (zombie.transform.position - _qiangKou.transform.position).normalized)) * Mathf.Rad2Deg;
                if(angle > 90)
                {
                    continue;
                }

                //sin calculation
                //height = sin(angle) * distance
                float distance = Vector3.Distance(zombie.transform.position, _qiangKou.transform.position);
                float height = Mathf.Sin(angle / 180f * Mathf.PI) * distance;

                if (height > hitspace)
                {
                    continue;
                }

                // Damage goes through DamageManager, so it is added to any other damage this
                // target gets before the next tick.
                VelteLix.DamageManager.instance.applyDamage(zombie, bulletInfo);
            }
        }
        
    }

    protected override void Update()
    {
        refreshPosition();
    }

    /// <summary>
    /// Left empty so physics contacts never damage or stop the beam.
    /// </summary>
    protected override void OnTriggerEnter(Collider other)
    {
    }
}
