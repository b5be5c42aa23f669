/*
 * Drives the battle HUD built on NGUI, keeping gold, diamonds, level and experience in step with
 * PlayerStoreData through delegates that Start subscribes and OnDestroy removes. It also hands out
 * HP and max-HP delegates for other code to subscribe. Awake must run first, because it finds the
 * GlobalData player info and builds those delegates; Start also needs weaponScript assigned. Two
 * repeating invokes poll the weapon's ammo and update the instructors, which are kept in a
 * dictionary keyed by the transform each one follows. Other methods move the main panel between
 * the NGUI and Hide layers around talk panels, show timed tip and wave boards on a shared label,
 * and run the protect-failed sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelteLix;
using OnPlayerValueChanged = PlayerStoreData.OnPlayerValueChanged;

//战斗场景的NGUI的UI逻辑
public class BattleSceneNGUI : MonoBehaviour {
    public BattleSceneManager battleSceneManager;
	public LayerMask UILayer;
	public Font font;
	public UIAtlas atlas;
	public Camera nguiCamera;

	private string timpText;

	/// <summary>
	/// Toggles each collider under the NGUI camera. GetComponentsInChildren without includeInactive
	/// skips colliders on inactive objects, so those keep their current state.
	/// </summary>
	public bool EnableEvent {
		set {
			Collider[] colliders = nguiCamera.GetComponentsInChildren<Collider>();
			foreach(Collider collider in colliders) {
				collider.enabled = value;
			}
		}
	}
	
	/// <summary>
	/// Same as EnableEvent but limited to the main panel's hierarchy. The panel-close handlers at
	/// the end use it to unlock input again.
	/// </summary>
	public bool EnableMainPanelEvent {
		set {
			Collider[] colliders = mainPanel.GetComponentsInChildren<Collider>();
			foreach(Collider collider in colliders) {
				collider.enabled = value;
			}
		}
	}
	
	/// <summary>
	/// Activates or deactivates the whole game object of each collider listed in UIInteractive, not
	/// only the collider.
	/// </summary>
	public bool ShowButton {
		set {
			foreach(Collider UIInteractiveCollider in UIInteractive) {
				UIInteractiveCollider.gameObject.SetActive(value);
			}
		}
	}
	
	//énewgui的数据面板
	public UIPanel mainPanel;
	
	//熬ui的对话面板
	public UIPanel talkPanel;
	public GameObject leftTalkRolePointGo;
	public GameObject rightTalkRolePointGo;
	
	public UILabel leftTalkLabel;
	public UILabel rightTalkLabel;
	
	public UIPanel talk3DPanel;
	public UIPanel helpDeadPanel;
	public GameObject talk3DBG;
	
	public UIPanel killZombiePanel;
	public UILabel killZombieTipLabel;
	
	public UIPanel killZombieTipPanel;
	public UILabel killZombieCountLabel;
	public UIPanel killZombieCountPanel;
	
	public TextMesh labMaxAmm;
	//newgui的武器的最大子弹
	
	public TextMesh labCurrentAmm;
	//当前子弹数

	public TextMesh labCurrentHp;
	//当前血值

	public TextMesh labCurrentGrade;
	//当前熟练度

	public TextMesh labCurrentLv; 
	//当前等级
	
	public TextMesh labGold;
	//金币
	
	public TextMesh labDiamond;
	//钻石

    public TextMesh labSceneInfo;
	//场景信息

    public UITexture uiGunIcon;
	public UISprite uiCharIcon;
    public UISprite uiExpBar;
    public UISprite uiHpBar;
    public UISprite leftJoystick;
    public UISprite rightJoystick;
    public UISprite fireDirPriorityStick;
    public UISprite texGameInfoBg;
    public TextMesh labGameInfo;

    public ItemButton constHealthBagButton;
	
	public Collider[] UIInteractive;
	
	public GameObject instructionPrefab;
	public GameObject instructionHealthPrefab;

	public TextMesh ExperWeaponTime;
	public UITexture ExperWeaponIcon;
	
	//内部数据
	private GlobalPlayerInfo playerInfo;	
	
	//武器
	[HideInInspector]public Weapon weaponScript;	
	
	OverlayPanelGUI panelGUI;
	//弹出框
	
	
	private GUIStyle infoMessageStyle;
	
	/// <summary>
	/// Instructors keyed by the transform they follow. Plain and health instructors share this
	/// dictionary, so one transform can hold at most one instructor of either kind.
	/// </summary>
	private Dictionary<Transform, InstructedObject> instructors;
	private int currentLv = 0;

    /// <summary>
    /// showTip and showInfo coordinate the shared labSceneInfo label between the tip board and the
    /// wave board. The wave board hides the label only when showTip is false.
    /// </summary>
    private bool showTip;
    private bool showInfo;
    private GameObject childPre;


    #region 同槐实例

    private OnPlayerValueChanged goldSync;
		
	private OnPlayerValueChanged diamondSync;
	
	private OnPlayerValueChanged levelSync;
	
	private OnPlayerValueChanged expSync;

    /// <summary>
    /// Starts at 1 so the HP percentage never divides by zero before MaxHpSync delivers a real
    /// maximum.
    /// </summary>
    int maxHp = 1;//角色最大血值
	
	private OnPlayerValueChanged hpSync;
    /// <summary>
    /// Created lazily and handed to other code to subscribe. The same instance is returned each
    /// time, so unsubscribing with it removes the earlier subscription.
    /// </summary>
    public OnPlayerValueChanged HpSync { 
    	get {
    		if(hpSync == null) hpSync = new OnPlayerValueChanged(OnHpChange);
    		return hpSync;
    	}
    }
	
	private OnPlayerValueChanged maxHpSync;
    public OnPlayerValueChanged MaxHpSync { 
    	get {
    		if(maxHpSync == null) maxHpSync = new OnPlayerValueChanged(OnMaxHpChange);
    		return maxHpSync;
    	}
    }
	
	///// 等级 /////
	private int Level {
	    set {
	        //设置UI上的角色等级
	        currentLv = value;
			if(labCurrentLv!=null) {
				labCurrentLv.text = "LV "+ currentLv;
			}
			
	    }
	} 
	
	///// 经验 /////
	private int Exp { 
	    set { 
            // The value passed in is not read; the percentage comes from PlayerStoreData and is
            // clamped into 0..1, with a log when it falls out of range.
            float percentage = PlayerStoreData.Instance.ExpPercentage;
            if (percentage < 0f)
            {
                Debug.Log("ExpPercentage < 0, ExpPercentage:" + percentage);
                percentage = 0f;
            }
            if (percentage > 1f)
            {
                Debug.Log("ExpPercentage > 1, ExpPercentage:" + percentage);
                percentage = 1f;
            }
			//设置UI上面的经验值,已经经验槽

            if(labCurrentGrade!=null) {
                labCurrentGrade.text = Mathf.RoundToInt(percentage * 100) + "%";
            }
			
            if (uiExpBar != null)
            {
                // The bar width runs from 23 at 0% to 131 at 100%. For example, 50% gives 23 +
                // round(54) = 77.
                float localScaleX = 23 + Mathf.RoundToInt(108 * percentage);
                if (localScaleX <= 0)
                {
                    localScaleX = 0.1f;
                }
                if (localScaleX > 131f)
                {
                    localScaleX = 131f;
                }
                uiExpBar.transform.localScale = new Vector3(localScaleX, 17, 1f);
            }
	    } 
	}
	
	private int Gold 
	{ 
	    set 
	    {
	        //设置金币
			if(labGold!=null) {
	        	// N0 gives a grouped whole number: 1234567 becomes 1,234,567, using the current
	        	// culture's separator.
	        	labGold.text = value.ToString("N0");
			}
	    }
	}
	
	///// 钻石 /////
	private int Diamond 
	{ 
	    set 
	    {
			//设置钻石
			if(labDiamond!=null) {
	       	 	labDiamond.text = value.ToString("N0");
			}
	    }
	}
	
	///// HP /////
	private int Hp 
	{ 
	    set 
	    {
			//设置当前角色的血量显示
            float percent = (float)value / (float)maxHp;
            if (percent > 1f)
            {
                percent = 1f;
            }
            // Zero or negative HP is drawn as 1%, so the bar keeps a small width instead of
            // collapsing.
            if (percent <= 0)
            {
                percent = 0.01f;
            }
            // The width spans 15 + 281 * percent: 0.25 gives 85.25, a full bar gives 296, and an
            // empty one gives 17.81.
            float localScaleX = 15f + 281 * percent;

            if (uiHpBar != null)
            {
                uiHpBar.transform.localScale = new Vector3(localScaleX, 40, 1);
            }
	    }
	}
	
	///// 最大子弹数 /////
	private int MaxAmm 
	{ 
	    set 
	    {
			//武器子弹的最大数量
	        if(labMaxAmm!=null) {
	        	labMaxAmm.text = "/ "+value;
			}
	    }
	}
	
	///// 当前子弹数 /////
	private int CurrentAmm 
	{ 
	    set 
	    {
	        //武器子弹的当前数量
			if(labCurrentAmm!=null) {
		        labCurrentAmm.text = value.ToString();
			}
			
	    }
	}
	
	public GameObject warnfab;
	private float CurrorTime;
	private bool isShowing = false;
    private float fristTime;

	private float _centerX = 0 - 260 - 130;
	#endregion
	
	/// <summary>
	/// Needs a GameObject named GlobalData that carries GlobalPlayerInfo. It also creates the
	/// delegate instances that Start subscribes and OnDestroy removes.
	/// </summary>
	void Awake() {
		
		instructors = new Dictionary<Transform, InstructedObject>();
		
		panelGUI = GetComponent<OverlayPanelGUI>();
		playerInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
		
		diamondSync = new OnPlayerValueChanged(OnDiamondChanged);
		goldSync = new OnPlayerValueChanged(OnGoldChanged);
		expSync = new OnPlayerValueChanged(OnExpChanged);
		levelSync = new OnPlayerValueChanged(OnLevelChanged);
        // Effect prefab loaded once here and later attached to instructors in certain map modes.
        childPre = Resources.Load("Battle/Other/fx_leida") as GameObject;
		
		// Publishes the 3D talk panel and its background through GameData so other code can reach
		// them.
		GameData.ThreeDTalkPanel = talk3DPanel;
		GameData.ThreeDTalkBG = talk3DBG;
	}
	
	void Start(){

        Debug.Log("钱实例为空~");
        GameData.moneyPurchasePanel = GetComponent<MoneyPurchasePanel>();

        // Picks the portrait sprite by selected character ID, 1 to 4. Any other ID leaves the
        // sprite as it was set in the scene.
        switch (playerInfo.SelectedCharID)
        {
            case 1:
                uiCharIcon.spriteName = "bg_Cohen";
                break;
            case 2:
                uiCharIcon.spriteName = "bg_Roy";
                break;
            case 3:
                uiCharIcon.spriteName = "bg_Bernard";
                break;
            case 4:
                uiCharIcon.spriteName = "bg_Ruby";
                break;
        }
		
		// Subscribes first, then pushes the current values. The labels start out correct, and
		// later changes flow through the delegates.
		PlayerStoreData.Instance.onDiamondChanged += diamondSync;
		PlayerStoreData.Instance.onGoldChanged += goldSync;
		PlayerStoreData.Instance.onExpChanged += expSync;
		PlayerStoreData.Instance.onLevelChanged += levelSync;
		
		Gold = PlayerStoreData.Instance.Gold;
		Diamond = PlayerStoreData.Instance.Diamond;
		Level = PlayerStoreData.Instance.Level;
		Exp = PlayerStoreData.Instance.Exp;
		
		// weaponScript must be assigned before Start runs, or this line throws.
		MaxAmm = weaponScript.LoaderSize;
		
		// Ammo is polled every 0.1 s starting now. Instructors update every 0.04 s, 25 times a
		// second, after a 1 s delay. Both are cancelled in OnDestroy.
		InvokeRepeating("UpdateAmmCount", 0f, 0.1f);
		InvokeRepeating("UpdateInstructors", 1f, 0.04f);
		
		// Detaches the first child to the scene root, so it no longer follows this object's
		// transform. This needs at least one child.
		gameObject.transform.GetChild(0).parent = null;

        refreshGunIcon(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID);
	}
	
	//根据武器ID刷新武器图标
	public void refreshGunIcon(int gunID) {
		// Builds the resource path from the weapon's model name, so a model named X loads
		// Texture/Shop/bg_X. Resources.Load returns null for a missing asset, and the icon texture
		// is then cleared.
		Texture gunIconTexture = Resources.Load("Texture/Shop/bg_"+StaticGameData.GetWeaponData(gunID).modelName) as Texture2D;
        uiGunIcon.mainTexture = gunIconTexture;

	}
	
	void OnEnable() {
		nguiCamera.enabled = true;
	}
	
	/// <summary>
	/// Uses Unity's null check because the camera may already be destroyed during teardown.
	/// </summary>
	void OnDisable() {
		if(nguiCamera) {
			nguiCamera.enabled = false;
		}
	}
	

	
	void OnDestroy() {
		Debug.Log("[BattleSceneNGUI] On Destroy");
		
		// Removes the same delegate instances that Start added, so PlayerStoreData stops calling
		// into this component once it is destroyed.
		PlayerStoreData.Instance.onDiamondChanged -= diamondSync;
		PlayerStoreData.Instance.onGoldChanged -= goldSync;
		PlayerStoreData.Instance.onExpChanged -= expSync;
		PlayerStoreData.Instance.onLevelChanged -= levelSync;
		
		CancelInvoke("UpdateAmmCount");
		CancelInvoke("UpdateInstructors");
	}
	
	//射击按钮按下
	public void OnFirePress(){
		if(battleSceneManager!=null) {
			battleSceneManager.OnFirePress();
		}
	}
	
	//射击按钮松开
	public void OnFireRelease() {
		if(battleSceneManager!=null) {
			battleSceneManager.OnFireRelease();
		}
	}
	
    /// <summary>
    /// 隐藏对话相关ui
    /// </summary>
    public void hideTalkUI() 
	{
		// Each switch only fires from the opposite state, so repeated calls change nothing. The
		// main panel goes back to the NGUI layer only if it was on Hide.
		int NGUILayerNum = LayerMask.NameToLayer("NGUI");
		int HideLayerNum = LayerMask.NameToLayer("Hide");
        //对话ui隐藏
		if(mainPanel.gameObject.layer == HideLayerNum)
		{
			//新手引导系统隐藏，则解锁原来的NGUI层
			VelteLix.GameObjectUtil.changeLayer(mainPanel.gameObject, (int)NGUILayerNum);
		}
		if(talkPanel.gameObject.activeSelf)
		{
			VelteLix.GameObjectUtil.hide(talkPanel.gameObject);
		}
	}
    /// <summary>
    /// 显示对话相关ui
    /// </summary>
    public void showTalkUI() 
	{
		// Moves the main panel to the Hide layer while the talk panel is shown; hideTalkUI
		// reverses both steps.
		int NGUILayerNum = LayerMask.NameToLayer("NGUI");
		int HideLayerNum = LayerMask.NameToLayer("Hide");
        //对话ui显示
		if(mainPanel.gameObject.layer == NGUILayerNum)
		{
			VelteLix.GameObjectUtil.changeLayer(mainPanel.gameObject, (int)HideLayerNum);
		}
		if(!talkPanel.gameObject.activeSelf)
		{
			VelteLix.GameObjectUtil.show(talkPanel.gameObject);
		}
	}
	
	/// <summary>
	/// hide 3D talk UI
	/// </summary>
	public void hide3DTalkUI()
	{
		// Unlike hideTalkUI, this restores the NGUI layer unconditionally, then tweens the 3D
		// panel's alpha to 0 over 0.5 s.
		int NGUILayerNum = LayerMask.NameToLayer("NGUI");
		int HideLayerNum = LayerMask.NameToLayer("Hide");
		
		GameObjectUtil.changeLayer(mainPanel.gameObject, (int)NGUILayerNum);//3D对话结束后ui要能够一直显示，否则用于测试的ui都消失了，也不能再点击菜单上的完成任务了
		
		VelteLix.GameObjectUtil.hide(talk3DPanel.gameObject);
		TweenAlpha.Begin(talk3DPanel.gameObject, 0.5f, 0.0f);
	}
	
	/// <summary>
	/// show 3D talk UI
	/// </summary>
	public void show3DTalkUI()
	{
		int NGUILayerNum = LayerMask.NameToLayer("NGUI");
		int HideLayerNum = LayerMask.NameToLayer("Hide");
		
		GameObjectUtil.changeLayer(mainPanel.gameObject, (int)HideLayerNum);
		
		VelteLix.GameObjectUtil.show(talk3DPanel.gameObject);
		// Fades the 3D talk panel to full alpha over 0.5 s while the main panel sits on the Hide
		// layer.
		TweenAlpha.Begin(talk3DPanel.gameObject, 0.5f, 1.0f);
	}
	
	/// <summary>
	/// show Help Dead UI
	/// </summary>
	public void showHelpDeadUI()
	{
		// Runs as a coroutine so its waits do not block the caller.
		StartCoroutine(WaitForFinishScene());
	}
	
	IEnumerator WaitForFinishScene()
	{
		// WaitForSeconds runs on scaled time, so a time scale of 0 would stall the sequence;
		// setting it to 1 keeps the sequence moving.
		Time.timeScale = 1f;
		// get camera's script
		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		
		// kill all zombies
		yield return new WaitForSeconds(0.1f);
		// Timeline: zombies are killed at 0.1 s, the failure text shows at 1.6 s, and at 3.6 s the
		// text is cleared and the battle is failed.
		VelteLix.SceneTalkManager.instance.spawnManager.KillAllZombies();
		
		yield return new WaitForSeconds(1.5f);
		nguiScript.ShowSceneInfo(StaticGameScripts.GetSceneScript("Balance").GetScript("ProtectFailed"), Color.yellow);
		
		yield return new WaitForSeconds(2f);
		nguiScript.DisableSceneInfo();
		battleSceneManager.OnFailedBattleScene();
	}
	
	/// <summary>
	/// hide Help Dead UI
	/// </summary>
	public void hideHelpDeadUI()
	{
		int NGUILayerNum = LayerMask.NameToLayer("NGUI");
		int HideLayerNum = LayerMask.NameToLayer("Hide");
        //对话ui隐藏
		if(mainPanel.gameObject.layer == HideLayerNum)
		{
			//新手引导系统隐藏，则解锁原来的NGUI层
			VelteLix.GameObjectUtil.changeLayer(mainPanel.gameObject, (int)NGUILayerNum);
		}
		// Mirrors hideTalkUI, but closes the help-dead panel instead of the talk panel.
		if(helpDeadPanel.gameObject.activeSelf)
		{
			VelteLix.GameObjectUtil.hide(helpDeadPanel.gameObject);
		}
	}
	
    ///show 杀了多少僵尸的信息 
	public void showKillZombieUI(string msg) {
		// Shows the panel only if it is hidden, then always replaces the text, so repeated calls
		// just update the message.
		if(!killZombiePanel.gameObject.activeSelf) {
			VelteLix.GameObjectUtil.show(killZombiePanel.gameObject);
		}
		
		killZombieTipLabel.text = msg;
	}
    /// <summary>
    /// 隐藏杀了多少僵尸的信息框
    /// </summary>
	public void hideKillZombieUI() {
		if(killZombiePanel.gameObject.activeSelf) {
			VelteLix.GameObjectUtil.hide(killZombiePanel.gameObject);
		}
		
		killZombieTipLabel.text = string.Empty;
	}
	
	/// <summary>
	/// Delegate targets: each forwards the new value to the matching setter, which redraws that
	/// part of the HUD.
	/// </summary>
	private void OnGoldChanged(int gold)
    {
		Gold = gold;
	}
	
	private void OnDiamondChanged(int diamond)
    {
		Diamond = diamond;
	}
	
	private void OnLevelChanged(int lv)
    {
        Level = lv;
	}
	
	private void OnExpChanged(int exp)
    {
        Exp = exp;
	}

    private void OnHpChange(int hp)
    {
        Hp = hp;	
	}
    /// <summary>
    /// Only stores the maximum; the HP bar is not redrawn until the next HP change.
    /// </summary>
    private void OnMaxHpChange(int maxHp)
    {
        this.maxHp = maxHp;
    }
	
	/// <summary>
	/// Reads both counts on every poll, so switching to a weapon with a different loader size shows
	/// the new maximum within 0.1 s.
	/// </summary>
	void UpdateAmmCount() {
		CurrentAmm = weaponScript.CurrentLoaderSize;
		MaxAmm = weaponScript.LoaderSize;
	}
	
	public void ShowMissionTip() {
		// The tip text is looked up by map ID (map 101 uses key Tips101) and stays up for 3 s.
		string tip = StaticGameScripts.GetSceneScript("Task").GetScript("Tips"+playerInfo.currentMapID);
		StartCoroutine(ShowTemporaryTipBoard(tip, 3));
	}

	public void ShowMissionInfo(string info, float timeLen = 3) {
		// On map 104, the caller's info is replaced by the CollectMaps text; timeLen still
		// applies.
		if(playerInfo.currentMapID==104){
			info = StaticGameScripts.GetSceneScript("BattleScene").GetScript("CollectMaps");
		}
		StartCoroutine(ShowTemporaryTipBoard(info, timeLen));
	}
	
	public void ShowWaveInfo(int waveIndex, int totalWaveNum) {
		StartCoroutine(ShowTemporaryWaveBoard(waveIndex, totalWaveNum));
	}
	
	public void ShowCharacterTempTip(string tip, Color color, float fontSize = 20){
		// Spawns a PlayerTip prefab under the main panel and sets its color, text and font size.
		// No reference to it is kept here.
		GameObject newObj = NGUITools.AddChild(mainPanel.gameObject,  Resources.Load("Buff/PlayerTip") as GameObject);
		PlayerTip newTip = newObj.GetComponent<PlayerTip>();
		newTip.texColor =color;
		newTip.tip = tip;
		newTip.fontSize = fontSize;
	}
	
    /// <summary>
    /// 显示场景信息
    /// </summary>
    /// <param name="info"></param>
    /// <param name="color"></param>
	public void ShowSceneInfo(string info, Color color, bool firstWarn = false)
    {
        // An empty message is logged as an error, and the display is left as it was.
        if (info == string.Empty)
        {
            Debug.LogError("Error ShowSceneInfo, info is null");
            return;
        }
        Debug.Log("ShowSceneInfo : " + info);
		texGameInfoBg.gameObject.SetActive(true);
        // A first warning uses font size 60; every other message uses 70.
        if (firstWarn)
        {
            labGameInfo.fontSize = 60;
        }
        else
        {
            labGameInfo.fontSize = 70;
        }
		
		labGameInfo.text = info;
		// The color is set on the label renderer's material, so the text tint follows the color
		// argument.
		labGameInfo.renderer.material.color = color;
	}
	
	/// <summary>
	/// GameObject.Find returns one active match, so each find-and-destroy removes at most one board
	/// or warning object.
	/// </summary>
	public void DisableSceneInfo() {
		texGameInfoBg.gameObject.SetActive(false);
		if(GameObject.Find("boardSprite") != null) {
			Destroy(GameObject.Find("boardSprite"));
		}
        if (GameObject.Find("warnInfoClone") != null)
        {
            Destroy(GameObject.Find("warnInfoClone"));
        }
    }
    /// <summary>
    /// 生成指示物件
    /// </summary>
    /// <param name="transform">具体父物品的splinefollower</param>
    /// <param name="spriteName">指引图片</param>
    /// <returns></returns>
    public InstructedObject AddInstructor(Transform transform, string spriteName) {
        InstructedObject instructionObj = null;
        // Returns null when the transform is null or destroyed, or already has an instructor, so
        // duplicates are never added.
        if (transform && !instructors.ContainsKey(transform))
        {
            instructionObj = CreateInstructor(transform, spriteName);
            instructionObj.instructUI.name = "instructor";
            GlobalPlayerInfo globalInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
            // Reads the current map's mode. For the destroy, collect, escort and escape modes, the
            // instructor gets the effect prefab loaded in Awake as a child, plus two timing
            // components.
            GamePlayMode mode = StaticGameData.GetMapData(globalInfo.currentMapID).MapType;
            if (mode == GamePlayMode.DestroyObj || mode == GamePlayMode.Collect || mode == GamePlayMode.Escort || mode == GamePlayMode.Escape)
            {
                Debug.Log("addinstructor");
                GameObject clone = Instantiate(childPre) as GameObject;
                clone.name = "PlayTeXiao";
                clone.tag = "GameController";
                // add a comps to the intructor
                instructionObj.instructUI.AddComponent<TimeControlToInstructor>();
                clone.transform.parent = instructionObj.instructUI.transform;
                clone.transform.localPosition = new Vector3(0, 0, 0);
                clone.transform.localRotation = new Quaternion(0, 0, 0, 0);
                // add a script for clone and other objects that has to change alpha
                clone.AddComponent<TimeIntervalForInstructor>();
            }

            // Registered here so UpdateInstructors drives it and RemoveInstructor can find it.
            instructors.Add(transform, instructionObj);
        }
        return instructionObj;
    }
	
	public InstructedHealthObject AddHealthInstructor(Transform transform, string spriteName) {
		// Same rules as AddInstructor, but uses the health prefab and adds no effect. It shares
		// the dictionary, which works because an InstructedHealthObject is stored as an
		// InstructedObject.
		if (transform && !instructors.ContainsKey(transform)) {
			InstructedHealthObject instructionObj = CreateHealthInstructor(transform, spriteName);
			instructors.Add(transform, instructionObj);
			return instructionObj;
		}
		return null;
	}
	
	public void RemoveInstructor(Transform transform) {

		// Lets the instructor tear down its own UI first, then drops it from the dictionary.
		// Unknown transforms are ignored.
		if(instructors.ContainsKey(transform)) {
			instructors[transform].RemoveInstructor();
			instructors.Remove(transform);
		}
	}
	
	IEnumerator ShowTemporaryTipBoard (string text, float timeLen) {
        // An empty text ends the coroutine at once, with an error log.
        if (text == string.Empty)
        {
            Debug.LogError("ShowTemporaryTipBoard Error text is null");
            yield break;
        }
        Debug.Log("ShowTemporaryTipBoard show Text : " + text);
        isShowing = true;
        // Any existing tip board or warning is cleared first, so only one tip board is on screen.
        if ((GameObject.Find("warnInfoClone") != null) || (GameObject.Find("boardSprite") != null)) 
        {
            isShowing = false;
            CheckWarnAndDesTroy();
        }
        // The board and the label sit at the same spot, (512, -610). The label's parent is at z -1
        // so it draws in front of the board, which is scaled to 330 by 116.
        UISprite boardSprite = NGUITools.AddSprite(mainPanel.gameObject, atlas, "bg_show");
        boardSprite.name = "boardSprite";
        boardSprite.pivot = UIWidget.Pivot.Center;
        boardSprite.transform.localPosition = new Vector3(512f, -610, 0);//调整底框位置
        boardSprite.transform.localScale = new Vector3(330f, 116f, 1f);
		
        labSceneInfo.text = text;
        labSceneInfo.fontSize = 30;
        labSceneInfo.transform.parent.localPosition = new Vector3(512f, -610, -1f);//调整ui位置

	    labSceneInfo.transform.parent.gameObject.SetActive(true);

        if (isShowing) {
			fristTime = Time.time;
		}
		
		CurrorTime = Time.time;
        if (fristTime + 3 < CurrorTime && CurrorTime - fristTime < 3)
        {
            timeLen = 3f + CurrorTime - fristTime;
        }
		else {
			isShowing = false;
		}
		// With no wave board up, showTip is cleared.
		if (!showInfo) {
			showTip = false;
		}
	    // After timeLen seconds, the label is emptied and the board and any warning are removed,
	    // unless isShowing is still set.
	    yield return new WaitForSeconds(timeLen);
		if (!isShowing) {
			CheckWarnAndDesTroy();
		}
	}
	
	void CheckWarnAndDesTroy() {
		labSceneInfo.text = string.Empty;
		if(GameObject.Find("warnInfoClone") != null) {
			Destroy(GameObject.Find("warnInfoClone"));
		}
		if(GameObject.Find("boardSprite") != null) {
            Destroy(GameObject.Find("boardSprite"));
        }
	}
	
	IEnumerator ShowTemporaryWaveBoard(int currentWaveIndex, int maxWaveNum) {
		showInfo = true;
		// The wave board is not named boardSprite, so the tip board's cleanup leaves it alone.
		// This coroutine destroys it after 2.8 s.
		UISprite boardSprite = NGUITools.AddSprite(mainPanel.gameObject, atlas, "bg_show");
		boardSprite.pivot = UIWidget.Pivot.Center;
	    boardSprite.transform.localPosition = new Vector3(512f, -610, 0);//调整底框位置
		boardSprite.transform.localScale = new Vector3(330f, 116f, 1f);
		
		labSceneInfo.text = StaticGameScripts.GetSceneScript("BattleScene").GetScript("NewWave");
		labSceneInfo.fontSize = 30;
		labSceneInfo.transform.parent.localPosition = new Vector3(512f, -610, -1f);//调整ui位置
		
		labSceneInfo.transform.parent.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(2.8f);
		Destroy(boardSprite.gameObject);
		showInfo = false;
		// The shared label is hidden only when no tip is using it.
		if(!showTip)
		{
			labSceneInfo.transform.parent.gameObject.SetActive(false);
		}
	}
	
	void UpdateInstructors() {
		// Calls each instructor's Update in turn; the early return skips the loop when there are
		// none.
		if(instructors.Count == 0)
			return;
		
        foreach (InstructedObject currentInstructor in instructors.Values) {
            currentInstructor.Update();
        }
	}
	
	InstructedObject CreateInstructor(Transform trans, string spriteName) {
		
		GameObject NGUI = Instantiate(instructionPrefab) as GameObject; 
		// Parented to the main panel, then local scale and rotation are reset. Reparenting keeps
		// the world transform, which would otherwise leave an odd local scale.
		NGUI.transform.parent = mainPanel.transform; 
		NGUI.transform.localScale = new Vector3(1f, 1f, 1f);
		NGUI.transform.localRotation = Quaternion.identity;

		// The prefab must have a child named Icon with a UISprite, or this line throws.
		NGUI.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = spriteName;
		
		return new InstructedObject(trans, NGUI);
	}
	
	InstructedHealthObject CreateHealthInstructor(Transform trans, string spriteName) {
		Debug.Log("CreateHealthInstructor");
		GameObject NGUI = Instantiate(instructionHealthPrefab) as GameObject; 
		NGUI.transform.parent = mainPanel.transform; 
		NGUI.transform.localScale = new Vector3(1f, 1f, 1f);
		NGUI.transform.localRotation = Quaternion.identity;

		NGUI.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = spriteName;
		
		return new InstructedHealthObject(trans, NGUI);
	}
	
	void OnOverlayPanelGUIClose(){
		// Main panel input is unlocked only while GameData.zombieBattleCamera is set.
		if(GameData.zombieBattleCamera!=null) {
			EnableMainPanelEvent = true;
		}
	}
	
	void OnPurchasePanelClose() {
		// Also waits for the overlay panel to be disabled, so closing the purchase panel does not
		// unlock input while the overlay is still open.
		if(GameData.zombieBattleCamera!=null && !panelGUI.enabled) {
			EnableMainPanelEvent = true;
		}
	}
	
	public void WeaponActive()
	{
		ExperWeaponTime.gameObject.SetActive(true);
		ExperWeaponIcon.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Shows the remaining seconds, so 15 becomes 15S. At 0, both the timer and the icon are
	/// hidden.
	/// </summary>
	public void WeaponSetTime(int times)
	{
		ExperWeaponTime.text = times.ToString() + "S";
		if(times == 0) {
			ExperWeaponTime.gameObject.SetActive(false);
			ExperWeaponIcon.gameObject.SetActive(false);
		}
	}
}
