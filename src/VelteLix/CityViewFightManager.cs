/*
 * Runs one city-battle session for the player's side. It shows a ten-second pre-fight countdown,
 * then a three-minute fight clock. From a barrier config it builds queued waves of defenders and
 * releases them one at a time through the door. It also spends a regenerating "leader engine" to
 * deploy the player's soldiers, drives skill buttons and their cooldown labels, and moves a
 * progress marker for each walking unit. setRootView must be called before start(), because every
 * timer handler writes to the CityView widgets. A fight ends when the clock runs out or the city
 * attack stops. fightEnd() then reports the result and dead units to the server, and stop() resets
 * all per-fight state so start() can be called again.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace VelteLix
{
    /// <summary>
    /// Lazily created singleton that owns the timers, button bindings and wave queues for one fight
    /// at a time; the timers created in init() are reused across fights and only started and
    /// stopped.
    /// </summary>
    public class CityViewFightManager : EventDispatcher
    {
        /// <summary>
        /// View whose widgets every handler writes to; it is null until setRootView is called.
        /// </summary>
        CityView _root;

        /// <summary>
        /// Fires every 300 ms; it drives the pre-fight countdown, the fight clock, the HP bar and
        /// the end-of-fight check.
        /// </summary>
        Timer _countDownTimer;
        /// <summary>
        /// Fires every second to refresh the skill cooldown labels and to re-enable skill buttons
        /// once their cooldown has passed.
        /// </summary>
        Timer _skillTimer;
        /// <summary>
        /// Fires every 100 ms to advance waves, release defenders and check wave completion; it is
        /// started only when the pre-fight countdown reaches zero.
        /// </summary>
        Timer _outSoldierTimer;
        Timer _soliderPositionTimer;
        /// <summary>
        /// Maps each tracked Role to the pooled UISprite marker that shows its progress along the
        /// road.
        /// </summary>
        HashMap _soliderPositionMap;
        Timer _leaderEngineTimer;
        /// <summary>
        /// The bar fraction _leaderEngine / _maxLeaderEngine, for example 3 / 6 = 0.5.
        /// </summary>
        float _leaderEnginePercent;
        /// <summary>
        /// Spendable deploy energy: each army button press costs 1, and the amount regenerates at
        /// _addLeaderEnginePerSecond up to _maxLeaderEngine.
        /// </summary>
        float _leaderEngine;
        float _addLeaderEnginePerSecond = 0.2f;
        float _maxLeaderEngine = 6f;
        /// <summary>
        /// getTimer() value of the last regeneration step, so each tick adds only the time elapsed
        /// since then.
        /// </summary>
        float _nowLeaderEngineTime;

        /// <summary>
        /// Seconds left in the pre-fight countdown; a value greater than 0 means the fight has not
        /// begun and the fight clock is not shown.
        /// </summary>
        int _cutDownCount;
        int _cutDownMaxSeconds = 10;
        /// <summary>
        /// Reference time for both the countdown and the fight clock; it is reset in start() and
        /// again when the countdown hits zero.
        /// </summary>
        long _startFightTime = TimeUtil.serverTimeMillis();

        List<UIImageButton> _armyButtonList;
        List<UIImageButton> _skillButtonList;
        List<UILabel> _armyKindCountList;
        List<UILabel> _skillTimerList;
        /// <summary>
        /// Keys are button GameObjects; values are a FightSkillBean for skill buttons or a
        /// CityFightButtonBean for army buttons, and the click handlers cast according to which
        /// button list registered the handler.
        /// </summary>
        HashMap _buttonMap;

        BarrierBean _currentBarrier;
        /// <summary>
        /// 1-based index of the latest released wave; waves 1 through this index are eligible to
        /// send defenders.
        /// </summary>
        int _currentWaveIndex;
        float _currentWaveStartTime;

        bool _waveComplete;

        /// <summary>
        /// Incremented once for each defender queued by createWave.
        /// </summary>
        int _defenceCount;
        /// <summary>
        /// Defenders already sent through the door, in spawn order; the last entry's release time
        /// gates the next release, and dead roles are removed in soliderDead.
        /// </summary>
        List<Role> _pathDefenceList = new List<Role>();

        /// <summary>
        /// Three levels of ArrayList: one entry per wave, holding one list per group, holding the
        /// TowerRoleBeans still waiting to spawn.
        /// </summary>
        ArrayList _globalWaveList = new ArrayList();

        /// <summary>
        /// Only the first four entries of the selected soldier list can get an army button,
        /// matching the four buttons bound in setRootView.
        /// </summary>
        int _maxArmyKind = 4;

        /// <summary>
        /// Local x range of the progress markers: a road fraction of 0 maps to -80 and a fraction
        /// of 1 maps to 80.
        /// </summary>
        float _minSoliderPositionX = -80f;
        float _maxSoliderPositionX = 80f;

        List<ShiBingBean> _attackShiBingList;
        /// <summary>
        /// Dead units collected during the fight and sent with the fight_result message.
        /// </summary>
        List<FightDeadSoldierBean> _deadSoldierList;
        List<FightSkillBean> _skillList;

        /// <summary>
        /// Outcome stored when the clock ends, read later by alertMovieEvent after the player
        /// dismisses the alert.
        /// </summary>
        bool _isWin;

        /// <summary>
        /// Skill that waits for a ground tap to choose its target; only one can be pending at a
        /// time, and touchClick consumes it.
        /// </summary>
        FightSkillBean _needPlayFightSkillBean;

        public CityViewFightManager()
        {
            init();
        }

        private static CityViewFightManager _instance = null;
        /// <summary>
        /// Creates the manager on first access and returns the same object afterwards.
        /// </summary>
        public static CityViewFightManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CityViewFightManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Creates the five timers with their handlers and empties every collection; no timer is
        /// started here.
        /// </summary>
        void init()
        {
            _countDownTimer = new Timer(300, 0);
            _countDownTimer.addEventListener(Events.TIMER, countDownTimerHandler);
            _skillTimer = new Timer(1000, 0);
            _skillTimer.addEventListener(Events.TIMER, skillTimerHandler);
            _leaderEngineTimer = new Timer(100, 0);
            _leaderEngineTimer.addEventListener(Events.TIMER, leaderEngineTimerHandler);
            _soliderPositionTimer = new Timer(100, 0);
            _soliderPositionTimer.addEventListener(Events.TIMER, soliderPositionTimerHandler);
            _outSoldierTimer = new Timer(100, 0);
            _outSoldierTimer.addEventListener(Events.TIMER, outSoldierTimerHandler);
            _soliderPositionMap = new HashMap();
            _armyButtonList = new List<UIImageButton>();
            _skillButtonList = new List<UIImageButton>();
            _armyKindCountList = new List<UILabel>();
            _skillTimerList = new List<UILabel>();
            _buttonMap = new HashMap();
            _deadSoldierList = new List<FightDeadSoldierBean>();
            _attackShiBingList = new List<ShiBingBean>();
            _skillList = new List<FightSkillBean>();
        }

        /// <summary>
        /// Binds the fixed widget slots in order, so index 0 in each list is button or label 1.
        /// Calling it again rebuilds the lists for a new view.
        /// </summary>
        public void setRootView(CityView view)
        {
            _root = view;
            _armyButtonList.Clear();
            _armyButtonList.Add(_root.ArmyKindButton1);
            _armyButtonList.Add(_root.ArmyKindButton2);
            _armyButtonList.Add(_root.ArmyKindButton3);
            _armyButtonList.Add(_root.ArmyKindButton4);

            _skillButtonList.Clear();
            _skillButtonList.Add(_root.SkillButton1);
            _skillButtonList.Add(_root.SkillButton2);
            _skillButtonList.Add(_root.SkillButton3);

            _skillTimerList.Clear();
            _skillTimerList.Add(_root.SkillTimer1);
            _skillTimerList.Add(_root.SkillTimer2);
            _skillTimerList.Add(_root.SkillTimer3);

            _armyKindCountList.Clear();
            _armyKindCountList.Add(_root.ArmyKindCount1);
            _armyKindCountList.Add(_root.ArmyKindCount2);
            _armyKindCountList.Add(_root.ArmyKindCount3);
            _armyKindCountList.Add(_root.ArmyKindCount4);
        }

        /// <summary>
        /// The xml argument is replaced by the text of the config/barrier/wave/SceneTest resource
        /// before parsing. Any exception is only logged, and in that case the barrier and wave
        /// state are not set.
        /// </summary>
        void setBarrierConfig(string xml)
        {
            try
            {
                xml = string.Empty + Resources.Load("config/barrier/wave/SceneTest");

                Debug.Log(xml);

                BarrierBean barrier;

                BarrierParser bp = new BarrierParser();
                barrier = bp.parserBarrier(xml);

                // Creates one pooled object for each role library key and returns it at once, so
                // the pool already holds those prefabs when defenders spawn.
                ArrayList keyList = barrier.roleLibraryMap.getKeyList();

                if (keyList != null)
                {
                    for (int i = 0; i < keyList.Count; i++)
                    {
                        string key = (string)keyList[i];
                        if (key == null || key == string.Empty)
                            continue;

                        GameObject go = GamePool.instance.createGameObject(key);
                        GamePool.instance.gcGameObject(go);
                    }
                }

                _currentBarrier = barrier;
                // Starts at wave 1 with its delay clock running from now; createWave then fills
                // _globalWaveList from the parsed barrier.
                _currentWaveIndex = 1;
                _currentWaveStartTime = getTimer();
                createWave();
            }
            catch (Exception e)
            {
                Debug.Log(e.Message + "\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// Each 100 ms tick advances the wave if its delay has passed, releases at most one
        /// defender per group, and then updates the completion flag.
        /// </summary>
        void outSoldierTimerHandler(Events evt)
        {
            if (checkNextWave())
                startNextWave();

            defenceOutTick();

            //Check wave complete
            chechWaveComplete();
        }

        /// <summary>
        /// Moves to the next wave unless the last built wave is already current; the clamp keeps
        /// the index within the number of built waves.
        /// </summary>
        public void startNextWave()
        {
            if (_globalWaveList.Count == _currentWaveIndex)
                return;

            _currentWaveIndex++;
            _currentWaveStartTime = getTimer();

            if (_globalWaveList.Count < _currentWaveIndex)
                _currentWaveIndex = _globalWaveList.Count;

            PushMessageModule.instance.alert("一大波敌人即将来袭");
        }

        /// <summary>
        /// Returns true once the current wave's delay has elapsed since that wave started; for
        /// example, a delay of 30 with a start at 5 returns true from getTimer() = 35. The wave
        /// index is 1-based, so it reads waveList[index - 1].
        /// </summary>
        bool checkNextWave()
        {
            ArrayList waveList = _currentBarrier.waveList;
            if (waveList == null || _currentWaveIndex > waveList.Count || waveList.Count <= 0)
                return false;

            BarrierWaveBean waveBean = waveList[_currentWaveIndex - 1] as BarrierWaveBean;

            if (waveBean.delay <= getTimer() - _currentWaveStartTime)
                return true;

            return false;
        }

        /// <summary>
        /// Scans every released wave and each of its groups, and spawns the first queued defender
        /// of a group when the release spacing allows. Because it breaks after a spawn, at most one
        /// defender per group comes out per tick.
        /// </summary>
        void defenceOutTick()
        {
            for (int i = 0; i < _currentWaveIndex; i++)
            {
                ArrayList waveList = _globalWaveList[i] as ArrayList;
                if (waveList == null || waveList.Count == 0)
                    continue;

                int roleCount = waveList.Count;
                for (int j = 0; j < roleCount; j++)
                {
                    ArrayList roleList = waveList[j] as ArrayList;
                    if (roleList == null || roleList.Count == 0)
                        continue;

                    int soldierCount = roleList.Count;
                    for (int s = 0; s < soldierCount; s++)
                    {
                        TowerRoleBean tower = roleList[s] as TowerRoleBean;

                        // A null entry is dropped and this group is skipped until the next tick.
                        if (tower == null)
                        {
                            roleList.RemoveAt(s);
                            break;
                        }

                        bool isOut = false;

                        if (_pathDefenceList.Count == 0)
                        {
                            isOut = true;
                        }
                        else
                        {
                            Role lastRoleDefence = _pathDefenceList[_pathDefenceList.Count - 1];

                            if (lastRoleDefence == null)
                            {
                                isOut = true;
                            }
                            else
                            {
                                // Release spacing uses the most recently spawned defender: with
                                // outDoorTime 10 and a delay of 2, rand falls in [10, 11), so at
                                // getTimer() = 12.5 the difference lies in (1.5, 2.5] and
                                // sometimes passes. This gives a jittered gap of about delay to
                                // delay + 1.
                                float rand = MathUtil.random(lastRoleDefence.tower.outDoorTime, lastRoleDefence.tower.outDoorTime + 1f);

                                if (getTimer() - rand > lastRoleDefence.tower.nextDefenceOutDelay)
                                    isOut = true;
                            }
                        }

                        if (isOut)
                        {
                            //create
                            roleList.RemoveAt(s);

                            ShiBingBean bean = new ShiBingBean();
                            bean.id = 99;
                            bean.level = 1;
                            bean.groupName = GameConstants.defence;
                            bean.gunGoodsID = tower.goodsID;
                            bean.count = 1;
                            bean.x = GameData.fightRoleDoorPosition.x;
                            bean.y = GameData.fightRoleDoorPosition.z;

                            // Spawns at the door position; recording outDoorTime on this role
                            // makes it the reference for the next release.
                            Role role = CitySceneManager.instance.putSoldier(bean);
                            role.tower = tower;
                            role.tower.outDoorTime = getTimer();
                            // soliderDead removes the role from _pathDefenceList and records its
                            // death.
                            role.addEventListener(Events.DEAD, soliderDead);

                            _pathDefenceList.Add(role);

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets _waveComplete once the last wave has been released and no spawned defender remains
        /// on the path. The flag stays set until stop() resets it.
        /// </summary>
        void chechWaveComplete()
        {
            if (_waveComplete)
                return;

            if (_globalWaveList.Count > _currentWaveIndex)
                return;

            int pathDefenceListCount = _pathDefenceList.Count;
            // Returns as soon as _pathDefenceList holds any role.
            for (int i = 0; i < pathDefenceListCount; i++)
            {
                List<Role> list = _pathDefenceList;
                if (list.Count > 0)
                    return;
            }

            for (int i = 0; i < _globalWaveList.Count; i++)
            {
                ArrayList waveList = _globalWaveList[i] as ArrayList;
                if (waveList == null || waveList.Count == 0)
                    continue;

                int roleCount = waveList.Count;
                for (int j = 0; j < roleCount; j++)
                {
                    List<Role> roleList = waveList[j] as List<Role>;
                    if (roleList == null || roleList.Count == 0)
                        continue;

                    return;
                }
            }

            _waveComplete = true;
        }

        /// <summary>
        /// Event handler that only logs when a defender's sprite lies at the tower's
        /// pathEndPosition, using MathUtil.comparePosition; roles without a sprite are rejected.
        /// </summary>
        public void defenceTaskComplete(Events evt)
        {
            Role role = evt.data.get("role") as Role;
            if (role == null || role.sprite == null)
            {
                Debug.Log("role is null. " + role);
                return;
            }

            Vector3 endPos = role.tower.pathEndPosition;
            Vector3 rolePos = role.sprite.position;

            if (MathUtil.comparePosition(rolePos, endPos))
            {
                Debug.Log("move to end");
            }
        }

        /// <summary>
        /// Expands the barrier into spawn queues. For each non-null wave it adds one list per
        /// group, and each group list gets group.count TowerRoleBeans carrying the group's library
        /// name, goods id, 1-based wave index and outDelay. Exceptions are only logged.
        /// </summary>
        void createWave()
        {
            try
            {
                ArrayList waveList = _currentBarrier.waveList;
                Debug.Log("waveList.count:" + waveList.Count);

                int waveListCount = waveList.Count;
                for (int w = 0; w < waveListCount; w++)
                {
                    BarrierWaveBean waveBean = waveList[w] as BarrierWaveBean;
                    if (waveBean == null)
                    {
                        Debug.Log("waveBean is null, i:" + w);
                        continue;
                    }

                    ArrayList aw = new ArrayList();
                    _globalWaveList.Add(aw);

                    Debug.Log("add wave i : " + w);

                    ArrayList groupList = waveBean.groupList;

                    int groupCount = groupList.Count;
                    for (int g = 0; g < groupCount; g++)
                    {
                        ArrayList ag = new ArrayList();
                        aw.Add(ag);

                        BarrierGroupBean group = groupList[g] as BarrierGroupBean;

                        for (int c = 0; c < group.count; c++)
                        {
                            _defenceCount++;

                            TowerRoleBean tower = new TowerRoleBean();
                            tower.groupName = GameConstants.defence;
                            tower.libName = group.name;
                            tower.goodsID = group.goodsID;
                            ag.Add(tower);

                            // outDelay becomes the gap that must pass after this defender leaves
                            // before the next one is released.
                            tower.waveIndex = w + 1;
                            tower.nextDefenceOutDelay = group.outDelay;
                            tower.pathEndPosition = GameData.fightRoleDoorPosition;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log(e.Message + "\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// During the countdown it updates the digit sprite only when the whole-second value
        /// changes. Once the countdown ends it shows the remaining part of three minutes and the
        /// attacker's HP. It finishes the fight when the clock shows zero or the city attack is
        /// over.
        /// </summary>
        void countDownTimerHandler(Events evt)
        {
            long nowFightTime =(long) TimeUtil.serverTimeMillis() - _startFightTime;

            bool isWin = false;

            if (_cutDownCount > 0)
            {
                // For example, 3400 ms after start gives 10 - 3 = 7. The first ticks give 10,
                // which equals the initial count and returns, so the first digit shown is 9.
                int cutdownNum = _cutDownMaxSeconds - (int)(nowFightTime / 1000);
                if (cutdownNum == _cutDownCount)
                    return;

                _cutDownCount = cutdownNum;
                _root.WaitAlertSprite.spriteName = string.Empty + _cutDownCount;
                _root.WaitAlertSprite.MakePixelPerfect();

                SoundManager.instance.play("sound/army/warning/timer_warning", 1f);

                // At zero the fight begins: the AI flag is set, both clocks restart from now,
                // defender release starts and the fight panels replace the wait panel.
                if (_cutDownCount <= 0)
                {
                    AiInterface.FightRoleAIStart = true;
                    _startFightTime = TimeUtil.serverTimeMillis();
                    _currentWaveStartTime = getTimer();

                    _outSoldierTimer.start();

                    initFightViewView();
                }
                else
                {
                    return;
                }
            }

            // The clock counts down 3 * 60 * 1000 ms from _startFightTime, which was reset when
            // the countdown ended.
            string timeStr = StringUtil.getCountDownTime(3 * 60 * 1000, nowFightTime, StringUtil.Time_MS);
            _root.OtherCityLeaveTime.text = timeStr;
            Role attacker = CitySceneManager.instance.mainAttacker;
            if (attacker != null && !attacker.isDead)
            {
                _root.HPProgressBar.barSize = attacker.hp / attacker.maxHP;
            }
            else if (_root.HPProgressBar.barSize != 0f || TPSCameraManager.instance.isStart)
            {
                _root.HPProgressBar.barSize = 0f;
            }

            // The fight ends when the formatted time reaches zero or when CitySceneManager no
            // longer reports a city attack.
            if (timeStr == "00:00:00" || !CitySceneManager.instance.isAttackCity())
            {
                GameObjectUtil.changeLayer(_root.gameObject, GameConstants.hideLayer);
                _countDownTimer.stop();
                _isWin = isWin;

                // A dead main attacker is a loss, played in slow motion at 0.2 time scale. A
                // missing or living attacker falls through to the else branch and counts as a win.
                if (attacker != null && attacker.isDead)
                {
                    Time.timeScale = 0.2f;
                    TouchControl.instance.setMinDistance(false);
                    AlertMovieChatModule.instance.alert("您阵亡了陛下，我们会为你祈祷!!", string.Empty);
                    AlertMovieChatModule.instance.clickEnabled = false;
                    // After 2 seconds alertMovieDelayEvent makes the alert clickable, so an early
                    // tap cannot skip it.
                    BatchManager.instance.addSystemTimeTask(null, alertMovieDelayEvent, 2f);
                }
                else
                {
                    TouchControl.instance.setMinDistance(false);
                    if (attacker != null && !attacker.isDead && !attacker.isFree)
                    {
                        attacker.addAnimationTask(AnimationType.XiuXian, 1);
                    }
                    _isWin = true;
                    AlertMovieChatModule.instance.alert("您胜利了陛下，欢呼吧!!", string.Empty);
                    AlertMovieChatModule.instance.clickEnabled = false;
                    BatchManager.instance.addSystemTimeTask(null, alertMovieDelayEvent, 2f);
                }
            }
        }

        /// <summary>
        /// Re-enables clicks on the result alert and waits for its ALERT_EVENT before ending the
        /// fight.
        /// </summary>
        public void alertMovieDelayEvent(Events evt)
        {
            AlertMovieChatModule.instance.clickEnabled = true;
            AlertMovieChatModule.instance.addEventListener(Events.ALERT_EVENT, alertMovieEvent);
        }

        /// <summary>
        /// Removes its own listener so one dismissal ends the fight once. It restores normal time
        /// before fightEnd runs.
        /// </summary>
        void alertMovieEvent(Events evt)
        {
            AlertMovieChatModule.instance.removeEventListener(Events.ALERT_EVENT, alertMovieEvent);

            Time.timeScale = 1f;

            fightEnd(_isWin);
        }

        /// <summary>
        /// Stops the camera and timers and frees the attacker. It sends the result, optionally
        /// shows the result view, and resets all fight state through stop().
        /// </summary>
        public void fightEnd(bool isWin, bool showResultView = true)
        {
            TPSCameraManager.instance.stop();
            Role attacker = CitySceneManager.instance.mainAttacker;
            if (attacker != null)
            {
                attacker.free();
            }

            _root.OtherCityLeaveTime.text = "00:00";
            _countDownTimer.stop();
            _outSoldierTimer.stop();

            string fightUid = CitySceneManager.instance.fightUid;
            // fightUid is cleared before sending, so a repeated fightEnd call finds it empty and
            // sendBarrierResultToServer sends nothing.
            CitySceneManager.instance.fightUid = string.Empty;
            sendBarrierResultToServer(GameData.mainRole.uid, fightUid, isWin);
            if (showResultView)
                BarrierResultModule.instance.showResult(19981, 109880, 0.4f,isWin);
            
            stop();
        }

        /// <summary>
        /// Sends nothing when either id is empty. A pursue fight sends one endFight message and
        /// clears the pursue flag; any other fight sends fight_result with the dead-unit rows and
        /// then add_enemy.
        /// </summary>
        void sendBarrierResultToServer(string uid, string fightUid, bool isWin)
        {
            if (uid == string.Empty || fightUid == string.Empty)
                return;

            Debug.Log("发送战斗结果给服务器:uid:" + uid + " fightUid:" + fightUid + " isWin:" + isWin+" isPursue:"+
                CityModule.instance.isPursue);

            if (CityModule.instance.isPursue)
            {
                PursueSendBean bean = new PursueSendBean();
                bean.cmd = "pursue_handler";
                bean.kind = "endFight";
                bean.ownerUid = uid;
                bean.uid = CityModule.instance.pursuePublishUid;
                bean.pursueId = CityModule.instance.pursueId;
                bean.isWin = isWin;
                bean.pursueUid = fightUid;
                GameData.socket.send(bean);
                CityModule.instance.isPursue = false;
            }
            else
            {
                FightResultSendBean bean = new FightResultSendBean();

                bean.cmd = "fight_result";
                bean.fightUid = fightUid;
                // The server message encodes the outcome as "Y" or "N".
                bean.isWin = isWin ? "Y" : "N";

                List<string[]> list = new List<string[]>();
                for (int i = 0; i < _deadSoldierList.Count; i++)
                {
                    FightDeadSoldierBean d = _deadSoldierList[i];
                    if (d == null)
                        continue;

                    string[] str = new string[8];

                    str[0] = d.soldierKind;
                    str[1] = d.id;
                    str[2] = d.goodsID;
                    str[3] = string.Empty + d.deadPositionX;
                    str[4] = string.Empty + d.deadPositionY;
                    str[5] = d.groupName;
                    str[6] = d.subGroupName;
                    str[7] = string.Empty + d.deadTime;

                    //Item is : [soldierKind,id,goodsID,deadPositionX,deadPositionY,groupName,subGroupName,deadTime]
                    list.Add(str);
                }
                // Each row holds eight strings, and StringUtil.listArrayTolistString converts the
                // rows into the format the bean carries.
                bean.deadSoldierList = StringUtil.listArrayTolistString(list);
                GameData.socket.send(bean);

                EnemySendBean enemy = new EnemySendBean();
                enemy.cmd = "add_enemy";
                enemy.uid = uid;
                enemy.fightUid = fightUid;
                GameData.socket.send(enemy);
            }
        }

        /// <summary>
        /// Runs only once the fight has started. It swaps the panels and binds the button click
        /// handlers, then sets the engine to 4 of 6 (bar 0.667) and rebuilds the army and skill
        /// buttons.
        /// </summary>
        void initFightViewView()
        {
            if (!AiInterface.FightRoleAIStart)
                return;

            GameObjectUtil.show(_root.FightingPanel.gameObject);
            GameObjectUtil.show(_root.GoBackComeInButton.gameObject);
            GameObjectUtil.hide(_root.WaitPanel.gameObject);

            for (int i = 0; i < _skillButtonList.Count; i++)
            {
                _root.addEvent(_skillButtonList[i], Events.MOUSE_DOWN, skillClick);
            }

            for (int i = 0; i < _armyButtonList.Count; i++)
            {
                _root.addEvent(_armyButtonList[i], Events.MOUSE_DOWN, armyClick);
            }

            _nowLeaderEngineTime = getTimer();
            _leaderEngine = 4f;
            _leaderEnginePercent = _leaderEngine / _maxLeaderEngine;
            _root.SoliderCountBar.barSize = _leaderEnginePercent;

            initShiBing();
            initSkill();
        }

        /// <summary>
        /// Looks up the skill bound to the pressed button and rejects it while it is on cooldown. A
        /// skill that needs no target is readied at once; otherwise it waits for a ground tap in
        /// touchClick with camera movement frozen.
        /// </summary>
        void skillClick(Events evt)
        {
            GameObject go = (GameObject)evt.data.get("go");
            if (go == null)
                return;

            FightSkillBean fightSkillBean = (FightSkillBean)_buttonMap.get(go);
            if (fightSkillBean == null)
            {
                Debug.Log("fightSkillBean is null");
                return;
            }

            Role mainRole = TPSCameraManager.instance.getFollowCameraRole();
            if (mainRole == null)
            {
                Debug.Log("mainRole is null");
                return;
            }

            // The returned SkillModule supplies the skill index and settings; lastFightTime is
            // indexed by skillIndex - 1, so skill indices are 1-based.
            SkillModule sm = mainRole.playSkill(fightSkillBean.skillName);
            if (sm == null)
            {
                Debug.Log("skillModule is null, fightSkillBean.skillName:" + fightSkillBean.skillName);
                return;
            }
            fightSkillBean.skillModule = sm;

            // The cooldown check: with fightDelay 8 and the last use at 100, a press at 105 is
            // refused.
            if (getTimer() - mainRole.lastFightTime[sm.skillIndex - 1] < sm.skillBean.fightDelay)
            {
                PushMessageModule.instance.alert("技能冻结中...");
                return;
            }

            if (!sm.skillBean.clickSceneToPlay)
            {
                sm.readySkill();
                _needPlayFightSkillBean = null;
                if (fightSkillBean.skillButton != null)
                {
                    // The button stays unclickable until skillTimerHandler sees the cooldown end
                    // and re-enables its collider.
                    GameUtil.disabledCollider(fightSkillBean.skillButton.gameObject);
                }
            }
            else
            {
                // A second targeted skill is refused while one is still waiting for its ground
                // tap.
                if (_needPlayFightSkillBean != null)
                {
                    Debug.Log("Already have no play skill, " + _needPlayFightSkillBean.skillName);
                    return;
                }

                _needPlayFightSkillBean = fightSkillBean;
                // The press time lets touchClick ignore a touch that arrives within 0.1 of
                // selecting the skill.
                _needPlayFightSkillBean.touchButtonTime = getTimer();
                TPSCameraManager.instance.moveEnabled = false;
                PushMessageModule.instance.alert("点击地面释放技能");
            }

            Debug.Log("skillClick:" + fightSkillBean.skillName);
        }

        //触屏事件
        void touchClick(Events evt)
        {
            // Fires the pending targeted skill at the touched world position. Touches on GUI,
            // touches with no pending skill, and touches within 0.1 of the button press are
            // ignored.
            if (evt == null || evt.data == null)
                return;

            Vector3 worldPos = (Vector3)evt.data.get("worldPos");
            Vector2 screenPos = (Vector2)evt.data.get("screenPos");

            // The screen position is passed as (x, 0, y) for the GUI hit test.
            if (TouchControl.instance.hitGUI(new Vector3(screenPos.x, 0, screenPos.y), true))
                return;

            if(_needPlayFightSkillBean == null)
                return;


            if (getTimer() - _needPlayFightSkillBean.touchButtonTime < 0.1f)
                return;

            _needPlayFightSkillBean.skillModule.targetPosition = worldPos;
            _needPlayFightSkillBean.skillModule.readySkill();
            if (_needPlayFightSkillBean.skillButton != null)
            {
                GameUtil.disabledCollider(_needPlayFightSkillBean.skillButton.gameObject);
            }

            //禁用控制0.5秒
            BatchManager.instance.addTask(null, delayEnableMainRoleMove, 0.5f);

            Debug.Log("click scene play effect : " + _needPlayFightSkillBean.skillModule.skillName);

            // Clearing the pending skill lets the next targeted skill be selected.
            _needPlayFightSkillBean = null;
            
        }

        /// <summary>
        /// Runs 0.5 after a targeted skill fires and gives camera movement back to the player.
        /// </summary>
        void delayEnableMainRoleMove(Events evt)
        {
            TPSCameraManager.instance.moveEnabled = true;
        }

        /// <summary>
        /// Deploys one soldier of the pressed kind when at least 1 engine and 1 unit remain. For
        /// example, engine 4.3 with 2 units becomes 3.3 (bar 0.55) with 1 unit, and createArmy
        /// spawns the soldier.
        /// </summary>
        void armyClick(Events evt)
        {
            GameObject go = (GameObject)evt.data.get("go");
            if (go == null)
                return;

            CityFightButtonBean buttonBean = (CityFightButtonBean)_buttonMap.get(go);
            if (buttonBean == null)
                return;

            if (_leaderEngine < 1)
                return;

            if (buttonBean.count <= 0)
                return;

            buttonBean.count--;
            if (buttonBean.count < 0)
                buttonBean.count = 0;

            _leaderEngine--;

            if (_leaderEngine < 0)
                _leaderEngine = 0;

            _leaderEnginePercent = _leaderEngine / _maxLeaderEngine;
            _root.SoliderCountBar.barSize = _leaderEnginePercent;

            buttonBean.label.text = buttonBean.count + string.Empty;

            createArmy(buttonBean);
        }

        /// <summary>
        /// Spawns a following soldier at the fight start position. Its max HP is the role XML's hp
        /// plus the level bonus from the army level table, and both tables are keyed by strings. If
        /// either table lacks an entry, nothing spawns.
        /// </summary>
        void createArmy(CityFightButtonBean buttonBean)
        {
            Debug.Log("create army : " + buttonBean.gunGoodsID);

            ShopGoodsListBean goodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(buttonBean.gunGoodsID + string.Empty);
            if (goodsListBean == null)
            {
                Debug.Log("no goodslist xml bean : " + buttonBean.gunGoodsID);
                return;
            }

            ArmyLevelUpXMLBean armyLevelUpBean = (ArmyLevelUpXMLBean)GameData.armyLevelUpXMLMap.get(buttonBean.level + string.Empty);
            if (armyLevelUpBean == null)
            {
                Debug.Log("no army level xml bean : " + buttonBean.level);
                return;
            }

            Role role = new Role(goodsListBean.libName, null);
            role.groupName = GameConstants.attack;
            role.subGroupName = GameConstants.followSoldier;
            role.gunGoodsID = goodsListBean.goodsID;
            role.sprite.position = GameData.fightRoleStartPosition;
            role.maxHP = role.xml.hp + (float)armyLevelUpBean.hp;
            role.sprite.show();
            role.addEventListener(Events.DEAD, soliderDead);


            // Attaching a ShiBingBean to the GameObject makes soliderDead record this unit as
            // "ShiBing" with id -100.
            ShiBingBean bean = new ShiBingBean();
            bean.id = -100;
            bean.level = buttonBean.level;
            bean.gunGoodsID = buttonBean.gunGoodsID;
            bean.groupName = buttonBean.groupName;
            bean.standMapID = buttonBean.standMapID;

            GameUtil.setShiBingBean(role.sprite.unityGO, bean);

            role.start();

            CitySceneManager.instance.addAttacker(role);
        }

        /// <summary>
        /// Registers an externally created role so its death is recorded like the roles spawned
        /// here.
        /// </summary>
        public void addRole(Role role)
        {
            if(role==null)
                return;

            role.addEventListener(Events.DEAD, soliderDead);
        }

        /// <summary>
        /// Removes the role from the path defenders, which changes nothing if it is not one. It
        /// records a death row only when the role has a goods entry and either a ShiBingBean or a
        /// building bean on its GameObject. The world z coordinate is stored as Y.
        /// </summary>
        void soliderDead(Events evt)
        {
            if (evt == null || evt.data == null)
                return;

            Role role = (Role)evt.data.get("role");
            if (role == null)
                return;

            _pathDefenceList.Remove(role); 

            ShopGoodsListBean shopGoodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(role.gunGoodsID);
            if (shopGoodsListBean == null)
                return;

            ShiBingBean shiBingBean = GameUtil.getShiBingBean(role.sprite.unityGO);
            SceneBuildingBean sceneBuildingBean = GameUtil.getBuildBean(role.sprite.unityGO);

            FightDeadSoldierBean deadSoldierBean = new FightDeadSoldierBean();
            if (shiBingBean != null)
            {
                deadSoldierBean.soldierKind = "ShiBing";
                deadSoldierBean.id = string.Empty + shiBingBean.id;
                deadSoldierBean.goodsID = shiBingBean.gunGoodsID;
                deadSoldierBean.deadPositionX = role.sprite.position.x;
                deadSoldierBean.deadPositionY = role.sprite.position.z;
                deadSoldierBean.groupName = role.groupName;
                deadSoldierBean.subGroupName = role.subGroupName;
                deadSoldierBean.deadTime = TimeUtil.serverTimeMillis();

                _deadSoldierList.Add(deadSoldierBean);
            }
            else if (sceneBuildingBean != null)
            {
                deadSoldierBean.soldierKind = "Building";
                deadSoldierBean.id = sceneBuildingBean.mapID;
                deadSoldierBean.goodsID = sceneBuildingBean.goodsID;
                deadSoldierBean.deadPositionX = role.sprite.position.x;
                deadSoldierBean.deadPositionY = role.sprite.position.z;
                deadSoldierBean.groupName = role.groupName;
                deadSoldierBean.subGroupName = role.subGroupName;
                deadSoldierBean.deadTime = TimeUtil.serverTimeMillis();

                _deadSoldierList.Add(deadSoldierBean);
            }
        }

        /// <summary>
        /// Adds elapsed time × 0.2 each 100 ms tick and caps the result at 6. From 4, the engine
        /// reaches 6 after 10 getTimer units; from 0 it takes 30.
        /// </summary>
        void leaderEngineTimerHandler(Events evt)
        {
            if (!AiInterface.FightRoleAIStart)
                return;

            float energy = (getTimer() - _nowLeaderEngineTime) * _addLeaderEnginePerSecond;
            _leaderEngine += energy;
            _nowLeaderEngineTime = getTimer();
            _leaderEngine = _maxLeaderEngine < _leaderEngine ? _maxLeaderEngine : _leaderEngine;
            _leaderEnginePercent = _leaderEngine / _maxLeaderEngine;
            _root.SoliderCountBar.barSize = _leaderEnginePercent;
        }

        /// <summary>
        /// Every 100 ms, after releasing markers of dead or freed roles, it places one pooled
        /// marker per walking army or attacker unit. Main, dead, tower and in-tower roles get none.
        /// A marker is created the first time a role is seen and then moved along x by road
        /// progress.
        /// </summary>
        void soliderPositionTimerHandler(Events evt)
        {
            if (!AiInterface.FightRoleAIStart)
                return;

            List<Role> armyList = CitySceneManager.instance.getArmyList();
            List<Role> attackList = CitySceneManager.instance.getAttackerList();

            List<Role> list = new List<Role>();

            cleraSoliderMap();

            list.AddRange(armyList);
            list.AddRange(attackList);

            int listCount = list.Count;
            for (int i = 0; i < listCount; i++)
            {
                Role role = list[i];
                if (role == null || role.tower == null || role.isMain || role.isDead)
                    continue;

                if (role.tower.isTower || role.tower.isInTower)
                {
                    continue;
                }

                 UISprite sprite = (UISprite)_soliderPositionMap.get(role);
                 if(sprite==null)
                 {
                    GameObject itemGo = GamePool.instance.createGameObject("SoliderPositionItem");
                    if(itemGo==null)
                    {
                        Debug.Log("itemGo is null");
                        continue;
                    }

                    sprite = itemGo.GetComponent<UISprite>();
                    if(sprite == null)
                    {
                        Debug.Log("sprite is null");
                        continue;
                    }

                    sprite.transform.parent = _root.SoliderWalkProcessPanel.transform;
                    sprite.transform.localPosition = Vector3.zero;
                    sprite.MakePixelPerfect();

                    _soliderPositionMap.put(role, sprite);

                    GameObjectUtil.show(itemGo);
                 }

                float percent = getRolePositionPercent(role);
                Vector3 pos = Vector3.zero;
                // A road fraction of 0.25 gives -80 + 0.25 × 160 = -40.
                pos.x = _minSoliderPositionX + percent * (_maxSoliderPositionX - _minSoliderPositionX);

                sprite.transform.localPosition = pos;
            }
        }

        /// <summary>
        /// The road manager measures progress for the role's group, since each side walks its own
        /// direction along the road.
        /// </summary>
        float getRolePositionPercent(Role role)
        {
            return CityTouchRoadManager.instance.getRoadPositionPercent(role.sprite.position, role.groupName);
        }

        /// <summary>
        /// Returns the marker of each null, dead or freed role to the pool and removes that role
        /// from the map; markers of living roles are kept.
        /// </summary>
        void cleraSoliderMap()
        {
            ArrayList deleteKeyList = _soliderPositionMap.getKeyList();
            for (int i = 0; i < deleteKeyList.Count; i++)
            {
                Role role = (Role)deleteKeyList[i];

                if (role == null || role.isDead || role.isFree)
                {                
                    UISprite sprite = (UISprite)_soliderPositionMap.get(role);
                    if (sprite != null)
                    {
                        GamePool.instance.gcGameObject(sprite.gameObject);
                    }
                    _soliderPositionMap.remove(role);
                    
                }
            }
        }

        /// <summary>
        /// Each second it writes the whole seconds left for each bound skill, for example
        /// fightDelay 8 and span 2.7 gives 8 - 2 = 6. When the cooldown is over it clears the
        /// label; a label that still held a number re-enables the button collider once at that
        /// change.
        /// </summary>
        void skillTimerHandler(Events evt)
        {
            Role mainRole = TPSCameraManager.instance.getFollowCameraRole();
            if (mainRole == null || mainRole.isDead || mainRole.sprite == null)
                return;

            // Indexes the three-slot label and button lists by skill position, so the skill list
            // must not exceed three entries.
            int skillOpenCount = _skillList.Count;
            for (int i = 0; i < skillOpenCount; i++)
            {
                UILabel label = _skillTimerList[i];
                UIImageButton button = _skillButtonList[i];

                if (label == null || button == null)
                    continue;

                FightSkillBean bean = (FightSkillBean)_buttonMap.get(button.gameObject);
                if (bean == null)
                    continue;

                SkillModule sm = mainRole.playSkill(bean.skillName);
                if (sm == null)
                {
                    Debug.Log("skillModule is null, fightSkillBean.skillName:" + bean.skillName);
                    continue;
                }

                float nowTime = getTimer();

                float span = nowTime - mainRole.lastFightTime[sm.skillIndex - 1];

                if (span < sm.skillBean.fightDelay)
                {
                    label.text = ((int)sm.skillBean.fightDelay - (int)span) + string.Empty;
                }
                else
                {
                    if (label.text != string.Empty && bean.skillButton != null)
                    {
                        GameUtil.enabledCollider(bean.skillButton.gameObject);
                    }
                    label.text = string.Empty;
                }

            }
        }

        /// <summary>
        /// Starts a fight: it resets the HP bar and time base, starts the engine, skill and marker
        /// timers, clears old markers and dead-unit rows, and builds the waves. It then starts the
        /// countdown with 10 seconds and listens for ground taps.
        /// </summary>
        public void start()
        {
            _root.HPProgressBar.barSize = 1f;
            _startFightTime = TimeUtil.serverTimeMillis();
            _leaderEngineTimer.start();
            _skillTimer.start();
            _soliderPositionTimer.start();

            cleraSoliderMap();
            _soliderPositionMap.clear();
            _deadSoldierList.Clear();

            setBarrierConfig(string.Empty);

            if (!_countDownTimer.running)
                _countDownTimer.start();
            
            // The count is set here, before the first 300 ms countdown tick can read it.
            _cutDownCount = _cutDownMaxSeconds;

            TouchControl.instance.addEventListener(Events.TOUCH_DOWN, touchClick);

            Debug.Log("Start fight fightID : " + GameData.mainRole.fightID);
        }

        /// <summary>
        /// Stops every timer, returns the markers, clears the defender, wave and dead-unit
        /// collections, and zeroes the counters. It also stops listening for taps and clears
        /// fightID, so the next start() begins fresh.
        /// </summary>
        public void stop()
        {
            _countDownTimer.stop();
            _leaderEngineTimer.stop();
            _skillTimer.stop();
            _soliderPositionTimer.stop();
            _outSoldierTimer.stop();

            cleraSoliderMap();
            _soliderPositionMap.clear();
            if (_attackShiBingList != null)
                _attackShiBingList.Clear();

            _pathDefenceList.Clear();

            for (int i = 0; i < _globalWaveList.Count; i++)
            {
                ArrayList waveList = _globalWaveList[i] as ArrayList;
                if (waveList == null || waveList.Count == 0)
                    continue;

                int roleCount = waveList.Count;
                for (int j = 0; j < roleCount; j++)
                {
                    List<Role> roleList = waveList[j] as List<Role>;
                    if (roleList == null || roleList.Count == 0)
                        continue;

                    roleList.Clear();
                }

                waveList.Clear();
            }
            _globalWaveList.Clear();

            _deadSoldierList.Clear();

            _startFightTime = 0;
            _cutDownCount = 0;

            _currentWaveIndex = 0;
            _currentWaveStartTime = 0;

            _waveComplete = false;

            TouchControl.instance.removeEventListener(Events.TOUCH_DOWN, touchClick);

            GameData.mainRole.fightID = string.Empty;
        }

        /// <summary>
        /// Replaces the selectable soldier list and rebuilds the army buttons; a null list is
        /// ignored.
        /// </summary>
        public void setSelectShiBingList(List<ShiBingBean> shiBingList)
        {
            if (shiBingList == null)
                return;

            _attackShiBingList = shiBingList;

            initShiBing();
        }

        /// <summary>
        /// Replaces the skill list and rebuilds the skill buttons; a null list is only logged.
        /// </summary>
        public void setSelectSkillList(List<FightSkillBean> skillList)
        {
            if (skillList == null)
            {
                Debug.Log("skilllist is null");
                return;
            }

            _skillList = skillList;

            initSkill();
        }

        /// <summary>
        /// Hides all three skill buttons, then shows and binds one per non-null skill in order.
        /// Null entries are skipped without using a slot, and more than three skills would overrun
        /// the button list.
        /// </summary>
        void initSkill()
        {
            for (int i = 0; i < _skillButtonList.Count; i++)
            {
                GameObjectUtil.hide(_skillButtonList[i].gameObject);
            }

            int pos = 0;
            for (int i = 0; i < _skillList.Count; i++)
            {
                FightSkillBean bean = _skillList[i];
                if (bean == null)
                    continue;

                UIImageButton imageButton = _skillButtonList[pos];
                bean.skillButton = imageButton;

                _buttonMap.put(imageButton.gameObject, bean);

                GameObjectUtil.show(imageButton.gameObject);

                pos++;
            }
        }

        /// <summary>
        /// Hides all four army buttons, then fills them in order with soldier kinds that still have
        /// units beyond those on defence. For example, [A(5 count, 5 defence), B(3, 1)] leaves A
        /// out and shows B on button 1 with 2 units.
        /// </summary>
        void initShiBing()
        {
            for (int i = 0; i < _armyButtonList.Count; i++)
            {
                GameObjectUtil.hide(_armyButtonList[i].gameObject);
            }

            int pos = 0;
            for (int i = 0; i < _attackShiBingList.Count; i++)
            {
                ShiBingBean bean = _attackShiBingList[i];
                if (bean == null)
                    continue;

                // The limit checks the source index rather than the button slot, so only the first
                // four list entries are considered even if some are skipped.
                if (_maxArmyKind <= i)
                    continue;

                if ((bean.count - bean.defenceCount) == 0)
                    continue;

                int buttonPos = pos++;
                UIImageButton imageButton = _armyButtonList[buttonPos];
                GameObjectUtil.show(imageButton.gameObject);
                _armyKindCountList[buttonPos].text = string.Empty + (bean.count - bean.defenceCount);

                CityFightButtonBean buttonBean = new CityFightButtonBean();
                buttonBean.id = bean.id;
                buttonBean.level = bean.level;
                buttonBean.gunGoodsID = bean.gunGoodsID;
                buttonBean.count = (bean.count - bean.defenceCount);
                buttonBean.groupName = bean.groupName;
                buttonBean.standMapID = bean.standMapID;

                buttonBean.button = imageButton;
                buttonBean.label = _armyKindCountList[buttonPos];
                buttonBean.go = imageButton.gameObject;

                _buttonMap.put(imageButton.gameObject, buttonBean);
            }
        }
    }
}
