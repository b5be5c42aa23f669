using System;
using System.Reflection;
using UnityEngine;
using VelteLix;
using Xunit;

namespace Game.Tests
{
    // The first scenes as the host builds them (host/SceneTable): story, main menu, hero select
    // and level select.
    public class StartTests : Engine
    {
        /// <summary>
        /// Relaunch runs before SceneTable.Install. Static fields outlive each test instance within
        /// one test run, so each test starts by clearing what the previous one left.
        /// </summary>
        public StartTests()
        {
            Relaunch();
            SceneTable.Install();
        }

        // What a new start of the app clears: the save, the texts, the frame tick and the task
        // modules.
        private static void Relaunch()
        {
            EngineLoop.Reset();
            // These fields are named as strings, so renaming one in the game code fails only when
            // the test runs, not when it compiles.
            SetStatic(typeof(PlayerStoreData), "m_StoredData");
            SetStatic(typeof(StaticGameScripts), "allSceneScripts");
            SetStatic(typeof(Tick), "_instance");
            SetStatic(typeof(EventDispatcher), "_needDispatchEvent");
            SetStatic(typeof(TaskModule), "m_TaskModule");
            SetStatic(typeof(DailyTaskModule), "m_DailyTaskModule");
            GameData.moneyPurchasePanel = null;
        }

        // A tap on the NGUI object at that path, then a frame.
        private static void Click(string path)
        {
            // The path goes into the failure message, so a missing or unclickable object fails
            // here rather than at a later, vaguer assertion.
            Assert.True(UICamera.Click(GameObject.Find(path)), "cannot click " + path);
            EngineLoop.Frame();
        }

        private static string Text(string path)
        {
            // A label missing at the path ends in a NullReferenceException, not an assertion
            // message.
            return GameObject.Find(path).GetComponent<UILabel>().text;
        }

        private static bool InScene(string scene)
        {
            return Application.loadedLevelName == scene;
        }

        [Fact]
        public void StoryPlaysThroughThePayAgentIntoTheMainMenu()
        {
            SceneTable.Start("Story");

            // The story and the pay agent take many frames before the menu loads; the limit only
            // bounds the wait.
            Assert.True(RunUntil(() => InScene("MainMenu"), 400));
            Assert.True(Logged("UnicomPayAgent start"));
            Assert.True(Logged("PlayStory"));
            Assert.NotNull(GlobalPlayerInfo.Instance);
            Assert.NotNull(GameObject.Find("btnSingleGame"));
        }

        [Fact]
        public void MainMenuStartIsRefusedPastTheEndDate()
        {
            SceneTable.Start("MainMenu");
            // One frame lets the scene's objects start before the click.
            EngineLoop.Frame();

            Click("Camera/Anchor/Panel/btnSingleGame/ButtonGo");
            EngineLoop.Run(5);

            // The refusal shows only in the log and in staying on MainMenu. The expected text is
            // built from GameConstants.GameEndDate, so it follows that constant.
            Assert.True(Logged("Game Over Time : " + GameConstants.GameEndDate));
            Assert.True(InScene("MainMenu"));
        }

        [Fact]
        public void HeroSelectShowsTheHeroesAndStartGoesToLevelSelect()
        {
            SceneTable.Start("SelectHero");
            // Gold is set after the scene starts but before the frames run, so the label reads the
            // new value.
            PlayerStoreData.Instance.Gold = 1234;
            EngineLoop.Run(2);

            Assert.Equal("1234", Text("Money_NUM"));
            Assert.Equal("200", Text("DFI_NUM"));
            Assert.Equal(4, GameObject.FindGameObjectsWithTag("Player").Length);
            Assert.Equal("Lv1 科恩", Text("heroName"));

            Click("btnStart");

            // On failure, the log lines are printed to show where the scene change stopped.
            Assert.True(RunUntil(() => InScene("SelectLevel"), 5), string.Join("\n", Debug.lines));
            Assert.Equal("SelectHero", GlobalPlayerInfo.Instance.lastLevelName);
            Assert.NotNull(GameObject.Find("Cohen-pistol"));
        }

