/*
 * Runs the hero-selection screen. Awake removes a battle camera left over from a fight. Start
 * subscribes to gold and diamond changes, fills the currency, level and attribute labels, and
 * builds the hero models under the rotation container. initShowHero places the chosen hero, then
 * createOtherHeroModule places the others, so heroManMap ends up holding a HeroMan for each id
 * from 1 to 4. HeroBtnOnClick and setHeroColour read those entries back, so they depend on
 * initShowHero having run first. A locked hero is tinted near-black, and LockChangeBtnState
 * disables the action buttons' colliders and swaps their sprites.
 */
using System;
using UnityEngine;
using VelteLix;
using System.Collections.Generic;
using OnPlayerValueChanged = PlayerStoreData.OnPlayerValueChanged;

/// <summary>
/// 选人场景脚本
/// </summary>
public class EnableSelectHero : MonoBehaviour {

    #region 武器相关
    //预览武器界面，四人制
    public List<UITexture> UnLockPic;
    /// <summary>
    /// UpdateFourHeroButton indexes UnLockPic and HeroPic by charID - 1, so each list needs one
    /// entry per hero, in hero-id order.
    /// </summary>
    public List<UITexture> HeroPic;

    /// <summary>
    /// showHeroStarGrade indexes this list from 0 up to selectedCharID - 1 and always touches index
    /// 3 for low ids, so it needs at least four stars.
    /// </summary>
    public List<UISprite> StarShowHero;
    public GameObject HeroPoint;
    public UILabel goldNum;
    public UILabel diamondNum;
    public UILabel levelNum;
    public UITexture ExpHead;
    public UITexture Exp;

    //预览界面
    public UILabel heroName;
    /// <summary>
    /// skillStrs, skillLevelStrs and skills are indexed together by skill position, so each must be
    /// at least as long as any hero's SkillItems list.
    /// </summary>
    public UILabel[] skillStrs;
    public UILabel[] skillLevelStrs;
    public UITexture[] skills;
    /// <summary>
    /// For each of these button labels, the parent object carries the BoxCollider and a child
    /// UISprite; LockChangeBtnState reaches both through transform.parent.
    /// </summary>
    public UILabel btnWordShop;
    public UILabel btnWordStart;
    public UILabel StoryTitle;
    public UILabel btnWordGun; //武器按钮的文本
    public UILabel btnWordAttribut; //属性按钮的文本
    public UILabel btnWordSkill; //技能按钮的文本
    public UILabel btnUnLock;
    public UILabel btnEndLess;
    //解锁条件
    public UILabel get;
    /// <summary>
    /// get, RTexture and where form the unlock-condition hint: SettingUnLockCondition sets their
    /// text and layout, and LockChangeBtnState toggles whether they are enabled.
    /// </summary>
    public UITexture RTexture;
    public UILabel where;
    //属性
    public UILabel cokenLevelNUM;
    public UILabel royLevelNUM;
    public UILabel rubyLevelNUM;
    public UILabel bernardLevelNUM;

    public UILabel heroDescribe;

    /// <summary>
    /// 属性面板 
    /// </summary>
    public UILabel heroATK; //攻击
    /// <summary>
    /// Filled by setHeroAttribute from InnateManager strings; no hero id is passed, so the text
    /// does not change when another hero is clicked.
    /// </summary>
    public UILabel heroCrit; //暴击
    public UILabel heroDEF; //防御
    public UILabel heroHP; //血量
    public UILabel heroMSpeed; //移动速度
    public UILabel heroVolume; //负重

    /// <summary>
    /// Start shows these from PlayerStoreData.isNewTask and isNewAchieve and nothing here changes
    /// them afterwards.
    /// </summary>
    public UISprite pointOutIcon; //是否有任务更新
    public UISprite achievePointOutIcon; //是否成就更新
    #endregion

    #region 主角相关
    /// <summary>
    /// Maps hero id (1 to 4) to its HeroMan; HeroBtnOnClick casts the stored value back, so a
    /// missing id gives null and the first member access throws.
    /// </summary>
    public HashMap heroManMap;//存储所有的主角
    #endregion

