using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using VelteLix;
using Xunit;

namespace Game.Tests
{
    public class BattleTests : Engine
    {
        private GlobalPlayerInfo playerInfo;
        private bool initialized;

        public BattleTests()
        {
            Relaunch();
        }

        // What a new start of the app clears: the save, the texts and the game's singletons (the
        // frame tick with its timers, the pools, the talk, guide, task and damage managers).
        private static void Relaunch()
        {
            EngineLoop.Reset();
            ClearStatic(typeof(PlayerStoreData), "m_StoredData");
            ClearStatic(typeof(StaticGameScripts), "allSceneScripts");
            ClearStatic(typeof(Tick), "_instance");
            ClearStatic(typeof(EventDispatcher), "_needDispatchEvent");
            ClearStatic(typeof(GamePool), "_instance");
            ClearStatic(typeof(SceneTalkManager), "_instance");
            ClearStatic(typeof(RoleTalkManager), "_instance");
            ClearStatic(typeof(GuideManager), "_instance");
            ClearStatic(typeof(TaskModule), "m_TaskModule");
            ClearStatic(typeof(DamageManager), "_instance");
            ClearStatic(typeof(BulletCombineManager), "_instance");
            ClearStatic(typeof(TouchControl), "_instance");
            GameData.overlayPanelGUI = null;
            GameData.moneyPurchasePanel = null;
            GameData.zombieBattleCamera = null;
        }

        private static void ClearStatic(Type type, string field)
        {
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        // A scene object as the scene file holds it: it keeps its name and wakes once made.
        private static GameObject Spawn(string path)
        {
            GameObject prefab = Resources.Load(path, typeof(GameObject)) as GameObject;
            prefab.SetActive(false);
            GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
            prefab.SetActive(true);
            go.name = prefab.name;
            return go;
        }

        // The start objects kept from the first scene on (GlobalData with the frame tick, and the
        // camera shake root that the battle camera hangs on), then the level's scene with the
        // objects that the battle's scripts find by name or tag. Runs until the level's setup is
        // done and the mode's controller is on.
        private BattleSceneManager StartBattle(int mapID)
        {
            string sceneName = StaticGameData.SceneDatas[mapID / 100 - 1].sceneName;
            EngineLoop.SceneLoadRequested += delegate(string scene)
            {
                List<GameObject> roots = new List<GameObject>();
                if (scene == "SelectLevel")
                {
                    GameObject global = Spawn("scene/GlobalData");
                    GameObject shake = Spawn("scene/ShakeCamera");
                    shake.transform.parent = global.transform;
                    roots.Add(shake);
                    roots.Add(global);
                }
                else if (scene == sceneName)
                {
                    foreach (string name in new string[] { "Ground", "ZombieSpawner", "BattleSceneManager" })
                    {
                        roots.Add(Spawn("scene/" + scene + "/" + name));
                    }
                    // The scene's hook for the end of the level's setup.
                    roots[2].GetComponent<BattleSceneManager>().OnInitializeFinished += delegate { initialized = true; };
                }
                foreach (GameObject root in roots)
                {
                    root.SetActive(true);
                }
            };
            EngineLoop.StartScene("SelectLevel");
            EngineLoop.Frame();
            playerInfo = GlobalPlayerInfo.Instance;
            playerInfo.currentMapID = mapID;
            PlayerStoreData.Instance.UnlockMap(mapID);
            // The battle tutorial (guide 0) was played in an earlier battle.
            PlayerStoreData.Instance.RunGuide((int)GuideIdentifier.BattlePlayOperation);
            Application.LoadLevel(sceneName);
            Assert.True(RunUntil(() => initialized, 300), string.Join("\n", Debug.lines));
            Assert.True(RunUntil(() => Logged("OnBeforeStartGame End"), 900), string.Join("\n", Debug.lines));
            return GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>();
        }

        // A zombie out of the ground and after the player.
        private static GameObject HuntingZombie(BattleSceneManager battle)
        {
            foreach (GameObject zombie in battle.spawnManager.aliveZombies)
            {
                ZombieState state = zombie.GetComponent<ZombieAIStateController>().CurrentState;
                if (state == ZombieState.Chasing || state == ZombieState.Attacking)
                {
                    return zombie;
                }
            }
            return null;
        }

        private static Bullet FlyingBullet(GameObject player)
        {
            foreach (GameObject bullet in player.GetComponent<Weapon>().handGun.bulletInstanceList)
            {
                if (bullet.activeSelf)
                {
                    return bullet.GetComponent<Bullet>();
                }
            }
            return null;
        }

        [Fact]
        public void BulletHitLowersZombieLifeByTheGunsDamage()
        {
            BattleSceneManager battle = StartBattle(101);
            GameObject zombie = null;
            Assert.True(RunUntil(() => (zombie = HuntingZombie(battle)) != null));
            EnemyStatus status = zombie.GetComponent<EnemyStatus>();
            float life = status.currentHealth;
            Assert.Equal(status.MaxHP, life);

            // The fire button: the player turns to the nearest zombie and the pistol fires.
            Camera.mainCamera.GetComponent<BattleSceneNGUI>().OnFirePress();
            Bullet bullet = null;
            Assert.True(RunUntil(() => (bullet = FlyingBullet(battle.player)) != null, 60));
            CharacterStatus hero = battle.player.GetComponent<CharacterStatus>();
            WeaponData pistol = StaticGameData.GetWeaponData(71);
            float gunDamage = pistol.dmg[0] + hero.Atk * pistol.atkRate[0];
            float dmg = bullet.bulletInfo.dmg;
            Assert.True(Mathf.Approximately(dmg, gunDamage) || Mathf.Approximately(dmg, gunDamage * hero.CritRate), "bullet damage " + dmg);

            // Physics sends no trigger messages: the hit is sent as the bullet's collider would.
            int kills = TaskModule.Instance.SceneKills;
            bullet.SendMessage("OnTriggerEnter", zombie.collider);
            Assert.True(RunUntil(() => status.currentHealth < life, 30));
            Assert.Equal(life - dmg, status.currentHealth, 3);
            // A level-1 zombie has less life than one shot takes: it dies and counts as a kill.
            Assert.False(status.alive);
            Assert.Equal(kills + 1, TaskModule.Instance.SceneKills);
        }
    }
}