        [Fact]
        public void AHeroButtonSelectsItsHero()
        {
            SceneTable.Start("SelectHero");
            EngineLoop.Frame();

            Click("Ruby4");

            // The number in the button name matches selectedCharID: Ruby4 selects 4.
            Assert.Equal(4, PlayerStoreData.Instance.selectedCharID);
            Assert.Equal("Lv1 温妮", Text("heroName"));
            Assert.NotNull(GameObject.Find("Ruby-doublegun"));
        }

        [Fact]
        public void UnlockingAHeroWithTooLittleGoldOpensThePurchasePanelAndAnUnlockShowsTheHeroOpen()
        {
            SceneTable.Start("SelectHero");
            EngineLoop.Frame();
            Click("Roy2");

            // With the starting gold, the first attempt does not unlock the hero. It opens the
            // purchase panel and leaves the hero locked.
            Click("btnUnLock");
            Click("btnSure");
            EngineLoop.Frame();

            Assert.NotNull(GameObject.Find("ConversionPanel"));
            Assert.False(GameObject.Find("WarnPanel").GetComponent<UIPanel>().enabled);
            // Roy2 is charData[1], so the index is one below the number in the button name.
            Assert.True(PlayerStoreData.Instance.charData[1].isLocked);

            // With 20000 gold, the same two clicks unlock the hero and remove its unlock button.
            PlayerStoreData.Instance.Gold = 20000;
            Click("btnUnLock");
            Click("btnSure");

            Assert.False(PlayerStoreData.Instance.charData[1].isLocked);
            Assert.Null(GameObject.Find("btnUnLock"));
            Assert.False(GameObject.Find("UnLockCondition/get").GetComponent<UILabel>().enabled);
        }

        [Fact]
        public void PickingAnOpenMapAndPressingStartLoadsTheLoadingPageWithThatMap()
        {
            SceneTable.Start("SelectLevel");
            EngineLoop.Frame();
            // Map 103 must be open before Map_3 can be picked. Scene_1/Map_3 is map 103, and it
            // loads the "scene_1" level.
            PlayerStoreData.Instance.UnlockMap(103);

            Click("Scene_1/Maps/Map_3");
            Assert.Equal("突围 1-3", Text("LevelTaskTitle"));
            Click("btn_StartGame");

            Assert.True(RunUntil(() => InScene("loadingPage"), 5));
            Assert.Equal(103, GlobalPlayerInfo.Instance.currentMapID);
            Assert.Equal("scene_1", GlobalPlayerInfo.Instance.nextLevelName);
        }

        [Fact]
        public void UnlockingAMapWithEnoughDiamondsTakesThePriceAndOpensIt()
        {
            SceneTable.Start("SelectLevel");
            EngineLoop.Frame();
            // The price shown is 20, so 25 diamonds leave 5 after the unlock.
            PlayerStoreData.Instance.Diamond = 25;

            Click("Scene_1/Maps/Map_2");
            Assert.Equal("20", Text("unLockMoneyCount"));
            Click("btn_UnLockSure");

            // The unlock is not complete within the click's frame, so this waits for it.
            Assert.True(RunUntil(() => PlayerStoreData.Instance.UnLockMapIDs.Contains(102), 30));
            Assert.Equal(5, PlayerStoreData.Instance.Diamond);
            Assert.Equal(102, GlobalPlayerInfo.Instance.currentMapID);
            Assert.Equal("坚守 1-2", Text("LevelTaskTitle"));
        }

        [Fact]
        public void UnlockingAMapWithTooFewDiamondsLeavesItLocked()
        {
            SceneTable.Start("SelectLevel");
            EngineLoop.Frame();
            // One diamond short of the price of 20: nothing is taken and the map stays closed.
            PlayerStoreData.Instance.Diamond = 19;

            Click("Scene_1/Maps/Map_2");
            Click("btn_UnLockSure");

            Assert.True(RunUntil(() => GameObject.Find("NotEnoughTokenPanel(Clone)") != null, 30));
            Assert.Equal("钻石不足！", Text("NotTokenStr"));
            Assert.Equal(19, PlayerStoreData.Instance.Diamond);
            Assert.DoesNotContain(102, PlayerStoreData.Instance.UnLockMapIDs);
            Assert.False(PlayerStoreData.Instance.IsMapAccessable(102));
        }