    public UIImageButton shopButton; //商城
    public UIImageButton jalvoliaMoreGame;
    public UIImageButton jalvoliaAbout;
    /// <summary>
    /// Enabled only while the hero on display is locked (see LockChangeBtnState).
    /// </summary>
    public UITexture heroLockTexture;
    /// <summary>
    /// Awake replaces any inspector value with the object found by name; its children named "Cube1"
    /// to "Cube4" mark where each hero model is placed.
    /// </summary>
    public GameObject roleRotationContainer;//角色旋转容器

    void Awake() {
        // The static reference is cleared before Destroy so later code checking
        // GameData.zombieBattleCamera sees null rather than a destroyed object; the loading mask
        // on the camera-shake root is switched off first.
        if (GameData.zombieBattleCamera != null) {
            GameData.cameraShakeRoot.GetComponent<UISceneLoadingMask>().enabled = false;
            GameObject cam = GameData.zombieBattleCamera;
            GameData.zombieBattleCamera = null;
            GameObject.Destroy(cam);
            Debug.Log("Destory zombieBattleCamera");
        }
        roleRotationContainer = GameObject.Find("RoleRotationContainer");
        // Frees assets that the previous scene left unreferenced.
        Resources.UnloadUnusedAssets();
    }

    // Use this for initialization
    void Start() {
        CommonFunction.getMobilePhoneType();
        // Two extra buttons are shown only when the pay channel equals IAPPlugin.JalvoliaPay and
        // hidden otherwise; the null checks let a scene leave either button unassigned.
        if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.JalvoliaPay) {
            if(jalvoliaMoreGame!=null) {
                GameObjectUtil.show(jalvoliaMoreGame.gameObject);
            }
            if (jalvoliaAbout != null) {
                GameObjectUtil.show(jalvoliaAbout.gameObject);
            }
        }
        else {
            if (jalvoliaMoreGame != null) {
                GameObjectUtil.hide(jalvoliaMoreGame.gameObject);
            }
            if (jalvoliaAbout != null) {
                GameObjectUtil.hide(jalvoliaAbout.gameObject);
            }
        }
        // The handlers are kept in goldSync and diamondSync so the same delegate instances stay
        // reachable; while subscribed, each change rewrites its label.
        diamondSync = new OnPlayerValueChanged(OnDiamondChanged);
        goldSync = new OnPlayerValueChanged(OnGoldChanged);
        PlayerStoreData.Instance.onDiamondChanged += diamondSync;
        PlayerStoreData.Instance.onGoldChanged += goldSync;
        GameData.enableSelectHero = this;

        // The map must exist before initShowHero, which fills it.
        heroManMap = new HashMap(null);
        Debug.Log("任务提示图标:" + PlayerStoreData.Instance.isNewTask);
        pointOutIcon.gameObject.SetActive(PlayerStoreData.Instance.isNewTask);
        achievePointOutIcon.gameObject.SetActive(PlayerStoreData.Instance.isNewAchieve);
        // The background track on GlobalData starts only if it is not already playing, so
        // returning to this scene does not restart it.
        if (!(GameObject.Find("GlobalData").audio.isPlaying)) {
            GameObject.Find("GlobalData").audio.Play();
        }

        StartCoroutine(CheckNetwork.Instance.Check());
        btnWordStart.text = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("Start");
        ShowGoldDFILevel();
        // A nonzero defaultCharID from the scene info takes priority over the saved
        // selectedCharID; zero means no default was set.
        if (GlobalPlayerInfo.Instance.selectCharSceneInfo.defaultCharID != 0) {
            Debug.Log("defaultCharID=" + GlobalPlayerInfo.Instance.selectCharSceneInfo.defaultCharID);
            initShowHero(GlobalPlayerInfo.Instance.selectCharSceneInfo.defaultCharID);
        } else {
            initShowHero(PlayerStoreData.Instance.selectedCharID);
            Debug.Log("PlayerStoreData.Instance.selectedCharID=" + PlayerStoreData.Instance.selectedCharID);
        }
        setHeroAttribute();
        // Star count comes from PlayerStoreData.selectedCharID, even when a different
        // defaultCharID was the one displayed.
        showHeroStarGrade();
        PlayerStoreData.Instance.SaveData();

