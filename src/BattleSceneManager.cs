/*
 * Runs a single-player battle scene. Awake sets up the camera rig and shared managers and, outside
 * LAN and InterGame modes, starts OnInitBattleScene. That coroutine finds or creates the player,
 * places it, configures the zombie spawn manager and preloads assets, then raises
 * OnInitializeFinished and plays the intro camera animation. OnCameraAnimationEnd, or
 * OnPreGameGuideEnd when a guide runs first, leads to OnBeforeStartGame, which enables the mode
 * controller and spawner for the map's GamePlayMode. Play time is banked into playTimeLength from
 * startTimeStamp, which the pause, death and rebirth handlers freeze or reset. The finish, fail
 * and endless-end paths lock input, set timeScale to 0, report results and save; a kill-streak
 * counter fed by ZombieDie grants gold rewards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VelteLix;
using Thinksquirrel.Utilities;

/// <summary>
/// GetComponent calls on this object expect the mode controllers and FinishSceneStory to sit on the
/// same GameObject as this component.
/// </summary>
public class BattleSceneManager : MonoBehaviour 
{
	[HideInInspector]
	public ZombieSpawnManager spawnManager = null;
	[HideInInspector]
	public GlobalPlayerInfo playerData;
	[HideInInspector]
	public GamePlayMode mapType;

	public Font font;
	/// <summary>
	/// Chooses the yaw offset that refreshCameraRotation adds to the camera rig.
	/// </summary>
	public CameraDirection cameraDirection;
	
	public delegate void OnSceneInitializeFinished();
	/// <summary>
	/// Invoked once, with no null check, after resources are preloaded, so a handler must be
	/// assigned before OnInitBattleScene reaches that point.
	/// </summary>
	public OnSceneInitializeFinished OnInitializeFinished;
	
	/// <summary>
	/// The current main player object; changeWeapon replaces it, and several methods fetch it again
	/// through CommonFunction.getMainPlayer.
	/// </summary>
	public GameObject player;
	public SinglePlayerController playerController;

	GameObject battleSceneUIGo = null;
	BattleSceneNGUI battleNGUIScript = null;

	/// <summary>
	/// Time.time at which the current uncounted stretch of play began; CountPlayTimeLength moves it
	/// forward after each banking.
	/// </summary>
	float startTimeStamp = 0;
	/// <summary>
	/// Seconds of play banked so far; it is reset at scene init and again when the game actually
	/// starts.
	/// </summary>
	float playTimeLength = 0;
	/// <summary>
	/// Set on player death so CountPlayTimeLength stops adding time until OnPlayerRebirth clears
	/// it.
	/// </summary>
	bool pauseTimeCounting = false;
	/// <summary>
	/// Reading this banks pending time first, so it changes state; the value is truncated, e.g.
	/// 12.9 s reads as 12.
	/// </summary>
	public int PlayedTimeInSec
	{
		get
		{
			CountPlayTimeLength();
			return (int)playTimeLength;
		}
	}

	/// <summary>
	/// Becomes true in OnBeforeStartGame; until then, unpausing does not re-enable player input.
	/// </summary>
	bool startGame = false;
	
	/// <summary>
	/// Built only in Awake for non-networked modes; OnGUI draws the endless HUD with it.
	/// </summary>
	GUIStyle infoMsgStyle = null;

	/// <summary>
	/// Time of the last fire press and how many presses came within 1 s of the one before, used by
	/// OnFirePress.
	/// </summary>
	private float _lastClickFireTime = 0f;
	private int _doubleClickFireCount = 0;

	//击杀大于3个僵尸, 不会超过3s
	private float _lastKillZombieTime = 0f;
	/// <summary>
	/// Kill streak length; a gap longer than _killZombieMaxDelay between kills, or damage to the
	/// player, resets it.
	/// </summary>
	private int _killZombieCount = 0;
	private float _killZombieMaxDelay = 3.0f;	//击杀奖励最长间隔时间
	/// <summary>
	/// Time the last streak reward was shown; StartKillZombieReward skips rewards that come less
	/// than 3.9 s after it.
	/// </summary>
	private float _lastShowKillZombieRewardTime = 0f;
	
	public Texture clicktextrue;
	
	[HideInInspector]
	public ZombieWaveSpawn waveSpawner;
	[HideInInspector]
	public ZombieBossSpawn bossSpawner;
	[HideInInspector]
	public ZombieContinuousSpawn continuousSpawner;
	[HideInInspector]
	public ZombieEndlessWaveSpawn endlessSpawner;
	[HideInInspector]
	public ZombieAttackSpawn attackSpawner;
	/// <summary>
	/// Text table for the battle scene, loaded only in non-networked modes; OnGUI takes its label
	/// prefixes from it.
	/// </summary>
	TextScript script;
	PlayerBuffManager _oldPlayerBufferManager;
	/// <summary>
	/// Created in OnInitBattleScene with an interval of 300 to clear stale streaks;
	/// OnExitBattleScene and the finish path stop it.
	/// </summary>
	Timer _killZombieTimer;
	
	void Awake() 
	{
		// The UI prefab is instantiated first, and the BattleSceneNGUI lookup below reads from the
		// main camera.
		battleSceneUIGo = Instantiate(Resources.Load("Battle/UI/BattleSceneUI_MainCamera") as GameObject) as GameObject;
		
		playerData = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
		if (AstarPath.active != null)
		{
		}
		
		// Places the main camera at the origin of cameraShakeRoot with no local offset or
		// rotation, so refreshCameraRotation turns the whole view by rotating the root.
		GameData.cameraShakeRoot.transform.position = Vector3.zero;
		Camera.mainCamera.transform.parent = GameData.cameraShakeRoot.transform;
		Camera.mainCamera.transform.localPosition = Vector3.zero;
		Camera.mainCamera.transform.localRotation = Quaternion.Euler (Vector3.zero);
		
		GameData.zombieBattleCamera = Camera.mainCamera.gameObject;
		
		// Replaces any earlier camera list, so only this scene's main camera is shaken.
		CameraShake.instance.cameras = new List<Camera>();
		CameraShake.instance.cameras.Add(Camera.mainCamera);
		
		BulletCombineManager.instance.start();
		
		CommonFunction.currentMapID = playerData.currentMapID;
		battleNGUIScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		// The map ID is passed as a string by appending string.Empty.
		SceneTalkManager.instance.start(playerData.currentMapID + string.Empty, battleNGUIScript, this);
		
		DamageManager.instance.start();

		// In LAN and InterGame modes no init coroutine runs and script and infoMsgStyle stay null;
		// this component only does the camera and manager setup above.
		if (playerData.currentGameMode != GameMode.LANGame && playerData.currentGameMode != GameMode.InterGame)
		{
			script = StaticGameScripts.GetSceneScript("BattleScene");
			infoMsgStyle = new GUIStyle();
			infoMsgStyle.font = font;
			infoMsgStyle.fontStyle = FontStyle.Bold;
			// Font size comes from CsGUI.CY applied to 20, not a fixed pixel size.
			infoMsgStyle.fontSize = (int)CsGUI.CY(20);
			infoMsgStyle.alignment = TextAnchor.MiddleCenter;
			infoMsgStyle.normal.textColor = Color.white;
			
			StartCoroutine(OnInitBattleScene());
			
			// Paired with MobclickAgent.OnEndMission in OnExitBattleScene.
			MobclickAgent.OnBeginMission(playerData.currentMapID);
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		if (AstarPath.active != null)
		{
		}
	}

	void OnApplicationPause()
	{
		// The pause panel opens only outside networked modes, when the overlay is not already
		// showing and no guide is active; time played so far is banked before input is switched
		// off.
		if (playerData.currentGameMode != GameMode.LANGame && playerData.currentGameMode != GameMode.InterGame && !Camera.mainCamera.GetComponent<OverlayPanelGUI>().enabled && !GuideManager.Instance.Activated)
		{
			Camera.mainCamera.GetComponent<OverlayPanelGUI>().ShowPanel(PanelType.Pause);
			Time.timeScale = 0;
			player.GetComponent<PadInput>().enabled = false;
			battleNGUIScript.EnableEvent = false;
			CountPlayTimeLength();
		}
	}

	/// <summary>
	/// Prepares the scene across several frames. The player must exist before the camera, spawn
	/// point and spawner are set; input stays hidden until OnCameraAnimationEnd.
	/// </summary>
	public IEnumerator OnInitBattleScene()
	{
		// Reuses an existing main player, or creates one if none is found.
		player = CommonFunction.getMainPlayer(isLan: false);
		if (player == null)
		{
			Debug.Log("Main Player is null, create new player");
			player = SceneTalkUtils.createMainRole();
		}
		if (player != null)
		{
			CharacterStatus status = player.GetComponent<CharacterStatus>();
			if (status != null)
			{
				status.refreshScale();
			}
		}

		// The timer's listener killZombieTick clears a streak once no kill has happened for more
		// than 3 s.
		_killZombieTimer = new Timer(300);
		_killZombieTimer.addEventListener(Events.TIMER, killZombieTick);
		_killZombieTimer.start();

		// Makes sure the player has a SinglePlayerController and a LocalPlayerImp, adding them
		// when the object lacks them.
		playerController = player.GetComponent<SinglePlayerController>();
		if (playerController == null)
		{
			playerController = player.AddComponent<SinglePlayerController>() as SinglePlayerController;
		}
		
		if (playerController != null)
		{
			// Auto-facing stays off during the intro; OnBeforeStartGame turns it on.
			playerController.enableAutoMoveFaceDir = false;
		}
		
		LocalPlayerImp controllerImp = player.GetComponent<LocalPlayerImp>();
		if (controllerImp == null)
		{
			controllerImp = player.AddComponent<LocalPlayerImp>() as LocalPlayerImp;
		}
		controllerImp.InitPlayer(PlayerStoreData.Instance.GetGamingCharData(), isMain: true);
		playerController.SetUse(controllerImp);
		
		// Pad input and skill UI stay hidden and disabled until OnCameraAnimationEnd turns them
		// back on.
		player.GetComponent<PadInput>().ShowUI = false;
		player.GetComponent<PadInput>().enabled = false;
		player.GetComponent<SpecialSkillGUI>().ShowUI = false;
		SceneTalkID talkRole = player.GetComponent<SceneTalkID>();
		if (talkRole != null)
		{
			// The role is removed and then added again, so it is registered once and linked to the
			// current controller.
			talkRole.removeRole();
			talkRole.addRole();
			talkRole.playerController = playerController;
		}
		
		// Stays false unless the finish path sets it to true.
		playerData.lastMissionSuccess = false;
		MapData mapData = StaticGameData.GetMapData(playerData.currentMapID);
		playTimeLength = 0;
		mapType = mapData.MapType;

		// Each yield null spreads the setup over an extra frame.
		yield return null;
		
		refreshCameraRotation();


		if (GameData.zombieCameraFollow != null)
		{
			GameData.zombieCameraFollow.player = player.transform;
		}
		
		Counter.OnEnterScene(playerData.currentMapID);
		yield return null;
		
		//Init item root
		if(GetComponent<FinishSceneStory>())
			GetComponent<FinishSceneStory>().sceneID = playerData.currentMapID / 100;
				
		// A per-map item prefab is optional. When it has a "BattleStart" child, the player is
		// moved to that child's position and rotation.
		GameObject itemsRoot = Resources.Load("SceneItem/SceneItem_" + playerData.currentMapID) as GameObject;
		if (itemsRoot)
		{
			GameObject sceneRoot = Instantiate(itemsRoot) as GameObject;
            GameObjectUtil.staticGameObject(sceneRoot);
			
			Transform playerSpawn = sceneRoot.transform.FindChild("BattleStart");
			if (playerSpawn)
			{
				player.transform.position = playerSpawn.position;
				player.transform.rotation = playerSpawn.rotation;
			}
		}

		// The rigidbody is made non-kinematic only after the player has been placed.
		player.GetComponent<Rigidbody>().isKinematic = false;
		yield return null;

		//Init spawn pool
		spawnManager = FindTag.instance.find("ZombieSpawner", false).GetComponent<ZombieSpawnManager>();
		// Zombie level, scene ID, wave data and a local create method must be set before
		// InitialHealthBarPool and before any spawner starts.
		spawnManager.zombieLevel = mapData.Level;
		spawnManager.sceneID = playerData.currentMapID;
		spawnManager.waveData = StaticGameData.MonsterWaves[mapData.mapID];
		spawnManager.createMethod = new CreateLocalZombieObj();
		spawnManager.InitialHealthBarPool();

		Debug.Log("Scene MapID : " + mapData.mapID);
		
		//Preload Resource
		yield return StartCoroutine(PreloadSceneResources());

		OnInitializeFinished();

		// The battle UI is enabled but takes no events and shows no buttons; OnCameraAnimationEnd
		// turns both on.
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().enabled = true;
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableEvent = false;
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowButton = false;
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().battleSceneManager = this;
		
		// The intro scene talk plays first, and the camera animation starts only after
		// SceneTalkManager stops waiting on a paused task.
		yield return StartCoroutine(SceneTalkManager.instance.OnAweakBattle());
		yield return StartCoroutine(SceneTalkManager.instance.waitingTaskPause());

		CameraAnimationManager animationManager = GameData.cameraShakeRoot.GetComponent<CameraAnimationManager>();
		animationManager.startPlayAnimation();
		animationManager.PlayCameraAnimation(mapType);

		refreshCameraRotation();
	}

	/// <summary>
	/// Rebuilds the player as a new character model for the gun and copies movement, input, talk
	/// role, camera follow and HP from the old object, then destroys it. It returns the new player,
	/// or null when no character is selected, the gun ID is unknown or the model cannot be created.
	/// </summary>
	public GameObject changeWeapon(int gunId)
	{
		//Get char data
		int charID = PlayerStoreData.Instance.selectedCharID;
		if (charID <= 0)
		{
			return null;
		}
		// selectedCharID is 1-based, so character 1 is charData[0].
		string charName = PlayerStoreData.Instance.charData[charID - 1].charName;
		string pushedName = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("CharName" + charID);
		
		WeaponData newGun = StaticGameData.GetWeaponData(gunId);
		if (newGun == null)
		{
			Debug.Log("gun is null, gunId:" + gunId);
			return null;
		}
		
		//移除子弹配置
		PlayerBuffManager buffManager = player.GetComponent<PlayerBuffManager>();
		// Buff icons are cleared before the model is created, so they are already gone if model
		// creation then fails and null is returned.
		buffManager.RemoveAllBuffIcon();
		
		Debug.Log("change gun : gunID:" + gunId + " gun.id:" + newGun.id + " gun.atkRate:" + newGun.atkRate[0]);
		
		//Get role gameobject
		GameObject roleGo = CharacterModelManager.CreateNewCharacter(charName + "-" + newGun.weaponType, newGun);
		if (roleGo == null)
		{
			Debug.Log("rolego is null, modelName:" + charName);
			return null;
		}
		CharacterStatus oldCharStatus = player.GetComponent<CharacterStatus>();
		CharacterStatus newCharStatus = roleGo.GetComponent<CharacterStatus>();
		if (newCharStatus != null)
		{
			// The new model takes the requested gun at grade 0.
			newCharStatus.gamingCharData.gunID = gunId;
			newCharStatus.gamingCharData.gunGrade = 0;
			newCharStatus.refreshScale();
		}
		
		// Movement tuning and rigidbody state carry over, so the swap does not change how the
		// player moves.
		PlayerMovementMoter oldMoter = player.GetComponent<PlayerMovementMoter>();
		PlayerMovementMoter newMoter = roleGo.GetComponent<PlayerMovementMoter>();
		newMoter.WalkSpeed = oldMoter.WalkSpeed;
		newMoter.IsActive = oldMoter.IsActive;	
		newMoter.turnDamp = oldMoter.turnDamp;
		newMoter.moveDamp = oldMoter.moveDamp;
		roleGo.GetComponent<Rigidbody>().isKinematic = player.GetComponent<Rigidbody>().isKinematic;
		
		//Init role transform
		roleGo.transform.rotation = player.transform.rotation;
		roleGo.transform.position = player.transform.position;
		roleGo.transform.localScale = player.transform.localScale;
		
		//Temp Controller script
		SinglePlayerController singleController = roleGo.AddComponent<SinglePlayerController>() as SinglePlayerController;
		singleController.enableAutoMoveFaceDir = playerController.enableAutoMoveFaceDir;
		
		LocalPlayerImp controllerImp = roleGo.AddComponent<LocalPlayerImp>() as LocalPlayerImp;
		controllerImp.InitPlayer(PlayerStoreData.Instance.GetGamingCharData(gunId), true);
		singleController.SetUse(controllerImp);
		
		singleController.fire = playerController.fire;
		singleController.isMain = playerController.isMain;
		// Pad input visibility, enabled state and right stick follow the old player, so a swap
		// during a locked phase keeps input locked.
		roleGo.GetComponent<PadInput>().ShowUI = player.GetComponent<PadInput>().ShowUI;
		roleGo.GetComponent<PadInput>().enabled = player.GetComponent<PadInput>().enabled;
		roleGo.GetComponent<PadInput>().enableRightStick = player.GetComponent<PadInput>().enableRightStick;
		roleGo.GetComponent<PadInput>().PlayerController = singleController;
		
		roleGo.GetComponent<SpecialSkillGUI>().ShowUI = player.GetComponent<SpecialSkillGUI>().ShowUI;
		
		// The old talk role is unregistered and unlinked before the new one copies its ID and its
		// move and attack flags and registers itself.
		SceneTalkID oldTalkRole = player.GetComponent<SceneTalkID>();
		if (oldTalkRole != null)
		{
			oldTalkRole.removeRole();
			oldTalkRole.playerController = null;
		}
		
		SceneTalkID newTalkRole = roleGo.GetComponent<SceneTalkID>();
		if (newTalkRole != null)
		{
			newTalkRole.removeRole();
			// oldTalkRole is copied from only when the old player had one.
			if (oldTalkRole != null)
			{
				newTalkRole.RoleID = oldTalkRole.RoleID;
				newTalkRole.canMove = oldTalkRole.canMove;
				newTalkRole.canAttack = oldTalkRole.canAttack;
			}
			newTalkRole.addRole();
			newTalkRole.playerController = singleController;
			newTalkRole.movementMoter = roleGo.GetComponent<PlayerMovementMoter>();
			// The scene talk system is told to refresh its follow target for this role ID, now the
			// new object.
			SceneTalkManager.instance.refreshFollowTarget(newTalkRole.RoleID);
		}
		
		if (GameData.zombieCameraFollow != null)
		{
			GameData.zombieCameraFollow.player = roleGo.transform;
		}
		
		PadInput roleGoPadInput = roleGo.GetComponent<PadInput>();
		PadInput pPadInput = player.GetComponent<PadInput>();
		if (roleGoPadInput != null && pPadInput != null)
		{
			roleGoPadInput.changeGunRefresh(roleGo, pPadInput);
		}
		
		// HP carries over, so swapping guns neither heals nor hurts the player.
		if (newCharStatus != null && oldCharStatus != null)
		{
			newCharStatus.gamingCharData.hp = oldCharStatus.gamingCharData.hp;
			newCharStatus.CurrentHp = oldCharStatus.gamingCharData.hp;
		}
		
		// Unity's Destroy takes effect at the end of the frame, so the old components read above
		// are still valid.
		Destroy(player);
		
		// The fields point to the new object from here on, so later calls act on it.
		player = roleGo;
		playerController = singleController;
		Debug.Log("Change Gun Complete gunId : " + gunId);
		
		//绘制枪线, 需要延迟一下重新设置
		StartCoroutine(delayRefreshGun());
		return player;
	}

	/// <summary>
	/// Waits 0.3 s of scaled time and then refreshes the gun flash light, stopping early if the
	/// player or its Weapon is gone.
	/// </summary>
	private IEnumerator delayRefreshGun()
	{
		yield return new WaitForSeconds(0.3f);

		if(player == null)
		{
			yield break;
		}

		Weapon pWeapon = player.GetComponent<Weapon>();
		if(pWeapon == null)
		{
			yield break;
		}

		pWeapon.refreshGunFlashLight();
	}

		
	/// <summary>
	/// Tilts the camera rig 45 degrees down and yaws it 160 degrees plus an offset from
	/// cameraDirection.
	/// </summary>
	public void refreshCameraRotation()
	{
		int mapType = playerData.currentMapID % 100;
		
		float playerFaceDir = 0;
		if (cameraDirection == CameraDirection.Up)
		{
			playerFaceDir = 180;
		}
		else if (cameraDirection == CameraDirection.Right)
		{
			playerFaceDir = 270;
		}
		else if (cameraDirection == CameraDirection.Back)
		{
			playerFaceDir = 0;
		}
		else if (cameraDirection == CameraDirection.Left)
		{
			playerFaceDir = 90;
		}
		
		// Yaw values: Up gives 340, Right 430 (the same as 70), Back 160, Left 250.
		GameData.cameraShakeRoot.transform.eulerAngles = new Vector3(45, 160 + playerFaceDir, 0);
		// Adds the NGUI event handler only if the camera lacks one, so repeated calls do not stack
		// handlers.
		if (Camera.mainCamera.gameObject.GetComponent<SingleBattleNGUIEventHandler>() == null)
		{
			Camera.mainCamera.gameObject.AddComponent<SingleBattleNGUIEventHandler>();
		}
	}
	
	//右摇杆控制开火
	public void OnFirePress()
	{
		// A press within 1 s of the previous one adds to the count, and a slower press resets it
		// to 0. Presses at 0, 0.5, 0.9 and 1.2 s give counts 0, 1, 2 and 3, and the fourth press
		// logs the tip text.
		if (playerController != null)
		{
			//双击开火保护检测
			if (Time.time - _lastClickFireTime < 1.0f)
			{
				_doubleClickFireCount++;
			}
			else
			{
				_doubleClickFireCount = 0;
			}
			_lastClickFireTime = Time.time;

			if (_doubleClickFireCount > 2)
			{
				string tmpTips = StaticGameScripts.GetSceneScript("BattleScene").GetScript("DoubleClickFire");
				Debug.Log(tmpTips);
			}

			playerController.fire = true;
		}
		
		// The Weapon starts firing even when there is no controller to set fire on.
		Weapon playerWeapon = player.GetComponent<Weapon>();
		if (playerWeapon != null) playerWeapon.StartFire();
	}
	
	//右摇杆停止开火
	public void OnFireRelease()
	{
		if (playerController != null) playerController.fire = false;

		Weapon playerWeapon = player.GetComponent<Weapon>();
		// Stops with StopFire(false); GameCompleteDisabledEvent uses StopFire(true) instead.
		if (playerWeapon != null) playerWeapon.StopFire(false);
	}
	
	/// <summary>
	/// Unlocks the battle UI and player input after the intro camera. The game starts here unless
	/// the GuideManager returns a BattlePlayOperation guide; in that case OnPreGameGuideEnd starts
	/// it.
	/// </summary>
	public void OnCameraAnimationEnd()
	{
		Debug.Log("OnCameraAnimationEnd");
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowButton = true;
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableEvent = true;
		refreshCameraRotation();
		player.GetComponent<PadInput>().ShowUI = true;
		player.GetComponent<PadInput>().enabled = true;
		player.GetComponent<SpecialSkillGUI>().ShowUI = true;
		
		GuideManager.Instance.OnEnterBattleScene();
		if(GuideManager.Instance.GetGuide(GuideIdentifier.BattlePlayOperation) == null)
		{
			StartCoroutine(OnBeforeStartGame());
		}
	}
	
	public void OnPreGameGuideEnd()
	{
		Debug.Log("OnPreGameGuideEnd");
		StartCoroutine(OnBeforeStartGame());
	}
	
	/// <summary>
	/// Play time counts from here, not from scene load. The method enables the mode controller and
	/// spawner for mapType after a 0.1 s delay, and for every mode but Endless it starts the
	/// timeout watcher.
	/// </summary>
	IEnumerator OnBeforeStartGame()
	{
		playTimeLength = 0;
		startTimeStamp = Time.time;
		startGame = true;

		Debug.Log("OnBeforeStartGame player pos:" + player.transform.position);
		
		yield return StartCoroutine(SceneTalkManager.instance.OnBeforeStartBattle());
		yield return StartCoroutine(SceneTalkManager.instance.waitingTaskPause());
		if (player != null)
		{
			// The controller is read again from the current player object, which changeWeapon may
			// have replaced.
			playerController = player.GetComponent<SinglePlayerController>();
			if (playerController != null)
			{
				playerController.enableAutoMoveFaceDir = true;
			}
		}
		
		float spawnDealy = 0.1f;
		switch (mapType)
		{
		case GamePlayMode.KillZombie:
			GetComponent<KillZombieModeController>().enabled = true;
			yield return new WaitForSeconds(spawnDealy);
			waveSpawner = spawnManager.GetComponent<ZombieWaveSpawn>();
			// KillZombie and Endless add a new LocalSpawnZombieImp component to the spawn manager
			// object each time they start.
			waveSpawner.StartSpawner(spawnManager.gameObject.AddComponent<LocalSpawnZombieImp>() as LocalSpawnZombieImp);
			break;
		case GamePlayMode.Endless:
			Debug.Log("current mode  Endless");
			yield return new WaitForSeconds(spawnDealy);
			// Endless has no mode controller; it updates zombie icons with CheckIsZombieNearby
			// first after 1.5 s and then every 2 s.
			InvokeRepeating("CheckIsZombieNearby", 1.5f, 2f);
			endlessSpawner = spawnManager.GetComponent<ZombieEndlessWaveSpawn>();
			endlessSpawner.StartSpawner(spawnManager.gameObject.AddComponent<LocalSpawnZombieImp>() as LocalSpawnZombieImp);
			break;
		case GamePlayMode.Escape:
			GetComponent<EscapeModeController>().enabled = true;
			yield return new WaitForSeconds(spawnDealy);
			continuousSpawner = spawnManager.GetComponent<ZombieContinuousSpawn>();
			continuousSpawner.StartSpawner();
			break;
		case GamePlayMode.Defend:
			GetComponent<DefendModeController>().enabled = true;
			yield return new WaitForSeconds(spawnDealy);
			attackSpawner = spawnManager.GetComponent<ZombieAttackSpawn>();
			attackSpawner.StartSpawner();
			break;
		case GamePlayMode.Collect:
			Debug.Log("current mode  collect");
			GetComponent<CollectModeController>().enabled = true;
			yield return new WaitForSeconds(spawnDealy);
			continuousSpawner = spawnManager.GetComponent<ZombieContinuousSpawn>();
			continuousSpawner.StartSpawner();
			break;
		case GamePlayMode.Gather:
			Debug.Log("current mode  Gather");
			GetComponent<GatherModeController>().enabled = true;
			yield return new WaitForSeconds(spawnDealy);
			continuousSpawner = spawnManager.GetComponent<ZombieContinuousSpawn>();
			continuousSpawner.StartSpawner();
			break;
		case GamePlayMode.DestroyObj:
			GetComponent<DestroyModeController>().enabled = true;
			yield return new WaitForSeconds(spawnDealy);
			continuousSpawner = spawnManager.GetComponent<ZombieContinuousSpawn>();
			continuousSpawner.StartSpawner();
			break;
		case GamePlayMode.Survival:
			GetComponent<SurvivalModeController>().enabled = true;
			yield return new WaitForSeconds(spawnDealy);
			continuousSpawner = spawnManager.GetComponent<ZombieContinuousSpawn>();
			continuousSpawner.StartSpawner();
			break;
		case GamePlayMode.KillBoss:
			GetComponent<BossModeController>().enabled = true;
			yield return new WaitForSeconds(spawnDealy);
			bossSpawner = spawnManager.GetComponent<ZombieBossSpawn>();
			bossSpawner.StartSpawn();
			break;
		}
		
		//判断场景时间
		if (mapType != GamePlayMode.Endless)
		{
			Debug.Log("OnBeforeStartGame End");
			StartCoroutine(WaitGameEndTick());
		}
	}
	
	/// <summary>
	/// Checks once a second while this component is enabled. WaitForSeconds and Time.time are both
	/// scaled, so time spent at timeScale 0 does not count toward GameConstants.GameMaxTime.
	/// </summary>
	IEnumerator WaitGameEndTick()
	{
		float startTime = Time.time;
		while (enabled)
		{
			//超时, 结束游戏并失败
			if (Time.time - startTime > GameConstants.GameMaxTime)
			{
				// On timeout, input is locked, zombies are killed and a failure message is shown
				// while gold flies to the player; OnFailedBattleScene then runs.
				GameCompleteDisabledEvent();
				yield return new WaitForSeconds(0.1f);
				spawnManager.KillAllZombies();
				yield return new WaitForSeconds(1.5f);
				//显示战斗失败
				battleNGUIScript.ShowSceneInfo(
					StaticGameScripts.GetSceneScript("Balance").GetScript("Failed"), Color.red,false);
				//后续结算时收集所有金钱, 体验好
				CollectAllGold();
				yield return new WaitForSeconds(2.0f);
				battleNGUIScript.DisableSceneInfo();
				
				OnFailedBattleScene();
				Debug.Log("Game Failed End");
				yield break;
			}
			yield return new WaitForSeconds(1.0f);
		}
		yield break;
	}

	/// <summary>
	/// Leaves the battle. It stops the streak timer, logs finished or not, updates counters and
	/// records, banks play time and restores timeScale, then either starts the end story or loads
	/// the next scene.
	/// </summary>
	public void OnExitBattleScene(bool finished = false)
	{
		if (_killZombieTimer != null) _killZombieTimer.stop();
		GameCompleteDisabledEvent();
		
        if (finished)
        {
            CommonFunction.gamePointHandle(GamePointState.FINISH_SENCE_LIST, playerData.currentMapID + "#完成");
        }
        else
        {
            CommonFunction.gamePointHandle(GamePointState.FINISH_SENCE_LIST, playerData.currentMapID + "#未完成");
        }

		playerData.playedSceneCountSinceLastAlert += 1;
		playerData.playedSceneCountSinceLastPromote += 1;
		
		BulletCombineManager.instance.stop();
		SceneTalkManager.instance.stop();

		if (GameData.zombieCameraFollow != null)
		{
			GameData.zombieCameraFollow.player = null;
		}

		// Every Player-tagged object with a PlayerControllerImp is reset.
		foreach (GameObject pObj in FindTag.instance.finds("Player"))
		{ 
			if (pObj != null) 
			{
				if (pObj.GetComponent<PlayerControllerImp>() != null)
				{ 
					pObj.GetComponent<PlayerControllerImp>().ResetPlayer(); 
				}
			}
		}
		
		//当前最高尸王杀戮记录
		if (playerData.currentGameMode == GameMode.EndlessChallenge)
		{
			// The endless record keeps the highest point count; a lower or equal score leaves it
			// unchanged.
			if (TaskModule.Instance.ScenePoints > PlayerStoreData.Instance.SelectedChar.endlessRecord.points)
			{
				PlayerStoreData.Instance.SelectedChar.endlessRecord.points = TaskModule.Instance.ScenePoints;
			}
		}

		CountPlayTimeLength();
		Counter.OnExitScene(playTimeLength);
		
		// Total play time grows by whole seconds; fractions are dropped.
		playerData.playTimeInSec += (int)playTimeLength;
		// Finish and fail both set timeScale to 0, so it must go back to 1 before the next scene.
		Time.timeScale = 1;
		MobclickAgent.OnEndMission();
		
		PlayerStoreData.Instance.EnterBattleCount++;
		
		if(GlobalPlayerInfo.Instance.payChannel == IAPPlugin.NbPay)
		{
			GameObject.Find("I91MobileAgent").GetComponent<NbSdkPayAgent>().ShowNbToolBar();
			GameObject.Find("I91MobileAgent").GetComponent<NbSdkPayAgent>().StartBattleGame = false; 
		}
		
		int finisheMapIndex;
		// The story plays only on a finished run of the last map index in a chapter: index 5 in
		// chapter 11, otherwise 4. So 1105 and 1204 start the story, and 1205 goes to the loading
		// screen.
		if(playerData.currentMapID / 100 ==11){
			finisheMapIndex = 5;
		}else{
			finisheMapIndex = 4;
		}
		if (finished && playerData.currentMapID % 100 == finisheMapIndex)
			{
				GetComponent<FinishSceneStory>().enabled = true;
			}
			else
			{
				GameData.cameraShakeRoot.GetComponent<UISceneLoadingMask>().enabled = true;
				GameData.cameraShakeRoot.GetComponent<UISceneLoadingMask>().Show();
				
				GameUtil.cancelShakeNow();
				Debug.Log("Exist Battle Scene Do Cancel Shake");
				
				// Adventure mode returns to level selection; every other mode goes to hero
				// selection.
				if (playerData.currentGameMode == GameMode.Adventure)
				{
					SceneTools.LoadLevelAsync("SelectLevel");
				}
				else {
					SceneTools.LoadLevelAsync("SelectHero");
				}
			}
	}

	/// <summary>
	/// Plays the win talk and returns its duration so callers can wait that long; the gun is shown
	/// again after it only when the duration is above 0.
	/// </summary>
	public float PlayWinTalk()
	{
		float delayForGunShow = RoleTalkManager.instance.play(RoleTalkKind.GameWin);
		
		StartCoroutine(PlayWinTalkDelay(delayForGunShow));
		
		return delayForGunShow;
	}
	
	IEnumerator PlayWinTalkDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		if (delay > 0)
		{
			Weapon playerWeapon = player.GetComponent<Weapon>();
			if (playerWeapon != null) playerWeapon.showGun();
		}
	}

	
	public void OnFinishBattleScene()
	{
		StartCoroutine(OnFinishBattleSceneYield());
	}

	/// <summary>
	/// Win path, skipped entirely in networked modes. Input and damage stop first; the finish talk
	/// plays and must end before results are calculated, saved and shown with timeScale at 0.
	/// </summary>
	private IEnumerator OnFinishBattleSceneYield()
	{
		if (playerData.currentGameMode == GameMode.LANGame || playerData.currentGameMode == GameMode.InterGame)
		{
			yield break;
		}

		GameCompleteDisabledEvent();
		if (_killZombieTimer != null) _killZombieTimer.stop();
		DamageManager.instance.stop();
		
		yield return StartCoroutine(SceneTalkManager.instance.OnFinishBattle());
		
		yield return StartCoroutine(SceneTalkManager.instance.waitingTaskPause());
		
		playerData.lastMissionSuccess = true;
		
		if (GameData.zombieCameraFollow != null)
		{
			GameData.zombieCameraFollow.player = null;
		}
		
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableEvent = false;
		
		playerData.UnlockNextMission();
		player.GetComponent<PadInput>().enabled = false;
		player.GetComponent<PlayerMovementMoter>().enabled = false;

		// Play time is banked after the finish talk, so the talk counts as long as time was
		// running.
		CountPlayTimeLength();
		Time.timeScale = 0;
		
		int bestStar = PlayerStoreData.Instance.GetMapScore(playerData.currentMapID);
		int bestTime = PlayerStoreData.Instance.GetMapBesttime(playerData.currentMapID);
		MapData mapdata = StaticGameData.GetMapData(playerData.currentMapID);
		
		//计算星级
		int star = 0;
		// The HP fraction uses float division, e.g. 75 of 100 HP gives 0.75.
		Counter.OnCompleteScene(playTimeLength, playerData.SelectedCharID, 
			(float)(player.GetComponent<CharacterStatus>().CurrentHp)/(float)player.GetComponent<CharacterStatus>().MaxHp);
		
		star = TaskModule.Instance.getStars(playerData.currentMapID);
		
		
		//任务通关事件
		if (star == 3)
		{
			MobclickAgent.OnMissionFullStarComplete(playerData.currentMapID);
		}
		
		// The panel gets the old best time, updated just below, so it compares this run against
		// the earlier record.
		Camera.main.GetComponent<OverlayPanelGUI>().OnNofityBalance((int)playTimeLength, bestTime, TaskModule.Instance.SceneKills, star, mapdata, true);
		// A stored best time of 0 means no record. A run of 75.6 s against a best of 90 stores 75,
		// because the cast truncates.
		if (playTimeLength < bestTime || bestTime == 0) bestTime = (int)playTimeLength;
		if (star > bestStar)
		{
			bestStar = star;
			Debug.Log("update best star " + bestStar);
		}
		
		//通关结算
		PlayerStoreData.Instance.SetMapScore(playerData.currentMapID, bestStar, bestTime);
		PlayerStoreData.Instance.Gold += mapdata.GainMoney;
		PlayerStoreData.Instance.AddExp(mapdata.GainExp);
		
		if (playerData.currentMapID > PlayerStoreData.Instance.maxFinishedMapID)
		{
			PlayerStoreData.Instance.maxFinishedMapID = playerData.currentMapID;
		}
		
		//存储
		PlayerStoreData.Instance.SaveData();
		
		// The pool is cleared and a garbage collection forced after saving, while the game is
		// frozen on the result panel.
		GamePool.instance.clearPool();
		System.GC.Collect();
	}

	/// <summary>
	/// Fail path: locks input, freezes time and shows the result panel with 0 stars and the stored
	/// best time. It saves without changing records or rewards.
	/// </summary>
	public void OnFailedBattleScene()
	{
		playerData.lastMissionSuccess = false;
		GameCompleteDisabledEvent();
		
		if (GameData.zombieCameraFollow != null) GameData.zombieCameraFollow.player = null;
		
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableEvent = false;
		CountPlayTimeLength();
		player.GetComponent<PadInput>().enabled = false;
		player.GetComponent<PlayerMovementMoter>().enabled = false;
		Time.timeScale = 0;
		
		int bestTime = PlayerStoreData.Instance.GetMapBesttime(playerData.currentMapID);
		
		MapData mapdata = StaticGameData.GetMapData(playerData.currentMapID);
		
		Camera.main.GetComponent<OverlayPanelGUI>().OnNofityBalance((int)playTimeLength, bestTime, TaskModule.Instance.SceneKills, 0, mapdata, false);
		
		PlayerStoreData.Instance.SaveData();
		GamePool.instance.clearPool();
		System.GC.Collect();
	}
	
		/// <summary>
		/// Ends an endless challenge on the main player's death. The best time here only feeds the
		/// panel and is not written back.
		/// </summary>
		public void OnEndEndlessChallenge()
	{
		
		if (GameData.zombieCameraFollow != null)
		{
			GameData.zombieCameraFollow.player = null;
		}
		
		
		CountPlayTimeLength();

		Time.timeScale = 0;
		
		int bestTime = PlayerStoreData.Instance.GetMapBesttime(playerData.currentMapID);
		MapData mapdata = StaticGameData.GetMapData(playerData.currentMapID);

			if (playTimeLength < bestTime || bestTime == 0)
			{
				bestTime = (int)playTimeLength;
			}
		
		//计算星级
		int star = 1;
		if(TaskModule.Instance.ScenePoints >= 30000)
		{
			star = 3;
		}
		else if(TaskModule.Instance.ScenePoints >= 5000)
		{
			star = 2;
		}
		
		Camera.main.GetComponent<OverlayPanelGUI>().OnNofityBalance((int)playTimeLength, bestTime, TaskModule.Instance.SceneKills, star, mapdata, true);
		Counter.OnCompleteScene(playTimeLength, playerData.SelectedCharID, 
			(float)(player.GetComponent<CharacterStatus>().CurrentHp)/(float)player.GetComponent<CharacterStatus>().MaxHp);
		
		PlayerStoreData.Instance.SaveData();
	}
	
	/// <summary>
	/// The parameter hides the player field. Deaths in networked modes and of non-main players are
	/// ignored; an object without a PlayerController counts as the main player.
	/// </summary>
	public void OnPlayerDead(GameObject player)
	{
		if (playerData.currentGameMode == GameMode.InterGame || playerData.currentGameMode == GameMode.LANGame)
		{
			return;
		}
		
		PlayerController playerController = player.GetComponent<PlayerController>();
		if (playerController != null && !playerController.isMain) 
		{
			return;
		}
		
		CountPlayTimeLength();
		// Play time stops at death and stays frozen until OnPlayerRebirth.
		pauseTimeCounting = true;

		if(playerData.currentGameMode == GameMode.EndlessChallenge)
		{
			OnEndEndlessChallenge();
		}
		else
		{
			// Outside endless challenge, a death opens the Dead panel instead of ending the run.
			Camera.mainCamera.gameObject.GetComponent<OverlayPanelGUI>().ShowPanel(PanelType.Dead);
		}
	}
	
	/// <summary>
	/// Restarts counting from now, so the time between death and rebirth is not counted.
	/// </summary>
	public void OnPlayerRebirth()
	{
		pauseTimeCounting = false;
		startTimeStamp = Time.time;
	}
	
	//暂停游戏	
	public void PauseGame(bool isPause, float delay = 0)
	{
		// A positive delay defers the call through DelayPauseGame, which calls back with delay 0.
		if (delay > 0)
		{
			StartCoroutine(DelayPauseGame(isPause, delay));
			return;
		}
		
		//战斗胜利后不响应暂停
		if (SceneTalkManager.instance.isBattleFinished)
		{
			Debug.Log("BattleFinished PauseGame return");
			return;
		}
		
		if (isPause)
		{
			Time.timeScale = 0;
			// The main player is fetched again before its input, animation and skills are disabled
			// and the time so far is banked.
			player = CommonFunction.getMainPlayer(isLan: false);
			if (player != null)
			{
				player.GetComponent<PadInput>().enabled = false;
				player.GetComponent<PlayerAnimation>().enabled = false;
				player.GetComponent<SpecialSkillsController>().enabled = false;
				CountPlayTimeLength();
			}
		}
		else
		{
			Time.timeScale = 1;
			// Input comes back only after the game has started and no talk is running. Only then
			// is startTimeStamp moved to now, leaving the paused span out of play time.
			if (startGame && !SceneTalkManager.instance.isTalking)
			{
				player.GetComponent<PadInput>().enabled = true;
				player.GetComponent<PlayerAnimation>().enabled = true;
				player.GetComponent<SpecialSkillsController>().enabled = true;
				startTimeStamp = Time.time;
			}
		}
	}
	
	/// <summary>
	/// WaitForSeconds uses scaled time, so at timeScale 0 the delayed call waits until time runs
	/// again.
	/// </summary>
	IEnumerator DelayPauseGame(bool isPause, float delay)
	{
		yield return new WaitForSeconds(delay);
		PauseGame(isPause, 0);
	}

	/// <summary>
	/// 收集所有金钱到主角
	/// </summary>
	public void CollectAllGold()
	{
		Debug.Log("CollectAllGold");
		GameObject[] golds = FindTag.instance.finds("Gold", false);
		player = CommonFunction.getMainPlayer(isLan: false);
		Transform playerTrans = player.transform;
		foreach (GameObject g in golds)
		{
			Gold goldScript = g.GetComponent<Gold>();
			if (goldScript == null)
			{
				continue;
			}
			goldScript.AutoCollecting(playerTrans);
		}
	}
	
	/// <summary>
	/// Draws the endless HUD once endlessSpawner is set, showing wave, points, kills and time. It
	/// banks play time on every GUI event, so the time label stays current.
	/// </summary>
	void OnGUI()
	{
		switch (mapType)
		{
		case GamePlayMode.Endless:
			if (endlessSpawner)
			{
				CountPlayTimeLength();
				GUI.Label(CsGUI.CRect(300, 60, 60, 30, UIRelative.AllRelative), script.GetScript("WaveNum") + " " + endlessSpawner.playedWaveCount, infoMsgStyle);
				GUI.Label(CsGUI.CRect(350, 60, 165, 30, UIRelative.AllRelative), script.GetScript("Points") + " " + TaskModule.Instance.ScenePoints, infoMsgStyle);
				GUI.Label(CsGUI.CRect(475, 60, 165, 30, UIRelative.AllRelative), script.GetScript("Kills") + " " + TaskModule.Instance.SceneKills, infoMsgStyle);
				GUI.Label(CsGUI.CRect(600, 60, 165, 30, UIRelative.AllRelative), script.GetScript("Time") + " " + CsUtil.GetFullStrBySeconds((int)playTimeLength), infoMsgStyle);
			}
			break;
		}
	}
	
	/// <summary>
	/// Kills all zombies, waits 2 s of scaled time, then runs the win path.
	/// </summary>
	IEnumerator WaitForFinishScene()
	{
		yield return new WaitForSeconds(0.1f);
		spawnManager.KillAllZombies();
		yield return new WaitForSeconds(2);
		
		OnFinishBattleScene();
	}
	
	/// <summary>
	/// Creates one instance of each distinct zombie model in the map's waves, then the fixed drop,
	/// buff and skill prefabs, one per frame, and destroys them all at the end. The dictionary
	/// keyed by ModelID stops a model shared by several zombies from being created twice.
	/// </summary>
	IEnumerator PreloadSceneResources()
	{
		List<GameObject> tempInstances = new List<GameObject>();
		Dictionary<int, GameObject> preloadPool = new Dictionary<int, GameObject>();
		
		MonsterWaveData waveData = StaticGameData.MonsterWaves[playerData.currentMapID];
		foreach (WaveInfo wave in waveData.zombieWaves) 
		{
			foreach (WaveZombie zombie in wave.zombieList) 
			{
				int modelID = StaticGameData.MonsterDatas[zombie.zombieID].ModelID;
				
				if (!preloadPool.ContainsKey(modelID))
				{
					preloadPool.Add(modelID, Instantiate(Resources.Load("Zombie/zombie_" + modelID)) as GameObject);
					yield return new WaitForEndOfFrame();
				}
			}
		}
		
		// The loop loads DropItem_2101 through DropItem_2108.
		for(int i=1;i<=8;i++)
		{
			tempInstances.Add(Instantiate(Resources.Load("Item/DropItem_210"+i)) as GameObject);
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForEndOfFrame();
		
		tempInstances.Add(Instantiate(Resources.Load("Item/gold_1")) as GameObject);
		yield return new WaitForEndOfFrame();
		tempInstances.Add(Instantiate(Resources.Load("Buff/PlayerTip")) as GameObject);
		yield return new WaitForEndOfFrame();
		tempInstances.Add(Instantiate(Resources.Load("Buff/Buff_ExtraAttack")) as GameObject);
		yield return new WaitForEndOfFrame();
		tempInstances.Add(Instantiate(Resources.Load("Buff/Buff_ExtraHP")) as GameObject);
		yield return new WaitForEndOfFrame();
		tempInstances.Add(Instantiate(Resources.Load("Buff/Buff_slow")) as GameObject);
		yield return new WaitForEndOfFrame();
		tempInstances.Add(Instantiate(Resources.Load("Buff/Buff_SpeedUp")) as GameObject);
		yield return new WaitForEndOfFrame();
		tempInstances.Add(Instantiate(Resources.Load("Buff/Buff_Stun")) as GameObject);
		yield return new WaitForEndOfFrame();
		tempInstances.Add(Instantiate(Resources.Load("Buff/Buff_vitality")) as GameObject);
		yield return new WaitForEndOfFrame();
		
		tempInstances.Add(Instantiate(Resources.Load("Skill/Rebirth")) as GameObject); 
		yield return new WaitForEndOfFrame();
		tempInstances.Add(Instantiate(Resources.Load("Skill/TeddyBearDecoy")) as GameObject); 
		yield return new WaitForEndOfFrame();
		tempInstances.Add(Instantiate(Resources.Load("Skill/Landmine")) as GameObject); 
		yield return new WaitForEndOfFrame();
		
		tempInstances.Add(Instantiate(Resources.Load("Skill/SkillFX_5001")) as GameObject); 
		yield return new WaitForEndOfFrame();
		tempInstances.Add(Instantiate(Resources.Load("Skill/SkillFX_5002")) as GameObject); 
		yield return new WaitForEndOfFrame();
		tempInstances.Add(Instantiate(Resources.Load("Skill/SkillFX_5003")) as GameObject); 
		yield return new WaitForEndOfFrame();
		tempInstances.Add(Instantiate(Resources.Load("Skill/SkillFX_5007")) as GameObject); 
		yield return new WaitForEndOfFrame();
		tempInstances.Add(Instantiate(Resources.Load("Skill/SkillFX_5010")) as GameObject); 
		yield return new WaitForEndOfFrame();
		tempInstances.Add(Instantiate(Resources.Load("Skill/SkillFX_5012")) as GameObject); 
		yield return new WaitForEndOfFrame();
		tempInstances.Add(Instantiate(Resources.Load("Skill/SkillFX_5015")) as GameObject); 
		yield return new WaitForEndOfFrame();
		tempInstances.Add(Instantiate(Resources.Load("Skill/SkillFX_5016")) as GameObject); 
		yield return new WaitForEndOfFrame();
		tempInstances.Add(Instantiate(Resources.Load("Skill/SkillFX_5017")) as GameObject); 
		yield return new WaitForEndOfFrame();
		tempInstances.Add(Instantiate(Resources.Load("Item/items effects_2")) as GameObject); 
		yield return new WaitForEndOfFrame();
		
		foreach (GameObject instance in tempInstances)
		{
			GameObject.Destroy(instance);
		}
		
		foreach (GameObject instance in preloadPool.Values)
		{
			GameObject.Destroy(instance);
		}
	}
	
	/// <summary>
	/// Adds the time since startTimeStamp and moves the stamp to now: a stamp of 10 at time 25 adds
	/// 15 and sets the stamp to 25. While pauseTimeCounting is set, neither value changes, which is
	/// why OnPlayerRebirth resets the stamp.
	/// </summary>
	void CountPlayTimeLength()
	{
		if (pauseTimeCounting) return;
		
		playTimeLength += Time.time - startTimeStamp;
		startTimeStamp = Time.time;
	}
	
	/// <summary>
	/// With fewer than 6 zombies alive, all show their icon. Otherwise any zombie closer than 5
	/// units, where a squared distance below 25 counts, hides every icon; if none is that close,
	/// the first 6 list entries show theirs and the rest keep their earlier state.
	/// </summary>
	void CheckIsZombieNearby()
	{
		player = CommonFunction.getMainPlayer(isLan: false);

		if (spawnManager.aliveZombies == null || player == null)
		{
			return;
		}

		int aliveCount = spawnManager.CurrentAliveZombieNum;
		
		if (aliveCount < 6)
		{
			foreach (GameObject g in spawnManager.aliveZombies)
			{
				g.GetComponent<EnemyStatus>().ShowIcon = true;
			}
		}
		else
		{
			bool hasZombieTooNear = false;
			foreach (GameObject g in spawnManager.aliveZombies)
			{
				if ((g.transform.position - player.transform.position).sqrMagnitude < 25)
				{
					hasZombieTooNear = true;
					break;
				}
			}
			
			if (hasZombieTooNear)
			{
				foreach (GameObject g in spawnManager.aliveZombies)
				{
					g.GetComponent<EnemyStatus>().ShowIcon = false;
				}
			}
			else
			{
				for (int i = 0; i < 6; i++)
				{
					// This assumes aliveZombies holds at least as many entries as
					// CurrentAliveZombieNum reports.
					spawnManager.aliveZombies[i].GetComponent<EnemyStatus>().ShowIcon = true;
				}
			}
		}
	}

	/// <summary>
	/// Runs on each timer tick; if no kill has come within _killZombieMaxDelay, the streak and its
	/// label are cleared.
	/// </summary>
	private void killZombieTick(Events evt)
	{
		if (Time.time - _lastKillZombieTime > _killZombieMaxDelay)
		{
			_lastKillZombieTime = Time.time;
			_killZombieCount = 0;
			battleNGUIScript.killZombieCountLabel.text = string.Empty;
		}
	}

	/// <summary>
	/// Counts a kill toward the streak. A gap longer than 3 s starts a new count: kills at 0, 1 and
	/// 2 s give 3, and a fourth at 6 s gives 1. A streak entry in killZombieXMLLMap triggers the
	/// panel pulse and reward.
	/// </summary>
	public void ZombieDie(EnemyStatus zombieStatus)
	{
		if (zombieStatus == null)
		{
			return;
		}
		if (Time.time - _lastKillZombieTime > _killZombieMaxDelay)
		{
			_killZombieCount = 0;
		}
		
		_lastKillZombieTime = Time.time;
		_killZombieCount++;
		
		if (_killZombieCount > 0)
		{
			 battleNGUIScript.killZombieCountLabel.text = _killZombieCount + "连杀";
		}
		
		// The streak map is keyed by the count as a string.
		var killZombieBean = GameData.killZombieXMLLMap.get(string.Empty + _killZombieCount) as KillZombieXMLBean;
		if (killZombieBean == null)
		{
			// A count with no entry gives no reward, and once the count reaches
			// CommonFunction.GetMaxKillCount the streak starts over.
			if (_killZombieCount >= CommonFunction.GetMaxKillCount())
			{
				battleNGUIScript.killZombieCountLabel.text = string.Empty;
				_lastKillZombieTime = 0;
				_killZombieCount = 0;
			}
			return;
		}

		StartCoroutine(KillCountScaleAni(battleNGUIScript.killZombieCountPanel, 0.1f));
		StartCoroutine(StartKillZombieReward(killZombieBean));
	}

	/// <summary>
	/// Damage to the player ends the streak and clears its label.
	/// </summary>
	public void PlayerApplyDamage()
	{
		_lastKillZombieTime = Time.time;
		_killZombieCount = 0;
		battleNGUIScript.killZombieCountLabel.text = string.Empty;
	}

	/// <summary>
	/// Shows a streak reward at most once every 3.9 s. It drops the bean's gold at the player,
	/// gives a level-up blast above 80 kills and hides the tip after 1.5 s, then pulls in gold
	/// within 6 units.
	/// </summary>
	private IEnumerator StartKillZombieReward(KillZombieXMLBean killZombieBean)
	{
		if (Time.time - _lastShowKillZombieRewardTime < 3.9f)
		{
			yield break;
		}
		_lastShowKillZombieRewardTime = Time.time;

		battleNGUIScript.killZombieTipPanel.alpha = 1;
		StartCoroutine(KillCountScaleAni(battleNGUIScript.killZombieTipPanel, 0.15f));

		// In Wordtips, "#" becomes the kill count and "&" becomes the gold amount.
		string msg = killZombieBean.Wordtips;
		msg = msg.Replace("#", killZombieBean.KillCount + string.Empty);
		msg = msg.Replace("&", killZombieBean.Gaingold + string.Empty);
		battleNGUIScript.showKillZombieUI(msg);
		
		//给角色发放奖励
		int perGoldAmount = killZombieBean.Gaingold / killZombieBean.GoldCount;
		if (perGoldAmount <= 0)
		{
			perGoldAmount = 1;
		}
		CommonFunction.DropGold("gold_1", player.transform.position, killZombieBean.Gaingold, perGoldAmount);
		
		CharacterStatus charStatus = player.GetComponent<CharacterStatus>();
		if (charStatus != null && killZombieBean.KillCount > 80)
		{
			charStatus.LevelUpBlast();
		}
		
		// The tip stays for 1.3 s and then fades over 0.2 s, 1.5 s in all, before it is hidden.
		float alphaDelay = 0.2f;
		yield return new WaitForSeconds(1.5f - alphaDelay);
		TweenAlpha.Begin(battleNGUIScript.killZombieTipPanel.gameObject, alphaDelay, 0);
		yield return new WaitForSeconds(alphaDelay);
		battleNGUIScript.hideKillZombieUI();
		
		GameObject[] golds = FindTag.instance.finds("Gold", false);
		player = CommonFunction.getMainPlayer(isLan: false);
		Vector3 rolePos = player.transform.position;
		Transform playerTrans = player.transform;
		foreach (GameObject g in golds)
		{
			Gold goldScript = g.GetComponent<Gold>();
			if (goldScript == null)
			{
				continue;
			}
			// Only gold within 6 units on the XZ plane is pulled in; gold farther away stays where
			// it is.
			if (MathUtil.distanceXZ(rolePos, g.transform.position) > 6)
			{
				continue;
			}
			goldScript.AutoCollecting(playerTrans);
		}
	}

	/// <summary>
	/// Resets the panel to scale 1, tweens it to scale and back over delay each, so one pulse takes
	/// twice the delay.
	/// </summary>
	private IEnumerator KillCountScaleAni(UIPanel panel, float delay = 0.1f, float scale = 1.2f)
	{
		panel.transform.localScale = Vector3.one;
		TweenScale.Begin(panel.gameObject, delay, scale * Vector3.one);
		yield return new WaitForSeconds(delay);
		TweenScale.Begin(panel.gameObject, delay, 1f * Vector3.one);
		yield return new WaitForSeconds(delay);
	}

	/// <summary>
	/// 关卡胜利或是失败后禁止用户的操作产生影响
	/// 清除当前屏幕上已经出现的操作图标
	/// 禁止用户射击操作
	/// 禁止用户技能激活
	/// 禁止用户瞄准
	/// </summary>
	public void GameCompleteDisabledEvent()
	{
		// Called from the finish, fail, timeout and exit paths; it only disables things, so
		// calling it more than once gives the same state.
		Debug.Log("GameCompleteDisabledEvent");
		if (player != null)
		{
			player.GetComponent<PadInput>().ShowUI = false;
			player.GetComponent<PadInput>().enabled = false;
			player.GetComponent<SpecialSkillGUI>().ShowUI = false;
			player.GetComponent<SpecialSkillsController>().enabled = false;
			player.GetComponent<PadInput>().enableRightStick = false;
			
			Weapon playerWeapon = player.GetComponent<Weapon>();
			if (playerWeapon != null) playerWeapon.StopFire(true);
		}
		
		if (battleNGUIScript != null) battleNGUIScript.EnableEvent = false;
		if (playerController != null) playerController.fire = false;

		//hide guide ui
		GuideUI.Instance.enabled = false;
	}
}