        [Fact]
        public void HeroUnlocksOnTheNextSceneLoadOnceItsMapIsOpen()
        {
            SceneTable.Start("SelectLevel");
            EngineLoop.Frame();
            Assert.True(PlayerStoreData.Instance.charData[1].isLocked);
            // Map 304 is what frees the second hero. The unlock is checked on a scene load, not by
            // UnlockMap, so the test leaves the scene.
            PlayerStoreData.Instance.UnlockMap(304);

            Click("btnBack");

            Assert.True(RunUntil(() => InScene("SelectHero"), 5), string.Join("\n", Debug.lines));
            Assert.False(PlayerStoreData.Instance.charData[1].isLocked);
            Assert.Equal(Board.UNLOCK_CHARACTER, GlobalPlayerInfo.Instance.GetComponent<CommonInfoBroad>().BoardID);
            // The congratulation text is drawn only on the frame after the load.
            EngineLoop.Frame();
            Assert.Contains("恭喜你解锁了新的英雄！", GUI.drawn);
        }

        [Fact]
        public void HeroesUnlockOneALoadAndInTheirOrder()
        {
            SceneTable.Start("SelectLevel");
            EngineLoop.Frame();
            PlayerStoreData data = PlayerStoreData.Instance;
            data.UnlockMap(304);
            // Three stars on as many maps as the third hero needs.
            foreach (SceneData scene in StaticGameData.SceneDatas)
            {
                foreach (MapData map in scene.maps)
                {
                    // The count is checked before each map, so the loop stops adding three-star
                    // maps once CsConst.UnLockBernardStars is reached. It also relies on UnlockMap
                    // creating the mapData entry that the next line finds.
                    if (data.mapData.FindAll(m => m.star == 3).Count < CsConst.UnLockBernardStars)
                    {
                        data.UnlockMap(map.mapID);
                        data.mapData.Find(m => m.mapID == map.mapID).star = 3;
                    }
                }
            }

            // Both heroes' conditions now hold, yet one load frees only charData[1]; charData[2]
            // waits for the next load.
            Application.LoadLevel("SelectHero");
            EngineLoop.Frame();
            Assert.False(data.charData[1].isLocked);
            Assert.True(data.charData[2].isLocked);

            Application.LoadLevel("SelectLevel");
            EngineLoop.Frame();
            Assert.False(data.charData[2].isLocked);
            Assert.True(data.charData[3].isLocked);
        }

        // The extra scene package's web server is outside this machine: the download fails and
        // the panel says so, and nothing is marked downloaded.
        [Fact]
        public void DownloadingTheScenePackageFailsCleanlyWithItsErrorPanel()
        {
            SceneTable.Start("SelectLevel");
            EngineLoop.Frame();

            Click("btnDownLoad");
            Click("DownLoadStartPanel/btnSure");

            // The failed download is reported only after some frames, hence the wait.
            Assert.True(RunUntil(() => GameObject.Find("DownLoadEorrorPanel") != null, 100));
            Assert.Equal("下载失败，请检查网络后重试。", Text("DownLoadEorrorPanel/Label"));
            Assert.False(PlayerStoreData.Instance.HasDownloadExtendPackage);
            Click("DownLoadEorrorPanel/btnClose");
            Assert.Null(GameObject.Find("DownLoadEorrorPanel"));
        }

        // A level whose scene is not in the build comes from the scene package; when it cannot be
        // fetched, the loading page goes back to the level select and closes.
        [Fact]
        public void ALevelOutsideTheBuildIsFetchedFirstAndAFailureGoesBackToLevelSelect()
        {
            SceneTable.Start("SelectLevel");
            // nextLevelName must be set before loadingPage loads, because the loading page reads
            // it. "scene_5" is not in the build.
            GlobalPlayerInfo.Instance.nextLevelName = "scene_5";

            Application.LoadLevel("loadingPage");
            EngineLoop.Frame();
            Assert.True(InScene("loadingPage"));

            Assert.True(RunUntil(() => InScene("SelectLevel"), 100));
            // Unity destroys objects at the end of a frame, so the LoadingGUI is gone only after
            // one more frame.
            EngineLoop.Frame();
            Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(LoadingGUI)));
        }
    }
}