        // Only an exact empty string triggers the server lookup; a null nickname fails this
        // comparison.
        if (PlayerStoreData.Instance.nickName == string.Empty) {
            Debug.Log("昵称为空调用服务器根据设备id查询昵称");
            CommonFunction.getUserNickName();
        }

        // The flag is cleared before the ranking list opens, so the list opens once per return
        // rather than on every later Start.
        if (GameData.isEndLessBack) {
            GameData.isEndLessBack = false;
            GameData.eventHandleFunction.RankingList();
        }

        // The gift panel is queued only if it has not been shown this session, the player has not
        // bought it, and the level is below 10.
        if (!GameData.currentYiJiaoPack
            && !PlayerStoreData.Instance.isYiJiaoRecharge
            && PlayerStoreData.Instance.Level < 10) {
            BatchManager.instance.addTask(null, new Dispatcher.Method(showOneJiaoPanel), 1.0f, true);
        }

        //加载微购买面板脚本
        setMoneyPurchasePanel();

    }

    /// <summary>
    /// 弹出1角礼包
    /// </summary>
    private void showOneJiaoPanel(Events evt) {
        // The flag is checked again here because it may have been set between queueing and
        // running; setting it before opening prevents a second panel.
        if (GameData.currentYiJiaoPack) {
            return;
        }
        GameData.currentYiJiaoPack = true;
        GameData.eventHandleFunction.OneJiaoPanelClick();
    }


    /// <summary>
    /// 加载微购买面板
    /// </summary>
    private void setMoneyPurchasePanel() {
        // Requires an object named Buy_DFI in the scene; GameObject.Find returns null otherwise
        // and the GetComponent call throws.
        MoneyPurchasePanel purchasePanelObj = GameObject.Find("Buy_DFI").GetComponent<MoneyPurchasePanel>();
    }

    OnPlayerValueChanged goldSync;
    OnPlayerValueChanged diamondSync;
    /// <summary>
    /// The null checks let a change event arrive while the label is unassigned without throwing.
    /// </summary>
    void OnGoldChanged(int gold) {
        if (goldNum != null) {
            goldNum.text = "" + gold;
        }
    }
    void OnDiamondChanged(int diamond) {
        if (diamondNum != null) {
            diamondNum.text = "" + diamond;
        }
    }


    /// <summary>
    /// 根据人物id显示几颗星
    /// </summary>
    void showHeroStarGrade() {
        // Example with selectedCharID 2: the first loop disables indices 3 and 2, the second
        // enables 0 and 1, leaving two stars; for an id of 4 the first loop is skipped and all
        // four stars are enabled.
        if (PlayerStoreData.Instance.selectedCharID < 4) {
            for (int i = 4; i > PlayerStoreData.Instance.selectedCharID; i--) {
                StarShowHero[i - 1].enabled = false;
            }
        }
        for (int j = 0; j < PlayerStoreData.Instance.selectedCharID; j++) {
            StarShowHero[j].enabled = true;
        }
    }

    /// <summary>
    /// GameData.enableSelectHero points at this component only while it is enabled; OnDisable
    /// clears it.
    /// </summary>
    void OnEnable(){
		GameData.enableSelectHero = this;
	}
	
	void OnDisable(){
		GameData.enableSelectHero = null;
	}

    /// <summary>
    /// 更改显示的钻石金币数量
    /// </summary>
    public void changeMoney() {
        // Reads the stored values directly, independent of the change events subscribed in Start.
        goldNum.text = PlayerStoreData.Instance.Gold.ToString();
        diamondNum.text = PlayerStoreData.Instance.Diamond.ToString();
    }

    #region 属性显示
    public void setHeroAttribute() {

        heroATK.text = InnateManager.GetAttrStrById(CharAttr.ATT);
        heroCrit.text = InnateManager.GetAttrStrById(CharAttr.CRITODDS);
        heroDEF.text = InnateManager.GetAttrStrById(CharAttr.DEFENSE);
        heroHP.text = InnateManager.GetAttrStrById(CharAttr.HP);
        heroMSpeed.text = InnateManager.GetAttrStrById(CharAttr.MSPEED);
        heroVolume.text = InnateManager.GetAttrStrById(CharAttr.LOAD);

        getAttributePro();
    }
    #endregion
    #region 显示选择出的英雄的信息
    /// <summary>
    /// 选人界面，显示selectedCharID的模型
    /// </summary>
    /// <param name="selectedCharID"></param>
    private void initShowHero(int selectedCharID) {
        // DestroyImmediate removes the old Player-tagged models at once rather than at the end of
        // the frame, so they do not linger beside the new ones placed below.
        GameObject[] playerObjs = FindTag.instance.finds("Player");
        for (int i = 0; i < playerObjs.Length; i++) {
            GameObject.DestroyImmediate(playerObjs[i]);
        }
        UpdateFourHeroButton();
        // HeroId is set before AllHero is read; LockChangeBtnState later reads HeroId back to
        // choose the unlock-hint layout.
        HeroHome cube = this.GetComponent<HeroHome>();
        cube.HeroId = selectedCharID;
        HeroMan hero = cube.AllHero;
        // Only the first HeroHome seen is registered globally; later calls keep it.
        if (GameData.herohome == null) {
            GameData.herohome = cube;
        }
        PlayerStoreData.Instance.heroNickName = hero.Name;
        heroName.text = "Lv" + PlayerStoreData.Instance.Level + " " + hero.Name;
        heroDescribe.text = hero.Des;
        SettingUnLockCondition(selectedCharID);
        // The model is parented to the container, then takes the local position and rotation of
        // its matching CubeN marker.
        hero.HeroModel.transform.parent = roleRotationContainer.transform;
        GameObject cubeObj = GameObjectUtil.findChild(roleRotationContainer, "Cube" + selectedCharID);
        hero.HeroModel.transform.localPosition = GameObjectUtil.findChild(roleRotationContainer, "Cube" + selectedCharID).transform.localPosition;
        hero.HeroModel.transform.localRotation = GameObjectUtil.findChild(roleRotationContainer, "Cube" + selectedCharID).transform.localRotation;
        // Unlocked heroes get full white (1,1,1); locked ones get 0.1 grey so they read as
        // silhouettes.
        if (!hero.IsLock) {
            setColour(hero, 1, 1, 1, 1);
        } else {
            setColour(hero, 0.1f, 0.1f, 0.1f, 1);
        }
        // The chosen hero is stored before createOtherHeroModule adds the rest, so the map holds
        // all four.
        heroManMap.put(selectedCharID, hero);
        createOtherHeroModule(cube, selectedCharID);
        // setHeroRotation then overwrites the world rotation of every container child, replacing
        // the marker rotations copied above.
        setHeroRotation();
        LockChangeBtnState(hero.IsLock);
        // Starts at -1 because it is incremented before use, giving 0 for the first skill.
        int index = -1;
        foreach (SkillDataInfo skill in hero.SkillItems) {
            index++;
            skillStrs[index].lineWidth = 150;
            skillStrs[index].multiLine = true;
            skillStrs[index].text = skill.SkillDes;
            skills[index].mainTexture = skill.SkillPic;
            // Skill levels are looked up on PlayerStoreData.SelectedChar, not on the hero shown;
            // with no match the level label keeps its previous text.
            CharacterSkillData charSkill = PlayerStoreData.Instance.SelectedChar.GetSkill(skill.SkillIDXML);
            if (charSkill != null) {
                skillLevelStrs[index].text = "lv" + charSkill.skillLevel.ToString();
            }
        }
        showSelectHero();
    }

    /// <summary>
    /// 设置选择的英雄的颜色
    /// </summary>
    /// <param name="hero">人物</param>
    /// <param name="r"></param>
    /// <param name="g"></param>
    /// <param name="b"></param>
    /// <param name="a"></param>
    private void setColour(HeroMan hero, float r, float g, float b, float a) {
        // Tints the whole model: every MeshRenderer and SkinnedMeshRenderer below it gets the
        // colour; Unity's renderer.material gives each renderer its own material instance, so
        // shared materials elsewhere are not changed.
        MeshRenderer[] renderers = hero.HeroModel.GetComponentsInChildren<MeshRenderer>();
        Color c = new Color(r, g, b, a);
        for (int i = 0; i < renderers.Length; i++) {
            renderers[i].renderer.material.color = c;
        }
        SkinnedMeshRenderer[] skinner = hero.HeroModel.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < skinner.Length; i++) {
            skinner[i].renderer.material.color = c;
        }
    }

    /// <summary>
    /// 设置模型旋转方向与镜头朝向平行
    /// </summary>
    private void setHeroRotation() {
        // Every direct child, marker cubes as well as models, is set to a world rotation of 180°
        // about Y.
        int count = roleRotationContainer.transform.childCount;
        Transform childobj;
        for (int i = 0; i < count; i++) {
            childobj = roleRotationContainer.transform.GetChild(i);
            if (childobj == null)
                continue;
            childobj.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
        }

    }

    /// <summary>
    /// 按钮点击事件
    /// </summary>
    /// <param name="btnID"></param>
    public void HeroBtnOnClick(int btnID) {
        // Needs a heroManMap entry for btnID, which initShowHero creates; unlike initShowHero, it
        // does not reposition models, only updates colours, labels and buttons.
        UpdateFourHeroButton();
        HeroHome cube = this.GetComponent<HeroHome>();
        cube.HeroId = btnID;
        HeroMan hero = (HeroMan)heroManMap.get(btnID);
		// Re-syncs the cached lock state with saved data, e.g. btnID 3 compares against
		// charData[2], so a hero unlocked since the models were built shows as unlocked.
		if (hero.IsLock != PlayerStoreData.Instance.charData[btnID - 1].isLocked) {
			hero.IsLock = PlayerStoreData.Instance.charData[btnID - 1].isLocked;
			heroManMap.put(btnID, hero);
		}
        hero.HeroModel.GetComponent<PlayerAnimation>().playRestAnimation();
        heroName.text = "Lv" + PlayerStoreData.Instance.Level + " " + hero.Name;
        heroDescribe.text = hero.Des;
        SettingUnLockCondition(btnID);
        if (!hero.IsLock) {
            setColour(hero, 1, 1, 1, 1);
        } else {
            setColour(hero, 0.1f, 0.1f, 0.1f, 1);
        }
        // Runs after the chosen hero's own tint so the other three are dimmed to 0.3 without
        // touching it.
        setHeroColour(btnID);
        LockChangeBtnState(hero.IsLock);
        int index = -1;
        foreach (SkillDataInfo skill in hero.SkillItems) {
            index++;
            skillStrs[index].lineWidth = 150;
            skillStrs[index].multiLine = true;
            skillStrs[index].text = skill.SkillDes;
            skills[index].mainTexture = skill.SkillPic;
            CharacterSkillData charSkill = PlayerStoreData.Instance.SelectedChar.GetSkill(skill.SkillIDXML);
            if (charSkill != null) {
                skillLevelStrs[index].text = "lv" + charSkill.skillLevel.ToString();
            }
        }
    }

    /// <summary>
    /// 设置模型大小
    /// </summary>
    /// <param name="heroId"></param>
    /// <param name="hero"></param>
    private void setHeroLocalScale(int heroId, HeroMan hero) {
        // Id 1 is scaled to 0.4, ids 2 to 4 to 0.5; any other id leaves the scale unchanged.
        switch (heroId) {
            case 1:
                hero.HeroModel.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                break;
            case 2:
                hero.HeroModel.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                break;
            case 3:
                hero.HeroModel.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                break;
            case 4:
                hero.HeroModel.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                break;
        }
    }

    /// <summary>
    /// 设置未选择的英雄的颜色
    /// </summary>
    /// <param name="btnID"></param>
    private void setHeroColour(int btnID) {
        HeroMan hero;
        // Walks ids 1 to 4 skipping btnID, so every map entry must exist or setColour throws on
        // null.
        for (int i = 1; i < 5; i++) {
            if (i == btnID) {
                continue;
            }
            hero = (HeroMan)heroManMap.get(i);
            setColour(hero, 0.3f, 0.3f, 0.3f, 1);
        }
    }

    /// <summary>
    /// 显示为解锁的英雄
    /// </summary>
    private void showSelectHero() {
        // Forwards to a RotateHero on the main camera if there is one; otherwise nothing happens.
        RotateHero rotate = Camera.main.gameObject.GetComponent<RotateHero>();
        if (rotate != null) {
            rotate.showSelectHero();
        }
    }

    /// <summary>
    /// 创建其它英雄
    /// </summary>
    /// <param name="heroHome"></param>
    /// <param name="selectedCharID"></param>
    private void createOtherHeroModule(HeroHome heroHome, int selectedCharID) {
        HeroMan hero;
        GameObject hide;
        // Each non-selected id from 1 to 4 is fetched from HeroHome, placed at its CubeN marker
        // and dimmed to 0.3 whatever its lock state; the lock tint is applied only when that hero
        // is clicked.
        for (int i = 1; i < 5; i++) {
            if (i == selectedCharID) {
                continue;
            }
            hero = heroHome.getAllHero(i);
            hero.HeroModel.transform.parent = roleRotationContainer.transform;
            GameObject cubeObj = GameObjectUtil.findChild(roleRotationContainer, "Cube" + i);
            hero.HeroModel.transform.localPosition = GameObjectUtil.findChild(roleRotationContainer, "Cube" + i).transform.localPosition;
            hero.HeroModel.transform.localRotation = GameObjectUtil.findChild(roleRotationContainer, "Cube" + i).transform.localRotation;
            setColour(hero, 0.3f, 0.3f, 0.3f, 1);
            heroManMap.put(i, hero);
        }
    }

    /// <summary>
    /// 按钮解锁
    /// </summary>
    /// <param name="isLock"></param>
    private void LockChangeBtnState(bool isLock) {
        // Disabling a parent's BoxCollider stops that button from receiving clicks; the unlock
        // button is shown only while the hero is locked.
        btnWordShop.transform.parent.gameObject.GetComponent<BoxCollider>().enabled = !isLock;
        btnWordGun.transform.parent.gameObject.GetComponent<BoxCollider>().enabled = !isLock;
        btnWordAttribut.transform.parent.gameObject.GetComponent<BoxCollider>().enabled = !isLock;
        btnWordSkill.transform.parent.gameObject.GetComponent<BoxCollider>().enabled = !isLock;
        btnWordStart.transform.parent.gameObject.GetComponent<BoxCollider>().enabled = !isLock;
        btnEndLess.transform.parent.gameObject.GetComponent<BoxCollider>().enabled = !isLock;
        btnUnLock.transform.parent.gameObject.SetActive(isLock);

        heroLockTexture.GetComponent<UITexture>().enabled = isLock;
        // Locked heroes switch the button sprites to their "down" variants and show the unlock
        // hint; the else branch restores the "up" variants and hides the hint.
        if (isLock) {
            ((UISprite)btnWordStart.transform.parent.gameObject.GetComponentInChildren<UISprite>()).spriteName = "btn_common_down";
            ((UISprite)btnEndLess.transform.parent.gameObject.GetComponentInChildren<UISprite>()).spriteName = "btn_common_down";

            ((UISprite)btnWordShop.transform.parent.gameObject.GetComponentInChildren<UISprite>()).spriteName = "shop_black";
            ((UISprite)btnWordGun.transform.parent.gameObject.GetComponentInChildren<UISprite>()).spriteName = "weapon_down";
            ((UISprite)btnWordAttribut.transform.parent.gameObject.GetComponentInChildren<UISprite>()).spriteName = "train_down";
            ((UISprite)btnWordSkill.transform.parent.gameObject.GetComponentInChildren<UISprite>()).spriteName = "skill_down";
            get.GetComponent<UILabel>().enabled = true;
            // This tests the id of the hero on display, which HeroHome keeps.
            if (GetComponent<HeroHome>().HeroId == 2) { //章鱼
                // Hero 2 hides the icon and location text, matching SettingUnLockCondition, which
                // gives id 2 a text-only hint.
                RTexture.GetComponent<UITexture>().enabled = false;
                where.GetComponent<UILabel>().enabled = false;
            } else {
                RTexture.GetComponent<UITexture>().enabled = true;
                where.GetComponent<UILabel>().enabled = true;
            }
        } else {
            // The hint pieces are hidden together so no stale condition stays visible for an
            // unlocked hero.
            get.GetComponent<UILabel>().enabled = false;
            RTexture.GetComponent<UITexture>().enabled = false;
            where.GetComponent<UILabel>().enabled = false;
            ((UISprite)btnWordStart.transform.parent.gameObject.GetComponentInChildren<UISprite>()).spriteName = "btn_common_up";
            ((UISprite)btnEndLess.transform.parent.gameObject.GetComponentInChildren<UISprite>()).spriteName = "btn_common_up";

            ((UISprite)btnWordShop.transform.parent.gameObject.GetComponentInChildren<UISprite>()).spriteName = "shop";
            ((UISprite)btnWordGun.transform.parent.gameObject.GetComponentInChildren<UISprite>()).spriteName = "weapon_up";
            ((UISprite)btnWordAttribut.transform.parent.gameObject.GetComponentInChildren<UISprite>()).spriteName = "train_up";
            ((UISprite)btnWordSkill.transform.parent.gameObject.GetComponentInChildren<UISprite>()).spriteName = "skill_up";
        }
    }

    /// <summary>
    /// 按钮解锁操作
    /// </summary>
    public void UpdateFourHeroButton() {
        // Reads the first four charData entries and indexes the pictures by charID, not by loop
        // position; it only clears lock pictures and never turns them back on.
        CharacterStoreData charData;
        CharacterStoreData[] charDatas = PlayerStoreData.Instance.charData;
        for (int i = 0; i < 4; i++) {
            charData = charDatas[i];
            if (!charData.isLocked) {
                UnLockPic[charData.charID - 1].enabled = false;
                HeroPic[charData.charID - 1].transform.localPosition = new Vector3(0, 0, -1);
            }
        }
    }
    #endregion

    #region 枪锁及属性和金币钻石显示
    /// <summary>
    /// Refreshes the currency and per-character level labels from PlayerStoreData.
    /// </summary>
    public void ShowGoldDFILevel() {
        goldNum.text = PlayerStoreData.Instance.Gold.ToString();
        diamondNum.text = PlayerStoreData.Instance.Diamond.ToString();
        cokenLevelNUM.text = "Lv " + PlayerStoreData.Instance.CokenLevel.ToString();
        royLevelNUM.text = "Lv " + PlayerStoreData.Instance.RoyLevel.ToString();
        rubyLevelNUM.text = "Lv " + PlayerStoreData.Instance.RubyLevel.ToString();
        bernardLevelNUM.text = "Lv " + PlayerStoreData.Instance.BernardLevel.ToString();
        float max = 0, now = 0, rate = 0;
        // A level at or above CsConst.MaxLevel is written back clamped to MaxLevel, and the rate
        // is pinned to 1.
        if (PlayerStoreData.Instance.Level >= CsConst.MaxLevel) {
            PlayerStoreData.Instance.Level = CsConst.MaxLevel; //对等级和经验进行加把锁
            rate = 1f;
        } else {
            // Example: Exp 50 with GetLevelExp returning 200 gives rate 0.25; a zero divisor gives
            // infinity or NaN under float rules rather than an exception.
            rate = PlayerStoreData.Instance.Exp * 1.0f / StaticGameData.GetLevelExp(PlayerStoreData.Instance.Level);
        }
        max = rate * 200;
        now = max - 100;
        if (max <= 0) {
            max = 0.1f;
        }
    }
    #endregion

    /// <summary>
    /// 连续登录的补偿
    /// </summary>
    private void getAttributePro() {
        // Runs only while getLianXuGain is 0 and always sets it to 1 and saves, so it acts once
        // per saved profile.
        if (PlayerStoreData.Instance.getLianXuGain == 0) {
            int Gold = 0;
            int Diamond = 0;
            int Level = 1;
            Diamond = 200;
            List<ItemCloneData> getSpreeList = StaticGameData.ItemCloneList;
            ItemCloneData getSpree = null;
            if (getSpreeList != null && getSpreeList.Count > 1)
                getSpree = getSpreeList[1];
            // Applies only when stored diamonds exceed 200: e.g. 500 diamonds become 200 with gold
            // 0 and level 1, while 150 diamonds leave everything untouched.
            if (Diamond < PlayerStoreData.Instance.Diamond) {
                PlayerStoreData.Instance.Gold = Gold;
                PlayerStoreData.Instance.Diamond = Diamond;
                PlayerStoreData.Instance.Level = Level;
                PlayerStoreData.Instance.getLianXuGain = 1;
            }
            PlayerStoreData.Instance.getLianXuGain = 1;
            PlayerStoreData.Instance.SaveData();
        }
    }

    /// <summary>
    /// 如果没有解锁 则制定解锁的条件
    /// </summary>
    /// <param name="heroId"></param>
    /// <returns></returns>
    private void SettingUnLockCondition(int heroId) {
        // Hero 2 gets a text-only hint, hero 1 gets empty text, and any other id shows the "Gain"
        // text, the icon and "X" + CsConst.UnLockStr[heroId - 1] + the "ToUnlock" text; hero 3,
        // for example, reads UnLockStr[2].
        if (heroId == 2) {
            get.transform.localPosition = new Vector3(25, 0, 0);
            get.transform.localScale = new Vector3(30, 30, 1);
            RTexture.enabled = false;
            where.enabled = false;
            get.text = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("FinishScene3");
        } else if (heroId == 1) {
            get.text = string.Empty;
            where.text = string.Empty;
            RTexture.enabled = false;
        } else {
            get.gameObject.transform.localPosition = new Vector3(-55, 0, 0);
            get.gameObject.transform.localScale = new Vector3(30, 30, 1);
            get.text = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("Gain");
            RTexture.enabled = true;
            where.enabled = true;
            where.transform.localPosition = new Vector3(25, 15, 0);
            where.transform.localScale = new Vector3(30, 30, 1);
            where.text = "X" + CsConst.UnLockStr[heroId - 1] + StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("ToUnlock");
        }
    }

    /// <summary>
    /// 推送广告
    /// </summary>
    private void TuiSongAD() {
        // Applies only to players without a first charge.
        if (!PlayerStoreData.Instance.HasFirstCharge) {
            // When scene 2 is accessible and map 202 is finished, the gift bag always opens.
            if (PlayerStoreData.Instance.IsSceneAccessable(2) && PlayerStoreData.Instance.IsMapFinished(202)) {
                GameObject.Find("EventHandle").GetComponent<EventHandleFunction>().GiftBagClick();
            } else {
                // Random.Range with integer bounds excludes the upper bound and returns 1 to 10,
                // so values up to 3 give a 3-in-10 chance.
                if (UnityEngine.Random.Range(1, 11) <= 3) {
                    GameObject.Find("EventHandle").GetComponent<EventHandleFunction>().GiftBagClick();
                }
            }
        }
    }

}
