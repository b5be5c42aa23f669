/*
 * Runs scripted scene-talk sequences during a battle. start loads the scene's entries. After that,
 * a repeating timer, touch-downs, the battle-phase coroutines and zombie spawns all call check.
 * check starts the entry at the current index when its trigger matches, hands its operation to
 * SceneTalkUtils, polls running entries for completion and moves the index on. Roles register by
 * ID so that entries can find their game objects, and waitingTaskPause locks player control while
 * a talk step plays. stop resets the state and destroys the 2D portraits, after which checks have
 * no entries to act on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace VelteLix
{
public class SceneTalkManager : EventDispatcher
{
    private static SceneTalkManager _instance;
    private string _sceneID = string.Empty;
    private Timer _timer;
    private List<SceneTalkBean> _sceneTalkList;
    /// <summary>
    /// Entries that have started and that the completion poll in check has not yet removed. Several
    /// can be here at once, such as a Move still walking or an effect still playing after the index
    /// has moved on.
    /// </summary>
    private List<SceneTalkBean> _runningList;
    /// <summary>
    /// Maps a role ID to a List&lt;TalkRoleIDBean&gt;. One ID can hold several objects, but
    /// findRoleByID returns only the first.
    /// </summary>
    private HashMap _roleIDMap;
    /// <summary>
    /// Position of the current entry in _sceneTalkList. currentTalkBean and goNextTalk clamp it
    /// into range, so it stays on the last entry once the list is used up.
    /// </summary>
    private int _talkIndex;
    /// <summary>
    /// The last battle phase set by the On* coroutines. It gates OnCreateZombie and decides when
    /// waitingTaskPause stops early and whether it hands control back.
    /// </summary>
    private string _talkEventType = string.Empty;
    private bool _start;
    private bool _isBattleFinished = true;
    private BattleSceneNGUI _battleSceneNGUI;
    private BattleSceneManager _battleSceneManager;

    private ZombieSpawnManager _spawnManager;
    private List<Vector3> _followPathList = new List<Vector3>();
    private List<FollowPathNodeBean> _tempFollowPathList = new List<FollowPathNodeBean>();
    private GameObject _2DHelpRole;            // 现实台词的NPC2D角色
    private GameObject _2DMainRole;            //台词2D主角
    /// <summary>
    /// Cache of 2D portrait objects, keyed by library path.
    /// </summary>
    private HashMap _helpRoleMap = new HashMap();
    private bool _isTalking;
    /// <summary>
    /// Read once per start. When true, check skips most presentation operations, completes each
    /// entry as soon as it starts, and lets TouchClick and OnCreateZombie triggers fire without
    /// their event.
    /// </summary>
    private bool _isMapFinished;
    private float _last3DTalkTime;

	public SceneTalkManager()
	{
        init();
	}

    public static SceneTalkManager instance
    {
        get
        {
            // Created on first access and never replaced, so state only resets through start and
            // stop.
            if (_instance == null)
            {
                _instance = new SceneTalkManager();
            }
            return _instance;
        }
    }

    public ZombieSpawnManager spawnManager
    {
        get
        {
            return _spawnManager;
        }
        set
        {
            _spawnManager = value;
        }
    }

    void init()
    {
        _sceneTalkList = new List<SceneTalkBean>();
        _runningList = new List<SceneTalkBean>();
        _roleIDMap = new HashMap();

        // The timer fires check with Tick, so waitTime and movement completion are polled even
        // when no touch or battle event arrives.
        _timer = new Timer(100);
        _timer.addEventListener(Events.TIMER, timerHandler);
    }

    public bool isStart
    {
        get
        {
            return _start;
        }
    }

    //start scene talk
    public void start(string sceneID, BattleSceneNGUI battleSceneNGUI, BattleSceneManager battleSceneManager)
    {
        // These are stored before the data lookup, so they stay set even when the scene has no
        // talk data and the method returns early.
        _battleSceneNGUI = battleSceneNGUI;
        _battleSceneManager = battleSceneManager;

        _isMapFinished = CommonFunction.IsMapFinished();
        _isBattleFinished = false;

        List<SceneTalkXMLBean> list = GameData.sceneTalkXMLMap.get(sceneID) as List<SceneTalkXMLBean>;
        // With no data for this scene, _start is not set, the list is not rebuilt and the timer is
        // not started.
        if (list == null)
        {
            Debug.Log("sceneTalkList is null, sceneID:" + sceneID);
            return;
        }

        ChatCloud2DEffectPlayer.closeAllChatCloud();
        // hide2DTalkUI dereferences _battleSceneNGUI, which is why it is checked here.
        if (_battleSceneNGUI != null)
        {
            hide2DTalkUI();
        }
        _helpRoleMap.clear();

        _roleIDMap.clear();
        _runningList.Clear();
        _sceneTalkList.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            SceneTalkXMLBean bean = list[i];
            if (bean == null)
            {
                continue;
            }

            // An entry needs both an operation and a trigger. One missing either is dropped and
            // never gets an index.
            if (bean.operationKind == string.Empty ||
                bean.touchOffCondition == string.Empty)
            {
                continue;
            }

            SceneTalkBean talkBean = new SceneTalkBean();
            talkBean.xml = bean;
            talkBean.complete = false;

            _sceneTalkList.Add(talkBean);
        }

        _sceneID = sceneID;
        _talkEventType = string.Empty;
        _start = true;
        // The index restarts at the first entry; the timer and touch listener added below are
        // undone in stop.
        _talkIndex = 0;
        _timer.start();

        TouchControl.instance.addEventListener(Events.TOUCH_DOWN, touchDown);
        // create and add 2D main role
        // 初始化2D主角
        if (_2DMainRole == null)
        {
            // The main portrait is made once and reused across starts until stop destroys it; it
            // sits at the right talk point.
            _2DMainRole = SceneTalkUtils.createMainRole(true);
            if (_2DMainRole != null)
            {
                _2DMainRole.transform.parent = _battleSceneNGUI.rightTalkRolePointGo.transform;
                _2DMainRole.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                _2DMainRole.transform.localPosition = Vector3.zero;
                GameObjectUtil.show(_2DMainRole);
            }
        }
        Debug.Log("Scene talk start : " + sceneID);
    }
    
    /// <summary>
    /// Returns the 2D portrait for a speaker, placed at the left talk point. The path comes from
    /// the speaker object's SceneTalkID.createRoleLibraryPath, or is a fixed path for "HelpRole".
    /// Portraits are cached per path, so speakers sharing a path share one object.
    /// </summary>
    GameObject create2DHelpRole(string libraryPath, string roleID, GameObject preRoleGo = null)
    {
        // "HelpRole" always uses this fixed path and ignores any scene object passed in.
        if (roleID == "HelpRole")
        {
            libraryPath = "Battle/NPC/Female-pistol";
            preRoleGo = null;
        }

        if (preRoleGo != null)
        {
            SceneTalkID sceneTalkID = preRoleGo.GetComponent<SceneTalkID>();
            if (sceneTalkID != null)
            {
                libraryPath = sceneTalkID.createRoleLibraryPath;
            }
            else
            {
                // Without a SceneTalkID, the libraryPath passed in is used unchanged as the cache
                // key.
                Debug.Log("sceneTalkID is null : libraryPath : " + libraryPath + " roleID : " + roleID);
            }
        }

        GameObject go = _helpRoleMap.get(libraryPath) as GameObject;
        if (go == null)
        {
            go = SceneTalkUtils.createRole(libraryPath, roleID, true);
            // A failed create stores null, so get returns null again next time and the create is
            // retried.
            _helpRoleMap.put(libraryPath, go);
        }
        if (go != null)
        {
            go.transform.parent = _battleSceneNGUI.leftTalkRolePointGo.transform;
            go.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
            go.transform.localPosition = Vector3.zero;

            CharacterStatus cs = go.GetComponent<CharacterStatus>();
            if (cs != null)
            {
                cs.refreshScale();
            }

            GameObjectUtil.show(go);
            // The portrait's gun objects are hidden; null entries in gunTransforms are skipped.
            Weapon weapon = go.GetComponent<Weapon>();
            if (weapon != null)
            {
                foreach (Transform transform in weapon.gunTransforms)
                {
                    if (transform == null)
                    {
                        continue;
                    }
                    GameObjectUtil.hide(transform.gameObject);
                }
            }
        }
        return go;
    }

    public void stop()
    {
        if (_sceneTalkList != null)
        {
            _sceneTalkList.Clear();
        }
        _battleSceneNGUI = null;
        _battleSceneManager = null;
        // Battle counts as finished again, ready for the next start.
        _isBattleFinished = true;
        _followPathList.Clear();
        _tempFollowPathList.Clear();

        _helpRoleMap.clear();

        _roleIDMap.clear();
        _runningList.Clear();
        _start = false;
        _talkIndex = 0;
        _timer.stop();
        // Stops touch-downs from driving check once talk is over.
        TouchControl.instance.removeEventListener(Events.TOUCH_DOWN, touchDown);
        ChatCloud2DEffectPlayer.closeAllChatCloud();

        if (_2DHelpRole != null)
        {
            // Only the current help portrait is destroyed here; the cache above is just cleared.
            GameObject.Destroy(_2DHelpRole);
            _2DHelpRole = null;
        }

        if (_2DMainRole != null)
        {
            // destroy 2d main role
            GameObject.Destroy(_2DMainRole);
            _2DMainRole = null;
        }
        
        Debug.Log("Scene talk stop!");
    }

    /// <summary>
    /// Coroutine run for a talk step. It finds the first entry of the current talkStep and locks
    /// the player, plus the spawned role for an OnCreateZombie step. It then polls every 0.2 s
    /// until the step ends, the index leaves the step, a phase change calls for an early exit, or
    /// stop runs. Afterwards it frees the role and gives the player control back only in the
    /// BattleStart phase.
    /// </summary>
    public IEnumerator waitingTaskPause()
    {
        float delayTime = 0.2f;
        // Nothing to wait for when there are no entries or the index is past the list.
        if (_sceneTalkList == null || _sceneTalkList.Count == 0 ||
            _sceneTalkList.Count <= _talkIndex)
        {
            yield break;
        }

        SceneTalkBean nowBean = currentTalkBean;
        int currentTalkStep = nowBean.xml.talkStep;
        SceneTalkBean nowStepFristTalkBean = nowBean;
        // Searches from the list's start, so for talkSteps [1,1,2,2] with index 3 the step's first
        // entry is at index 2. That entry's trigger decides the step's handling.
        for (int i = 0; i < _sceneTalkList.Count; i++)
        {
            SceneTalkBean talkBean = _sceneTalkList[i];
            if (talkBean == null)
            {
                continue;
            }
            if (talkBean.xml.talkStep == currentTalkStep)
            {
                nowStepFristTalkBean = talkBean;
                break;
            }
        }
         
        bool isOnCreateZombie = false;
        SceneTalkID onCreateZombieTalkID = null;
        string touchOffCondition = nowStepFristTalkBean.xml.touchOffCondition;

        SinglePlayerController playerController = null;
        GameObject player = null;
        if (_battleSceneManager != null)
        {
            playerController = _battleSceneManager.playerController;
            player = _battleSceneManager.player;
        }
        
        Debug.Log("=======waitingTaskPause start=======" + touchOffCondition);
        // For a spawn-triggered step, the role named by that first entry is held in place until
        // the step ends.
        if (SceneTalkEventType.OnCreateZombie == touchOffCondition)
        {
            GameObject onCreateZombieGo = findRoleByID(nowStepFristTalkBean.xml.roleID);
            if (onCreateZombieGo != null)
            {
                onCreateZombieTalkID = onCreateZombieGo.GetComponent<SceneTalkID>();
            }

            if (onCreateZombieTalkID != null)
            {
                onCreateZombieTalkID.canMove = false;
            }
            isOnCreateZombie = true;
        }

        // The player is locked by turning off attack, zeroing the shoot direction, turning off
        // auto facing, and disabling PadInput after resetting the left stick.
        if (playerController != null && player != null)
        {
            SceneTalkID playerTalkID = player.GetComponent<SceneTalkID>();
            playerTalkID.canAttack = false;
            playerController.Controller.SyncShootDir(Vector2.zero);
            playerController.enableAutoMoveFaceDir = false;
            player.GetComponent<PadInput>().enabled = false;
            player.GetComponent<PadInput>().resetLeftJoyPosition();
        }
        _isTalking = true;

        while (_start)
        {
            nowBean = currentTalkBean;
            // The index has moved into another step.
            if (nowBean.xml.talkStep != currentTalkStep)
            {
                break;
            }

            SceneTalkBean nextBean = nextTalkBean;
            // Ends on the step's last entry once it completes. This matters because goNextTalk
            // never moves past the list's final entry, so the index would otherwise stay there.
            if ((nextBean == null || nextBean.xml.talkStep != currentTalkStep) &&
                nowBean.complete)
            {
                break;
            }

            // play music, not close talk ui
            if (nowBean.xml.touchOffCondition == SceneTalkEventType.BattleStart &&
                _talkEventType == SceneTalkEventType.BattleAweak)
            {
                // Exit while the current entry still waits for BattleStart and only BattleAweak
                // has fired.
                break;
            }
            
            // play vidio, also stop battle control
            if (nowBean.xml.touchOffCondition == SceneTalkEventType.BattleFinished &&
                _talkEventType == SceneTalkEventType.BattleStart)
            {
                // Exit while the current entry waits for BattleFinished and the phase is
                // BattleStart.
                break;
            }

            yield return new WaitForSeconds(delayTime);
        }
        
        // start playing vidio, dont need allow battle control
        if (playerController != null && 
            player != null &&
            _talkEventType == SceneTalkEventType.BattleStart)
        {
            // Outside the BattleStart phase the player stays locked after the loop.
            SceneTalkID playerTalkID = player.GetComponent<SceneTalkID>();
            playerTalkID.canAttack = true;
            playerTalkID.canMove = true;
            playerController.enableAutoMoveFaceDir = true;
            player.GetComponent<PadInput>().enabled = true;
            player.GetComponent<PadInput>().resetLeftJoyPosition();
            Debug.Log("Release MainPlayer control");
        }

        // The held role gets move and attack back, and every zombie re-picks its target.
        if (isOnCreateZombie)
        {
            if (onCreateZombieTalkID != null)
            {
                onCreateZombieTalkID.canMove = true;
                onCreateZombieTalkID.canAttack = true;
            }
            SceneTalkUtils.allZombieRefreshTarget();
        }

        _isTalking = false;

        Debug.Log("======== Talk End ========" + touchOffCondition);
    }

    public bool isTalking
    {
        get
        {
            return _isTalking;
        }
        // Public setter: outside code can change the flag that this coroutine also sets.
        set
        {
            _isTalking = value;
        }
    }
    
    #region schedule
    /// <summary>
    /// Each battle-phase coroutine records its phase, runs check with that phase as the trigger,
    /// and yields one frame.
    /// </summary>
    public IEnumerator OnAweakBattle()
    {
        Debug.Log("OnAweakBattle");
        _talkEventType = SceneTalkEventType.BattleAweak;
        check(SceneTalkEventType.BattleAweak);
        yield return null;
    }

    public IEnumerator OnBeforeStartBattle()
    {
        Debug.Log("OnBeforeStartBattle");
        _talkEventType = SceneTalkEventType.BattleStart;
        check(SceneTalkEventType.BattleStart);
        yield return null;
    }

    public IEnumerator OnFinishBattle()
    {
        Debug.Log("OnFinishBattle");
        _isBattleFinished = true;
        _talkEventType = SceneTalkEventType.BattleFinished;
        check(SceneTalkEventType.BattleFinished);
        yield return null;
    }

    public bool isBattleFinished
    {
        get { return _isBattleFinished; }
    }

    public void setBattleFinished()
    {
        _isBattleFinished = true;
    }

    #endregion

    /// <summary>
    /// Empty only when no entries are loaded; otherwise it is the trigger of the clamped current
    /// entry.
    /// </summary>
    public string currentTouchOffCondition
    {
        get
        {
            if(currentTalkBean == null)
            {
                return string.Empty;
            }
            return currentTalkBean.xml.touchOffCondition;
        }
    }

    /// <summary>
    /// Returns true only when the battle phase is BattleStart, the object has a SceneTalkID whose
    /// RoleID matches the current entry's role, and that entry has not started. It then runs check
    /// with the OnCreateZombie trigger.
    /// </summary>
    public bool OnCreateZombie(GameObject zombieGo)
    {
        if (zombieGo == null)
        {
            Debug.Log("OnCreateZombie: zombieGo is null");
            return false;
        }
        if (_talkEventType != SceneTalkEventType.BattleStart)
        {
            Debug.Log("OnCreateZombie: Battle no start");
            return false;
        }

        SceneTalkID sceneTalkID = zombieGo.GetComponent<SceneTalkID>();
        if (sceneTalkID == null)
        {
            Debug.Log("OnCreateZombie: SceneTalkID is null");
            return false;
        }
        
        if (currentTalkBean == null)
        {
            return false;
        }
        if (sceneTalkID.RoleID != currentTalkBean.xml.roleID || currentTalkBean.start)
        {
            return false;
        }
        Debug.Log("OnCreateZombie ： " +  zombieGo.name);
        check(SceneTalkEventType.OnCreateZombie);
        return true;
    }

    //event
    void touchDown(Events evt)
    {
        // Each touch-down acts as a TouchClick trigger, and in check it also completes any running
        // 3D talk.
        check(SceneTalkEventType.TouchClick);
    }

    //event
    void timerHandler(Events evt)
    {
        // Ticks are ignored until start has set _start.
        if (_sceneTalkList == null || !_start)
        {
            return;
        }
        check(SceneTalkEventType.Tick);
    }

    void check(string type)
    {
        // Starts the current entry if its trigger fits type, polls every running entry, and
        // advances the index when the current entry is complete. At most one entry starts per
        // call, and the index moves at most one place per call.
        SceneTalkBean nowBean = currentTalkBean;
        if (nowBean == null)
        {
            return;
        }
        SceneTalkBean bean;
        string touchOffCondition = nowBean.xml.touchOffCondition;
        string operationKind = nowBean.xml.operationKind;
        bool isStart = false;

        // An entry starts when its trigger equals type, or when its trigger is CompleteGoNext
        // (then any event starts it, such as the next tick). With the map finished, TouchClick and
        // OnCreateZombie triggers also start it without waiting.
        if (touchOffCondition == type ||
            touchOffCondition == SceneTalkEventType.CompleteGoNext ||
                _isMapFinished && (
                touchOffCondition == SceneTalkEventType.TouchClick ||
                touchOffCondition == SceneTalkEventType.OnCreateZombie))
        {
            // The start flag stops an entry being started or added to the running list twice.
            if (!nowBean.start)
            {
                nowBean.start = true;
                isStart = true;
                _runningList.Add(nowBean);
            }
        }

        if (isStart)
        {
            // 立即执行的任务：3D台词，手指可点击到下一步
            if (operationKind == SceneOperationType.Use2DTalk)
            {
                if(!_isMapFinished)
                {
                    SceneTalkUtils.startUse2DTalk(nowBean);
                }
            }
            else if (operationKind == SceneOperationType.Use3DTalk)
            {
                if (!_isMapFinished)
                {
                    // Recorded before the 3D talk starts and exposed through last3DTalkTime.
                    _last3DTalkTime = Time.time;
                    SceneTalkUtils.startUse3DTalk(nowBean, type);
                }
            }
            else if (operationKind == SceneOperationType.PlayEffect)
            {
                if (!_isMapFinished)
                {
                    SceneTalkUtils.startPlayEffect(nowBean);
                }
            }
            else if (operationKind == SceneOperationType.PlayAnimation)
            {
                if (!_isMapFinished)
                {
                    SceneTalkUtils.startPlayAnimation(nowBean);
                }
            }
            else if (operationKind == SceneOperationType.Rotation)
            {
                if (!_isMapFinished)
                {
                    SceneTalkUtils.startRotation(nowBean);
                }
            }
            else if (operationKind == SceneOperationType.CreateRole)
            {
                SceneTalkUtils.startCreateRole(nowBean);
            }
            else if (operationKind == SceneOperationType.Move)
            {
                if (!_isMapFinished)
                {
                    SceneTalkUtils.startMove(nowBean);
                }
            }
            else if (operationKind == SceneOperationType.SetPosition)
            {
                SceneTalkUtils.startSetPosition(nowBean);
            }
            else if (operationKind == SceneOperationType.Close2DTalkUI)
            {
                if (!_isMapFinished)
                {
                    SceneTalkUtils.startClose2DTalkUI(nowBean);
                }
            }
            else if (operationKind == SceneOperationType.Close3DTalkUI)
            {
                if (!_isMapFinished)
                {
                    SceneTalkUtils.startClose3DTalkUI(nowBean);
                }
            }
            else if (operationKind == SceneOperationType.OnCreateZombie)
            {
                if (!_isMapFinished)
                {
                    SceneTalkUtils.startOnCreateZombie(nowBean);
                }
            }
            else if (operationKind == SceneOperationType.ChangeRoleTag)
            {
                if (!_isMapFinished)
                {
                    SceneTalkUtils.startChageRoleTag(nowBean);
                }
            }
            else if (operationKind == SceneOperationType.FollowStart)
            {
                SceneTalkUtils.startFollowStart(nowBean);
            }
            else if (operationKind == SceneOperationType.FollowStop)
            {
                SceneTalkUtils.startFollowStop(nowBean);
            }
            else if (operationKind == SceneOperationType.DestoryRole)
            {
                SceneTalkUtils.startDestoryRole(nowBean);
            }

            // A skipped entry completes at once, so the check below moves the index on in this
            // same call.
            if (_isMapFinished)
            {
                nowBean.xml.waitTime = 0;
                nowBean.complete = true;
            }
        }
        //轮询是否完成
        int len = _runningList.Count;
        // The list length is kept in len and adjusted on removal, because entries are removed
        // inside the loop.
        for (int i = 0; i < len; i++)
        {
            bean = _runningList[i];
            if (bean == null)
            {
                continue;
            }

            if (bean.complete)
            {
                // A finished entry stays while its effect object exists and effectPlayTime has not
                // passed. For example, with effectPlayTime 3 and startTime 10, it is kept at time
                // 12 and its effect is destroyed after 13.
                float useTime = Time.time - bean.startTime;
                bool isDelete = true;
                if (bean.effectGo != null &&
                    useTime < bean.xml.effectPlayTime)
                {
                    // effect including delete gameobject 
                    isDelete = false;
                }

                if (isDelete)
                {
                    if (bean.effectGo != null)
                    {
                        GameObject.Destroy(bean.effectGo);
                        bean.effectGo = null;
                    }

                    _runningList.Remove(bean);
                    len = _runningList.Count;
                    // i-- pairs with the removal so the element that shifted into slot i is not
                    // skipped.
                    i--;
                }
            }
            else if (!bean.complete)
            {
                // Time-based completion: with waitTime 2 and startTime 5, an entry completes once
                // Time.time is past 7. Move is excluded and finishes only on arrival.
                float useTime = Time.time - bean.startTime;
                bool isComplete = false;
                if (useTime  > bean.xml.waitTime)
                {
                    isComplete = true;
                }

                if (isComplete && bean.xml.operationKind != SceneOperationType.Move)
                {
                    bean.complete = true;
                    if (bean.xml.operationKind == SceneOperationType.Use3DTalk)
                    {
                        // hide3DTalkUI leaves the UI open when the next entry is a 3D talk in the
                        // same step.
                        hide3DTalkUI();
                    }
                }
                
                // A touch completes any running 3D talk at once, whatever its waitTime, and frees
                // its chat cloud.
                if (type == SceneTalkEventType.TouchClick &&
                    bean.xml.operationKind == SceneOperationType.Use3DTalk)
                {
                    bean.complete = true;
                    if (bean.chatCloudPlayer != null)
                    {
                        bean.chatCloudPlayer.free();
                    }
                    hide3DTalkUI();
                }

                // A Move finishes when the value from MathUtil.getDistanceSqr between role and
                // target is under 0.5. Until then, each poll asks for a fresh path and re-aims the
                // role.
                if (bean.xml.operationKind == SceneOperationType.Move)
                {
                    GameObject roleGo = instance.findRoleByID(bean.xml.roleID);
                    if (roleGo != null)
                    {
                        float dist = MathUtil.getDistanceSqr(bean.moveTargetPosition, roleGo.transform.position);
                        if (dist < 0.5f)
                        {
                            bean.complete = true;
                            SceneTalkUtils.stopRunning(roleGo);
                            Debug.Log("arrive target : targetPos:" + bean.moveTargetPosition + " pos:" + roleGo.transform.position);
                        }
                        else
                        {
                            // The path result arrives later through findPathComplete, which stores
                            // it on bean.path.
                            findPath(bean, roleGo.transform.position, bean.moveTargetPosition);
                            SceneTalkUtils.setRunningDir(bean, roleGo, bean.moveTargetPosition);
                        }
                    }
                    else
                    {
                        // If the role is no longer registered, the Move completes so the sequence
                        // does not stall.
                        bean.complete = true;
                    }
                }
            }
        }

        // Only the current entry's completion moves the index; other running entries finish in the
        // background.
        if (nowBean.complete)
        {
            goNextTalk();
        }
    }

    void findPath(SceneTalkBean runningBean, Vector3 srcPos, Vector3 destPos)
    {

        // The bean goes along as the request's user object and comes back as "obj" in
        // findPathComplete's event data.
        AStarManager.instance.findTerrainPath(srcPos, destPos, findPathComplete, runningBean);
    }
     
    void findPathComplete(Events evt)
    {
        if (evt == null)
        {
            return;
        }

        List<Vector3> list = evt.data.get("list") as List<Vector3>;
        if (list == null)
        {
            Debug.Log("find Path list is null");
            return;
        }

        // Reads the destination and bean from the event; an event without a list or without a bean
        // leaves bean.path unchanged.
        Vector3 destPosition = (Vector3)evt.data.get("destPosition");
        SceneTalkBean bean = evt.data.get("obj") as SceneTalkBean;
        if (bean == null)
        {
            Debug.Log("runningBean is null");
            return;
        }

        if (GameData.pathSmoothModifier != null)
        {
            list = GameData.pathSmoothModifier.SmoothSimple(list);
        }

        // If the smoothed path does not end at the destination, the destination is added as a last
        // point; an empty list stays empty.
        if (list.Count > 0)
        {
            Vector3 lastPos = list[list.Count - 1];
            if (!MathUtil.comparePosition(lastPos, destPosition))
            {
                list.Add(destPosition);
            }
        }

        bean.path = list;
    }
     
    /// <summary>
    /// Clamps _talkIndex into 0..Count-1 as a side effect; for example, Count 3 with index 5 gives
    /// index 2. It returns null only when the list is missing or empty.
    /// </summary>
    private SceneTalkBean currentTalkBean
    {
        get
        {
            if (_sceneTalkList == null || _sceneTalkList.Count == 0)
            {
                return null;
            }

            if (_talkIndex >= _sceneTalkList.Count)
            {
                _talkIndex = _sceneTalkList.Count - 1;
            }

            if (_talkIndex < 0)
            {
                _talkIndex = 0;
            }

            return _sceneTalkList[_talkIndex];
        }
    }

    /// <summary>
    /// Null when the current entry is the last one, which waitingTaskPause and hide3DTalkUI treat
    /// as the end of a step.
    /// </summary>
    private SceneTalkBean nextTalkBean
    {
        get
        {
            if (_sceneTalkList == null || _sceneTalkList.Count == 0)
            {
                return null;
            }

            if (_sceneTalkList.Count > _talkIndex + 1)
            {
                return _sceneTalkList[_talkIndex + 1];
            }
            
            return null;
        }
    }

    /// <summary>
    /// Clamped, so once the last entry is current, further calls leave it in place.
    /// </summary>
    void goNextTalk()
    {
        _talkIndex++;
        if (_sceneTalkList.Count <= _talkIndex)
        {
            _talkIndex = _sceneTalkList.Count - 1;
        }
    }

    //角色ID绑定
    public void addRole(string id, GameObject roleGo)
    {
        // An empty ID or null object is ignored.
        if (id == string.Empty || roleGo == null)
        {
            return;
        }

        // The list for the ID is created before the duplicate check, so an ID can end up with an
        // empty list.
        List<TalkRoleIDBean> list = _roleIDMap.get(id) as List<TalkRoleIDBean>;
        if (list == null)
        {
            list = new List<TalkRoleIDBean>();
            _roleIDMap.put(id, list);
        }

        // Registering the same object twice under one ID is ignored.
        if (containsRole(id, roleGo))
        {
            return;
        }

        SceneTalkID sceneTalkID = roleGo.GetComponent<SceneTalkID>();
        if (sceneTalkID != null)
        {
            sceneTalkID.RoleID = id;
        }

        TalkRoleIDBean bean = new TalkRoleIDBean();
        bean.go = roleGo;
        bean.id = id;
        list.Add(bean);
    }

    /// <summary>
    /// Removes every binding of this object under the ID and gives it back its attack flag.
    /// </summary>
    public void removeRole(string id, GameObject roleGo)
    {
        if (id == string.Empty || roleGo == null)
        {
            return;
        }

        List<TalkRoleIDBean> list = _roleIDMap.get(id) as List<TalkRoleIDBean>;
        if (list == null)
        {
            return;
        }

        TalkRoleIDBean bean;
        int len = list.Count;
        for (int i = 0; i < len; i++)
        {
            bean = list[i];
            if (bean == null)
            {
                continue;
            }

            if (bean.go == roleGo)
            {
                SceneTalkID sceneTalkID = roleGo.GetComponent<SceneTalkID>();
                if (sceneTalkID != null)
                {
                    sceneTalkID.canAttack = true;
                }
                bean.go = null;
                bean.movementMoter = null;
                list.Remove(bean);
                len = list.Count;
                // i-- and the refreshed len keep the loop correct after Remove shifts later
                // bindings down.
                i--;
            }
        }
    }

    /// <summary>
    /// Linear scan of the ID's bindings; null bindings are skipped.
    /// </summary>
    public bool containsRole(string id, GameObject roleGo)
    {
        if (id == string.Empty || roleGo == null)
        {
            return false;
        }

        List<TalkRoleIDBean> list = _roleIDMap.get(id) as List<TalkRoleIDBean>;
        if (list == null)
        {
            return false;
        }

        TalkRoleIDBean bean;
        int len = list.Count;
        for (int i = 0; i < len; i++)
        {
            bean = list[i];
            if (bean == null)
            {
                continue;
            }

            if (bean.go == roleGo)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the earliest-registered object for the ID, or null for an empty ID or no bindings.
    /// </summary>
    public GameObject findRoleByID(string id)
    {
        if (id == string.Empty)
        {
            return null;
        }

        List<TalkRoleIDBean> list = _roleIDMap.get(id) as List<TalkRoleIDBean>;
        if (list == null || list.Count == 0)
        {
            return null;
        }

        return list[0].go;
    }

    /// <summary>
    /// If newID is empty, addRole ignores it and the object ends up unregistered.
    /// </summary>
    public void changeRoleID(string oldID, GameObject roleGo, string newID)
    {
        if (oldID == string.Empty || roleGo == null)
        {
            return;
        }

        removeRole(oldID, roleGo);
        addRole(newID, roleGo);
    }

    //显示2d对话框
    public void show2DTalkUI(string roleID, string message)
    {
        // Both labels are cleared, then only the speaker's side is filled.
        _battleSceneNGUI.showTalkUI();
        _battleSceneNGUI.leftTalkLabel.text = string.Empty;
        _battleSceneNGUI.rightTalkLabel.text = string.Empty;
        Debug.Log("roleID:" + roleID);

        // "MainRole" speaks on the right with the main portrait; any other ID speaks on the left.
        // Portraits are shown or hidden by moving them to the "NGUI" or "Hide" layer, not by
        // deactivating them.
        if (roleID == "MainRole")
        {
            // hide prev 2D npc role
            if (_2DHelpRole != null)
            {
                _2DHelpRole.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                _2DHelpRole.transform.localPosition = Vector3.zero;
                GameObjectUtil.changeLayer(_2DHelpRole, LayerMask.NameToLayer("Hide"));
            }
            _2DMainRole.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
            _2DMainRole.transform.localPosition = Vector3.zero;
            // change 2D main layer, show 
            GameObjectUtil.changeLayer(_2DMainRole, LayerMask.NameToLayer("NGUI"));
            _battleSceneNGUI.rightTalkLabel.text = message;
        }
        else
        {
            // create 2D npc role
            _2DHelpRole = create2DHelpRole(string.Empty, roleID, findRoleByID(roleID));
            // change 2d npc role layer, show
            GameObjectUtil.changeLayer(_2DHelpRole, LayerMask.NameToLayer("NGUI"));
            GameObjectUtil.changeLayer(_2DMainRole, LayerMask.NameToLayer("Hide"));
            _battleSceneNGUI.leftTalkLabel.text = message;
        }
    }

    public void hide2DTalkUI()
    {
        _battleSceneNGUI.hideTalkUI();
        _battleSceneNGUI.leftTalkLabel.text = string.Empty;
        _battleSceneNGUI.rightTalkLabel.text = string.Empty;
    }

    //显示3d对话框
    public void show3DTalkUI()
    {
        _battleSceneNGUI.show3DTalkUI();
    }

    /// <summary>
    /// Closes the 3D talk UI unless the next entry is also a Use3DTalk in the same talkStep, so
    /// consecutive 3D lines in one step share one open UI.
    /// </summary>
    public void hide3DTalkUI()
    {
        SceneTalkBean nowTalkBean = currentTalkBean;
        SceneTalkBean nextTalkBean = this.nextTalkBean;
        if (nextTalkBean == null || nextTalkBean.xml.talkStep != nowTalkBean.xml.talkStep ||
            nextTalkBean.xml.operationKind != SceneOperationType.Use3DTalk)
        {
            _battleSceneNGUI.hide3DTalkUI();
        }
    }

    public void showHelpDeadUI()
    {
        _battleSceneNGUI.showHelpDeadUI();
    }


    public void hideHelpDeadUI()
    {
        _battleSceneNGUI.hideHelpDeadUI();
    }

    /// <summary>
    /// Nodes are unique by Index; a repeated index is ignored. The temp list is re-sorted by Index
    /// and _followPathList rebuilt, so adding index 3 and then index 1 gives [pos1, pos3].
    /// </summary>
    public void addActiveFollowPathNode(int index, Vector3 pos)
    {
        FollowPathNodeBean bean = new FollowPathNodeBean();
        bean.Index = index;
        bean.pos = pos;

        FollowPathNodeBean item;
        for (int i = 0; i < _tempFollowPathList.Count; i++)
        {
            item = _tempFollowPathList[i];
            if (item == null)
            {
                continue;
            }
            if (item.Index == index)
            {
                Debug.Log("already have same node:" + index);
                return;
            }
        }
        _tempFollowPathList.Add(bean);
        // OrderBy builds a new list and keeps insertion order for equal keys.
        _tempFollowPathList = _tempFollowPathList.OrderBy((FollowPathNodeBean) => FollowPathNodeBean.Index).ToList();

        _followPathList.Clear();
        for (int i = 0; i < _tempFollowPathList.Count; i++)
        {
            _followPathList.Add(_tempFollowPathList[i].pos);
        }
    }

    /// <summary>
    /// The same list object is returned each time and refilled in place, so callers holding it see
    /// later changes.
    /// </summary>
    public List<Vector3> followPathList
    {
        get
        {
            return _followPathList;
        }
    }

    public BattleSceneManager battleSceneManager
    {
        get
        {
            return _battleSceneManager;
        }
    }

    /// <summary>
    /// Visits each object that FindTag returns for "Player" and that has a SceneTalkID with a
    /// followAI, and compares its followNearID and followRoleID with targetRoleID.
    /// </summary>
    public void refreshFollowTarget(string targetRoleID)
    {
        GameObject[] playerGoList = FindTag.instance.finds("Player", false);
        if (playerGoList == null)
        {
            return;
        }

        GameObject playerGo = null;
        SceneTalkID sceneTalkID = null;
        NpcFollowAI followAI = null;
        for (int i = 0; i < playerGoList.Length; i++)
        {
            playerGo = playerGoList[i];
            if (playerGo == null)
            {
                continue;
            }

            sceneTalkID = playerGo.GetComponent<SceneTalkID>();
            if (sceneTalkID == null || sceneTalkID.followAI == null)
            {
                continue;
            }

            followAI = sceneTalkID.followAI;
            if (followAI.followNearID == targetRoleID)
            {
                followAI.followNearID = targetRoleID;
            }

            if (followAI.followRoleID == targetRoleID)
            {
                followAI.followRoleID = targetRoleID;
            }
        }
    }

    /// <summary>
    /// Time.time of the last 3D talk start; it is not updated while the map is finished.
    /// </summary>
    public float last3DTalkTime
    {
        get
        {
            return _last3DTalkTime;
        }
    }
}
}
