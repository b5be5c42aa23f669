using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using UnityEngine;
using VelteLix;
using Xunit;

namespace Game.Tests
{
    // Sign-in gifts, daily tasks, achievements, the lucky wheel and the ranking, in the scenes as
    // the host builds them (host/SceneTable).
    public class ProgressTests : Engine
    {
        private GameServer.Server server;

        public ProgressTests()
        {
            Relaunch();
        }

        // What a new start of the app clears: the save (loaded again from the save folder), the
        // frame tick with the delayed calls that it runs, the task modules, the battle under way
        // and the session's flags (sign-in shown, back from endless mode).
        private static void Relaunch()
        {
            EngineLoop.Reset();
            SetStatic(typeof(PlayerStoreData), "m_StoredData", null);
            SetStatic(typeof(Tick), "_instance", null);
            SetStatic(typeof(BatchManager), "_instance", null);
            SetStatic(typeof(EventDispatcher), "_needDispatchEvent", null);
            SetStatic(typeof(TaskModule), "m_TaskModule", null);
            SetStatic(typeof(DailyTaskModule), "m_DailyTaskModule", null);
            SetStatic(typeof(Counter), "iSceneId", 0);
            GameData.recvGiftWin = false;
            GameData.isEndLessBack = false;
            SceneTable.Install();
        }

        public override void Dispose()
        {
            if (GameData.socket != null)
            {
                GameData.socket.close();
            }
            if (server != null)
            {
                server.Dispose();
            }
            base.Dispose();
        }

        private void StartServer()
        {
            server = new GameServer.Server(0);
            server.Start();
            Sockets.serverPort = server.Port;
        }

        // A tap on the NGUI object of that name, then a frame.
        private static void Click(string name)
        {
            Assert.True(UICamera.Click(name), "cannot click " + name);
            EngineLoop.Frame();
        }

        private static T Panel<T>() where T : Component
        {
            return GameObject.Find("FunctionPanelParent").GetComponentInChildren<T>();
        }

        // The sign-in panel that the hero select pops up while today's gift is not taken.
        private static LoginGiftManager SignInPanel()
        {
            Assert.True(RunUntil(() => GameObject.Find("EveryDayGain_old") != null));
            EngineLoop.Frame();
            return GameObject.Find("EveryDayGain_old").GetComponent<LoginGiftManager>();
        }

        // What the endless result screen does (OverlayPanelGUI.DrawEndlessAward): the score goes up
        // under the name, and the reply fills the screen's best score.
        private static void UploadScore(OverlayPanelGUI result, string name, int score)
        {
            RankListManager.instance.setView(result);
            RankListManager.instance.score = score;
            RankListManager.instance.playerName = name;
            RankListManager.instance.uploadScoreToServer();
            Assert.True(RunUntil(() => result.HighestScore == score.ToString()));
        }

        [Fact]
        public void SigningInOnANewDayGivesThatDaysGiftAndItemsOnce()
        {
            SceneTable.Start("SelectHero");
            LoginGiftManager gift = SignInPanel();
            int gold = PlayerStoreData.Instance.Gold;
            int diamond = PlayerStoreData.Instance.Diamond;
            // Adrenaline in the bag; day 1 gives a medkit, under its own id, once.
            PlayerStoreData.Instance.BuyItem(2002);

            Click("btnGet");

            DailyGainS day1 = StaticGameData.SignRewardS.DailyGainS[0];
            Assert.Equal(gold + day1.GainGold, PlayerStoreData.Instance.Gold);
            Assert.Equal(diamond + day1.GainMoney, PlayerStoreData.Instance.Diamond);
            Assert.Equal("2001", day1.GainItemId);
            Assert.Equal(1, PlayerStoreData.Instance.GetItemNum(2001));
            Assert.Equal(1, PlayerStoreData.Instance.GetItemNum(2002));
            Assert.Equal(2, PlayerStoreData.Instance.itemsList.Count);
            Assert.Equal(1, PlayerStoreData.Instance.specSignCount);
            Assert.True(Logged("Success: " + StaticGameScripts.GetSceneScript("Shop").GetScript("BuyGetPriceSuccess")));
            Assert.Equal(PlayerStoreData.Instance.Gold.ToString(), GameObject.Find("Money_NUM").GetComponent<UILabel>().text);
            Assert.False(gift.btnGet.activeSelf);
            Click("btnClose");

            // The app again, the same day: no pop-up, and the panel opened by hand has no get button.
            Relaunch();
            SceneTable.Start("SelectHero");
            EngineLoop.Run(60);
            Assert.Null(GameObject.Find("EveryDayGain_old"));
            Click("GiftBack");
            Assert.NotNull(GameObject.Find("EveryDayGain_old"));
            Assert.False(UICamera.Click("btnGet"));
            Assert.Equal(gold + day1.GainGold, PlayerStoreData.Instance.Gold);
        }

