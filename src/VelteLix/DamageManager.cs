/*
 * Batches damage through one shared instance created on first use. applyDamage keeps one entry per
 * target and adds up dmg from repeated calls. timerTick, run on each TIMER event, sends every
 * stored entry to its target with SendMessage("ApplyDamage") and then empties the map. start and
 * stop switch the timer and drop anything pending. Each target holds either a BulletInfo or a
 * BuffDmgInfo; when the other kind arrives, the stored entry is sent at once before being
 * replaced.
 */
using System.Collections;
using UnityEngine;

namespace VelteLix
{
    public class DamageManager : VelteLix.EventDispatcher
    {
        public DamageManager()
        {
            init();
        }

        private static DamageManager _instance;
        public static DamageManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DamageManager();
                }
                return _instance;
            }
        }
        private VelteLix.Timer _timer;
        private VelteLix.HashMap _damageMap;

        private void init()
        {
            // The listener is registered once here; start and stop only switch the timer.
            _timer = new VelteLix.Timer(300);
            _timer.addEventListener(VelteLix.Events.TIMER, timerTick);
            _damageMap = new HashMap();
        }
        public void start()
        {
            _timer.start();
            // Anything queued by applyDamage while stopped is dropped here.
            _damageMap.clear();
        }
        public void stop()
        {
            _timer.stop();
            _damageMap.clear(); 
        }
        /// <summary>
        /// Each target gets one message per tick with the summed values. For example, three hits of
        /// 10 before a tick arrive as one BulletInfo with dmg 30 and the last hit's shooter and
        /// direction. Destroyed targets compare equal to null and are skipped.
        /// </summary>
        private void timerTick(VelteLix.Events evt)
        {
            ArrayList keyList = _damageMap.getKeyList();
            if (keyList.Count == 0)
            {
                return;
            }
            BulletInfo bulletInfo;
            BuffDmgInfo buffDmgInfo;
            GameObject go;
            for (int i=0;i<keyList.Count;++i)
            {
                go = keyList[i] as GameObject;
                if (go == null)
                {
                    continue;
                }
                bulletInfo = _damageMap.get(go) as BulletInfo;
                buffDmgInfo = _damageMap.get(go) as BuffDmgInfo;
                if (bulletInfo == null && buffDmgInfo==null)
                {
                    continue;
                }
                if (bulletInfo != null)
                {
                    go.SendMessage("ApplyDamage", bulletInfo, SendMessageOptions.DontRequireReceiver);
                }
                else if(buffDmgInfo!=null)
                {
                    go.SendMessage("ApplyDamage", buffDmgInfo, SendMessageOptions.DontRequireReceiver);
                }
            }
            // Clearing after sending makes the next tick start from zero for every target.
            _damageMap.clear();
        }

        public void applyDamage(GameObject go,BuffDmgInfo iBulletInfo)
        {
            if (go == null|| iBulletInfo == null )
            {
                return;
            }
            // The cast gives null both when nothing is stored and when a BulletInfo is stored; the
            // inner check tells these apart.
            BuffDmgInfo buffdmgInfo = _damageMap.get(go) as BuffDmgInfo;
            if (buffdmgInfo == null)
            {
                // A bullet entry held for this target is sent now, so the buff entry can take its
                // place without losing it.
                if (_damageMap.get(go) != null)
                {
                    go.SendMessage("ApplyDamage", _damageMap.get(go), SendMessageOptions.DontRequireReceiver);
                }
                // A new entry starts at dmg 0 so the addition below sets the first amount. buff,
                // dmgType and duration then follow the latest call, while applier stays from the
                // first.
                buffdmgInfo = new BuffDmgInfo(0, iBulletInfo.buff, iBulletInfo.applier, iBulletInfo.dmgType, iBulletInfo.duration);
                _damageMap.put(go, buffdmgInfo);
            }
            buffdmgInfo.dmg += iBulletInfo.dmg;
            buffdmgInfo.buff = iBulletInfo.buff;
            buffdmgInfo.dmgType = iBulletInfo.dmgType;
            buffdmgInfo.duration = iBulletInfo.duration;
        }

        public void applyDamage(GameObject go, BulletInfo iBulletInfo)
        {
            if (go==null||iBulletInfo==null)
            {
                return;
            }
            BulletInfo bulletInfo = _damageMap.get(go) as BulletInfo;
            if (bulletInfo == null)
            {
                // A buff entry held for this target is sent now, so the bullet entry can take its
                // place without losing it.
                if (_damageMap.get(go) != null)
                {
                    go.SendMessage("ApplyDamage", _damageMap.get(go), SendMessageOptions.DontRequireReceiver);
                }
                // A fresh BulletInfo is stored instead of the caller's, so adding up damage never
                // changes a bullet's own bulletInfo.
                bulletInfo = new BulletInfo();
                _damageMap.put(go, bulletInfo);
            }
            // dmg adds up; shooter, direction, effect and weaponData are overwritten by the latest
            // hit.
            bulletInfo.dmg += iBulletInfo.dmg;
            bulletInfo.shooter = iBulletInfo.shooter;
            bulletInfo.direction = iBulletInfo.direction;
            bulletInfo.effect = iBulletInfo.effect;
            bulletInfo.weaponData = iBulletInfo.weaponData;
        }
    }
}
