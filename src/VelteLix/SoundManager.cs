/*
 * Plays one-shot audio clips by path and caches loaded clips. Each playback gets its own
 * AudioSource on GameData.cameraTarget, so sounds can overlap. A timer handler sweeps _audioList
 * and destroys sources that have finished, removing them from the static global list as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VelteLix
{
    public class SoundManager : EventDispatcher
    {
        private static SoundManager _instance;
        private Timer _timer;
        private HashMap _clipMap;
        private List<AudioSource> _audioList;
        /// <summary>
        /// Static and separate from RoleTalkManager's list of the same name.
        /// </summary>
        private static List<AudioSource> _globalAudioList = new List<AudioSource>();

        public SoundManager()
        {
            init();
        }

        public static SoundManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SoundManager();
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

        private void timerHandler(Events evt)
        {
            int l = _audioList.Count;
            // Iterates from the end so RemoveAt(i) only shifts entries already visited. With [A,
            // B, C] and A finished, C and B are checked before A is removed.
            for (int i = l - 1; i >= 0; i--)
            {
                AudioSource audio = _audioList[i];
                // Destroyed Unity components compare equal to null, so such entries are simply
                // dropped from the list.
                if (audio == null)
                {
                    _audioList.RemoveAt(i);
                    continue;
                }
                if (audio.isPlaying == false)
                {
                    audio.Stop();
                    removeAudioSource(audio);
                    _audioList.RemoveAt(i);
                }
            }
        }

        public float play(String path, float volume = 1) //播放声音
        {
            float time = 0;

            // Zero is read as full volume, so play(path, 0) plays at 1 instead of muting.
            if (volume == 0)
            {
                volume = 1;
            }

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
                // Loaded once per path; later calls read the cache. A failed load stores null and
                // is tried again on the next call.
                audio = (Resources.Load(path, typeof(AudioClip)) as AudioClip);
                _clipMap.put(path, audio);
            }
            if (audio == null)
            {
                return 0;
            }
            // A new component for each call. It stays on cameraTarget until the timer finds it
            // stopped.
            AudioSource autd = getAudioSource();
            autd.clip = audio;
            autd.loop = false;
            autd.volume = volume;
            autd.Play();
            // Returns the clip length in seconds, or 0 for an empty path or a missing clip.
            time = autd.clip.length;
            _audioList.Add(autd);

            return time;
        }

        private AudioSource getAudioSource()
        {
            AudioSource auds = (AudioSource)GameData.cameraTarget.gameObject.AddComponent(typeof(AudioSource));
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
