/*
 * Local-player implementation of the player controller callbacks. It ties the character's stats,
 * buffs, skills and item use to the battle NGUI, pad input, analytics and persistent store data.
 * Awake caches the skill GUI, the main camera's BattleSceneNGUI and localized text strings.
 * InitPlayer reloads the stats and, only for the main player outside try-on, wires HUD events,
 * joysticks and skills. The damage, dying, death and resurrection callbacks carry the player
 * through the death flow. ResetPlayer tears the battle components down and destroys this
 * component.
 */
using UnityEngine;
using VelteLix;

public class LocalPlayerImp : PlayerControllerImp
{
    /// <summary>
    /// Cached in Awake. OnUseSkill and OnUnlockSkill check it for null; OnUseItem does not.
    /// </summary>
    private SpecialSkillGUI skillGUI = null;

    /// <summary>
    /// Read from the main camera in Awake. The buff, heal, dying, resurrection and level-up
    /// handlers use it without a null check, so they expect the battle HUD to be present.
    /// </summary>
    private BattleSceneNGUI nguiScript;

    /// <summary>
    /// Set by InitPlayer; only the main player gets the low-HP screen overlay in OnGetHurt.
    /// </summary>
    private bool _isMain = false;

    private string goldText;
    private string expText;
    /// <summary>
    /// Localized labels from the BattleScene script table; hpText prefixes heal tips and
    /// levelUpText is the level-up tip.
    /// </summary>
    private string hpText;
    private string levelUpText;

    public LocalPlayerImp()
    { }

    protected override void Awake() 
    {
        base.Awake();

        skillGUI = GetComponent<SpecialSkillGUI>();

        nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();

        goldText = StaticGameScripts.GetSceneScript("BattleScene").GetScript("Gold");
        expText = StaticGameScripts.GetSceneScript("BattleScene").GetScript("Exp");
        hpText = StaticGameScripts.GetSceneScript("BattleScene").GetScript("Hp");
        levelUpText = StaticGameScripts.GetSceneScript("BattleScene").GetScript("LvlUp");
    }

    private void OnDestroy()
    {
        Debug.Log("[LocalPlayerImp] OnDestroy");
    }

    public override void InitPlayer(GamingCharData charData, bool isMain = true , bool isTryOn = false)
    {
        Debug.Log("InitPlayer name:" + gameObject.name + " isMain:" + isMain +
                  " HP:" + charData.hp + " charID:" + charData.charID + " charName:" + charData.charName 
                  + " gunGrade:" + charData.gunGrade + " isTryOn:" + isTryOn);

        _isMain = isMain;

        BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
        CharacterStatus charState = GetComponent<CharacterStatus>();
        // Stats are reloaded for every player, including non-main and try-on ones. Only the HUD
        // and input wiring below is limited to the main player in battle.
        charState.ReloadData(charData);
        if (isMain && !isTryOn)
        {
            if (nguiScript != null)
            {
                nguiScript.weaponScript = GetComponent<Weapon>();
                nguiScript.refreshGunIcon(charState.gamingCharData.gunID);
                // These two subscriptions are removed again in ResetPlayer, so any change here
                // must be mirrored there.
                charState.onHpChanged += nguiScript.HpSync;
                charState.onMaxHpChanged += nguiScript.MaxHpSync;
            }

            //Controller
            PadInput padInput = GetComponent<PadInput>();
            // The joysticks come from the HUD, so PadInput is set up and enabled only when both
            // the component and the HUD exist.
            if (padInput != null && nguiScript != null)
            {
                Debug.Log("Init PadInput");
                padInput.leftJoystick = nguiScript.leftJoystick;
                padInput.rightJoystick = nguiScript.rightJoystick;
                padInput.fireDirPriorityStick = nguiScript.fireDirPriorityStick;
                padInput.leftJoystickBg = nguiScript.mainPanel.transform.FindChild("texLeftControllerBg").gameObject;
                GetComponent<PadInput>().enabled = true;
            }

            OverlayPanelGUI overlayScript = Camera.mainCamera.GetComponent<OverlayPanelGUI>();
            if (overlayScript != null)
            {
                overlayScript.characterController = GetComponent<PlayerController>();
            }

            SpecialSkillGUI skillGUI = GetComponent<SpecialSkillGUI>();
            if (skillGUI != null)
            {
                skillGUI.LoadSkills();
                skillGUI.canUseSkill = true;
            }
        }

        // Runs for every player, whichever branch was taken above.
        InitPlayerComponentsSetting();
    }

