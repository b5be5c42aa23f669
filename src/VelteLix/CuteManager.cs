/*
 * Pools dismembered body pieces for each library name and recycles them on a timer. cuteRole hands
 * the pieces out as arrays of running Role objects. It either reuses the oldest pooled CuteBean
 * for that library or spawns the library's GameObject and severs it at a random joint. Either way
 * the bean goes on _needGcCuteList with the time it was handed out. On each timer tick,
 * delayGcTimer first moves beans that have been out longer than their gcDelay into the per-library
 * pool in _cuteMap, hiding and stopping their roles. It then frees beans that have sat in the pool
 * for more than 30 getTimer units.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
    /// <summary>
    /// One handed-out set of pieces. cuteTime is when it was handed out or pooled, and gcDelay is
    /// how long it stays out before pooling. gcTime is 0 while the bean is out and holds the
    /// pooling time once pooled; the destroy pass needs it to be above 0.
    /// </summary>
    public class CuteBean
    {
        public string libraryName = string.Empty;
        public float gcDelay = 0f;
        public float cuteTime = 0f;
        public float gcTime = 0f;
        public Role[] cuteArray = null;
        public GameObject go = null;
    }
	public class CuteManager : EventDispatcher
	{
        private static CuteManager _instance = null;
        /// <summary>
        /// Created on first access. The constructor is also public, and each instance built this
        /// way starts its own timer.
        /// </summary>
        public static CuteManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CuteManager();
                }
                return _instance;
            }
        }
        /// <summary>
        /// Maps a library name to a List&lt;CuteBean&gt; of pooled beans. Beans are appended when
        /// pooled and taken from index 0 by cuteRole, so the oldest pooled bean is reused first.
        /// </summary>
        private HashMap _cuteMap;
        private Timer _delayTimer;
        /// <summary>
        /// Beans that are currently handed out and waiting for their gcDelay to pass.
        /// </summary>
        private List<CuteBean> _needGcCuteList = new List<CuteBean>();
        private string[] _cuteJoint = new string[] { "Bip01 Spine1", "Bip01 L UpperArm", "Bip01 R UpperArm", "Bip01 L Thigh", "Bip01 R Thigh" };
        public CuteManager()
        {
            _cuteMap = new HashMap();
            // Starts ticking delayGcTimer every 2000 timer units as soon as the manager is
            // constructed.
            _delayTimer = new Timer(2000);
            _delayTimer.addEventListener(Events.TIMER, delayGcTimer);
            _delayTimer.start();
        }

        /// <summary>
        /// Returns the pieces' roles, or null if the spawned object cannot be severed at the chosen
        /// joint. gcTime is stored as gcDelay: how long the pieces stay out before pooling. The
        /// library's list is created on first use, so the pooling pass always finds one.
        /// </summary>
        public Role[] cuteRole(string libraryName, float gcTime)
        {
            List<CuteBean> cuteList = null;
            CuteBean bean = null;
            cuteList = (List<CuteBean>)_cuteMap.get(libraryName);
            if (cuteList == null)
            {
                cuteList = new List<CuteBean>();
                _cuteMap.put(libraryName, cuteList);
            }
            if(cuteList.Count>0){
                bean = cuteList[0];
                cuteList.RemoveAt(0);
                bean.libraryName = libraryName;
                bean.cuteTime = getTimer();
                bean.gcDelay = gcTime;
                // Zeroing gcTime keeps the destroy pass from freeing this bean while it is handed
                // out.
                bean.gcTime = 0f;
                _needGcCuteList.Add(bean);
                for (int i = 0; i < bean.cuteArray.Length; i++)
                {
                    Role role = bean.cuteArray[i];
                    // Roles without a live sprite GameObject are skipped here but stay in the
                    // returned array.
                    if (role == null || role.sprite==null || role.sprite.unityGO==null)
                    {
                        continue;
                    }
                    role.sprite.show();
                    role.startAnimation(true);
                    role.start();
                    // Joint transforms are refreshed on reuse; new pieces get saveJointTransform
                    // when they are created instead.
                    GameObjectUtil.refreshJointTransform(role.sprite.unityGO, null);
                }
                return bean.cuteArray;
            }
            bean = new CuteBean();
            bean.go = GamePool.instance.createGameObject(libraryName);
            GameObjectUtil.disableBodyJoint(bean.go);
            // The cast truncates the float from MathUtil.random. For example, 3.7 selects index 3,
            // "Bip01 L Thigh".
            string jointName = _cuteJoint[(int)MathUtil.random(0f, (float)_cuteJoint.Length)];
            GameObject[] gosArray = LimbHacker.instance.severByJoint(bean.go, jointName, 0f);
            // On failure the new bean is dropped untracked and the caller gets null.
            if (gosArray == null)
            {
                Debug.Log("cute joint is null, jointName:" + jointName);
                return null;
            }
            bean.cuteArray = new Role[gosArray.Length];
            for (int index = 0; index < gosArray.Length; index++)
            {
                GameObjectUtil.saveJointTransform(gosArray[index], null);
                Role newRole = new Role(libraryName, null, gosArray[index]);
                newRole.sprite.show();
                newRole.startAnimation(true);
                newRole.start();
                bean.cuteArray[index] = newRole;
            }
            bean.libraryName = libraryName;
            bean.cuteTime = getTimer();
            bean.gcDelay = gcTime;
            bean.gcTime = 0;
            _needGcCuteList.Add(bean);
            return bean.cuteArray;
        }

        /// <summary>
        /// Moves each bean through its life: handed out, then pooled, then either handed out again
        /// by cuteRole or freed. The first pass pools expired beans and the second frees
        /// long-pooled ones.
        /// </summary>
        private void delayGcTimer(Events evt)
        {
            List<CuteBean> cuteList = null;
            CuteBean bean = null;
            SaveData gcData = null;
            Role role = null;
            Vector3 initPos1000 = new Vector3(0, 1000, 0);
            //将活着的时间大于gcDelay就将该对象转移到cuteMap里面，直到gc时间大于30秒销毁
            float _getTimer = getTimer();
            {
                int index = 0;
                for (; index < _needGcCuteList.Count; index++)
                {
                    bean = _needGcCuteList[index];
                    if (bean == null)
                    {
                        continue;
                    }
                    // Example: a bean handed out at 10 with gcDelay 5 is checked on a tick at 16.
                    // The age is 6, which is greater than 5, so the bean is pooled.
                    if (_getTimer - bean.cuteTime > bean.gcDelay)
                    {
                        _needGcCuteList.Remove(bean);
                        // Removing shifts later items down one slot, so the index steps back to
                        // recheck the same slot. With [A, B, C] and A expired, B is checked next
                        // instead of being skipped.
                        index--;
                        cuteList = (List<CuteBean>)_cuteMap.get(bean.libraryName);
                        if (cuteList == null)
                        {
                            cuteList = new List<CuteBean>();
                            _cuteMap.put(bean.libraryName, cuteList);
                        }
                        // Setting gcTime starts the 30-unit countdown of the destroy pass. gcDelay
                        // is zeroed because it no longer applies in the pool.
                        bean.gcTime = getTimer();
                        bean.cuteTime = getTimer();
                        bean.gcDelay = 0f;
                        cuteList.Add(bean);
                        if (bean.go != null)
                        {
                            GameObjectUtil.hide(bean.go);
                        }
                        for (int i = 0; i < bean.cuteArray.Length; i++)
                        {
                            role = bean.cuteArray[i];
                            if (role == null || role.sprite == null || role.sprite.unityGO==null)
                            {
                                continue;
                            }
                            // Listeners are removed before hiding and stopping, so a reused role
                            // comes back with none from its earlier use.
                            role.removeAllEvents();
                            role.sprite.hide();
                            role.sprite.position = initPos1000;
                            role.stopAnimation(true, true);
                            role.stop();
                        }
                    }
                }
            }
            //将gc时间大于30秒的对象销毁
            ArrayList keyList = _cuteMap.getKeyList();
            if (keyList == null || keyList.Count==0)
            {
                return;
            }
            int hIndex = 0;
            for(; hIndex < keyList.Count; hIndex++){
                cuteList = (List<CuteBean>)_cuteMap.get((string)keyList[hIndex]);
                if (cuteList == null || cuteList.Count == 0)
                {
                    continue;
                }
                int tmpIndex = 0;
                for(; tmpIndex < cuteList.Count; tmpIndex++){
                    bean = cuteList[tmpIndex];
                    if (bean == null)
                    {
                        continue;
                    }
                    // Example: a bean pooled at gcTime 100 is freed on a tick at 131, since 31 is
                    // greater than 30. A bean with gcTime 0 is never freed here.
                    if (bean.gcTime > 0 && getTimer() - bean.gcTime > 30)
                    {
                        cuteList.Remove(bean);
                        tmpIndex--;
                        for (int j = 0; j < bean.cuteArray.Length; j++)
                        {
                            role = bean.cuteArray[j];
                            if (role == null || role.sprite == null || role.sprite.unityGO == null)
                            {
                                continue;
                            }
                            gcData = GameObjectUtil.getSaveDataComponent(role.sprite.unityGO);
                            // The piece's SaveData gets this library name, replacing the original
                            // one, just before role.free.
                            gcData.libraryName = "CuteLibraryNeedGc";
                            role.free();
                        }
                        // The bean is now in neither list, and its references are dropped.
                        bean.go = null;
                        bean.cuteArray = null;
                    }
                }
            }
        }
	}
}