        [Fact]
        public void SigningInWithoutNetworkShowsTheNoticeAndGivesNothing()
        {
            SceneTable.Start("SelectHero");
            SignInPanel();
            int gold = PlayerStoreData.Instance.Gold;
            Application.internetReachability = NetworkReachability.NotReachable;

            Click("btnGet");

            Assert.Equal(gold, PlayerStoreData.Instance.Gold);
            Assert.Equal(0, PlayerStoreData.Instance.specSignCount);
            Assert.False(Logged("Success: " + StaticGameScripts.GetSceneScript("Shop").GetScript("BuyGetPriceSuccess")));
            Assert.Null(GameObject.Find("EveryDayGain_old"));
            Assert.Equal(StaticGameScripts.GetSceneScript("SignPanel").GetScript("warnNotLine"), Panel<TishiPanelCenter>().content.text);
        }

        [Fact]
        public void HeroScreenAfterTheFirstMapWithGoldForAGunStartsTheShopGuide()
        {
            SetStatic(typeof(GuideManager), "_instance");
            SceneTable.Start("SelectHero");
            EngineLoop.Run(5);
            PlayerStoreData.Instance.maxFinishedMapID = 101;
            PlayerStoreData.Instance.Gold = 400;
            GuideUI tips = GuideUI.Instance;

            Assert.False(GuideManager.Instance.OnEnterSelectHeroScene());

            Assert.NotNull(GuideManager.Instance.GetGuide(GuideIdentifier.EnterShopOperation));
            Assert.False(PlayerStoreData.Instance.HasGuide((int)GuideIdentifier.EnterShopOperation));
            Assert.True(tips.IsShowingBoard);
        }

        [Fact]
        public void KillsReachingADailyTargetFinishTheTaskAndItsRewardIsClaimedOnce()
        {
            SceneTable.Start("SelectHero");
            DailyTaskStoreData daily = PlayerStoreData.Instance.dailyTaskData;
            DailyTask kills = StaticGameData.GetDailyTask(11);
            Assert.Equal(TaskState.Running, daily.GetDailyTaskData(11).State);

            // A battle counts each kill as LocalEnemyController does.
            Assert.True(Counter.OnEnterScene(101));
            for (int i = 1; i < kills.Value2; i++)
            {
                Counter.OnKillMonster(1, DamageType.Weapon);
            }
            Assert.Equal(TaskState.Running, daily.GetDailyTaskData(11).State);
            Counter.OnKillMonster(1, DamageType.Weapon);
            Counter.OnExitScene(60f);
            Assert.Equal(TaskState.Finished, daily.GetDailyTaskData(11).State);

            // Back in the hero select, the daily task button shows its hint; the panel has the claim.
            Application.LoadLevel("SelectHero");
            EngineLoop.Run(2);
            Assert.True(GameObject.Find("pointOutIcon").activeSelf);
            Click("btnDailyTask");
            DailyTaskItemCenter row = Array.Find(Panel<DailyTaskPanelCenter>().GetComponentsInChildren<DailyTaskItemCenter>(), item => item.data.AchieveId == 11);
            int gold = PlayerStoreData.Instance.Gold;

            Assert.True(UICamera.Click(row.ButtonGetAhReward.gameObject));
            EngineLoop.Frame();

            Assert.Equal(gold + kills.GainMoney, PlayerStoreData.Instance.Gold);
            Assert.Null(daily.GetDailyTaskData(11));
            Assert.Equal(4, daily.dailyTaskData.Count);
            Assert.False(UICamera.Click(row.ButtonGetAhReward.gameObject));
            foreach (DailyTaskItemCenter item in Panel<DailyTaskPanelCenter>().GetComponentsInChildren<DailyTaskItemCenter>())
            {
                Assert.False(item.ButtonGetAhReward.gameObject.activeSelf);
            }
        }

