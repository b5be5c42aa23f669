/*
 * Places a stationary effect near the player that pulls nearby zombies to it and damages those
 * that arrive, stopping about 9 s after it is enabled. OnEnable picks the landing point, sets it
 * to the main player's height, starts the particles and starts tick; Update pins the object to
 * that point. tick calls attackTick every 0.3 s after a 1 s delay. attackTick claims each zombie
 * in range through belongToStomeBullet, moves it with iTween and applies damage once it is within
 * 0.5 units.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using VelteLix;

public class StomeBullet : Bullet
{
    public GameObject spriteGo;
    private float _startTime;
    public float range=15;

    public float putBulletRange = 5;

    private Vector3 _targetPos = Vector3.zero;

    /// <summary>
    /// Keys are zombies that already have a move under way, so iTween.MoveTo is not restarted every
    /// tick; an entry is removed on arrival, and the map is cleared on enable and disable.
    /// </summary>
    private HashMap _tweenMap = new HashMap();

    private ParticleSystem[] _particles;


    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        // Without playerGo the method returns before base.OnEnable, so no placement, duration or
        // tick is set up.
        if (playerGo == null)
        {
            Debug.Log("Bullet PlayerGo is null");
            return;
        }
        DisableRayBullet = true;
        base.OnEnable();

        // The main player is used only for the target height below.
        GameObject mainPlayer = CommonFunction.getMainPlayer(false);
        _targetPos = transform.position;
        _particles = GetComponentsInChildren<ParticleSystem>();

        // Placement order: the nearest visible zombie in view within putBulletRange. Failing that,
        // the point hit by a ray along the player's facing. Failing that, a point 2 units ahead.
        Ray searchRay = new Ray(transform.position, playerGo.transform.forward);
        //寻找最近的怪
        GameObject zombie = findMinDistanceZombie();
        if (zombie != null)
        {
            _targetPos = zombie.transform.position;
        }
        else
        {
            //沿人的朝向射碰撞线
            RaycastHit hit = new RaycastHit();
            // The ray reaches only putBulletRange.
            if (Physics.Raycast(searchRay, out hit, putBulletRange))
            {
                // Uses the hit point, not the position of the hit object.
                _targetPos = hit.point;
            }
            else
            {
                _targetPos = searchRay.GetPoint(2);
            }
        }
        // The height is always replaced by the main player's, so the effect sits at the player's
        // level however the point was found.
        if (mainPlayer != null)
        {
            _targetPos.y = mainPlayer.transform.position.y;
        }
        transform.position = _targetPos;
        // Used here as the total duration that tick compares against; the overridden Update never
        // decrements it.
        timeCounter = 10;
        _startTime = Time.time;
        _tweenMap.clear();
        // Rotation is reset only after the search, so the 20-degree check in findMinDistanceZombie
        // used the spawn orientation.
        transform.rotation = Quaternion.Euler(Vector3.zero);
        showParticles();
        StartCoroutine(tick());

        Debug.Log("StomeBullet start position:" + transform.position);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        hideParticles();
        _tweenMap.clear();
    }

    /// <summary>
    /// 判断触发范围内最近的怪物,找不到或超出范围，返回null
    /// </summary>
    private GameObject findMinDistanceZombie()
    {
        GameObject[] zombies = FindTag.instance.finds("Zombie");
        List<GameObject> aliveZombies = new List<GameObject>();
        aliveZombies.AddRange(zombies);
        if (aliveZombies.Count == 0)
        {
            return null;
        }
        GameObject go;
        ZombieAIStateController zac;
        SkinnedMeshRenderer smr;
        Vector3 targetPos = Vector3.zero;

        // size is the bullet position that distances and angles are measured from.
        Vector3 size = transform.position;
        float dis;
        float minDis = 1000;
        GameObject nearestZombie = null;
        for (int i = 0, len = aliveZombies.Count; i < len; ++i)
        {
            go = aliveZombies[i];
            if (go == null || !go.activeSelf)
            {
                continue;
            }
            zac = go.GetComponent<ZombieAIStateController>();
            if (zac != null && (zac.CurrentState == ZombieState.UnderGround || zac.CurrentState == ZombieState.DieBlasting || zac.CurrentState == ZombieState.Dying))
            {
                continue;
            }
            //不能是隐身的
            smr = go.GetComponentInChildren<SkinnedMeshRenderer>();
            if (smr != null && smr.enabled == false)
            {
                continue;
            }

            //找到最近的怪
            targetPos = go.transform.position;
            dis = MathUtil.getSimpleDistance(targetPos, size);
            //必须在putbulletRange内
            if (dis > putBulletRange)
            {
                continue;
            }
            //必须在子弹视线范围
            //如果夹角大于某值  => 在子弹视线之外
            if (Vector3.Angle(targetPos - size, transform.forward) > 20)
            {
                continue;
            }
            //找到距离最近的 => 可选择作为子弹下落点
            if (minDis > dis)
            {
                minDis = dis;
                nearestZombie = go;
            }
        }
        return nearestZombie;
    }

    /// <summary>
    /// Keeps the object fixed at the chosen point; no base movement or lifetime countdown runs.
    /// </summary>
    protected override void Update()
    {
        transform.position = _targetPos;
    }

    protected override void OnTriggerEnter(Collider other)
    {
    }

    /// <summary>
    /// attackTick first runs after 1 s and then every 0.3 s, until Time.time passes _startTime +
    /// timeCounter - 1. With timeCounter 10 that is 9 s, when the component disables itself, which
    /// runs OnDisable, and stops the particles. The loop also ends if enabled is turned off
    /// elsewhere.
    /// </summary>
    IEnumerator tick()
    {
        float sizeDelay = 1;
        yield return new WaitForSeconds(sizeDelay);
        while (enabled)
        {
            if (Time.time - _startTime > timeCounter - sizeDelay)
            {
                enabled = false;
                hideParticles();
                yield break;
            }
            attackTick();
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// Each zombie belongs to at most one enabled StomeBullet. A claim held by a disabled one is
    /// dropped. A claim held by another enabled one makes this bullet skip the zombie. Otherwise
    /// the first bullet to find the zombie in range claims it.
    /// </summary>
    private void attackTick()
    {
        GameObject[] zombies = FindTag.instance.finds("Zombie");
        List<GameObject> aliveZombies = new List<GameObject>();
        aliveZombies.AddRange(zombies);
        if (aliveZombies.Count == 0)
        {
            return;
        }
        GameObject go;
        ZombieAIStateController zac;
        Vector3 targetPos = Vector3.zero;
        float dis;
        Vector3 size = transform.position;
        // This local pull speed hides the inherited speed field; tween time is distance / 5, so a
        // zombie 10 units away takes 2 s.
        float speed = 5;
        for (int i = 0, len = aliveZombies.Count; i < len; ++i)
        {
            go = aliveZombies[i];
            if (go == null || !go.activeSelf)
            {
                continue;
            }
            zac = go.GetComponent<ZombieAIStateController>();
            if (zac == null)
            {
                continue;
            }

            if (zac.belongToStomeBullet != null)
            {
                if (zac.belongToStomeBullet.enabled == false)
                {
                    zac.belongToStomeBullet = null;
                }
                if (zac.belongToStomeBullet != null && zac.belongToStomeBullet!=this)
                {
                    continue;
                }
            }

            //不能是土遁之中
            if (zac.CurrentState == ZombieState.UnderGround || zac.CurrentState == ZombieState.DieBlasting || zac.CurrentState == ZombieState.Dying)
            {
                continue;
            }
            
            targetPos = go.transform.position;
            // Range is measured in the XZ plane only, so height differences do not matter.
            dis = MathUtil.distanceXZ(targetPos, size);
            if (dis > range)
            {
                continue;
            }
            
            //锁定，该僵尸
            if (zac.belongToStomeBullet == null)
            {
                // The claim is made only after the state and range checks pass, so zombies out of
                // range stay free for other bullets.
                zac.belongToStomeBullet = this;

            }  
            //删除已经在进行的好友追踪行动
            if (zac.CurrentState == ZombieState.Chasing)
            {
                zac.SetState(ZombieState.Wondering);
            }
            //没有piper往子弹位置行进
            if (dis > 0.5f)
            {
                // Outside 0.5 units the zombie is moved if no move is recorded yet, and turned on
                // every tick; LookAt followed by negating forward leaves it facing away from the
                // bullet.
                if (!_tweenMap.contains(go))
                {
                    _tweenMap.put(go, "Y");
                    iTween.MoveTo(go, size, dis / speed);
                }
                go.transform.LookAt(size);
                go.transform.forward = -go.transform.forward;
                
            }
            else//到达后触发伤害
            {
                // Within 0.5 units the entry is removed, so a new move can start if the zombie is
                // pushed out again, and damage applies on every tick while it stays.
                _tweenMap.remove(go);
                if (bulletInfo != null)
                {
                    VelteLix.DamageManager.instance.applyDamage(go, bulletInfo);
                }
            }
        }
        
    }

    /// <summary>
    /// _particles is filled in OnEnable; null entries are skipped.
    /// </summary>
    private void showParticles()
    {
        if (_particles == null || _particles.Length == 0)
        {
            return;
        }
        ParticleSystem particle;
        for (int i=0;i<_particles.Length;++i)
        {
            particle = _particles[i];
            if (particle == null)
            {
                continue;
            }
            particle.Play();
        }
    }
    /// <summary>
    /// Called both when tick ends and from OnDisable.
    /// </summary>
    private void hideParticles()
    {
        if (_particles == null || _particles.Length == 0)
        {
            return;
        }
        ParticleSystem particle;
        for (int i = 0; i < _particles.Length; ++i)
        {
            particle = _particles[i];
            if (particle == null)
            {
                continue;
            }
            particle.Stop();
        }
    }
}
