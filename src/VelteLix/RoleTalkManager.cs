/*
 * Plays a character's voice line and speech bubble for game events named by RoleTalkKind, and
 * plays any audio clip by path with per-path caching. play(kind) builds the resource path and
 * bubble text from the selected character's name, applies throttles and runs the victory staging
 * for GameWin. It then calls play(path, volume). Audio sources come from the main camera and are
 * tracked in _audioList and a static global list. A timer handler stops and destroys finished
 * ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VelteLix
{
    /// <summary>
    /// Event keys. Each value is joined into the sound path and into the RoleTalk script key as
    /// charName_kind.
    /// </summary>
    public class RoleTalkKind
    {
        public RoleTalkKind()
        {
        }

        public static string SelectRole = "SelectRole";
        public static string GameWin = "GameWin";
        public static string GameFail = "GameFail";
        public static string RoleResurrection = "RoleResurrection";
        public static string ZombieHitRole = "ZombieHitRole";
        public static string ZombieDead = "ZombieDead";
    }

    public class RoleTalkManager : EventDispatcher
    {
        private static RoleTalkManager _instance;
        private Timer _timer;
        private HashMap _clipMap;
        private List<AudioSource> _audioList;
        /// <summary>
        /// Static, so every RoleTalkManager instance shares it. Entries are added in getAudioSource
        /// and removed when a source is destroyed.
        /// </summary>
        private static List<AudioSource> _globalAudioList = new List<AudioSource>();
        private float _lastPlaySoundTime;

        private float _lastPlayZombieHitTime;
        private float _lastPlayKillZombieTime;
        private int _killZombieCount;

        /// <summary>
        /// Throttle multipliers. Each line that actually plays raises them by one, which makes the
        /// next wait longer.
        /// </summary>
        private int _playZombieHitSoundCount = 1;
        private int _playKillZombieSoundCount = 1;

        public RoleTalkManager()
        {
            init();
        }

        public static RoleTalkManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RoleTalkManager();
                }
                return _instance;
            }
        }

        private void init()
        {
            _timer = new Timer(1000, 0);
            _timer.addEventListener(Events.TIMER, timerHandler);
            _timer.start();

            _clipMap = new HashMap();

            _audioList = new List<AudioSource>();
        }

        /// <summary>
        /// Runs when the timer fires. Destroyed Unity components compare equal to null, so sources
        /// destroyed on an earlier tick are skipped.
        /// </summary>
        private void timerHandler(Events evt)
        {
            int l = _audioList.Count;
            for (int i = 0; i < l; i++)
            {
                AudioSource audio = _audioList[i];
                if (audio == null)
                {
                    continue;
                }
                if (audio.isPlaying == false)
                {
                    audio.Stop();
                    removeAudioSource(audio);
                }
            }
        }

        public float play(String kind)
        {
            float time = 0;
            int charID = PlayerStoreData.Instance.selectedCharID;
            // No character is selected. charID is 1-based, so ID 1 reads charData[0].
            if (charID <= 0)
            {
                return time;
            }

            string charName = PlayerStoreData.Instance.charData[charID - 1].charName;

            string sFilePath = "CharTalkSound/" + charName + "_" + kind + "_" + MathUtil.randomInt(1, 1);
            string msg = StaticGameScripts.GetSceneScript("RoleTalk").GetScript(charName + "_" + kind);

            // 控制点语音播放频率
            if ((Time.time - _lastPlaySoundTime) < 0.5f)
            {
                return time;
            }
            // Within 0.5 s of the last played line, every call returns 0 before reaching here.
            // This includes kill events, so the kill counter below is not touched for them.
            if (kind == RoleTalkKind.ZombieHitRole)
            {
                // Hit lines need a random wait of 3.6 to 6 s times st. The first line comes after
                // 3.6–6 s, the next after 7.2–12 s, and so on.
                int st = _playZombieHitSoundCount;
                if ((Time.time - _lastPlayZombieHitTime) < MathUtil.random(3.6f * st, 6f * st))
                {
                    return time;
                }
                _lastPlayZombieHitTime = Time.time;
                _playZombieHitSoundCount++;
            }
            else if (kind == RoleTalkKind.ZombieDead)
            {
                int st = _playKillZombieSoundCount;
                // A kill line needs enough kills and enough time. With st = 1 that means 3 to 10
                // kills and 15 to 30 s. After a line plays, the count resets and st grows.
                _killZombieCount++;
                if ((_killZombieCount < MathUtil.randomInt(3 * st, 10 * st))
                    || ((Time.time - _lastPlayKillZombieTime) < MathUtil.random(15f * st, 30f * st)))
                {
                    return time;
                }

                _lastPlayKillZombieTime = Time.time;
                _killZombieCount = 0;
                _playKillZombieSoundCount++;
            }
            else if (kind == RoleTalkKind.GameWin) //游戏胜利
            {
                GameObject mainPlayer = CommonFunction.getMainPlayer(false);
                if (mainPlayer != null)
                {
                    PlayerAnimation playeraction = mainPlayer.GetComponent<PlayerAnimation>();
                    if (playeraction != null)
                    {
                        // The camera position is flattened to the player's height so LookAt turns
                        // the player without tilting.
                        Vector3 MainPos = mainPlayer.transform.position;
                        Vector3 CameraPos = GameData.cameraShakeRoot.transform.position;
                        CameraPos.y = MainPos.y;
                        mainPlayer.transform.LookAt(CameraPos);
                        // The returned time is the win animation length plus 0.3 s. Only this
                        // branch gives a nonzero result from play(kind).
                        time = playeraction.playGameWinAnimation() + 0.3f;
                        Weapon weaponaction = mainPlayer.GetComponent<Weapon>();
                        if (weaponaction != null)
                        {
                            weaponaction.hideGun();
                        }
                        //在英雄位置播放烟花
                        GameObject sampLight = null;

                        // Spawns the firework prefab at the camera child's position. DestroyInTime
                        // with timeLength 2 is attached for its removal.
                        sampLight = UnityEngine.Object.Instantiate(Resources.Load("Skill/lihua")) as GameObject;
                        //关联删除条件
                        DestroyInTime DesInScript = sampLight.AddComponent<DestroyInTime>();
                        DesInScript.timeLength = 2;
                        sampLight.transform.position = GameData.cameraChild.transform.position;
                        ParticleSystem particlesystem = sampLight.GetComponent<ParticleSystem>();
                        particlesystem.Play(true);
                    }
                }
            }

            Debug.Log("Sound : " + sFilePath);

            // 播放头顶冒泡文字
            if (msg != string.Empty && PlayerStoreData.Instance.settings.music > .2f)
            {
                // The bubble shows only when the text is non-empty, the music setting is above 0.2
                // and the main player has no bubble already.
                GameObject mainPlayer = CommonFunction.getMainPlayer(false);
                if (mainPlayer != null
                    &&
                    !ChatCloud2DEffectPlayer.isHaveTalkMessage(mainPlayer.transform))
                {
                    Vector3 heroHeadPos = mainPlayer.transform.position;

                    //播放
                    if (GameData.ThreeDTalkPanel != null)
                    {
                        GameData.ThreeDTalkPanel.gameObject.SetActive(true);
                    }
                    GameUtil.playChatCloud2DEffect(msg, heroHeadPos, mainPlayer.transform, .8f);
                }
            }

            // The clip length returned here is discarded. _lastPlaySoundTime is set even when the
            // clip did not load.
            play(sFilePath, PlayerStoreData.Instance.settings.music);
            _lastPlaySoundTime = Time.time;
            return time;
        }

        public float play(String path, float volume) //播放声音
        {
            // Zero volume plays nothing and returns 0.
            if (volume == 0)
                return 0;

            float time = 0;
            path = StringUtil.chgSpace(path);
            if (path == string.Empty)
            {
                return 0;
            }

            //缓存取对象
            AudioClip audio = _clipMap.get(path) as AudioClip;

            //第一次加载
            if (audio == null)
            {
                // Clips load from Resources once per path and are cached in _clipMap. A failed
                // load stores null, so the next call for that path tries the load again.
                audio = Resources.Load(path, typeof(AudioClip)) as AudioClip;
                _clipMap.put(path, audio);
            }
            if (audio == null)
            {
                return 0;
            }
            AudioSource autd = getAudioSource();
            autd.clip = audio;
            autd.loop = false;
            autd.volume = volume;
            autd.Play();
            // Returns the clip length in seconds so callers can wait for it.
            time = autd.clip.length;
            _audioList.Add(autd);

            return time;
        }

        private AudioSource getAudioSource()
        {
            // Uses one AudioSource on Camera.main, so a new clip replaces whatever that source was
            // playing.
            AudioSource auds = Camera.main.gameObject.GetComponent<AudioSource>();
            if (auds == null)
            {
                auds = Camera.main.gameObject.AddComponent<AudioSource>();
            }
            addGlobalAudioSource(auds);
            return auds;
        }

        private void removeAudioSource(AudioSource audio)
        {
            if (audio == null)
            {
                return;
            }
            removeGlobalAudioSource(audio);
            UnityEngine.Object.Destroy(audio);
        }

        public void addGlobalAudioSource(AudioSource audio)
        {
            if (audio == null)
            {
                return;
            }
            if (!_globalAudioList.Contains(audio))
            {
                _globalAudioList.Add(audio);
            }
        }

        public void removeGlobalAudioSource(AudioSource audio)
        {
            if (audio == null)
            {
                return;
            }
            _globalAudioList.Remove(audio);
        }
    }
}