        [Fact]
        public void ACompletedLevelsBattleTimeCountsOnceTowardsTheDailyBattleTask()
        {
            SceneTable.Start("SelectHero");
            DailyTaskStoreData daily = PlayerStoreData.Instance.dailyTaskData;
            // The next day, the app hands out the day's tasks: the diamond one is 30 minutes of battle.
            daily.flushDailyTaskTime = DateTime.Now.AddHours(-3).AddDays(-1).ToString();
            DailyTaskModule.Instance.DailyTaskInit();
            Assert.Equal(TaskState.Running, daily.GetDailyTaskData(81).State);

            // A level won after 20 minutes, as BattleSceneManager reports it: completed, then left.
            Assert.True(Counter.OnEnterScene(101));
            Counter.OnCompleteScene(1200f, GlobalPlayerInfo.Instance.SelectedCharID, 1f);
            Counter.OnExitScene(1200f);
            Assert.Equal(1200, daily.GetDailyTaskData(81).Arg);
            Assert.Equal(TaskState.Running, daily.GetDailyTaskData(81).State);

            // A level left after 10 more minutes finishes the task.
            Assert.True(Counter.OnEnterScene(101));
            Counter.OnExitScene(600f);
            Assert.Equal(TaskState.Finished, daily.GetDailyTaskData(81).State);
        }

        [Fact]
        public void EachDailyTaskRowShowsTheTasksTitleAndDescription()
        {
            SceneTable.Start("SelectHero");
            Click("btnDailyTask");
            DailyTaskItemCenter[] rows = Panel<DailyTaskPanelCenter>().GetComponentsInChildren<DailyTaskItemCenter>();
            Assert.Equal(PlayerStoreData.Instance.dailyTaskData.dailyTaskData.Count, rows.Length);
            foreach (DailyTaskItemCenter row in rows)
            {
                DailyTask task = StaticGameData.GetDailyTask(row.data.AchieveId);
                Assert.Equal(task.Name, row.Title.text);
                Assert.Equal(task.Des, row.Context1.text);
            }
        }

        // A button of the open panel that holds T, by its path under the panel.
        private static void ClickIn<T>(string path) where T : Component
        {
            Assert.True(UICamera.Click(Panel<T>().transform.Find(path).gameObject), "cannot click " + path);
            EngineLoop.Frame();
        }

        // The achievements that the open page shows.
        private static string[] Shown()
        {
            return Array.ConvertAll(Panel<AchievePanelCenter>().GetComponentsInChildren<AchieveItemCenter>(), row => row.Context1.text);
        }

        [Fact]
        public void TheAchievementPagesShowEachAchievementAndTheAchievementAndDailyPanelsClose()
        {
            SceneTable.Start("SelectHero");
            Click("btnAchieve");
            HashSet<string> seen = new HashSet<string>();
            string[] page = null;
            for (int i = 0; i < 4; i++)
            {
                page = Shown();
                seen.UnionWith(page);
                ClickIn<AchievePanelCenter>("Bg/btnNextPage");
            }
            Assert.Equal(new HashSet<int>(StaticGameData.AchievementList.ConvertAll(a => a.ShowID)).Count, seen.Count);
            Assert.Equal(page, Shown());
            ClickIn<AchievePanelCenter>("Bg/btnPrePage");
            Assert.NotEqual(page, Shown());

            ClickIn<AchievePanelCenter>("Bg/btnClose");
            Assert.Null(Panel<AchievePanelCenter>());
            Click("btnDailyTask");
            ClickIn<DailyTaskPanelCenter>("Bg/btnClose");
            Assert.Null(Panel<DailyTaskPanelCenter>());
        }