    public override void ResetPlayer()
    {
        // Turns the character into a static idle display: physics frozen, animation, movement,
        // buffs, input and skills off, light and shadow children hidden, and the character placed
        // at (0,0,-6).
        GetComponent<SpecialSkillsController>().RemoveSkills();
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<PlayerAnimation>().enabled = false;
        GetComponent<PlayerMovementMoter>().enabled = false;

        GetComponent<PlayerBuffManager>().RemoveAllBuff();
        GetComponent<PlayerBuffManager>().enabled = false;

        if(GetComponent<PadInput>()!=null)
            GetComponent<PadInput>().enabled = false;
        GetComponent<SpecialSkillsController>().enabled = false;

        transform.FindChild("light").gameObject.SetActive(false);
        transform.FindChild("shadows").gameObject.SetActive(false);


        // Plays idle directly on the Animation component because PlayerAnimation was disabled
        // above.
        animation.Play(GetComponent<PlayerAnimation>().idle.name);

        transform.position = new Vector3(0, 0, -6);
        BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
        CharacterStatus charState = GetComponent<CharacterStatus>();
        if (nguiScript && charState)
        {
            // Unsubscribes the same handlers InitPlayer attached, so a destroyed player no longer
            // drives the HUD.
            charState.onHpChanged -= nguiScript.HpSync;
            charState.onMaxHpChanged -= nguiScript.MaxHpSync;
        }

        
        //Controller
        Destroy(GetComponent<PlayerController>());
        // Unity defers these destroys until the end of the frame, so the rest of this call still
        // runs.
        Destroy(GetComponent<PlayerBattleStatistics>());
        Destroy(this);
    }

    public override void OnUseItem(int itemID)
    {
        Debug.Log("OnUseItem:" + itemID);
        // The skill controller consumes the item first. Then store stock, counters, analytics and
        // the guide are updated, and the button refresh reads the item skill back from the
        // controller.
        skillController.UseItem(itemID);
        PlayerStoreData.Instance.UseItem(itemID);
        Counter.OnUseItem(itemID);
        MobclickAgent.OnUseItem(StaticGameData.GetItem(itemID).ItemName);
        GuideManager.Instance.OnUseItem(itemID);
        skillGUI.StartCoroutine(skillGUI.UpdateItemButton(skillController.GetItemSkill(itemID)));
        skillGUI.ResetItemNum(itemID);
    }

    public override void OnUseSkill(int skillID, int level)
    {
        skillController.UseSkill(skillID, level);

        Counter.OnUseSkill(skillID);
        // Analytics report the store's selected character name, not this object's own character
        // data.
        MobclickAgent.OnUseSkill(StaticGameData.GetSkillData(skillID).SkillName,PlayerStoreData.Instance.SelectedChar.charName);

        //ngui button
        if (skillGUI != null)
        {
            skillGUI.StartCoroutine(skillGUI.UpdateSkillButton(skillController.GetSkill(skillID) as SkillBase));
        }
    }

    public override void OnUnlockSkill()
    {
        if (skillGUI != null)
        {
            skillGUI.lockSkill = false;
        }
    }

    public override void OnGetGold(int gold)
    {
        // charState receives the gold through ActualCollectGold, while the store, tasks and
        // statistics all receive the raw amount passed in.
        charState.ActualCollectGold(gold);
        PlayerStoreData.Instance.Gold += gold;

        TaskModule.Instance.OnCollectGold(gold);
        playerStatistics.OnCollectGold(gold);
    }

    public override void OnGetBuff(PlayerBuff buffID, float duration, float buffValue)
    {
        Debug.Log("OnGetBuff buffID:" + buffID + " duration:" + duration + " buffValue:" + buffValue);
        // The buff object comes from GetBuffInstance for this id. Duration and value are set
        // before AddBuff hands it to the manager.
        BuffBase buff = BuffBase.GetBuffInstance(buffID,charState);
        buff.duration = duration;
        buff.buffValue = buffValue;


        buffManager.AddBuff(buff);
        nguiScript.ShowCharacterTempTip(buff.BuffInfo, Color.red, 20);
         
    }

    public override void OnGetHeal(int healHp)
    {
        int realHp = charState.OnHpRecovery(healHp);
        // The tip shows the value OnHpRecovery returns rather than healHp.
        nguiScript.ShowCharacterTempTip(hpText + " + " + realHp, Color.green, 20);
    }

    public override void OnGetHurt(float damage, int effect, GameObject applier)
    {
        const float CAMERA_SHAKE_TIME = 1.5f;
        const float HURT_SCREEN_SHOW_TIME = 0.5f;


        // Raw damage is processed first. Shake, hit counting and the overlay happen only for a
        // positive result, but AcceptDamage runs even when the result is zero.
        float actualDmg =  charState.ProcessDamageInfo(damage, effect, applier);

        if (actualDmg > 0)
        {
            if (effect == 1)
            {
                Camera.mainCamera.GetComponent<CameraShakeZombie>().ShakeForSeconds(HURT_SCREEN_SHOW_TIME);
            }

            // The source is recorded as a monster in every case, so applier must carry an
            // EnemyStatus whenever damage gets through.
            Counter.OnHurted(DamageSource.Monster, applier.GetComponent<EnemyStatus>().data.MonsterID, actualDmg);
            // The cast makes the ratio fractional. The overlay shows below 36%: for example, 35 of
            // 100 HP gives 0.35 and shows it, while 36 gives 0.36 and does not.
            if (_isMain && ((float)charState.CurrentHp / charState.MaxHp) < 0.36f)
            {
                Camera.mainCamera.GetComponent<InjuredScreenOverlay>().InjuredForSeconds(CAMERA_SHAKE_TIME);
            }
        }

        charState.AcceptDamage(actualDmg, effect);
    }

