/*
 * Runs a city-siege battle by keeping defenders, attackers, landmines, buildings and dying roles
 * in separate lists. It gives fighters an AI wired to one shared range query, and routes each
 * death into cleanup. Towers enter through addTower, which may also create a defender standing on
 * the tower; attackers enter through either addAttacker overload. A timer armed by init calls
 * checkBingYing, but only between start() and stop(); that call keeps one barracks stocked with
 * soldiers. Skill deaths pass through skillFightDead to towerDead, armyDead or attackerDead, which
 * park roles in _deadList, dispatch DEAD and let deadTaskComplete free them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace VelteLix
{
    /// <summary>
    /// 攻城外面才需要分组, (攻守)
    /// 战斗场合不分组
    /// </summary>
    public class CityFightControl:EventDispatcher
    {
        /// <summary>
        /// Created and started in init, stopped only in free; every tick calls timerEvent, so init
        /// must run before any barracks refill can happen.
        /// </summary>
        private Timer _timer;
        /// <summary>
        /// Gate read by timerEvent: set by start(), cleared by stop() and by free(); while false
        /// the timer keeps ticking but does nothing.
        /// </summary>
        private bool _start;
        /// <summary>
        /// Defender roles that fight: tower bases with no soldier, soldiers placed on towers, and
        /// barracks soldiers. findRangeRole searches it, and free/clear free every entry.
        /// </summary>
        public List<Role> _armyList = new List<Role>();
        /// <summary>
        /// Roles whose death has been handled but whose dead() callback has not finished yet.
        /// Membership is the guard that stops armyDead and attackerDead from handling the same role
        /// twice; deadTaskComplete removes the entry.
        /// </summary>
        public List<Role> _deadList = new List<Role>();
        /// <summary>
        /// Tower roles added by addTower when they do not go through addArmy. It is the only list
        /// getTowerRole searches and the list checkBingYing scans for barracks.
        /// </summary>
        public List<Role> _buildingList = new List<Role>();
        /// <summary>
        /// Landmine roles from addLandmine; they have no AI but are still returned by
        /// findRangeRole.
        /// </summary>
        public List<Role> _landmineList = new List<Role>();
        /// <summary>
        /// Attacking roles from either addAttacker overload; findRangeRole scans this list first.
        /// </summary>
        public List<Role> _attackerList = new List<Role>();
        public System.Random _random;
        public GameObject _currentSceneGO;
        /// <summary>
        /// One Events object reused for every DEAD dispatch in armyDead and attackerDead; each
        /// dispatch overwrites its type and its "role" entry.
        /// </summary>
        public Events _event;
        /// <summary>
        /// When false, findRangeRole leaves _buildingList out of every search, so towers can't be
        /// targeted.
        /// </summary>
        public bool _findBuilding = true;
        public CityFightControl()
        {
            _random = new System.Random();
            _event = new Events();
        }
        /// <summary>
        /// Must run before roles are created here: sceneGO is passed to each Role built by this
        /// class as its scene argument.
        /// </summary>
        public void init(GameObject sceneGO)
        {
            _currentSceneGO = sceneGO;
            // The timer starts ticking at once, but checkBingYing stays idle until start() sets
            // _start.
            _timer = new Timer(300,0);
           _timer.addEventListener(Events.TIMER, timerEvent);
           _timer.start();
        }
        /// <summary>
        /// Roles the dead.
        /// </summary>
        /// <param name="evt">Evt.</param>
        public void roleDead(Events evt)
        {

            // Reads the dying role from the event's "role" entry; a missing role ends the call
            // without forwarding the event.
            Role role = (Role)evt.data.get("role");
            if(role==null)
            {
                return;
            }
            // Only roles with a sprite were registered with the camera manager, so only those are
            // removed from it.
            if(role.sprite!=null)
            {
                TPSCameraManager.instance.removeRole(role);

            }
         
            // Forwards the same event object to this control's own listeners.
            dispatch(evt);
         
        }
        #region   塔相关的方法

        /// <summary>
        /// Adds the tower.
        /// </summary>
        /// <param name="towerGo">Tower go.</param>
        /// <param name="goodsListBean">Goods list bean.</param>
        public void  addTower(GameObject towerGo,ShopGoodsListBean goodsListBean)
        {
            // Any exception in the body is logged and swallowed, so roles created before the
            // failure stay as they are.
            try
            {
                if(towerGo==null || goodsListBean==null)
                {
                    return;
                }
                // A tower object that already carries a role is refused, so one scene object never
                // wraps two roles.
                if(GameUtil.isRole(towerGo))
                {
                    Debug.Log("building is a role object, towerGo:"+towerGo.name);
                    return;
                }
                Role towerRole =null ;
                Role armyRole =null ;
                GameObject towerAddRoleGo =null;
               GameObject towerPosGo =null;
                towerAddRoleGo = null;
                towerPosGo = null;
                RoleXMLBean roleXMLBean =null;
                // Duplicate guard: getTowerRole finds towers only in _buildingList, so a second
                // call for the same object returns here.
                towerRole = getTowerRole(towerGo);
                if(towerRole!=null)
                {
                    Debug.Log("already have tower go : "+towerGo.name);
                    return;
                }
                // The tower role is built only when the goods entry names a library; with an empty
                // libName, towerRole stays null and only the soldier part below can run.
                if(towerGo!=null && goodsListBean.libName!= string.Empty)
                {
                    // Looks up the library entry that supplies the tower's HP; an unknown libName
                    // ends the whole call before any role is created.
                    roleXMLBean =(RoleXMLBean) GameData.roleXMLMap.get(goodsListBean.libName);
                 
                    if(roleXMLBean==null)
                    {
                        return;
                    }

                    // Wraps the existing tower object as the role's body (third argument) instead
                    // of creating a new one.
                    towerRole =new Role(goodsListBean.libName,_currentSceneGO,towerGo);

                    // Towers always fight for the defence side, which findRangeRole uses for
                    // friend/foe filtering.
                    towerRole.groupName =GameConstants.defence;
                    towerRole.start();
                    GameObjectUtil.show(towerRole.sprite.unityGO);
                    // isInTower and isTower both true mark the tower itself; findRangeRole widens
                    // the search range by bigCellWidth for such roles.
                    towerRole.tower.isInTower = true;
                    towerRole.tower.isTower = true;
                
                    towerRole.tower.towerBean.roleLibName = goodsListBean.libName;// roleName
                 
                    // Starts with no soldier; the soldier branch below fills roleGameObject and
                    // armyListRole when towerRoleGoodsID is set.
                    towerRole.tower.towerBean.roleGameObject =null;
                    towerRole.tower.towerBean.towerGameObject =towerGo;
                    towerRole.tower.towerBean.armyListRole =null;
                    towerRole.tower.towerBean.towerListRole =towerRole;
                    towerRole.tower.towerBean.name = goodsListBean.goodsName;
                    towerRole.tower.towerBean.level = goodsListBean.level;
                    towerRole.tower.isCityFight = true;

                    towerRole.gunGoodsID = goodsListBean.goodsID;
                    // HP comes from the tower's library entry, not from the goods entry.
                    towerRole.setHP(null,null,roleXMLBean.hp);

                    towerRole.addEventListener(Events.TASK_COMPLETE,armyTaskComplete);
                    // A tower base with no soldier fights by itself, so it joins _armyList and the
                    // camera through addArmy; every other tower goes to _buildingList.
                    if(goodsListBean.towerRoleGoodsID == string.Empty && goodsListBean.isTowerBase)
                    {
                        addArmy(towerRole);
                    }else
                    {
                        
                        _buildingList.Add(towerRole);
                        // Only tower bases with an AI class name get an AI here; other buildings
                        // in _buildingList stay passive.
                        if(goodsListBean.isTowerBase && goodsListBean.ai != string.Empty)
                        {
                            // An AI already on the role is reused; otherwise one is created by
                            // class name and stored on the role.
                            AiInterface ai =null;
                            if(towerRole.ai!=null)
                            {
                                ai =towerRole.ai;
                            }else
                            {
                                ai = (AiInterface)ClassUtil.getClass(goodsListBean.ai);
                                towerRole.ai = ai;
                            }
                            if(ai!=null)
                            {
                                // Binds the AI to this role and gives it findRangeRole as its
                                // target search.
                                ai.role = towerRole;
                                ai.isRole =true;
                                ai.findRoleMethod= findRoleMethod;
                                // isStart keeps an AI that is already running from being started a
                                // second time.
                                if(!ai.isStart)
                                {
                                    ai.start();
                                }
                            }
                        }
                  
                    }
                

                }
                // A non-empty towerRoleGoodsID means the tower carries a soldier, described by a
                // second goods entry.
                if(goodsListBean.towerRoleGoodsID != string.Empty)
                {
                    ShopGoodsListBean towerRoleGoodsListBean =(ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(goodsListBean.towerRoleGoodsID);
                    // The soldier stands on a child named by towerAddRoleGoName when the tower has
                    // one, and on the tower's own position otherwise.
                    towerAddRoleGo= GameObjectUtil.findChild(towerGo,GameConstants.towerAddRoleGoName);//创建兵的坐标位置的go
                    if(towerAddRoleGo!=null)
                    {
                        towerPosGo = towerAddRoleGo;
                    }else
                    {
                        towerPosGo = towerGo;
                    }

                
                    // The soldier's HP below comes from the soldier's own library entry.
                    roleXMLBean =(RoleXMLBean) GameData.roleXMLMap.get(towerRoleGoodsListBean.libName);
                    // Without a library entry for the soldier, the call ends; the tower role made
                    // above stays registered without a soldier.
                    if(roleXMLBean ==null)
                    {
                        Debug.Log("roleXMLBean is null, "+towerRoleGoodsListBean.libName);
                        return;
                    }
                    Vector3 towerPosition = towerPosGo.transform.position;
                    // Unlike the tower, the soldier gets a fresh body (null third argument), which
                    // is then moved to the spawn point.
                    armyRole =new Role(towerRoleGoodsListBean.libName,_currentSceneGO,null);
                    armyRole.groupName =GameConstants.defence;
                    armyRole.start();
                    GameObjectUtil.show(armyRole.sprite.unityGO);
                    armyRole.sprite.position = towerPosition;
                    armyRole.sprite.setHPVisible(true);
                    // isInTower true with isTower false marks a soldier on a tower; skillFightDead
                    // uses isTower to tell the two apart.
                    armyRole.tower.isInTower = true;
                    armyRole.tower.isTower = false;
                
                    armyRole.tower.towerBean.roleLibName = towerRoleGoodsListBean.libName;// roleName
                    armyRole.tower.towerBean.roleGameObject =armyRole.sprite.unityGO;
                
                    armyRole.tower.towerBean.towerGameObject =towerGo;
                    armyRole.tower.towerBean.armyListRole =armyRole;
                    // Points back at the tower role, or at null when no tower role was built
                    // above.
                    armyRole.tower.towerBean.towerListRole =towerRole;
                    // The soldier takes its level from the tower's goods entry, not from its own.
                    armyRole.tower.towerBean.level = goodsListBean.level;
               
                    armyRole.tower.isCityFight = true;
                
                    armyRole.gunGoodsID = towerRoleGoodsListBean.goodsID;
                    armyRole.setHP(null,null,roleXMLBean.hp);

                    // The tower's bean points at the soldier and its object so towerMoving,
                    // towerDead and removeTower can reach it. The soldier's own bean points back
                    // at the tower role.
                    if(towerRole!=null)
                    {
                        towerRole.tower.towerBean.roleGameObject = armyRole.sprite.unityGO;
                        towerRole.tower.towerBean.armyListRole = armyRole;
                    }
                    // Copies the tower object's build bean onto the soldier's object, so lookups
                    // made from the soldier's object find the same building data.
                    GameUtil.setBuildBean(armyRole.sprite.unityGO,GameUtil.getBuildBean(towerGo));
                    armyRole.addEventListener(Events.TASK_COMPLETE,armyTaskComplete);

                    // The soldier joins _armyList and the camera, and gets its AI from its own
                    // goods entry inside addArmy.
                    addArmy(armyRole);
                

                } 


            }catch(System.Exception e)
            {

                Debug.Log(e.Message +"\n"+e.StackTrace);
            }


        }
        /// <summary>
        /// Tears down a tower and everything its bean links: pooled objects, the tower and soldier
        /// roles, the AI and any barracks soldiers. Called by deadTaskComplete once a dead tower's
        /// dead() callback has run.
        /// </summary>
        public void removeTower(Role tower)
        {
            try
            {
                if(tower == null)
                {
                    return;
                }
                // A tower whose bean is null is left untouched.
                TowerBean towerBean =tower.tower.towerBean;
                if(towerBean == null)
                {
                    return;
                }
                towerBean.towerBase =null;
                if(towerBean.towerGameObject!=null)
                {
                    // Returns the tower object to GamePool and drops the reference, so a second
                    // call skips this step.
                    GamePool.instance.gcGameObject(towerBean.towerGameObject);
                    towerBean.towerGameObject =null;
                }

                if(towerBean.roleGameObject!=null)
                {
                    GamePool.instance.gcGameObject(towerBean.roleGameObject);
                    towerBean.roleGameObject =null;
                }
                // Frees both linked roles; each reference is nulled right after, so a repeat call
                // doesn't free them again.
                if(towerBean.towerListRole!=null)
                {
                    towerBean.towerListRole.free();
                    towerBean.towerListRole =null;
                }
                if(towerBean.armyListRole!=null)
                {
                    towerBean.armyListRole.free();
                    towerBean.armyListRole =null;
                }
                // The AI is freed and detached so it stops acting on the freed role.
                if(tower.ai!=null)
                {
                    tower.ai.free();
                    tower.ai = null;
                }
                
                // Frees every barracks soldier that is still listed, then drops the list;
                // checkBingYing reads this list, so it must not run on this tower afterwards.
                if(towerBean.casernArmyList!=null)
                {
                    Role casernRole =null;
                    for(int i =0;i<towerBean.casernArmyList.Count;i++)
                    {
                        casernRole = towerBean.casernArmyList[i];
                        if(casernRole == null)
                        {
                            continue;
                        }
                        
                        casernRole.free();
                    }
                    towerBean.casernArmyList.Clear();
                    towerBean.casernArmyList=null;
                }
                
                
                // Clears the remaining references the bean holds so the freed objects are no
                // longer reachable through it.
                towerBean.towerTouchBox =null;
                towerBean.roleTouchBox =null;
                towerBean.towerAddRoleGo =null;
                towerBean.towerListRole=null;
                towerBean.armyListRole = null;
            }catch(Exception e)
            {
                Debug.Log(e.Message + "\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// Resolves the role through GameUtil.getRole on the object, not through getTowerRole's
        /// scan of _buildingList.
        /// </summary>
        public void removeTower(GameObject towerGo)
        {
            Role role = GameUtil.getRole(towerGo);
            removeTower(role);
        }
        /// <summary>
        /// Towers the moving.
        /// </summary>
        /// <param name="towerGo">Tower go.</param>
        public void towerMoving(GameObject towerGo)
        {
            // Keeps a tower's soldier object on the tower's spawn point, or on the tower itself,
            // after the tower object has moved. It does nothing for towers that are not in
            // _buildingList or that have no soldier object.
            try
            {
                if(towerGo==null)
                {
                    return ;
                }
                Role role = getTowerRole(towerGo);
                if(role == null)
                {
                    return;
                }
                GameObject go  = role.tower.towerBean.roleGameObject;
                if(go ==null)
                {
                    return ;
                }
                GameObject towerAddRoleGo;
                GameObject towerPosGo;
                // The same spawn-point rule as in addTower, so the soldier returns to the spot
                // where it was first placed.
                towerAddRoleGo = GameObjectUtil.findChild(towerGo,GameConstants.towerAddRoleGoName);
                if(towerAddRoleGo!=null)
                {
                    towerPosGo = towerAddRoleGo;
                }else
                {
                    towerPosGo = towerGo;
                }
                Vector3 position = towerPosGo.transform.position;

                go.transform.position=position;
            }catch(Exception e)
            {
                Debug.Log(e.Message + "\n"+ e.StackTrace);
            }
        }
        /// <summary>
        /// Linear scan of _buildingList for the role whose bean's towerGameObject is this exact
        /// object; it returns null when none match. Towers that went through addArmy are not in
        /// this list, so they are not found.
        /// </summary>
        public Role getTowerRole(GameObject towerGo)
        {
            Role role =null ;
            try
            {
                if(towerGo==null)
                {
                    Debug.Log("towerGo is null");
                    return null;
                }
                int len = _buildingList.Count;
                for(int i =0;i< len;i++)
                {
                    role = _buildingList[i];
                    // Entries with no tower or no bean are logged and skipped rather than ending
                    // the search.
                    if(role== null ||role.tower==null|| role.tower.towerBean==null)
                    {
                        Debug.Log("tower is null, name:"+towerGo.name);
                        continue;
                    }
                    if(role.tower.towerBean.towerGameObject!=towerGo)
                    {
                        continue;
                    }
                    return role;
                }
            }catch(Exception e)
            {
                Debug.Log(e.Message + "\n" +e.StackTrace);
            }
            return null;
         
        }

        #endregion

        /// <summary>
        /// 点击塔
        /// </summary>
        /// <param name="evt">Evt.</param>
        public void touckClick(Events evt)
        {
        }

        /// <summary>
        /// Puts an already built role on the attack side: it reuses or creates its AI from the
        /// goods entry named by gunGoodsID and registers it once in _attackerList. It returns null,
        /// without changing the role, when that goods entry is missing. Unlike addArmy, it does not
        /// register the role with the camera manager.
        /// </summary>
        public Role addAttacker(Role role,bool isMainAttacker)
        {
            ShopGoodsListBean goodsListBean =(ShopGoodsListBean) GameData.shopGoodsListXMLMap.get(role.gunGoodsID);
            if(goodsListBean ==null)
            {
                Debug.Log("goodsListBean is null, gunGoodsID:"+role.gunGoodsID);
                return null;
            }
            AiInterface ai =null;
            if(role.ai !=null)
            {
                ai = role.ai;
            }else
            {

                ai = (AiInterface)ClassUtil.getClass(goodsListBean.ai);
                role.ai = ai;
            }
            if(ai!=null)
            {
                ai.role = role;
                ai.isRole =true;
                // Attackers use the same findRangeRole search as defenders; the role's group name
                // decides which side it finds.
                ai.findRoleMethod= findRoleMethod;
                if(!ai.isStart)
                {
                    ai.start();
                }
            }
            role.groupName = GameConstants.attack;
            role.tower.isCityFight = true;
            role.addEventListener(Events.TASK_COMPLETE,attackerTaskComplete);
            // The Contains check keeps a role from being listed twice when it is added again.
            if(!_attackerList.Contains(role))
            {
                _attackerList.Add(role);
            }
            return role;
        }
        /// <summary>
        /// Same AI setup as the role overload of addAttacker, but the role joins the defence side
        /// and _armyList and is also registered with the camera manager. Returns null, with nothing
        /// changed, when the goods entry for gunGoodsID is missing.
        /// </summary>
        public Role addArmy(Role role)
        {
            ShopGoodsListBean goodsListBean =(ShopGoodsListBean) GameData.shopGoodsListXMLMap.get(role.gunGoodsID);
            if(goodsListBean ==null)
            {
                Debug.Log("goodsListBean is null, gunGoodsID:"+role.gunGoodsID);
                return null;
            }
            AiInterface ai =null;
            if(role.ai !=null)
            {
                ai = role.ai;
            }else
            {
                ai = (AiInterface)ClassUtil.getClass(goodsListBean.ai);
                role.ai = ai;
            }
            if(ai!=null)
            {
                ai.role = role;
                ai.isRole =true;
                ai.findRoleMethod= findRoleMethod;
                if(!ai.isStart)
                {
                    ai.start();
                }
            }
            role.groupName = GameConstants.defence;
            role.tower.isCityFight = true;
            role.addEventListener(Events.TASK_COMPLETE,armyTaskComplete);
            if(!_armyList.Contains(role))
            {
                _armyList.Add(role);
            }
            TPSCameraManager.instance.addRole(role);
            return role;
        }
        /// <summary>
        /// Landmines get no AI; they join the defence side and the camera, and are listed so
        /// findRangeRole can return them.
        /// </summary>
        public Role addLandmine(Role role)
        {
            role.groupName = GameConstants.defence;
            role.tower.isCityFight = true;
            role.addEventListener(Events.TASK_COMPLETE,armyTaskComplete);
            if(!_landmineList.Contains(role))
            {
                _landmineList.Add(role);
            }
            TPSCameraManager.instance.addRole(role);
            return role;
        }
        /// <summary>
        /// Removing a role that is not listed leaves the list unchanged but still calls the camera
        /// manager.
        /// </summary>
        public void removeLandmine(Role role)
        {
            _landmineList.Remove(role);
            TPSCameraManager.instance.removeRole(role);
        }
        /// <summary>
        /// Exposes the live list itself, so changes made through it affect this control.
        /// </summary>
        public List<Role> landmineList
        {
            get
            {
                return _landmineList;
            }
        }
        /// <summary>
        ///加入进攻的兵 
        /// </summary>
        public Role addAttacker(string  libName, Vector3 pos,bool isMainAttacker)
        {
            // Builds a new attacker body at pos from libName. No AI is attached here, and
            // onlyFightLookAt is set on the role.
            Role attacker = null;
            attacker = new Role(libName,_currentSceneGO,null);
            attacker.start();
            attacker.onlyFightLookAt = true;
            attacker.groupName = GameConstants.attack;
            attacker.sprite.show();
            attacker.sprite.setHPVisible(true);
            attacker.sprite.position = pos;
            attacker.tower.isCityFight = true;

            attacker.addEventListener(Events.TASK_COMPLETE,attackerTaskComplete);
            if(!_attackerList.Contains(attacker))
            {
                _attackerList.Add(attacker);
            }
            TPSCameraManager.instance.addRole(attacker);
            return attacker;
        }
        private void armyTaskComplete(Events evt)
        {
        }
        private void attackerTaskComplete(Events evt)
        {
        }

        /// <summary>
        /// Takes a defender out of _armyList, frees its AI and unregisters it from the camera. The
        /// role itself is not freed; armyDead relies on this before calling dead().
        /// </summary>
        public void removeArmy(Role role)
        {
            _armyList.Remove(role);
            if(role.ai!=null)
            {
                role.ai.free();
            }
            TPSCameraManager.instance.removeRole(role);
        
        }
        /// <summary>
        /// Attacker counterpart of removeArmy, used by attackerDead before the death animation
        /// starts.
        /// </summary>
        public void removeAttacker(Role role)
        {
            _attackerList.Remove(role);
            if(role.ai!=null)
            {
                role.ai.free();
            }
            TPSCameraManager.instance.removeRole(role);
        }
        /// <summary>
        /// Frees the building's AI and drops it from _buildingList; the tower bean and its objects
        /// are left for removeTower.
        /// </summary>
        public void removeBuilding(Role role)
        {
            if(role.ai!=null)
            {
                role.ai.free();
            }
            _buildingList.Remove(role);
        }
        /// <summary>
        /// 开始监控兵分派
        /// </summary>
        public void start()
        {
            // Lets the timer ticks reach checkBingYing.
            _start =true;
        }

        /// <summary>
        /// Stop this instance.
        /// </summary>
        public void stop()
        {
            // The timer keeps running; only the barracks refill is paused.
            _start =false;
        }
        /// <summary>
        /// Each tick does nothing until start() has been called, and nothing again after stop() or
        /// free().
        /// </summary>
        private void timerEvent(Events evt)
        {
            if(!_start)
            {
                return;
            }
            checkBingYing();
        }
        /// <summary>
        /// Hands out findRangeRole(Events) as a delegate, so every AI wired here shares the same
        /// search over this control's lists.
        /// </summary>
        public Dispatcher.Method findRoleMethod
        {
            get
            {
                return findRangeRole;
            }
        }

        /// <summary>
        /// Keeps one barracks stocked. It drops dead or freed soldiers from its casernArmyList and
        /// from _armyList, then spawns new ones at the barracks door until the list reaches
        /// outShiBingCount.
        /// </summary>
        private void checkBingYing()
        {
            int i =0,j =0,len =0,len2=0;
            int caisernC =0;
            Role role  =null,armyRole =null;
            TowerBean towerBean =null;
            string armyName;
            len = _buildingList.Count;
            for(i=0;i<len;i++)
            {
                // Dead or freed buildings are skipped, so a fallen barracks stops spawning.
                role = _buildingList[i];
                if(role == null)
                {
                    continue;
                }
                if(role.isDead || role.isFree)
                {
                    continue;
                }
                towerBean = role.tower.towerBean;
                    // Only buildings whose bean name equals the literal 兵营 count as barracks.
                    if(towerBean.name !="兵营")
                    {
                        continue;
                    }
                    // caisernC counts live barracks in list order; from the second one on,
                    // continue skips them, so each tick stocks only the first live barracks.
                    caisernC++;
                    if(caisernC>1)
                    {
                        continue;
                    }
                //如果死掉，则从兵营的casernArmyList 和 兵列表_armyList移除
                len2 = towerBean.casernArmyList.Count;
                // len2 is re-read after each removal so the loop bound follows the shrinking list.
                for(j=0;j<len2;j++)
                {
                    armyRole = towerBean.casernArmyList[j];
                    if(armyRole ==null)
                    {
                        continue;
                    }
                    if(armyRole.isDead || armyRole.isFree)
                    {
                        towerBean.casernArmyList.Remove(armyRole);
                        _armyList.Remove(armyRole);
                        len2 = towerBean.casernArmyList.Count;
                    }
                }

                // The barracks level picks the soldier library: level 1 reads shiBingArray[0],
                // level 2 reads shiBingArray[1].
                armyName = GameConstants.shiBingArray[towerBean.level -1];

                 
                // Counts up from the current size: with a target of 3 and one survivor, j runs 1
                // and 2 and creates two soldiers; a full list creates none.
                for(j=towerBean.casernArmyList.Count;j<GameConstants.outShiBingCount;j++)
                {
                    armyRole = new Role(armyName,_currentSceneGO,null);
                    armyRole.groupName = GameConstants.defence;
                    armyRole.sprite.show();
                    armyRole.start();
                    armyRole.sprite.setHPVisible(true);
                    armyRole.tower.isCityFight = true;
                    armyRole.addEventListener(Events.TASK_COMPLETE,armyTaskComplete);
                    // New soldiers appear at the barracks sprite's "door" child, and that point is
                    // also stored as the rally point.
                    armyRole.sprite.position = role.sprite.getChild("door").position;
                    towerBean.bingYingJuJiDian = role.sprite.getChild("door").position;
                    Vector3 temp = new Vector3();
                    // Looks for free space near the rally point, then spreads the soldiers out:
                    // j=1 adds 2 to x and z, j=2 adds 4; y is forced to 0.
                    Vector3 pos = CitySceneManager.instance.findSpace(towerBean.bingYingJuJiDian,2,2);
                    temp = pos;
                    temp.x+= j*2;
                    temp.z+=j*2;
                    temp.y=0;
                    armyRole.walk(temp,true);
                    // After walking out, each soldier is held around the door point through
                    // fixedPosition and moveAroundFixed.
                    armyRole.fixedPosition = towerBean.bingYingJuJiDian;
                    armyRole.moveAroundFixed =true;
                    towerBean.casernArmyList.Add(armyRole);
                    _armyList.Add(armyRole);
                }
            }
        }
        /// <summary>
        /// Adds the role on tower.
        /// </summary>
        /// <returns>The role on tower.</returns>
        public Role addRoleToTower(Role role)
        {
            // Marks the role as a tower and shows it; it does not add the role to any list here.
            role.tower.isTower = true;
            role.addEventListener(Events.TASK_COMPLETE,towerTaskComplete);
            role.sprite.show();

            return role;
        }
        /// <summary>
        /// Towers the task complete.
        /// </summary>
        /// <param name="evt">Evt.</param>
        private void towerTaskComplete(Events evt)
        {
        }

        /// <summary>
        /// Wires a newly received skill module: its DEAD events go to skillFightDead, its IDLE
        /// events to skillRoleIdle, and its target search uses findRangeRole.
        /// </summary>
        public void newRecvSkillEvent(Events evt)
        {
            if(evt ==null)
            {
                return;
            }
            SkillModule skillModule = (SkillModule)evt.data.get("skillModule");
            if(skillModule ==null)
            {
                return;
            }
            skillModule.addEventListener(Events.DEAD,skillFightDead);
            skillModule.addEventListener(Events.IDLE,skillRoleIdle);
            skillModule.findRoleMethod =findRangeRole;
        }
        /// <summary>
        /// Plaies the big skill.
        /// </summary>
        /// <param name="pos">Position.</param>
        public void playBigSkill(Vector3 pos)
        {
            // Damages every non-defence role near pos by bigSkillHurt and sends any role that
            // reaches zero HP through skillFightDead.
            Events newEvt = null;
            List<Role> list = null;
            newEvt =new Events();
            newEvt.type = Events.FIND_RANGE_ROLE;
            newEvt.data.put("range",GameConstants.bigSkillDistance);
            // isFriend false together with group_name defence keeps only roles whose group is not
            // defence, so the skill hits attackers.
            newEvt.data.put("isFriend",false);
            newEvt.data.put("position",pos);
            newEvt.data.put("group_name",GameConstants.defence);
            newEvt.data.put("role_list",null);
            // role_list starts empty; findRangeRole writes its result back into this same key.
            newEvt.data.put("isRangeHit",true);
            findRangeRole(newEvt);
            list = (List<Role>)newEvt.data.get("role_list");
            if(list == null || list.Count==0)
            {
                return;
            }
            Role role =null;
            int len=list.Count;

            for(int i =0;i<len ;i++)
            {
                role = list[i];
                if(role ==null)
                {
                    continue;
                }
                // For example, 30 HP minus a bigSkillHurt of 50 gives -20, which the next step
                // clamps to 0 before the death is handled.
                role.setHP(null,null,role.hp-GameConstants.bigSkillHurt);
                if(role.hp<=0)
                {
                    role.setHP(null,null,0);
                    // The search event is reused to carry the dead role; its "role" entry is
                    // overwritten for each victim.
                    newEvt.data.put("role",role);
                    skillFightDead(newEvt);
                }
            }
        }
        /// <summary>
        /// Convenience wrapper: builds a search event from the arguments, runs
        /// findRangeRole(Events) on it and returns the list it wrote. The list is empty, not null,
        /// when nothing matches.
        /// </summary>
        public List<Role> findRangeRole(string groupName,Vector3 srcPosition, float range,bool isFriend)
        {
            Events newEvt =null;
            List<Role> list  =null ;
            newEvt =new Events();
            newEvt.type = Events.FIND_RANGE_ROLE;
            newEvt.data.put("group_name",groupName);
            newEvt.data.put("position",srcPosition);
            newEvt.data.put("range",range);
            newEvt.data.put("isFriend",isFriend);
            newEvt.data.put("role_list",null);
            newEvt.data.put("isRangeHit",true);
            findRangeRole(newEvt);
            list = (List<Role>)newEvt.data.get("role_list");
            return list;

        }
        /// <summary>
        /// 查找出边内的角色 
        /// </summary>
        public void findRangeRole(Events evt)
        {
            // Missing event data leaves the event unchanged, so callers reading role_list get
            // whatever was stored there before.
            List<Role> list  =null ;
            if(evt==null || evt.data==null )
            {
                return ;
            }
            list = new List<Role>(); 
            string groupName ="";
            float range =0;
            Vector3 position = Vector3.zero;
            List<Role> tmpList  =null ;
            List<Role> tmpList2  =null ;
            List<Role> tmpList3  =null ;
            List<Role> tmpList4  =null ;
            Role role =null;
            float dist =0;
            int i=0,len=0;
            bool isFriend =false;
            bool isAttack = false;
            bool findB;
            // The presence of the "isFriend" key decides filtering. Without it, every role in
            // range matches regardless of group; with true, only roles of group_name match; with
            // false, only roles of other groups match.
            if(evt.data.contains("isFriend"))
            {
                isFriend =(bool) evt.data.get("isFriend");
                isAttack =false;
            }else
            {
                isAttack = true;
            }
            groupName =(string) evt.data.get("group_name");
            range =(float)evt.data.get("range");
            position = (Vector3)evt.data.get("position");

                // _findBuilding is read once here, so buildings are included or excluded for the
                // whole search.
                findB =_findBuilding;
            tmpList4 =_attackerList;
            len = tmpList4.Count;
            // Scans attackers, then army, then landmines, then buildings, so the result list keeps
            // that order.
            for(i=0;i<len ;i++)
            {
                role =(Role) tmpList4[i];
                if(role == null)
                {
                    continue;
                }
                if(!isAttack && ((isFriend && role.groupName != groupName) || (!isFriend && role.groupName == groupName) ))
                {
                    continue;
                }
                // Towers and roles standing on towers get range plus bigCellWidth, so they can be
                // reached from farther away than ground units.
                if(role.tower.isTower || role.tower.isInTower)
                {
                    dist = range + GameConstants.bigCellWidth;
                }else
                {
                    dist = range;
                }
                // A role is kept only when MathUtil.distanceXZ returns true for the chosen
                // distance between the search position and the role's sprite position.
                if(!MathUtil.distanceXZ(dist,position,role.sprite.position))
                {
                    continue;
                }
                list.Add(role); 
            }
            // Same filter for defenders; roles without a sprite are skipped.
            tmpList = _armyList; 
            len = tmpList.Count;
            for(i=0;i<len;i++)
            {
                role =(Role) tmpList[i];
                if(role == null || role.sprite==null )
                {
                    continue;
                }
                if(!isAttack && ((isFriend && role.groupName != groupName) || (!isFriend && role.groupName == groupName) ))
                {
                    continue;
                }
                if(role.tower.isTower || role.tower.isInTower)
                {
                    dist = range + GameConstants.bigCellWidth;
                }else
                {
                    dist = range;
                }
                if(!MathUtil.distanceXZ(dist,position,role.sprite.position))
                {
                    continue;
                }
                list.Add(role); 
            }
            // Same filter for landmines.
            tmpList3 =_landmineList;
            len = tmpList3.Count;
            for(i=0;i<len ;i++)
            {
                role =(Role) tmpList3[i];
                
                if(role == null || role.sprite==null)
                {
                    continue;
                }
                if(!isAttack && ((isFriend && role.groupName != groupName) || (!isFriend && role.groupName == groupName) ))
                {
                    continue;
                }
                if(role.tower.isTower || role.tower.isInTower)
                {
                    dist = range + GameConstants.bigCellWidth;
                }else
                {
                    dist = range;
                }
                if(!MathUtil.distanceXZ(dist,position,role.sprite.position))
                {
                    continue;
                }
                list.Add(role); 
            }
            // Buildings are searched last, and only when _findBuilding was set at the start of the
            // call.
            if(findB)
            {
                tmpList2 =  _buildingList; 
                len = tmpList2.Count;
                for(i=0;i<len;i++)
                {
                    role =(Role) tmpList2[i];
                    if(role == null || role.sprite==null )
                    {
                        continue;
                    }
                    if(!isAttack &&((isFriend && role.groupName != groupName) || (!isFriend && role.groupName == groupName) ))
                    {
                        continue;
                    }
                    if(role.tower.isTower || role.tower.isInTower)
                    {
                        dist = range + GameConstants.bigCellWidth;
                    }else
                    {
                        dist = range;
                    }
                    if(!MathUtil.distanceXZ(dist,position,role.sprite.position))
                    {
                        continue;
                    }
                    list.Add(role); 
                }
            }
            // The result replaces whatever was in role_list, and this event-based way of returning
            // it is what callers rely on.
            evt.data.put("role_list",list);
        }

        /// <summary>
        /// 判断技能攻击相关的场景中的 死亡的角色 
        /// </summary>
        /// <param name="evt">Evt.</param>
        public void skillFightDead(Events evt)
        {
            // Routes a skill death by side: a defence tower goes to towerDead; any other defender
            // goes to armyDead with its opponent; an attacker goes to attackerDead. Roles of any
            // other group only get skillModuleDeadEvent.
            Role deadRole = (Role)evt.data.get("role");
            if(deadRole == null)
            {
                Debug.Log("deadRole is null");
                return;
            }
            // Notifies the role's own skill module before any list or tower cleanup starts.
            deadRole.skillModuleDeadEvent();

            //玩家的兵死亡,还有可能是塔倒塌.
            if(deadRole.groupName == GameConstants.defence)
            {
                // isTower separates the tower itself from a soldier standing on it, which is
                // handled like any other defender.
                if(deadRole.tower!=null && deadRole.tower.isTower)
                {
                    towerDead(deadRole);
                }else
                {
                    // A dying soldier is taken off its tower; the bean's links to both roles are
                    // cleared so towerDead and removeTower no longer reach it.
                    if(deadRole.tower!=null)
                    {
                        deadRole.tower.isInTower = false;
                        deadRole.tower.towerBean.armyListRole =null;
                        deadRole.tower.towerBean.towerListRole =null;
                    }
                    armyDead(deadRole,deadRole.fightRole);
                }
            }else if(deadRole.groupName == GameConstants.attack)
            {

                if(deadRole.tower!=null)
                {
                    deadRole.tower.isInTower = false;
                    deadRole.tower.towerBean.armyListRole =null;
                    deadRole.tower.towerBean.towerListRole =null;
                }
                // Argument order is flipped: attackerDead takes the surviving opponent first and
                // the dying attacker second.
                attackerDead(deadRole.fightRole,deadRole);
            }
        }
        /// <summary>
        /// Only reads and checks the role; no state changes happen here.
        /// </summary>
        private void skillRoleIdle(Events evt)
        {
            Role role = (Role)evt.data.get("role");
            if( role == null)
            {
                Debug.Log("skillRoleIdle: role is null");
                return;
            }
        }
        /// <summary>
        /// 塔倒塌
        /// </summary>
        /// <param name="tower">Tower.</param>
        private void towerDead(Role tower)
        {
            // Kills a tower: records it as dead, removes it from the building AI manager and from
            // both lists, and sends any live soldier on it through skillFightDead. It then starts
            // the tower's death animation.
            if(!_deadList.Contains(tower))
            {
                _deadList.Add(tower);
            }
            if(tower.sprite !=null)
            {
                BuildingAIManager.instance.removeBuildingGo(tower.sprite.unityGO);
            }
            if(tower !=null)
            {
                _buildingList.Remove(tower);
                // A tower base that went through addArmy is in _armyList and registered with the
                // camera, so only then is it removed from the camera.
                if(_armyList.Remove(tower))
                {
                    TPSCameraManager.instance.removeRole(tower);
                }
            }
            // The link is cleared before the soldier's death runs, so the tower and its soldier
            // don't keep pointing at each other.
            if(tower.tower.towerBean.armyListRole!=null)
            {
                Role army =tower.tower.towerBean.armyListRole;
                tower.tower.towerBean.armyListRole = null;
                if(!army.isDead && !army.isFree)
                {
                    // The soldier is dropped to the ground (y = 0) and detached from the tower
                    // before it dies.
                    Vector3 position = army.sprite.position;
                    position.y = 0;
                    army.sprite.position = position;
                    army.tower.isInTower = false;
                    army.tower.towerBean.towerListRole = null;
                    Events newEvt = new Events();
                    newEvt.data.put("role",army);
                    skillFightDead(newEvt);
                }
            }
             // isDead is set before dead() so checks made during the death animation see the tower
             // as dead.
             tower.isDead = true;
            tower.setFightRole(null);

             tower.dead(deadTaskComplete,true);
        }

        /// <summary>
        /// 兵死亡
        /// </summary>
        /// <param name="army">Army.</param>
        /// <param name="attacker">Attacker.</param>
        private void armyDead(Role army, Role attacker)
        {
            // Frees the attacker from this fight and idles it, even when the dying defender turns
            // out to be invalid below.
            if(attacker!=null)
            {
                 attacker.setFightRole(null);
                attacker.idle();
            }
            // A defender without a sprite or scene object is only logged; it is neither removed
            // nor marked dead.
            if(army == null || army.sprite == null || army.sprite.unityGO==null)
            {
                Debug.Log("army is null");
                return;
            }
         
            if(army!=null)
            {
                
                army.sprite.setHPVisible(false);
                // Removed from _armyList, its AI and the camera first, so searches stop returning
                // it during the death animation.
                removeArmy(army);
                if(_deadList!=null)
                {
                    // A second death for the same role, or a death for a freed role, ends here
                    // without another DEAD dispatch.
                    if(_deadList.Contains(army) ||army.isFree)
                    {
                        army.setFightRole(null);
                        return ;
                    }
                    _deadList.Add(army);
                }
                 army.isDead = true;
                army.setFightRole(null);
            }
             // Listeners receive the shared _event, whose "role" entry now holds this defender.
             _event.type = Events.DEAD;
             _event.data.put("role",army);
             dispatch(_event);
            // deadTaskComplete runs when the death finishes and frees the role.
            army.dead(deadTaskComplete,true);
        }
    
        /// <summary>
        /// Ends a fight in which an attacker died: army is the surviving opponent, which goes idle,
        /// and attacker is the dying role. DEAD is dispatched even when attacker is null, carrying
        /// a null role.
        /// </summary>
        private void attackerDead(Role army,Role attacker)
        {
            if(army !=null)
            {
                army.idle();
                army.setFightRole(null);
            }
            if(attacker!=null)
            {
                if(attacker.sprite !=null)
                    {
                        attacker.sprite.setHPVisible(false);
                    }
                    // Taken out of _attackerList, its AI and the camera before its death animation
                    // starts.
                    removeAttacker(attacker);
                    if(_deadList!=null)
                    {
                        // Same double-death guard as armyDead: an attacker already dying or freed
                        // returns without dispatching.
                        if(_deadList.Contains(attacker) ||attacker.isFree)
                        {
                            attacker.setFightRole(null);
                            return ;
                        }
                        _deadList.Add(attacker);
                    }
                // Here dead() is called before isDead is set, the reverse of the order in
                // armyDead.
                attacker.dead(deadTaskComplete,true);
                attacker.isDead = true;
                attacker.setFightRole(null);
            }
            // The shared _event is reused, so its "role" entry is overwritten by each death.
            _event.type =Events.DEAD;
            _event.data.put("role",attacker);
            dispatch(_event);
        }

        /// <summary>
        /// 死亡完成过后，
        /// </summary>
        /// <param name="evt">Evt.</param>
        private void deadTaskComplete(Events evt)
        {
            // Callback passed to every dead() call here; the finished role arrives in the event's
            // "role" entry.
            Role role = (Role)evt.data.get("role");
            if(role == null)
            {
                return;
            }
            // Tower roles get their bean torn down through removeTower before the role itself is
            // freed.
            bool isTower = role.tower.isTower;
            if(isTower)
            {
                removeTower(role);
            }
            
            // Frees the role, then drops it from _deadList, ending the death handling that
            // armyDead, attackerDead or towerDead began.
            role.free();
            _deadList.Remove(role);
        
        }
      
        /// <summary>
        /// Same teardown as removeTower for the pooled objects, linked roles and barracks soldiers.
        /// It leaves the AI, the touch boxes and towerBase alone, and is used by free and clear on
        /// each building.
        /// </summary>
        private void freeTowerBean(TowerBean towerBean)
        {
            try
            {
                if(towerBean.towerGameObject!=null)
                {
                    GamePool.instance.gcGameObject(towerBean.towerGameObject);
                    towerBean.towerGameObject =null;
                }
                
                if(towerBean.roleGameObject!=null)
                {
                    GamePool.instance.gcGameObject(towerBean.roleGameObject);
                    towerBean.roleGameObject =null;
                }
                if(towerBean.towerListRole!=null)
                {
                    towerBean.towerListRole.free();
                    towerBean.towerListRole =null;
                }
                if(towerBean.armyListRole!=null)
                {
                    towerBean.armyListRole.free();
                    towerBean.armyListRole =null;
                }
                
                if(towerBean.casernArmyList!=null)
                {
                    Role casernRole =null;
                    for(int i =0;i<towerBean.casernArmyList.Count;i++)
                    {
                        casernRole = towerBean.casernArmyList[i];
                        if(casernRole == null)
                        {
                            continue;
                        }

                        casernRole.free();
                    }
                    towerBean.casernArmyList.Clear();
                    towerBean.casernArmyList=null;
                }
                
                towerBean.towerAddRoleGo =null;
                towerBean.towerListRole=null;
                towerBean.armyListRole = null;
            }catch(Exception e)
            {
                Debug.Log(e.Message + "\n" + e.StackTrace);
            }
        }
        /// <summary>
        /// Free this instance.
        /// </summary>
        public void free()
        {
            // Final teardown: stops the refill, frees every role in all five lists, nulls the
            // lists and stops the timer. After this, any method that touches a list fails on the
            // null list, so clear is the one to use when the control will be reused.
            stop();
            int len = _attackerList.Count, i=0;
            Role role =null;
            for(i =0;i< len;i++)
            {
                role = _attackerList[i];
                if(role ==null)
                {
                    continue;
                }
                role.free();
            }
            len = _armyList.Count;
            for(i =0;i< len;i++)
            {
                role = _armyList[i];
                if(role ==null)
                {
                    continue;
                }
                role.free();
            }
            len = _landmineList.Count;
            for(i =0;i< len;i++)
            {
                role = _landmineList[i];
                if(role ==null)
                {
                    continue;
                }
                role.free();
            }
            // The bound is read on each pass, unlike the other loops, which cache the count first.
            for(i =0;i< _deadList.Count;i++)
            {
                role = _deadList[i];
                if(role ==null)
                {
                    continue;
                }
                role.free();
            }
            len = _buildingList.Count;
            for(i =0;i< len;i++)
            {
                role = _buildingList[i];
                if(role ==null)
                {
                    continue;
                }
                // The building's bean is torn down first, so its pooled objects and linked roles
                // are released before the building role itself is freed.
                freeTowerBean(role.tower.towerBean);
                role.free();
            }
            
            
            // Lists are emptied, then set to null, so this instance can't be refilled afterwards.
            _armyList.Clear(); 
            _deadList.Clear();
            _buildingList.Clear();
            _attackerList.Clear();
            _landmineList.Clear();
            _armyList = null;
            _deadList = null;
            _buildingList = null;
            _attackerList= null;
            _landmineList= null;
            _timer.stop();
      
        }

        /// <summary>
        /// Clear this instance.
        /// </summary>
        public void clear()
        {
            // Frees every role like free() does but keeps the lists, the timer and the _start
            // flag, so the control can be filled again without calling init.
            int len = _attackerList.Count, i=0;
            Role role =null;
            for(i =0;i< len;i++)
            {
                role = _attackerList[i];
                if(role ==null)
                {
                    continue;
                }
                role.free();
            }
            len = _armyList.Count;
            for(i =0;i< len;i++)
            {
                role = _armyList[i];
                if(role ==null)
                {
                    continue;
                }
                role.free();
            }
            len = _landmineList.Count;
            for(i =0;i< len;i++)
            {
                role = _landmineList[i];
                if(role ==null)
                {
                    continue;
                }
                role.free();
            }
            for(i =0;i< _deadList.Count;i++)
            {
                role = _deadList[i];
                if(role ==null)
                {
                    continue;
                }
                role.free();
            }
            len = _buildingList.Count;
            for(i =0;i< len;i++)
            {
                role = _buildingList[i];
                if(role ==null)
                {
                    continue;
                }

                // Unlike free(), this checks that the building has a tower and a bean before
                // tearing the bean down.
                if(role.tower!=null && role.tower.towerBean!=null)
                {
                    freeTowerBean(role.tower.towerBean);
                }

                role.free();
            }
            
            // Empties the lists but keeps the list objects; anyone holding landmineList still sees
            // the same, now empty, list.
            _armyList.Clear(); 
            _deadList.Clear();
            _buildingList.Clear();
            _attackerList.Clear();
            _landmineList.Clear();
        }
    }
}