        [Fact]
        public void ASpinTakesItsPriceAndGivesOnePrizeOfTheTable()
        {
            SceneTable.Start("LuckyWheel");
            BoutiqueSettlement settlement = GameObject.Find("LuckWheel").GetComponent<BoutiqueSettlement>();
            // Today's free spin is used.
            settlement.settlement.FreeLotteryNumber = 0;
            PlayerStoreData data = PlayerStoreData.Instance;
            int gold = data.Gold;
            int diamond = data.Diamond - settlement.chouJiangDiamond;

            Click("btnPlay");

            Assert.Equal(diamond, data.Diamond);
            Transform list = GameObject.Find("UIGrid").transform;
            Assert.True(RunUntil(() => list.childCount > 0, 600));
            // The prize listed: its picture names the table's Image, its label the Num.
            string image = list.GetChild(0).GetComponentInChildren<UITexture>().mainTexture.name;
            string num = list.GetChild(0).GetComponentInChildren<UILabel>().text.Substring(1);
            XmlDocument table = new XmlDocument();
            table.LoadXml(((TextAsset)Resources.Load("LuckyWheel")).text);
            XmlElement row = (XmlElement)table.SelectSingleNode("BoutiqueRoot/Boutique[@Image='" + image + "' and @Num='" + num + "']");
            int type = int.Parse(row.GetAttribute("Type"));
            switch (row.GetAttribute("MainType"))
            {
                case "1":
                    Assert.Equal(type == 1 ? gold + int.Parse(num) : gold, data.Gold);
                    Assert.Equal(type == 2 ? diamond + int.Parse(num) : diamond, data.Diamond);
                    break;
                case "2":
                    Assert.Equal(int.Parse(num), data.GetItemNum(type));
                    break;
                case "3":
                    Assert.True(data.HasGun(type));
                    break;
                case "4":
                    Assert.False(data.getCharData(type).isLocked);
                    break;
            }
            Assert.True(RunUntil(() => GameObject.Find("btnPlay").GetComponent<BoxCollider>().enabled, 100));
            Assert.Equal(1, list.childCount);
        }

        [Fact]
        public void NicknameAndScoresGoToTheServerAndTheRankQueryShowsThemInOrder()
        {
            StartServer();
            SceneTable.Start("SelectHero");
            // The endless result screen, not shown yet.
            GameObject screen = new GameObject("OverlayPanel");
            screen.SetActive(false);
            OverlayPanelGUI result = screen.AddComponent<OverlayPanelGUI>();
            UnityEngine.Object.DontDestroyOnLoad(screen);
            // Two other players' scores are on the server.
            UploadScore(result, "Bob", 2000);
            UploadScore(result, "Carl", 300);

            // Endless mode asks the player for a name; once the server has it, the mode starts ...
            Click("btnEndLess");
            GameObject.Find("NameInput").GetComponent<UIInput>().text = "Alice";
            Click("ImgSure");
            Assert.True(RunUntil(() => Application.loadedLevelName == "loadingPage"));
            Assert.Equal("Alice", PlayerStoreData.Instance.nickName);

            // ... his score goes up under that name ...
            UploadScore(result, PlayerStoreData.Instance.nickName, 1200);
            Assert.True(result.IsRecord);

            // ... and back from endless mode, the hero select opens the ranking: all three, best first.
            Application.LoadLevel("SelectHero");
            Assert.True(RunUntil(() => GameObject.Find("RankingItem2") != null));

            string[] names = { "Bob", "Alice", "Carl" };
            string[] scores = { "2000", "1200", "300" };
            for (int i = 0; i < 3; i++)
            {
                RankingItemCenter item = GameObject.Find("RankingItem" + i).GetComponent<RankingItemCenter>();
                Assert.Equal(names[i], item.PlayerName.text);
                Assert.Equal(scores[i], item.KillPoint.text);
            }
            Assert.Equal("2", Panel<RankingPanelCenter>().MyRankStr.text);
            Assert.Equal("1200", Panel<RankingPanelCenter>().WeekScoreStr.text);
            Assert.Equal(new[] { "uploadScore", "getNickName", "uploadScore", "getNickName", "setNickName", "uploadScore", "qureyRank" }, server.Received.FindAll(cmd => cmd != "keep_active" && cmd != "gamePoint").ToArray());
        }

        [Fact]
        public void TheMainMenuRankingAsksTheServerAndListsItsScores()
        {
            StartServer();
            SceneTable.Start("MainMenu");
            GameObject screen = new GameObject("OverlayPanel");
            screen.SetActive(false);
            UploadScore(screen.AddComponent<OverlayPanelGUI>(), "Bob", 2000);

            Click("btnRanking");

            Assert.True(RunUntil(() => GameObject.Find("RankingItem0") != null));
            Assert.Equal("Bob", GameObject.Find("RankingItem0").GetComponent<RankingItemCenter>().PlayerName.text);
        }

        [Fact]
        public void WithoutNetworkTheRankingShowsTheNoticeInsteadOfTheList()
        {
            StartServer();
            SceneTable.Start("SelectHero");
            Application.internetReachability = NetworkReachability.NotReachable;

            Click("btnRank");
            EngineLoop.Run(5);

            Assert.Equal(StaticGameScripts.GetSceneScript("RankingPanel").GetScript("NetTishi"), Panel<NetTishiPanel>().content.text);
            Assert.Null(Panel<RankingPanelCenter>());
            Assert.DoesNotContain("qureyRank", server.Received);
        }
    }
}
