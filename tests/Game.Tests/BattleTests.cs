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
        // frame tick with its timers and batches, the pools, the talk, guide, task, damage and
        // path managers, the floating texts).
        private static void Relaunch()
        {
            EngineLoop.Reset();
            SetStatic(typeof(PlayerStoreData), "m_StoredData");
            SetStatic(typeof(StaticGameScripts), "allSceneScripts");
            SetStatic(typeof(Tick), "_instance");
            SetStatic(typeof(EventDispatcher), "_needDispatchEvent");
            SetStatic(typeof(GamePool), "_instance");
            SetStatic(typeof(SceneTalkManager), "_instance");
            SetStatic(typeof(RoleTalkManager), "_instance");
            SetStatic(typeof(GuideManager), "_instance");
            SetStatic(typeof(TaskModule), "m_TaskModule");
            SetStatic(typeof(AchieveModule), "m_AchieveModule");
            SetStatic(typeof(DailyTaskModule), "m_DailyTaskModule");
            SetStatic(typeof(Counter), "iSceneId");
            SetStatic(typeof(BatchManager), "_instance");
            SetStatic(typeof(AStarManager), "_instance");
            UITextEffectPlayer.playerList.Clear();
            ChatCloud2DEffectPlayer.playerList.Clear();
            SetStatic(typeof(DamageManager), "_instance");
            SetStatic(typeof(BulletCombineManager), "_instance");
            SetStatic(typeof(TouchControl), "_instance");
            GameData.overlayPanelGUI = null;
            GameData.moneyPurchasePanel = null;
            GameData.zombieBattleCamera = null;
        }

        // Another player on this device: a new start of the app with a save folder of its own.
        private void NewPlayer()
        {
            Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(Application.persistentDataPath);
            Relaunch();
            initialized = false;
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

        // The start objects kept from the first scene on (GlobalData with the frame tick, the
        // camera shake root that the battle camera hangs on, the holder of floating texts), then the level's scene with the
        // objects that the battle's scripts find by name or tag. Runs until the level's setup is
        // done.
        private BattleSceneManager EnterBattle(int mapID, GameMode mode = GameMode.SingleMission)
        {
            string sceneName = StaticGameData.SceneDatas[Math.Min(mapID / 100, StaticGameData.SceneDatas.Count) - 1].sceneName;
            EngineLoop.SceneLoadRequested += delegate(string scene)
            {
                List<GameObject> roots = new List<GameObject>();
                if (scene == "SelectLevel" && GlobalPlayerInfo.Instance == null)
                {
                    GameObject global = Spawn("scene/GlobalData");
                    foreach (string name in new string[] { "ShakeCamera", "Anchor3D" })
                    {
                        GameObject kept = Spawn("scene/" + name);
                        kept.transform.parent = global.transform;
                        roots.Add(kept);
                    }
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
            playerInfo.currentGameMode = mode;
            PlayerStoreData.Instance.UnlockMap(mapID);
            Application.LoadLevel(sceneName);
            Assert.True(RunUntil(() => initialized, 300), string.Join("\n", Debug.lines));
            return GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>();
        }

        // The level started, as a player who played the battle tutorial (guide 0) in an earlier
        // battle: runs until the mode's spawner is on.
        private BattleSceneManager StartBattle(int mapID, GameMode mode = GameMode.SingleMission)
        {
            BattleSceneManager battle = EnterBattle(mapID, mode);
            PlayerStoreData.Instance.RunGuide((int)GuideIdentifier.BattlePlayOperation);
            // After the intro the mode's spawner starts.
            Assert.True(RunUntil(() => battle.waveSpawner != null || battle.endlessSpawner != null || battle.continuousSpawner != null
                || battle.attackSpawner != null || battle.bossSpawner != null, 900), string.Join("\n", Debug.lines));
            // The zombies' blows land: a hero with life enough to wait out any level's time.
            battle.player.GetComponent<CharacterStatus>().SetMaxHP(1000000);
            return battle;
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

        // Runs the battle as a player who reads each tip board the tutorials show (the game is
        // paused for it) and closes it.
        private static bool Play(Func<bool> done, int maxFrames = 300)
        {
            for (int i = 0; i < maxFrames && !done(); i++)
            {
                if (GuideUI.Instance != null && GuideUI.Instance.IsShowingBoard && Time.timeScale == 0)
                {
                    GUI.Click(GuideUI.Instance.continueText);
                }
                EngineLoop.Frame();
            }
            return done();
        }

        // Shoots a zombie as the damage manager hands on a bullet's hit.
        private static void Shoot(GameObject zombie, GameObject shooter, float dmg)
        {
            BulletInfo shot = new BulletInfo();
            shot.dmg = dmg;
            shot.shooter = shooter;
            shot.direction = -zombie.transform.forward;
            zombie.SendMessage("ApplyDamage", shot);
        }

        private static int Count(WaveInfo wave)
        {
            int count = 0;
            foreach (WaveZombie zombie in wave.zombieList)
            {
                count += zombie.num;
            }
            return count;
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
            // A zombie after the player comes within the pistol's reach.
            GameObject zombie = null;
            Assert.True(RunUntil(() => (zombie = HuntingZombie(battle)) != null
                && Vector3.Distance(zombie.transform.position, battle.player.transform.position) < 8));
            List<EnemyStatus> zombies = battle.spawnManager.aliveZombies.ConvertAll(z => z.GetComponent<EnemyStatus>());
            Assert.All(zombies, z => Assert.Equal(z.MaxHP, z.currentHealth));

            // The fire button: the player turns to the nearest zombie and the pistol fires once.
            BattleSceneNGUI ui = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
            ui.OnFirePress();
            Bullet bullet = null;
            Assert.True(RunUntil(() => (bullet = FlyingBullet(battle.player)) != null, 60));
            ui.OnFireRelease();
            CharacterStatus hero = battle.player.GetComponent<CharacterStatus>();
            WeaponData pistol = StaticGameData.GetWeaponData(71);
            float gunDamage = pistol.dmg[0] + hero.Atk * pistol.atkRate[0];
            float dmg = bullet.bulletInfo.dmg;
            Assert.True(Mathf.Approximately(dmg, gunDamage) || Mathf.Approximately(dmg, gunDamage * hero.CritRate), "bullet damage " + dmg);

            // The shot reaches the zombie's body.
            int kills = TaskModule.Instance.SceneKills;
            EnemyStatus status = null;
            Assert.True(RunUntil(() => (status = zombies.Find(z => z.currentHealth < z.MaxHP)) != null, 30));
            Assert.Equal(status.MaxHP - dmg, status.currentHealth, 3);
            // A level-1 zombie has less life than one shot takes: it dies and counts as a kill.
            Assert.False(status.alive);
            Assert.Equal(kills + 1, TaskModule.Instance.SceneKills);
        }

        [Fact]
        public void PickingUpGoldOrAHealPackAddsIt()
        {
            BattleSceneManager battle = StartBattle(101);
            GameObject player = battle.player;
            CharacterStatus hero = player.GetComponent<CharacterStatus>();

            // Gold as a dead zombie or a kill streak drops it: coins of 10 out of the pool, picked up
            // as the player walks over them.
            int gold = PlayerStoreData.Instance.Gold;
            int collected = hero.CollectedGold;
            CommonFunction.DropGold("gold_1", player.transform.position + new Vector3(4, 0, 0), 30, 10);
            GameObject[] coins = FindTag.instance.finds("Gold", false);
            Assert.Equal(3, coins.Length);
            foreach (GameObject coin in coins)
            {
                player.transform.position = new Vector3(coin.transform.position.x, player.transform.position.y, coin.transform.position.z);
                EngineLoop.Frame();
                Assert.False(coin.activeSelf);
            }
            Assert.Equal(gold + 30, PlayerStoreData.Instance.Gold);
            Assert.Equal(collected + 30, hero.CollectedGold);

            // A zombie's blow, as its attack sends it, then a heal pack as a dead zombie drops it.
            GameObject zombie = null;
            Assert.True(RunUntil(() => (zombie = HuntingZombie(battle)) != null));
            player.SendMessage("ApplyDamage", new BuffDmgInfo(150, 0, zombie, DamageType.Other, 0));
            int hurt = hero.CurrentHp;
            Assert.True(hurt < hero.MaxHp - 100);
            GameObject pack = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Item/DropItem_2102"), player.transform.position + new Vector3(0, 0.2f, 4), Quaternion.identity);
            int addHp = pack.GetComponent<HealPackItem>().addHp;
            EngineLoop.Frame();
            Assert.Equal(hurt, hero.CurrentHp);
            player.transform.position = pack.transform.position - new Vector3(0, 0.2f, 0);
            EngineLoop.Frame();
            Assert.Equal(hurt + addHp, hero.CurrentHp);
            Assert.True(pack == null);
        }

        [Fact]
        public void SpecialSkillCostsItsItemAndEndsAfterItsDuration()
        {
            PlayerStoreData.Instance.BuyItem(PlayerItemSkill.RagePotionID, 1);
            PlayerStoreData.Instance.itemPackage[0] = PlayerItemSkill.RagePotionID;
            // The lure, sold for diamonds, none in stock.
            PlayerStoreData.Instance.itemPackage[1] = PlayerItemSkill.DecoyID;
            BattleSceneManager battle = StartBattle(101);
            Weapon weapon = battle.player.GetComponent<Weapon>();
            ItemButton button = null;
            ItemButton lure = null;
            foreach (ItemButton b in Camera.mainCamera.GetComponent<BattleSceneNGUI>().mainPanel.GetComponentsInChildren<ItemButton>())
            {
                if (b.itemSkillID == PlayerItemSkill.RagePotionID)
                {
                    button = b;
                }
                if (b.itemSkillID == PlayerItemSkill.DecoyID)
                {
                    lure = b;
                }
            }
            Assert.Equal(1, button.Number);

            Assert.True(UICamera.Click(button.gameObject));
            ItemSkillBase skill = battle.player.GetComponent<SpecialSkillsController>().GetItemSkill(PlayerItemSkill.RagePotionID);
            Assert.True(skill.Active);
            Assert.Equal(0, PlayerStoreData.Instance.GetItemNum(PlayerItemSkill.RagePotionID));
            Assert.Equal(0, button.Number);
            Assert.Equal(PlayerItemSkill.DmgUpPer, weapon.buffAttribute.dmgPerBulletPer, 3);

            // Ends after the item's duration (15 s of play), taking its damage bonus with it.
            float duration = StaticGameData.GetItem(PlayerItemSkill.RagePotionID).Duration;
            EngineLoop.Run((int)((duration - 1) / EngineLoop.TimeStep));
            Assert.True(skill.Active);
            Assert.True(RunUntil(() => !skill.Active, (int)(2 / EngineLoop.TimeStep)));
            Assert.Equal(0, weapon.buffAttribute.dmgPerBulletPer, 3);
            Assert.True(skill.Avaliable);

            // An item out of stock with too few diamonds to buy it: the not-enough panel stops the
            // battle, and closing it goes on with it.
            PlayerStoreData.Instance.Diamond = 0;
            Assert.True(UICamera.Click(lure.gameObject));
            GameObject panel = GameObject.Find("NotEnoughTokenPanel(Clone)");
            Assert.Equal(StaticGameScripts.GetSceneScript("Shop").GetScript("NoDiamond"), panel.GetComponent<NotEnoughTokenPanel>().NotTokenStr.text);
            Assert.Equal(0f, Time.timeScale);
            Assert.True(UICamera.Click(GameObjectUtil.findChild(panel, "btnClose")));
            EngineLoop.Frame();
            Assert.True(panel == null);
            Assert.Equal(1f, Time.timeScale);
        }

        // A zombie's blow that kills the player.
        private static void KillPlayerOutright(BattleSceneManager battle)
        {
            GameObject zombie = null;
            Assert.True(RunUntil(() => (zombie = HuntingZombie(battle)) != null));
            battle.player.SendMessage("ApplyDamage", new BuffDmgInfo(1E9f, 0, zombie, DamageType.Other, 0));
        }

        // Kills the player with a blow from a zombie, and waits for the death panel.
        private static OverlayPanelGUI KillPlayer(BattleSceneManager battle)
        {
            KillPlayerOutright(battle);
            OverlayPanelGUI overlay = Camera.mainCamera.GetComponent<OverlayPanelGUI>();
            Assert.True(RunUntil(() => overlay.enabled && overlay.CurrentPanel == PanelType.Dead, 120));
            Assert.Equal(0f, Time.timeScale);
            return overlay;
        }

        [Fact]
        public void DeathRevivesWithEnoughDiamondsAndOffersThePurchaseWithTooFew()
        {
            BattleSceneManager battle = StartBattle(101);
            CharacterStatus hero = battle.player.GetComponent<CharacterStatus>();
            OverlayPanelGUI overlay = KillPlayer(battle);
            string again = StaticGameScripts.GetSceneScript("Balance").GetScript("Again");

            // Too few diamonds: the diamond shop opens, the player stays dead.
            PlayerStoreData.Instance.Diamond = CsConst.ResurrectionDiamond - 1;
            GUI.Click(again);
            EngineLoop.Frame();
            MoneyPurchasePanel purchase = Camera.mainCamera.GetComponent<MoneyPurchasePanel>();
            Assert.True(purchase.enabled);
            Assert.False(hero.alive);
            Assert.Equal(CsConst.ResurrectionDiamond - 1, PlayerStoreData.Instance.Diamond);

            // Enough diamonds: they are paid and the player lives again with full life.
            purchase.enabled = false;
            PlayerStoreData.Instance.Diamond = 100;
            GUI.Click(again);
            EngineLoop.Frame();
            Assert.False(overlay.enabled);
            Assert.True(hero.alive);
            Assert.Equal(hero.MaxHp, hero.CurrentHp);
            Assert.Equal(100 - CsConst.ResurrectionDiamond, PlayerStoreData.Instance.Diamond);
            Assert.Equal(1f, Time.timeScale);
        }

        // All the experience earned so far: the levels passed and the experience into this one.
        private static int TotalExp()
        {
            int total = PlayerStoreData.Instance.Exp;
            for (int level = 1; level < PlayerStoreData.Instance.Level; level++)
            {
                total += StaticGameData.GetLevelExp(level);
            }
            return total;
        }

        [Fact]
        public void WonLevelAddsTheMapsGoldAndExperienceUnlocksTheNextMapAndSaves()
        {
            BattleSceneManager battle = StartBattle(101);
            MapData map = StaticGameData.GetMapData(101);
            int gold = PlayerStoreData.Instance.Gold;
            int pickedBefore = battle.player.GetComponent<CharacterStatus>().CollectedGold;
            int exp = TotalExp();
            Assert.False(PlayerStoreData.Instance.IsMapAccessable(102));

            // Every zombie of every wave is shot down once out of the ground, as the damage manager
            // hands on the hits.
            BulletInfo shot = new BulletInfo();
            shot.dmg = 1000;
            shot.shooter = battle.player;
            shot.direction = Vector3.forward;
            int killExp = 0;
            Assert.True(Play(delegate
            {
                foreach (GameObject zombie in battle.spawnManager.aliveZombies.ToArray())
                {
                    EnemyStatus status = zombie.GetComponent<EnemyStatus>();
                    if (status.currentHealth > 0 && zombie.GetComponent<ZombieAIStateController>().CurrentState != ZombieState.Birthing)
                    {
                        killExp += status.Exp;
                        zombie.SendMessage("ApplyDamage", shot);
                    }
                }
                return PlayerStoreData.Instance.maxFinishedMapID == 101;
            }, 3000), string.Join("\n", Debug.lines.FindAll(l => !l.StartsWith("OnCreateZombie"))));

            // The balance: the map's reward, on top of what the kills, the map's challenges met
            // and the gold picked up brought.
            OverlayPanelGUI overlay = Camera.mainCamera.GetComponent<OverlayPanelGUI>();
            Assert.True(overlay.enabled);
            Assert.Equal(PanelType.Balance, overlay.CurrentPanel);
            int taskGold = 0;
            int taskExp = 0;
            for (int i = 0; i < overlay.playertaskData.Count; i++)
            {
                if (overlay.playertaskData[i].State == TaskState.Finished)
                {
                    taskGold += overlay.missionData[i].GainGold;
                    taskExp += overlay.missionData[i].GainExp;
                }
            }
            // The win gathered the coins still on the ground.
            Assert.Empty(FindTag.instance.finds("Gold", false));
            int pickedUp = battle.player.GetComponent<CharacterStatus>().CollectedGold - pickedBefore;
            Assert.Equal(gold + pickedUp + taskGold + map.GainMoney, PlayerStoreData.Instance.Gold);
            Assert.Equal(exp + killExp + taskExp + map.GainExp, TotalExp());
            Assert.True(PlayerStoreData.Instance.IsMapAccessable(102));

            // The save holds it all after a new start of the app.
            int savedGold = PlayerStoreData.Instance.Gold;
            int savedExp = TotalExp();
            SetStatic(typeof(PlayerStoreData), "m_StoredData");
            Assert.Equal(savedGold, PlayerStoreData.Instance.Gold);
            Assert.Equal(savedExp, TotalExp());
            Assert.Equal(101, PlayerStoreData.Instance.maxFinishedMapID);
            Assert.True(PlayerStoreData.Instance.IsMapAccessable(102));
        }

        [Fact]
        public void WaveSpawnsItsZombiesFromTheTableAndTheNextStartsWhenItIsKilled()
        {
            BattleSceneManager battle = StartBattle(101);
            ZombieWaveSpawn waves = battle.waveSpawner;
            ZombieSpawnManager spawnManager = battle.spawnManager;
            List<WaveInfo> table = spawnManager.waveData.zombieWaves;
            Assert.Equal(0, waves.currentWaveIndex);
            Assert.True(Play(() => !waves.spawning));
            Assert.Equal(Count(table[0]), spawnManager.aliveZombies.Count);
            foreach (GameObject zombie in spawnManager.aliveZombies)
            {
                Assert.Contains(table[0].zombieList, z => z.zombieID == zombie.GetComponent<EnemyStatus>().data.MonsterID);
            }

            // The next wave waits until the first is shot down to the spawner's minimum.
            int toKill = Count(table[0]) - waves.minExistZombieNum;
            for (int i = 0; i < toKill; i++)
            {
                Assert.Equal(0, waves.currentWaveIndex);
                GameObject zombie = null;
                Assert.True(Play(() => (zombie = HuntingZombie(battle)) != null));
                Shoot(zombie, battle.player, 1000);
            }
            // (a dead zombie leaves the living once it has sunk into the ground)
            Assert.True(Play(() => waves.currentWaveIndex == 1, 300));
            // The second wave comes out as the map has room for it (one is shot whenever the map is
            // full, never so many that a third wave could start).
            Assert.True(Play(delegate
            {
                if (battle.spawnManager.CurrentAliveZombieNum >= waves.maxExistZombieNum && HuntingZombie(battle) != null)
                {
                    Shoot(HuntingZombie(battle), battle.player, 1000);
                }
                return !waves.spawning;
            }, 900));
            int living = spawnManager.aliveZombies.FindAll(z => z.GetComponent<EnemyStatus>().alive).Count;
            Assert.Equal(Count(table[0]) + Count(table[1]), TaskModule.Instance.SceneKills + living);
        }

        [Fact]
        public void ZombieIsBornChasesAttacksInRangeAndDiesAtZeroLife()
        {
            BattleSceneManager battle = StartBattle(101);
            GameObject player = battle.player;
            CharacterStatus hero = player.GetComponent<CharacterStatus>();
            GameObject zombie = battle.spawnManager.aliveZombies[0];
            ZombieAIStateController ai = zombie.GetComponent<ZombieAIStateController>();
            EnemyStatus status = zombie.GetComponent<EnemyStatus>();

            // Out of the pool into birth, then after the player until in reach, then the attack.
            List<ZombieState> states = new List<ZombieState> { ai.CurrentState };
            Assert.True(Play(delegate
            {
                if (states[states.Count - 1] != ai.CurrentState)
                {
                    states.Add(ai.CurrentState);
                }
                return ai.CurrentState == ZombieState.Attacking;
            }, 600));
            Assert.Equal(ZombieState.Birthing, states[0]);
            Assert.True(states.IndexOf(ZombieState.Chasing) > 0, string.Join(" ", states));
            Assert.True(Vector3.Distance(zombie.transform.position, player.transform.position) < status.data.AtkRange + 0.5f);

            // The blow: the attack's hit box is on for part of the swing, and the player it touches
            // takes the zombie's attack (the other zombies shot down first, so that it is the only blow).
            foreach (GameObject other in battle.spawnManager.aliveZombies.ToArray())
            {
                if (other != zombie)
                {
                    Shoot(other, player, 1000000);
                }
            }
            ZombieAttackFX blow = zombie.GetComponentInChildren<ZombieAttackFX>();
            Assert.True(Play(() => blow.enabled, 90));
            int hp = hero.CurrentHp;
            EngineLoop.Frame();
            Assert.Equal(hp - (int)Mathf.Ceil(status.AtkDmg * (100 - hero.Def) * 0.01f), hero.CurrentHp);

            // At zero life it dies and sinks; back in the pool, the next wave's spawn takes it at once
            // and it is born again with its body hittable, still where it was born.
            Shoot(zombie, player, status.currentHealth);
            Assert.Equal(0f, status.currentHealth);
            Assert.True(ai.CurrentState == ZombieState.Dying || ai.CurrentState == ZombieState.DieBlasting);
            Assert.False(zombie.collider.enabled);
            Assert.True(Play(() => ai.CurrentState == ZombieState.Birthing, 300));
            Assert.True(zombie.activeSelf && zombie.collider.enabled && ai.motionController.enabled && zombie.GetComponentInChildren<SkinnedMeshRenderer>().enabled);
            Vector3 born = zombie.transform.position;
            EngineLoop.Frame();
            Assert.Equal(born, zombie.transform.position);
        }

        [Fact]
        public void MapFailsAfterItsMaximumTime()
        {
            BattleSceneManager battle = StartBattle(101);
            OverlayPanelGUI overlay = Camera.mainCamera.GetComponent<OverlayPanelGUI>();
            EngineLoop.Run((int)((VelteLix.GameConstants.GameMaxTime - 2) / EngineLoop.TimeStep));
            Assert.False(overlay.enabled);
            Assert.True(Play(() => overlay.enabled && overlay.CurrentPanel == PanelType.Balance, 300));
            Assert.False(playerInfo.lastMissionSuccess);
            // The balance tells of the failure, without the map's reward.
            EngineLoop.Frame();
            TextScript balance = StaticGameScripts.GetSceneScript("Balance");
            Assert.Contains(balance.GetScript("Failed"), GUI.drawn);
            Assert.DoesNotContain(balance.GetScript("Complete"), GUI.drawn);
            Assert.DoesNotContain(StaticGameData.GetMapData(101).GainMoney.ToString(), GUI.drawn);
            Assert.Equal(0, PlayerStoreData.Instance.maxFinishedMapID);
            Assert.False(PlayerStoreData.Instance.IsMapAccessable(102));
            Assert.Equal(0f, Time.timeScale);
        }

        private static bool Finished()
        {
            OverlayPanelGUI overlay = Camera.mainCamera.GetComponent<OverlayPanelGUI>();
            return overlay.enabled && overlay.CurrentPanel == PanelType.Balance;
        }

        // The level's balance shows a win: the map is done and the next one open.
        private void AssertWon(int mapID)
        {
            Assert.True(Finished());
            Assert.True(playerInfo.lastMissionSuccess);
            Assert.Equal(mapID, PlayerStoreData.Instance.maxFinishedMapID);
            if (mapID % 100 < StaticGameData.SceneDatas[mapID / 100 - 1].maps.Count)
            {
                Assert.True(PlayerStoreData.Instance.IsMapAccessable(mapID + 1));
            }
        }

        // The level ended as lost: no win is recorded and the next map stays shut.
        private void AssertLost(int mapID)
        {
            Assert.False(playerInfo.lastMissionSuccess);
            Assert.True(PlayerStoreData.Instance.maxFinishedMapID < mapID);
            if (mapID % 100 < StaticGameData.SceneDatas[mapID / 100 - 1].maps.Count)
            {
                Assert.False(PlayerStoreData.Instance.IsMapAccessable(mapID + 1));
            }
        }

        private static int Frames(float seconds)
        {
            return (int)(seconds / EngineLoop.TimeStep);
        }

        // The player dies and gives up: the level is left without a result.
        private void DieAndGiveUp(BattleSceneManager battle, int mapID)
        {
            KillPlayer(battle);
            GUI.Click(StaticGameScripts.GetSceneScript("Balance").GetScript("Giveup"));
            EngineLoop.Frame();
            Assert.False(Camera.mainCamera.GetComponent<OverlayPanelGUI>().enabled);
            Assert.False(battle.player.GetComponent<PadInput>().enabled);
            AssertLost(mapID);
        }

        [Fact]
        public void SurvivalModeIsWonByLastingItsTimeAndLostByDeath()
        {
            BattleSceneManager battle = StartBattle(102);
            SurvivalModeController survival = battle.GetComponent<SurvivalModeController>();
            Assert.True(survival.enabled);
            // Zombies keep coming, and turn mad late in the time.
            EngineLoop.Run(Frames(survival.madTimeInSec + 1));
            Assert.True(battle.spawnManager.spawnMadZombie);
            Assert.True(battle.spawnManager.CurrentAliveZombieNum > 0);
            Assert.False(Finished());
            Assert.True(Play(Finished, Frames(survival.timeInSec - survival.madTimeInSec + 8)));
            AssertWon(102);

            NewPlayer();
            DieAndGiveUp(StartBattle(102), 102);
        }

        [Fact]
        public void EscapeModeIsWonAtTheWayOutAndLostAtTheTimeOut()
        {
            BattleSceneManager battle = StartBattle(103);
            EscapeModeController escape = battle.GetComponent<EscapeModeController>();
            Assert.True(escape.enabled);
            GameObject way = GameObject.Find("WayPoint1");
            GameObject exit = GameObject.Find("Destination");
            // The player walks to the waypoint and then to the way out.
            foreach (GameObject target in new GameObject[] { way, exit })
            {
                battle.player.transform.position = target.transform.position;
                EngineLoop.Frame();
            }
            Assert.True(Play(Finished, Frames(10)));
            AssertWon(103);

            NewPlayer();
            battle = StartBattle(103);
            escape = battle.GetComponent<EscapeModeController>();
            EngineLoop.Run(Frames(escape.timeInSec - 1));
            Assert.False(Finished());
            Assert.True(Play(Finished, Frames(6)));
            AssertLost(103);
        }

        [Fact]
        public void DefendModeIsWonByHoldingItsTimeAndLostWithTheTurret()
        {
            BattleSceneManager battle = StartBattle(104);
            DefendModeController defend = battle.GetComponent<DefendModeController>();
            Assert.True(defend.enabled);
            // The player shoots down each zombie that reaches the turret.
            Assert.True(Play(delegate
            {
                foreach (GameObject zombie in battle.spawnManager.aliveZombies.FindAll(z => z.GetComponent<ZombieAIStateController>().CurrentState == ZombieState.Attacking))
                {
                    Shoot(zombie, battle.player, 1000000);
                }
                return Finished();
            }, Frames(defend.defendTime + 8)));
            AssertWon(104);

            NewPlayer();
            battle = StartBattle(104);
            DefendTurret turret = GameObject.Find("DefendTurret").GetComponent<DefendTurret>();
            // With the player far off, the zombies go for the turret and stop with its base in their
            // reach (more than 2 from its centre); there a blow's box touches the turret's through the
            // physics step (the other zombies shot down first, so that it is the only blow).
            battle.player.transform.position = new Vector3(40, 0, 0);
            GameObject zombie = null;
            Assert.True(Play(() => (zombie = battle.spawnManager.aliveZombies.Find(z => z.GetComponent<ZombieAIStateController>().CurrentState == ZombieState.Attacking
                && Vector3.Distance(z.transform.position, turret.transform.position) > 2)) != null, 900));
            foreach (GameObject other in battle.spawnManager.aliveZombies.ToArray())
            {
                if (other != zombie)
                {
                    Shoot(other, battle.player, 1000000);
                }
            }
            ZombieAttackFX blow = zombie.GetComponentInChildren<ZombieAttackFX>();
            int atk = zombie.GetComponent<EnemyStatus>().AtkDmg;
            Assert.True(Play(() => blow.enabled, 90));
            float life = turret.Life;
            EngineLoop.Frame();
            Assert.Equal(life - atk, turret.Life);
            // The zombies' blows, as their attacks send them, until the turret breaks.
            while (turret.Life > 0)
            {
                turret.SendMessage("ApplyDamage", new BuffDmgInfo(atk, 0, zombie, DamageType.Other, 0));
            }
            Assert.False(turret.turretCurrState);
            Assert.True(Play(Finished, Frames(6)));
            AssertLost(104);
        }

        [Fact]
        public void CollectModeIsWonWithTheSuppliesStoredAndLostAtTheTimeOut()
        {
            BattleSceneManager battle = StartBattle(105);
            CollectAreaTrigger area = battle.GetComponent<CollectModeController>().gatherArea;
            GameObject player = battle.player;
            CharacterStatus hero = player.GetComponent<CharacterStatus>();
            float speed = hero.MSpeed;
            // Each supply: fetched at the lit point (carrying it slows the player down) and brought
            // to the store area.
            for (int i = 0; i < area.TotalNeedCollectNum; i++)
            {
                CollectPointTrigger point = area.CurrentCollectPoint;
                Assert.True(point.Activate);
                player.transform.position = point.transform.position;
                EngineLoop.Frame();
                Assert.True(hero.MSpeed < speed);
                Assert.Equal(i, area.CurrentCollectNum);
                player.transform.position = area.transform.position;
                EngineLoop.Frame();
                Assert.Equal(speed, hero.MSpeed, 3);
                Assert.Equal(i + 1, area.CurrentCollectNum);
            }
            Assert.True(Play(Finished, Frames(10)));
            AssertWon(105);

            // The second chapter's collect map.
            NewPlayer();
            Assert.True(StartBattle(203).GetComponent<CollectModeController>().enabled);
            EngineLoop.Run(Frames(VelteLix.GameConstants.GameMaxTime - 1));
            Assert.False(Finished());
            Assert.True(Play(Finished, Frames(8)));
            AssertLost(203);
        }

        [Fact]
        public void ZombieBuffActsForItsTimeAndEnds()
        {
            // Map 102's zombies (level 2) outlast a few burns.
            BattleSceneManager battle = StartBattle(102);
            GameObject zombie = null;
            Assert.True(Play(() => (zombie = HuntingZombie(battle)) != null, 600));
            ZombieBuffManager buffs = zombie.GetComponent<ZombieBuffManager>();
            ZombieAIStateController ai = zombie.GetComponent<ZombieAIStateController>();
            EnemyStatus status = zombie.GetComponent<EnemyStatus>();

            // Stun, as the player's revival blast gives it (3 s): the zombie stands still.
            StunBuff stun = new StunBuff(buffs);
            stun.buffValue = 3;
            buffs.AddBuff(stun);
            Assert.True(ai.Paused);
            Vector3 at = zombie.transform.position;
            EngineLoop.Run(Frames(2.5f));
            Assert.True(ai.Paused);
            Assert.Equal(at, zombie.transform.position);
            Assert.True(RunUntil(() => !ai.Paused, Frames(1)));
            Assert.False(buffs.HasBuff(ZombieBuff.Stun));

            // Slow: half the speed for the slow's time, then the full speed again.
            float speed = status.RunSpeed;
            buffs.AddBuff(ZombieBuff.Slowdown, -0.5f);
            Assert.Equal(speed * 0.5f, status.RunSpeed, 3);
            Assert.True(RunUntil(() => !buffs.HasBuff(ZombieBuff.Mad), Frames(4)));
            Assert.Equal(speed, status.RunSpeed, 3);

            // Burning from a fire hit: the life goes on dropping while it burns, then stops.
            float life = status.currentHealth;
            zombie.SendMessage("ApplyDamage", new BuffDmgInfo(1, 2, battle.player, DamageType.Weapon, 0));
            Assert.True(buffs.HasBuff(ZombieBuff.Burning));
            float hit = status.currentHealth;
            Assert.Equal(life - 1, hit, 3);
            EngineLoop.Run(Frames(1.2f));
            Assert.True(status.currentHealth < hit);
            Assert.True(RunUntil(() => !buffs.HasBuff(ZombieBuff.Burning), Frames(3)));
            float burnt = status.currentHealth;
            Assert.True(status.alive);
            EngineLoop.Run(Frames(2));
            Assert.Equal(burnt, status.currentHealth);
        }

        [Fact]
        public void BulletAndBlastHitsOnOneZombieWithinOneDamageTickCostTheirSum()
        {
            // Map 205's zombies (level 10, no defence) outlast both rounds.
            BattleSceneManager battle = StartBattle(205);
            GameObject zombie = null;
            Assert.True(Play(() => (zombie = HuntingZombie(battle)) != null, 600));
            EnemyStatus status = zombie.GetComponent<EnemyStatus>();
            BulletInfo shot = new BulletInfo();
            shot.dmg = 10;
            shot.shooter = battle.player;
            shot.direction = -zombie.transform.forward;

            // A bullet then a rocket's blast, as they hand their hits on, and then the other way round.
            float life = status.currentHealth;
            DamageManager.instance.applyDamage(zombie, shot);
            DamageManager.instance.applyDamage(zombie, new BuffDmgInfo(15, 1, battle.player, DamageType.Other, 0));
            EngineLoop.Run(Frames(0.4f));
            Assert.Equal(life - 25, status.currentHealth, 3);

            DamageManager.instance.applyDamage(zombie, new BuffDmgInfo(15, 1, battle.player, DamageType.Other, 0));
            DamageManager.instance.applyDamage(zombie, shot);
            EngineLoop.Run(Frames(0.4f));
            Assert.Equal(life - 50, status.currentHealth, 3);
        }

        [Fact]
        public void AFrontHitOfMostOfAZombiesLifeKnocksItBack()
        {
            BattleSceneManager battle = StartBattle(101);
            GameObject zombie = null;
            Assert.True(Play(() => (zombie = HuntingZombie(battle)) != null, 600));
            EnemyStatus status = zombie.GetComponent<EnemyStatus>();
            ZombieAIStateController ai = zombie.GetComponent<ZombieAIStateController>();
            Assert.True(status.data.OnHitDmgPer < 0.9f && ai.HasState(ZombieState.HitBack));

            // Nine tenths of its full life: more than the knockback needs, though less than what is left after it.
            Assert.False(status.ApplyBulletDamage(status.currentHealth * 0.9f, -zombie.transform.forward));

            Assert.True(RunUntil(() => ai.CurrentState == ZombieState.HitBack, 5));
        }

        // The map fails at the time-out of a non-endless map.
        private void TimeOut(int mapID)
        {
            EngineLoop.Run(Frames(VelteLix.GameConstants.GameMaxTime - 1));
            Assert.False(Finished());
            Assert.True(Play(Finished, Frames(8)));
            AssertLost(mapID);
        }

        [Fact]
        public void DestroyModeIsWonWithTheBurrowsBrokenAndLostAtTheTimeOut()
        {
            BattleSceneManager battle = StartBattle(201);
            Assert.True(battle.GetComponent<DestroyModeController>().enabled);
            // Zombies crawl out of the burrows until they are shot to pieces.
            DamagableItem[] burrows = GameObject.Find("Burrow1").transform.parent.GetComponentsInChildren<DamagableItem>();
            Assert.Equal(2, burrows.Length);
            BulletInfo shot = new BulletInfo();
            shot.dmg = 50;
            shot.shooter = battle.player;
            foreach (DamagableItem burrow in burrows)
            {
                Assert.True(burrow.GetComponent<DamagableBurrow>().enabled);
                while (burrow.Life > 0)
                {
                    Assert.False(Finished());
                    burrow.SendMessage("ApplyDamage", shot);
                    EngineLoop.Frame();
                }
                Assert.False(burrow.GetComponent<DamagableBurrow>().enabled);
            }
            Assert.True(Play(Finished, Frames(10)));
            AssertWon(201);

            NewPlayer();
            StartBattle(201);
            TimeOut(201);
        }

        [Fact]
        public void GatherModeIsWonWithTheSuppliesPickedUpAndLostAtTheTimeOut()
        {
            BattleSceneManager battle = StartBattle(202);
            GatherAreaTrigger area = battle.GetComponent<GatherModeController>().gatherArea;
            GameObject player = battle.player;
            // The player goes to each lit point in turn.
            for (int i = 0; i < area.TotalNeedCollectNum; i++)
            {
                Assert.False(Finished());
                GatherPointTrigger point = area.CurrentCollectPoint;
                Assert.True(point.Activate);
                player.transform.position = point.transform.position;
                EngineLoop.Frame();
                Assert.Equal(i + 1, area.CurrentCollectNum);
            }
            Assert.True(Play(Finished, Frames(10)));
            AssertWon(202);

            NewPlayer();
            StartBattle(202);
            TimeOut(202);
        }

        [Fact]
        public void BossModeIsWonWithTheBossesDeadAndLostByDeath()
        {
            BattleSceneManager battle = StartBattle(204);
            ZombieBossSpawn bossSpawner = battle.bossSpawner;
            WaveInfo bossWave = battle.spawnManager.waveData.zombieWaves[battle.spawnManager.waveData.zombieWaves.Count - 1];
            Assert.Equal(Count(bossWave), bossSpawner.Bosses.Count);
            // The bosses are shot down one by one; minions keep coming meanwhile.
            foreach (EnemyStatus boss in bossSpawner.Bosses.ToArray())
            {
                Assert.False(Finished());
                Assert.True(Play(() => boss.GetComponent<ZombieAIStateController>().CurrentState != ZombieState.Birthing));
                Shoot(boss.gameObject, battle.player, 1000000);
                Assert.False(boss.alive);
            }
            Assert.True(Play(Finished, Frames(10)));
            AssertWon(204);

            NewPlayer();
            DieAndGiveUp(StartBattle(204), 204);
        }

        [Fact]
        public void EndlessModeRepeatsItsWavesStrongerNeverTimesOutAndEndsAtDeath()
        {
            BattleSceneManager battle = StartBattle(CsConst.EndlessModeMapiD, GameMode.EndlessChallenge);
            ZombieEndlessWaveSpawn waves = battle.endlessSpawner;
            Assert.NotNull(waves);
            int waveCount = battle.spawnManager.waveData.zombieWaves.Count;
            int level = battle.spawnManager.zombieLevel;
            // Every zombie is shot down as it comes; after the last wave the first comes again, one
            // level up.
            Assert.True(Play(delegate
            {
                GameObject zombie = HuntingZombie(battle);
                if (zombie != null)
                {
                    Shoot(zombie, battle.player, 1000000);
                }
                return waves.playedWaveCount > waveCount;
            }, Frames(600)));
            Assert.Equal(level + 1, battle.spawnManager.zombieLevel);

            // No time-out: past the maximum time of the other maps it still goes on (the hero,
            // levelled up by the kills, given life enough again).
            battle.player.GetComponent<CharacterStatus>().SetMaxHP(1000000);
            EngineLoop.Run(Frames(VelteLix.GameConstants.GameMaxTime + 10));
            Assert.False(Finished());

            // Death ends it with the balance of the points scored.
            int points = TaskModule.Instance.ScenePoints;
            Assert.True(points > 0);
            KillPlayerOutright(battle);
            Assert.True(RunUntil(Finished, Frames(5)));
            Assert.Equal(0f, Time.timeScale);
        }

        // A finger held on the battle screen at a point of its 1024 x 768 layout (from the top
        // left, as PadInput places its sticks: the left one at 113,633, the right at 906,656).
        private static void Finger(float x, float y)
        {
            Touch touch = new Touch();
            touch.position = new Vector2(x * CsGUI.XRate, Screen.height - y * CsGUI.YRate);
            Input.SetTouches(touch);
        }

        [Fact]
        public void FirstBattleTeachesTheSticksAndThePlayerMovesAndFiresFromThem()
        {
            BattleSceneManager battle = EnterBattle(101);
            GameObject player = battle.player;
            // The first battle waits for its lesson: a finger points at the left stick.
            Assert.True(RunUntil(() => GuideManager.Instance.GetGuide(GuideIdentifier.BattlePlayOperation) != null, 900));
            Assert.True(GuideUI.Instance.IsShowingFinger);
            EngineLoop.Run(Frames(3));
            Assert.Null(battle.waveSpawner);

            // A finger on the left stick, pushed right: the player walks to the screen's right,
            // the lesson ends and the battle starts.
            Vector3 at = player.transform.position;
            Finger(113 + 60, 633);
            Assert.True(RunUntil(() => GuideManager.Instance.GetGuide(GuideIdentifier.BattlePlayOperation) == null, Frames(2)));
            Input.SetTouches();
            Vector3 moved = player.transform.position - at;
            Assert.True(moved.magnitude > 0.5f && Vector3.Angle(moved, Camera.mainCamera.transform.right) < 10f, moved.ToString());
            Assert.False(PlayerStoreData.Instance.HasGuide((int)GuideIdentifier.BattlePlayOperation));
            Assert.True(RunUntil(() => battle.waveSpawner != null, Frames(2)));

            // A finger on the right stick fires the pistol, a round a touch.
            Weapon weapon = player.GetComponent<Weapon>();
            int rounds = weapon.CurrentLoaderSize;
            for (int shot = 1; shot <= 2; shot++)
            {
                Finger(906, 656 - 60);
                Assert.True(RunUntil(() => weapon.CurrentLoaderSize == rounds - shot, Frames(1)));
                Assert.NotNull(FlyingBullet(player));
                Input.SetTouches();
                EngineLoop.Run(Frames(1));
            }
        }

        [Fact]
        public void PauseButtonStopsTheBattleUntilContinuedAndExitGoesBackToTheLevelSelect()
        {
            BattleSceneManager battle = StartBattle(101);
            OverlayPanelGUI overlay = Camera.mainCamera.GetComponent<OverlayPanelGUI>();
            TextScript task = StaticGameScripts.GetSceneScript("Task");
            Assert.True(UICamera.Click("btnPause"));
            Assert.True(overlay.enabled);
            Assert.Equal(PanelType.Pause, overlay.CurrentPanel);
            Assert.Equal(0f, Time.timeScale);
            Assert.False(battle.player.GetComponent<PadInput>().enabled);
            // The battle's buttons take no taps meanwhile, and its clock stands.
            Assert.False(UICamera.Click("btnPause"));
            int played = battle.PlayedTimeInSec;
            EngineLoop.Run(Frames(3));
            Assert.Equal(played, battle.PlayedTimeInSec);

            GUI.Click(task.GetScript("Continue"));
            EngineLoop.Frame();
            Assert.False(overlay.enabled);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(battle.player.GetComponent<PadInput>().enabled);

            // The device's back key pauses too; leaving goes back to the level select, the map
            // not won.
            Input.SetKey(KeyCode.Escape, true);
            EngineLoop.Frame();
            Input.SetKey(KeyCode.Escape, false);
            EngineLoop.Frame();
            Assert.True(overlay.enabled);
            Assert.Equal(PanelType.Pause, overlay.CurrentPanel);
            GUI.Click(task.GetScript("Exit"));
            Assert.True(RunUntil(() => Application.loadedLevelName == "SelectLevel", 5));
            Assert.Equal(1f, Time.timeScale);
            AssertLost(101);
        }

        [Fact]
        public void BattleShopSellsAnItemForGoldEquipsItAndOffersGoldWhenShort()
        {
            BattleSceneManager battle = StartBattle(101);
            OverlayPanelGUI overlay = Camera.mainCamera.GetComponent<OverlayPanelGUI>();
            TextScript text = StaticGameScripts.GetSceneScript("BattleScene");
            ItemData item = StaticGameData.ItemList[0];
            Assert.Equal(0, item.BuyType);
            PlayerStoreData.Instance.Gold = item.Price;
            Assert.True(UICamera.Click("btnShop"));
            Assert.True(overlay.enabled);
            Assert.Equal(PanelType.Shop, overlay.CurrentPanel);
            Assert.Equal(0f, Time.timeScale);

            // The first card: bought for its price, then equipped into the battle's item buttons.
            int had = PlayerStoreData.Instance.GetItemNum(item.ItemID);
            GUI.Click(text.GetScript("BuyItem"));
            EngineLoop.Frame();
            Assert.Equal(had + 1, PlayerStoreData.Instance.GetItemNum(item.ItemID));
            Assert.Equal(0, PlayerStoreData.Instance.Gold);
            GUI.Click(text.GetScript("EquipItem"));
            EngineLoop.Frame();
            Assert.Contains(item.ItemID, PlayerStoreData.Instance.itemPackage);
            Assert.Contains(Camera.mainCamera.GetComponent<BattleSceneNGUI>().mainPanel.GetComponentsInChildren<ItemButton>(), b => b.itemSkillID == item.ItemID);

            // With the gold gone, buying again offers gold for sale instead.
            GUI.Click(text.GetScript("BuyItem"));
            EngineLoop.Frame();
            Assert.True(Camera.mainCamera.GetComponent<MoneyPurchasePanel>().enabled);
            Assert.Equal(had + 1, PlayerStoreData.Instance.GetItemNum(item.ItemID));
        }

        [Fact]
        public void LevelsStoryTalksAsTheLevelWakesHoldingThePlayerUntilTheTalkCloses()
        {
            BattleSceneManager battle = EnterBattle(101);
            BattleSceneNGUI ngui = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
            SceneTalkXMLBean line = ((List<SceneTalkXMLBean>)GameData.sceneTalkXMLMap.get("101"))[0];
            Assert.True(RunUntil(() => SceneTalkManager.instance.isTalking, 30));
            Assert.True(ngui.talkPanel.gameObject.activeSelf);
            Assert.Equal(line.chatMessage, ngui.rightTalkLabel.text);
            Assert.False(battle.player.GetComponent<PadInput>().enabled);
            // The talk closes after its time, and the intro goes on to the battle.
            EngineLoop.Run(Frames(line.waitTime - 0.5f));
            Assert.True(ngui.talkPanel.gameObject.activeSelf);
            Assert.True(RunUntil(() => !ngui.talkPanel.gameObject.activeSelf, Frames(1)));
            Assert.True(RunUntil(() => !SceneTalkManager.instance.isTalking, 10));
            PlayerStoreData.Instance.RunGuide((int)GuideIdentifier.BattlePlayOperation);
            Assert.True(RunUntil(() => battle.waveSpawner != null, 900));
        }

        [Fact]
        public void LowLifeTutorialStopsTheBattleOnTheHealthButtonUntilItHeals()
        {
            BattleSceneManager battle = StartBattle(101);
            CharacterStatus hero = battle.player.GetComponent<CharacterStatus>();
            GameObject zombie = null;
            Assert.True(Play(() => (zombie = HuntingZombie(battle)) != null));
            // Blows, as a zombie's attack sends them, until the life is low: the battle stops with
            // a health potion given and a finger on its button.
            while (GuideManager.Instance.GetGuide(GuideIdentifier.UseHealthBag) == null)
            {
                battle.player.SendMessage("ApplyDamage", new BuffDmgInfo(20, 0, zombie, DamageType.Other, 0));
            }
            Assert.True(hero.alive);
            Assert.Equal(0f, Time.timeScale);
            Assert.True(GuideUI.Instance.IsShowingFinger);
            Assert.Equal(1, PlayerStoreData.Instance.GetItemNum(PlayerItemSkill.HealthPotionID));
            ItemButton button = battle.player.GetComponent<SpecialSkillGUI>().GetItemButtonUI(2);
            Assert.Equal(PlayerItemSkill.HealthPotionID, button.itemSkillID);

            int hp = hero.CurrentHp;
            Assert.True(UICamera.Click(button.gameObject));
            Assert.Equal(hp + Mathf.RoundToInt(hero.MaxHp * PlayerItemSkill.HealPer), hero.CurrentHp);
            Assert.Equal(0, PlayerStoreData.Instance.GetItemNum(PlayerItemSkill.HealthPotionID));
            Assert.Null(GuideManager.Instance.GetGuide(GuideIdentifier.UseHealthBag));
            Assert.Equal(1f, Time.timeScale);
            Assert.False(PlayerStoreData.Instance.HasGuide((int)GuideIdentifier.UseHealthBag));
        }

        [Fact]
        public void TargetMarkerPingsAtTheStartAndEveryTenSecondsOfPlay()
        {
            BattleSceneManager battle = StartBattle(103);
            // The way out's marker carries the radar ping of the modes with a place to reach.
            ParticleSystem ping = GameObject.Find("PlayTeXiao").GetComponent<ParticleSystem>();
            Assert.True(RunUntil(() => ping.isPlaying, 30));
            Assert.True(RunUntil(() => !ping.isPlaying, Frames(4)));
            Assert.True(battle.PlayedTimeInSec < 10);
            Assert.True(RunUntil(() => ping.isPlaying, Frames(12)));
            Assert.Equal(10, battle.PlayedTimeInSec);
            Assert.True(RunUntil(() => !ping.isPlaying, Frames(4)));
            Assert.True(RunUntil(() => ping.isPlaying, Frames(12)));
            Assert.Equal(20, battle.PlayedTimeInSec);
        }
    }
}
