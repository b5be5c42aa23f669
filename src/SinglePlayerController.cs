/*
 * Turns player input and game events into calls on Controller, and auto-aims this character's
 * shooting. A repeating timer started in OnEnable runs MoveFaceControlMethod. That method scores
 * each active object tagged Zombie or DamagableItem by distance and by angle from faceDirPriority,
 * checks line of fire with a raycast, and sends the chosen direction through
 * Controller.SyncShootDir. The fire property switches the Weapon component on or off. For the main
 * player, fire either aims at once or starts _fireReleaseTimer, whose tick clears the shoot
 * direction. playTryOutGun forces firing for about four seconds, and tryGunTick ends it.
 */
using VelteLix;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class SinglePlayerController : PlayerController
{
    /// <summary>
    /// MoveFaceControlMethod does nothing unless this is true. playTryOutGun sets it and tryGunTick
    /// clears it.
    /// </summary>
    public bool enableAutoMoveFaceDir;
    private bool _fire;
    /// <summary>
    /// True when the last scan found a target and sent its direction. When it is false, the main
    /// player falls back to the forward or face direction at the end of MoveFaceControlMethod.
    /// </summary>
    private bool _isShoot;
    /// <summary>
    /// Reloaded from PlayerStoreData on every scan, and forced true for players that are not main.
    /// It chooses which weight formula is used.
    /// </summary>
    private bool _autoFire = true;

    private Weapon _weapon;
    private PlayerAnimation _playerAnimation;

    private float _tryGunStartTime;

    private VelteLix.Timer _timer;

    /// <summary>
    /// Started whenever the main player's fire goes false. On its first tick it stops itself and
    /// zeroes the shoot direction, so aiming ends after a delay rather than at once.
    /// </summary>
    private VelteLix.Timer _fireReleaseTimer;

    /// <summary>
    /// The scan timer is reused across enables, but its listener is added on each enable and
    /// removed in OnDisable, so it is registered only once at a time. The fire setter depends on
    /// _fireReleaseTimer being created here.
    /// </summary>
    protected virtual void OnEnable()
    {
        _weapon = GetComponent<Weapon>();
        _playerAnimation = GetComponent<PlayerAnimation>();
        _autoFire = PlayerStoreData.Instance.AutoFire;
        if (_timer == null)
        {
            _timer = new VelteLix.Timer (100, 0);
        }
        _timer.addEventListener ( Events.TIMER, MoveFaceControlMethod);
        _timer.start ();
        if (_fireReleaseTimer == null) {
            _fireReleaseTimer = new VelteLix.Timer(360, 0);
            _fireReleaseTimer.addEventListener(Events.TIMER, fireReleaseTick);
        }
    }


    protected virtual void OnDisable()
    {
        if (_timer!=null)
		{
			_timer.removeEventListener( Events.TIMER, MoveFaceControlMethod );
			_timer.stop ();
		}
        // Clears the flag that playTryOutGun sets, so disabling the object during a try-out does
        // not leave it on.
        VelteLix.GameData.alwaysInScreen = false;
    }

    /// <summary>
    /// Adds and binds a LocalPlayerImp only when the object has none. It then forces fire and auto
    /// facing with a reference direction of (1,0). Because dir.x comes from world x, that direction
    /// is world +X.
    /// </summary>
    public void playTryOutGun(int gunID)
    {
        Debug.Log("PlayTryOutGun");
        LocalPlayerImp l = GetComponent<LocalPlayerImp>();
        if (l == null)
        {
            l = gameObject.AddComponent<LocalPlayerImp>();
            l.InitPlayer(PlayerStoreData.Instance.GetGamingCharData(gunID), true, true);
            SetUse(l);
        }
        enableAutoMoveFaceDir = true;
        fire = true;
        faceDirPriority = new Vector2(1,0);
        _tryGunStartTime = Time.time;
        VelteLix.GameData.alwaysInScreen = true;
        StartCoroutine(tryGunTick());
    }

    /// <summary>
    /// Polls every 0.05 s against the shared _tryGunStartTime. If playTryOutGun is called again,
    /// every running loop measures its 4 s from the latest call.
    /// </summary>
    private IEnumerator tryGunTick()
    {
        while (Time.time - _tryGunStartTime < 4.0f)
        {
            yield return new WaitForSeconds(0.05f);
        }
        VelteLix.GameData.alwaysInScreen = false;
        faceDirPriority = Vector2.zero;
        enableAutoMoveFaceDir = false;
        fire = false;
    }
    public bool fire
    {
        get
        {
            return _fire;
        }
        // Every set also enables or disables the Weapon component. For the main player, true runs
        // a scan at once instead of waiting for the timer, and false restarts the release timer.
        set
        {
            _fire = value;
            if (_weapon != null)
            {
                _weapon.enabled = fire;
            }
            if (isMain)
            {
                if (!_fire)
                {
                    _fireReleaseTimer.reset();
                    _fireReleaseTimer.start();
                }
                else
                {
                    MoveFaceControlMethod(null);
                }
            }
        }
    }

    void fireReleaseTick(VelteLix.Events evt)
    {
        _fireReleaseTimer.stop();
        Controller.SyncShootDir(Vector2.zero);
    }

    /// <summary>
    /// Runs from the timer and is also called directly with null from the fire setter. evt is not
    /// read.
    /// </summary>
    void MoveFaceControlMethod (Events evt){

        GameObject[] zombieList = null;
        GameObject[] itemList = null;
        List<GameObject> targetList = null;
        GameObject target = null;
        GameObject targetEn = null;
        GameObject targetLo = null;
        Vector3 delta;
        Vector2 dir = Vector2.zero;
        targetList = new List<GameObject>();

        _autoFire = PlayerStoreData.Instance.AutoFire;
        if (!isMain)
        {
            _autoFire = true;
        }

        if (!enableAutoMoveFaceDir) return;
        if (CommonFunction.isPlayerDead(this.gameObject)) return;
        //通过动作判断角色当前是否需要自动设定射击方向
        //玩家如果没有攻击动作(第二部分动作)并且现在在移动(也可能没施放技能),那么应该马上停止射击
        if (!isMain && !_playerAnimation.isHaveShootMove && Controller.isMoving())
        {
            if (Controller.isShooting()) Controller.SyncShootDir(Vector2.zero);
            return;
        }
        // The main player scans only while fire is held.
        if (isMain && !fire) return;
        int i;
        zombieList = FindTag.instance.finds("Zombie",false);
        itemList = FindTag.instance.finds("DamagableItem",false);
        targetList.Clear();
        targetList.AddRange(zombieList);
        targetList.AddRange(itemList);
// MoveFaceControlMethod在run时调用，相当于在update时调用，这里实际上是一直在运行的
        //can't find anything
        int UBound = targetList.Count;
        // With no candidates, a non-main player is told to stop shooting. The main player reaches
        // the fallback below because _isShoot is false.
        if (UBound == 0)
        {
            if (Controller != null)
            {
                _isShoot = false;
                if (!isMain)
                {
                    Controller.SyncShootDir(Vector2.zero);
                }
            }
        }
        else
        {
            int zombieLayer = LayerMask.NameToLayer("zombie");
            int itemLayer = LayerMask.NameToLayer("damagableItem");
            // The best weight starts at 10, so a candidate is chosen only if its weight is below
            // 10.
            float maxDis = 10f;
            float leastPunishW = maxDis;
            float leastPunishDis = maxDis;
            targetEn = null;
            targetLo = null;

            float dis;
            float m_d;
            for (i=0;i<UBound;i++)
            {
                target = targetList[i];
                if (target == null || !target.activeSelf) continue;
                dis = MathUtil.getSimpleDistance(target.transform.position,transform.position);
                if (dis>maxDis)	continue;
                if (target.layer == zombieLayer)
                {
                    ZombieAIStateController zs = target.GetComponent<ZombieAIStateController>();
                    // Skips zombies that are underground, blast-dying or dying.
                    if (zs != null &&
                        (zs.CurrentState == ZombieState.UnderGround ||
                        zs.CurrentState == ZombieState.DieBlasting  ||
                        zs.CurrentState == ZombieState.Dying))
                        continue;
                }

                SkinnedMeshRenderer smr = target.GetComponentInChildren<SkinnedMeshRenderer>();
                // Skips targets whose skinned mesh is hidden.
                if (smr != null && !smr.enabled) continue;

                DamagableBurrow burrow = null;
                DamagableItem item = null;
                if (target.layer == itemLayer)
                {
                    item = target.GetComponent<DamagableItem>();
                    // An item-layer target needs a DamagableItem with Life above 0. If it also has
                    // a DamagableBurrow, it gets the burrow weight.
                    if (item == null || item.Life<=0) continue;
                    burrow = target.GetComponent<DamagableBurrow>();
                }

                // A lower weight is preferred: burrows 0.6, other items 1.6, zombies 1. With auto
                // fire, a zombie at distance 4 and 90° gives 4 + 0.5*3 = 5.5. A plain item at
                // distance 4 straight ahead gives 1.6*4 = 6.4, so the zombie wins.
                if (item != null)
                {
                    if (burrow != null)
                    {
                        m_d = 0.6f;
                    }
                    else
                    {
                        m_d = 1.6f;
                    }
                }
                else
                {
                    m_d = 1;
                }

                delta = target.transform.position - transform.position;

                // Projects the world XZ offset onto the 2D direction used by the controller.
                dir.x = delta.x;
                dir.y = delta.z;

                float shootOffset = Vector2.Angle(dir, faceDirPriority);

                // In manual mode only targets within 20° survive. Their weight is at most 1.6 *
                // 20/180 * 30 ≈ 5.33, so every survivor beats the starting limit of 10.
                if (!_autoFire && shootOffset > 20f) continue;	// we can use those kind of modifiers to adjust ai aim behaviour, rather pop new if condition
                //cal target weight
                float tw;
                if (_autoFire)
                {
                    // we're gonna make a new kind of tower defense shooting strategy, which prefer zombies closer to player.
                    // because the aim support by auto-aim bullets, the closer zombie player will shot and the more chance
                    // zombie will be shot by straight-lined-move player's bullet, can only support by closer-zombie-aimer strategy
                    // thus the nearest zombie will be auto-aimed and abandon nearly facing but away from core zombie.
                    tw = m_d * dis + shootOffset / 180 * 3;
                }
                else
                {
                    tw = m_d * (shootOffset / 180) * 30;
                }


                // select target who have lowest weight
                if (tw < leastPunishW)
                {
                    // check if targetCandidate can be attacked by raycast test
                    Vector3 newdir = transform.position;
                    newdir.y += 0.2f;
                    RaycastHit hit = CommonFunction.GetBulletHit(newdir, delta, false);
                    if (hit.collider != null)
                    {
                        int layer = hit.transform.gameObject.layer;
                        if (layer == zombieLayer || layer == itemLayer)
                        {
                            targetEn = target;
                            leastPunishW = tw;
                        }
                    }
                }

                // find the closest item. if we find one, but it can't be attacked, we'll still aim for it
                if (dis < leastPunishDis && item != null)
                {
                    targetLo = target;
                    leastPunishDis = dis;
                }

            }
            // check closest item's attackablity
            if(targetEn == null && targetLo != null)
            {
                Vector3 newdir = transform.position;
                newdir.y += 0.2f;
                RaycastHit hit = CommonFunction.GetBulletHit(newdir, targetLo.transform.position - transform.position, false);
                if(hit.collider != null)
                {
                    int layer = hit.transform.gameObject.layer;
                    if(layer == zombieLayer || layer == itemLayer)
                        targetEn = targetLo;
                }
            }

            if (targetEn != null)
            {
                delta = targetEn.transform.position - transform.position;
                // Normalised so the controller gets a unit direction.
                delta.Normalize();

                dir.x = delta.x;
                dir.y = delta.z;

                if (Controller != null)
                {
                    _isShoot = true;
                    Controller.SyncShootDir(dir);
                }
            }
            else
            {
                if (Controller != null)
                {
                    _isShoot = false;
                    if (!isMain)
                    {
                        Controller.SyncShootDir(Vector2.zero);
                    }
                }
            }
        }
        // 如果没有选择目标，射击方向和行动方向相同
        if (!_isShoot && isMain)
        {
            if (_autoFire)
            {
                delta = transform.forward;
                delta.Normalize();
                dir.x = delta.x;
                dir.y = delta.z;
            }
            else
            {
                dir.x = faceDirPriority.x;
                dir.y = faceDirPriority.y;
            }
            Controller.SyncShootDir(dir);
        }
    }

    public bool isShoot { get { return _isShoot; } }


    /// <summary>
    /// A dead player is still allowed to send a direction that is zero within 0.01, so a stop
    /// always goes through. Any other direction is dropped.
    /// </summary>
    public override void SetMoveDir(UnityEngine.Vector2 dir)
    {
        if (!MathUtil.comparePosition(dir, Vector2.zero, 0.01f)
            && CommonFunction.isPlayerDead(gameObject))
        {
            return;
        }
        Controller.SyncMoveDir(dir);
    }
    /// <summary>
    /// Checks PlayerStoreData directly rather than _autoFire. In manual mode the shoot direction
    /// follows the new face direction immediately.
    /// </summary>
    public override void SetFaceDirPriority(UnityEngine.Vector2 dir)
    {
        faceDirPriority = dir;
        if (!PlayerStoreData.Instance.AutoFire)
        {
            Controller.SyncShootDir(dir);
        }
    }
    public override void SetFaceDir(UnityEngine.Vector2 dir)
    {
        if (!MathUtil.comparePosition(dir, Vector2.zero, 0.01f)
            && CommonFunction.isPlayerDead(gameObject))  return;

        Controller.SyncShootDir(dir);
    }
    public override void TryUseSkill(int skillID)
    {
        CharacterStatus charStat = GetComponent<CharacterStatus>();
        if (charStat == null || charStat.gamingCharData == null)
        {
            Debug.Log("characterStatus is null, skillID:" + skillID);
            return;
        }
        Debug.Log("TryUseSkill charID:" + charStat.gamingCharData.charID + " " + PlayerStoreData.Instance.charData.Length + " skillID:" + skillID);
        CharacterStoreData storeData = PlayerStoreData.Instance.getCharData(charStat.gamingCharData.charID);
        if (storeData == null)
        {
            Debug.Log("characterStoreData is null, charID:" + charStat.gamingCharData.charID);
            return;
        }
        Debug.Log(skillID + " " + storeData.GetSkill(skillID));
        // If the stored character lacks this skill, it is first upgraded to level 1, so GetSkill
        // returns a level to pass on.
        if (!storeData.HasSkill(skillID))
            storeData.UpgradeSkill(skillID, 1);
        Controller.OnUseSkill(skillID, storeData.GetSkill(skillID).skillLevel);
    }

    public override void TryUseItem(int itemID)
    {
        Controller.OnUseItem(itemID);
    }

    public override void OnTryResurrection()
    {
        Controller.OnResurrection();
    }

    protected override void ApplyDamage(BuffDmgInfo atkInfo)
    {
        Controller.OnGetHurt(atkInfo.dmg, atkInfo.buff, atkInfo.applier);
    }

    protected override void ApplyDamage(BulletInfo bullet)
    {
        Controller.OnGetHurt(bullet.dmg, bullet.effect, bullet.shooter);
    }

    /// <summary>
    /// Plays the game-fail voice only when the PlayerController on this object is the main one.
    /// </summary>
    public override void OnStartDying()
    {
        Debug.Log("OnStartDying");
        PlayerController p = GetComponent<PlayerController>();
        if (p != null && p.isMain)
        {
            RoleTalkManager.instance.play(RoleTalkKind.GameFail);
        }
        Controller.OnProcessDying();
    }

    public override void OnDeath()
    {
        Controller.OnDeath();

        // The game freezes at time scale 0 unless a non-main PlayerController is found. In that
        // case time keeps running at 1, and in a help-dead battle the help UI is also shown.
        float targetTimeScale = 0f;
        PlayerController p = GetComponent<PlayerController>();
        if (p != null && !p.isMain)
        {
            if (CommonFunction.IsHelpDeadExistBattle())
            {
                targetTimeScale = 1;
                SceneTalkManager.instance.showHelpDeadUI();
            }
            else
            {
                targetTimeScale = 1;
            }
        }
        Time.timeScale = targetTimeScale;
    }

    public override void OnKilledEnemy(int exp)
    {
        Controller.OnKillZombie(exp);
    }

    public override void OnLevelUp(int lv)
    {
        Controller.OnPlayerLevelUp(lv);
    }

    public override void OnTryAddBuff(PlayerBuff buffID, float duration, float buffValue)
    {
        Controller.OnGetBuff(buffID, duration, buffValue);
    }

    public override void OnTryCollectGold(int gold)
    {
        // Without a Controller, the gold is only logged and not credited.
        if (Controller == null)
        {
            Debug.Log("Controller = null, name : " + name + " gold : " + gold);
        }
        else
        {
            Controller.OnGetGold(gold);
        }
    }


    public override void OnTryHpRecovery(int recoverHp)
    {
        // Without a Controller, the heal is only logged and not applied.
        if (Controller == null)
        {
            Debug.Log("Controller = null, name : " + name + " recoverHp : " + recoverHp);
        }
        else
        {
            Controller.OnGetHeal(recoverHp);
        }
    }
}