    /// <summary>
    /// 角色进入死亡状态
    /// </summary>
    public override void OnProcessDying()
    {
        // Start of the death sequence. It freezes physics and collision, stops movement, shooting,
        // skills and firing, and has PlayerAnimation play the death clip.
        playerStatistics.OnDeath();
        rigidbody.isKinematic = true;
        collider.enabled = false;
        GetComponent<PlayerMovementMoter>().IsActive = false;
        GetComponent<Weapon>().OnStopShooting();
        GetComponent<SpecialSkillsController>().enabled = false;
        GetComponent<SinglePlayerController>().fire = false;
        GetComponent<PlayerAnimation>().OnStartDying();//播放死亡动画

        // Panel input stays off through death and resurrection until OnFinishResurrection turns it
        // back on.
        nguiScript.EnableMainPanelEvent = false;

        SpecialSkillGUI skillGUI = GetComponent<SpecialSkillGUI>();
        if (skillGUI != null)
        {
            skillGUI.canUseSkill = false;
        }

        PadInput pad = GetComponent<PadInput>();
        if (pad != null)
            pad.enabled = false;
    }

    /// <summary>
    /// 所有阶段处理完毕进入死亡
    /// </summary>
    public override void OnDeath()
    {
        Debug.Log("OnDeath");
        GameObject bsm = GameObject.Find("BattleSceneManager");
        BattleSceneManager bsmScript = null;
        if (bsm != null)
        {
             // Notifies the scene manager object by message; nothing is sent when no object of
             // that name exists.
             bsm.SendMessage("OnPlayerDead", gameObject );
        }

        PlayerController playerController = GetComponent<PlayerController>();
        if (playerController != null && playerController.isMain)
        {
            // The guide is told about the death only in guide mode and only for the main player.
            if (GlobalPlayerInfo.Instance.currentGameMode == GameMode.Guide)
            {
                GuideManager.Instance.OnPlayerDeath();
            }
        }
    }

    public override void OnResurrection()
    {
        Debug.Log("OnResurrection");
        PlayerController playerController = GetComponent<PlayerController>();
        if (playerController != null && playerController.isMain)
        {
            VelteLix.RoleTalkManager.instance.play(VelteLix.RoleTalkKind.RoleResurrection);
        }

        // Resurrection keeps panel input off; OnFinishResurrection re-enables it together with
        // skills and pad input.
        nguiScript.EnableMainPanelEvent = false;

        //ADD ANALYTICS
        MobclickAgent.OnBuyResurrection(playerStatistics.DeathCount);
        charState.CharacterResurrect();

        GuideManager.Instance.OnResurrection();
    }

    /// <summary>
    /// Like OnResurrection, but without the voice line and analytics, and using the gun-change
    /// variant of the revive.
    /// </summary>
    public void OnResurrectionWhenChangeGun()
    {

        nguiScript.EnableMainPanelEvent = false;
        charState.CharacterResurrectWhenChangeGun();

        GuideManager.Instance.OnResurrection();
    }

    public override void OnFinishResurrection()
    {
        if (GetComponent<SpecialSkillGUI>() != null)
        {
            GetComponent<SpecialSkillGUI>().canUseSkill = true;
        }
        if (GetComponent<PadInput>() != null)
        {
            GetComponent<PadInput>().enabled = true;
        }

        nguiScript.EnableMainPanelEvent = true;
    }


    public override void OnKillZombie(int exp)
    {
        playerStatistics.OnKilledZombie();
        // Experience passes through ActualAddExp first, and the adjusted amount goes to the store.
        // A true result from AddExp marks a level-up, which only the main player announces and
        // publishes.
        exp = charState.ActualAddExp(exp);
        if (PlayerStoreData.Instance.AddExp(exp))
        {
            PlayerController playerController = GetComponent<PlayerController>();
            if(playerController != null && playerController.isMain)
            {
                Debug.Log(gameObject.name + "升级~~~");
                nguiScript.ShowCharacterTempTip(levelUpText, Color.green, 50);

                MobclickAgent.OnPlayerUpgrade(PlayerStoreData.Instance.Level);

                //PUBLISH LEVEL UP IF MAIN PLAYER
                GetComponent<PlayerController>().OnLevelUp(PlayerStoreData.Instance.Level);
            }
            else
            {
                Debug.Log(gameObject.name + " 不是主角色不用升级");
            }
        }
    }

    public override void OnPlayerLevelUp(int level)
    {
        charState.OnLevelUp(level);
    }

    public override void DebugActualDamage(float dmg)
    {
        // Shows the damage with two decimals and culture group separators, e.g. 1234.567 shows as
        // 1,234.57 in an English culture.
        nguiScript.ShowCharacterTempTip(dmg.ToString("N2"), Color.red, 20);
    }
}
