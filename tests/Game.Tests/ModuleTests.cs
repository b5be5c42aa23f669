using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using VelteLix;
using Xunit;

namespace Game.Tests
{
    // The city's modules as the program starts them (ServerEngine.StartCity), whose socket
    // reaches the game server stand-in on 127.0.0.1.
    public class ModuleTests : ServerEngine
    {
        public ModuleTests()
        {
            // A fresh role for each test, set before StartCity starts the modules.
            GameData.mainRole = new GameUserBean();
            StartCity();
        }

        // The player as the sign-in leaves it.
        private static void SignIn()
        {
            GameData.mainRole.uid = "u1";
            GameData.mainRole.screenName = "Player1";
            GameData.mainRole.roleKind = "Male";
            GameData.mainRole.level = 3;
        }

        // Rows that a list shows: the grid's active children.
        private static int Rows(UIGrid grid)
        {
            // Hidden rows stay as children of the grid, so only the active ones are counted.
            int count = 0;
            for (int i = 0; i < grid.transform.childCount; i++)
            {
                if (grid.transform.GetChild(i).gameObject.activeSelf)
                {
                    count++;
                }
            }
            return count;
        }

        // The text of the open alert box.
        private static string Alerted()
        {
            // Null when no alert is open, so a comparison with a text fails instead of throwing.
            return AlertModule.instance.isShow ? ((AlertView)AlertModule.instance.view).AlertText.text : null;
        }

        private static void Click(string name)
        {
            Assert.True(UICamera.Click(name), name + " not clickable");
            // Two frames let the click's handlers run and any window they open show.
            EngineLoop.Run(2);
        }

        [Fact]
        public void FriendListReplyReplacesTheListOnScreen()
        {
            SignIn();
            OtherUserBean friend = new OtherUserBean();
            friend.uid = "u2";
            friend.screenName = "Friend2";
            GameData.mainRole.haoYouList.Add(friend);
            FriendModule friends = FriendModule.instance;

            // show draws the friends already on the role and asks the server. The waiting box
            // stays up until the reply, which replaces the whole list, here with an empty one.
            friends.show();

            FriendView view = (FriendView)friends.view;
            Assert.Equal(1, Rows(view.Grid));
            Assert.True(WaitingModule.instance.isShow);
            Answered("friendList");
            Assert.Empty(GameData.mainRole.haoYouList);
            Assert.Equal(0, Rows(view.Grid));
            Assert.False(WaitingModule.instance.isShow);
        }

        [Fact]
        public void RankReplyRebuildsTheRankList()
        {
            SignIn();
            RankModule rank = RankModule.instance;

            rank.show();

            // The reply leaves an empty rank list on the role, and the grid is rebuilt with no
            // rows.
            Answered("rankHandler");
            Assert.NotNull(GameData.mainRole.fightRankList);
            Assert.Equal(0, Rows(((RankView)rank.view).Grid));
        }

        [Fact]
        public void HeroSkillQueryReplyFillsTheMoney()
        {
            SignIn();
            GameData.mainRole.goldMoney = 120;
            GameData.mainRole.diamondMoney = 7;
            HeroSkillModule skills = HeroSkillModule.instance;

            skills.show();

            // The money labels take the role's gold and diamonds when the reply arrives.
            Answered("skillHandler");
            HeroSkillView view = (HeroSkillView)skills.view;
            Assert.Equal("120", view.Gold.text);
            Assert.Equal("7", view.Diamond.text);
        }

        [Fact]
        public void PhotoPickedFromTheAlbumIsSavedOnTheServer()
        {
            SignIn();
            // The photo list is read from Photos under persistentDataPath. One file gives one row.
            string album = System.IO.Path.Combine(Application.persistentDataPath, "Photos");
            System.IO.Directory.CreateDirectory(album);
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(album, "me.png"), Png(4, 2));
            PhotoModule photos = PhotoModule.instance;

            photos.open("false", "false", "u1", string.Empty);

            PhotoView view = (PhotoView)photos.view;
            Assert.Equal(1, Rows(view.Grid));
            Click(view.Grid.transform.GetChild(0).gameObject);
            // Picking the row sends headPhoto_save. On the reply the window closes and the alert
            // confirms.
            Answered("headPhoto_save");
            Assert.False(photos.isShow);
            Assert.Equal("保存头像成功", Alerted());
        }

        [Fact]
        public void RoleSavesTheChosenSystemHead()
        {
            SignIn();
            OtherUserBean self = new OtherUserBean();
            self.copyMainRole();
            RoleModule role = RoleModule.instance;

            role.open(self, null, false);
            RoleView view = (RoleView)role.view;
            // A head must be picked before the preserve button sends headPhoto_save.
            Click(view.PhotoTwo.gameObject);
            Click(view.PreserveButton.gameObject);

            Answered("headPhoto_save");
            Assert.Equal("保存头像成功", Alerted());
        }

        [Fact]
        public void MailFriendPickerTakesTheFriendListReply()
        {
            SignIn();
            MailModule mail = MailModule.instance;
            mail.show();
            MailView view = (MailView)mail.view;

            Click(view.WriteMailButton.gameObject);
            // The friend picker asks for the friend list. With no friends, the reply pushes a
            // notice instead of showing a list.
            Click(view.SelectFriendButton.gameObject);

            Answered("friendList");
            Assert.True(Pushed("没有好友"));
        }

        [Fact]
        public void ShopBuyPutsTheGoodsInTheBag()
        {
            SignIn();
            GameData.mainRole.goldMoney = 50;
            ShopModule shop = ShopModule.instance;
            shop.show();
            ShopView view = (ShopView)shop.view;

            // The first good of the item tab is selected. The silver buy opens a confirm box, and
            // YesButton sends the order.
            Click(view.DaoJuKindItem);
            Click(view.GoodsListPanel.transform.GetChild(0).gameObject);
            Assert.Equal("喇叭", view.ItemName.text);
            Click(view.SilverBuyButton.gameObject);
            Click("YesButton");

            Answered("buy");
            Assert.True(Pushed("购买成功"));
            Assert.Equal(1, BagModule.instance.getItemCount("laba"));
            // The bought count shows on the good once the reply arrives.
            Assert.Equal("已购1", view.BuyFlagLabel.text);
        }

        [Fact]
        public void RefusedBuyTakesTheErrorPath()
        {
            SignIn();
            GameData.mainRole.goldMoney = 50;
            ShopModule.instance.show();
            // Server.Push needs a connected client, so a keep-alive is sent and the client awaited
            // first.
            GameData.socket.send(new KeepActiveSendBean { cmd = "keep_active" });
            Assert.True(RunUntil(() => server.ClientCount == 1));

            // A refused buy changes neither the gold nor the bag.
            server.Push("buy", new BuyRecvBean { cmd = "buy", success = "N", msg = string.Empty, goodsID = "g1", goldMoney = 0 });

            Assert.True(RunUntil(() => Pushed("购买失败")));
            Assert.Equal(50, GameData.mainRole.goldMoney);
            Assert.False(BagModule.instance.contains("g1"));
        }

        // An account that the server keeps, made as the quick start makes one (createUid); its
        // reply gives the main role the uid and session.
        private void NewAccount(string userName, string password)
        {
            GameData.socket.send(new CreateUidSendBean { cmd = "createUid", userName = userName, password = password });
            Answered("createUid");
        }

        [Fact]
        public void NewDeviceSignsUpAndItsHomeCityOpensWithTheSystemBuildings()
        {
            LoginModule login = LoginModule.instance;
            Assert.True(login.isShow);
            // A device with no saved account opens on the no-ID view.
            GameObject noID = GameObject.Find("LoginNoIDView");
            Assert.True(noID.activeSelf);

            Click(GameObjectUtil.findChild(noID, "LoginButton"));

            GameObject selectRole = GameObject.Find("SelectRoleView");
            Assert.True(selectRole.activeSelf);
            Answered("createUid");
            CreateUidSendBean account = Orders<CreateUidSendBean>()[0];
            // The quick start signs up with the password kept in PlayerPrefs.
            Assert.Equal(PlayerPrefs.GetString("velteLixPassword"), account.password);
            Assert.NotEqual(string.Empty, GameData.mainRole.uid);
            // The second head gives a female role, and a new role gets WQ1001 as its gun.
            Click(GameObjectUtil.findChild(selectRole, "Role2Head"));
            GameObjectUtil.findChild(selectRole, "Input").GetComponent<UIInput>().label.text = "Lily";
            Click(GameObjectUtil.findChild(selectRole, "OkButton"));
            Answered("createRole");
            Assert.False(login.isShow);
            Assert.Equal("Lily", GameData.mainRole.screenName);
            Assert.Equal("Female", GameData.mainRole.roleKind);
            Assert.Equal("WQ1001", GameData.mainRole.gun);

            // The home city opens with the system buildings of a new account.
            Assert.True(CityModule.instance.isShow);
            Answered("building_list");
            Assert.Equal(GameData.mainRole.uid, Orders<BuildingListSendBean>()[0].uid);
            // The buildings appear over several frames after the reply, so the count is polled.
            Assert.True(RunUntil(() => CitySceneManager.instance.getGoodsKindList("XiTong").Count == 4));
            Assert.Equal(new Rect(20f, 40f, 60f, 60f), GameData.sceneWalkableRange);
            // In the player's own city the back button stays hidden.
            Assert.False(((CityView)CityModule.instance.view).GoBackComeInButton.gameObject.activeInHierarchy);
        }

        [Fact]
        public void WrongPasswordIsRefusedAndTheRightOneOpensTheCity()
        {
            NewAccount("player1", "secret");
            LoginModule login = LoginModule.instance;
            LoginView view = (LoginView)login.view;
            PlayerPrefs.SetString("velteLixUserName", "player1");
            login.show();
            // show fills the user name from PlayerPrefs.
            Assert.Equal("player1", view.UserNameInput.label.text);
            view.PassWordInput.label.text = "wrong";

            // The server answers only once its lock is free, so the form shows its wait text first.
            lock (typeof(GameServer.Server).GetField("sync", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server))
            {
                Click(view.LoginButton.gameObject);
                Assert.Equal("登录中...", view.AlertLabel.text);
            }
            // The lock is released before Answered. Holding it would keep the reply back and the
            // wait would not end.
            Answered("login");
            Assert.Equal("帐号或密码错误", view.AlertLabel.text);
            Assert.True(login.isShow);
            // A refused login leaves the session empty and the city closed.
            Assert.Equal(string.Empty, GameData.mainRole.sessionID);
            Assert.False(CityModule.instance.isShow);

            view.PassWordInput.label.text = "secret";
            Click(view.LoginButton.gameObject);
            Assert.True(RunUntil(() => CityModule.instance.isShow));
            Assert.False(login.isShow);
            Assert.NotEqual(string.Empty, GameData.mainRole.sessionID);
        }

        [Fact]
        public void DroppedLineReconnectsWithTheSession()
        {
            SignIn();
            GameData.mainRole.sessionID = "s1";
            GameData.socket.send(new KeepActiveSendBean { cmd = "keep_active" });
            Assert.True(RunUntil(() => server.ClientCount == 1));

            // Dropping the line makes the client reconnect with the kept session and push its
            // reconnect notice.
            server.DropClients();

            Answered("reConnect");
            Assert.True(Pushed("重新连接服务器..."));
            Assert.True(GameData.socket.connected);
        }

        [Fact]
        public void RefusedReconnectSignsInAgainAndTheCityOpensAgain()
        {
            NewAccount("player1", "secret");
            string session = GameData.mainRole.sessionID;

            // A refused reconnect of kind relogin signs in again with login2, reusing the old
            // session. No reconnect notice is pushed.
            server.Push("reConnect", new ReConnectRecvBean { cmd = "reConnect", success = "N", kind = "relogin", msg = string.Empty });

            Answered("login2");
            Assert.Equal(session, Orders<Login2SendBean>()[0].sessionID);
            Assert.Equal(session, GameData.mainRole.sessionID);
            Assert.False(LoginModule.instance.isShow);
            Assert.False(Pushed("重新连接服务器..."));
            Assert.True(CityModule.instance.isShow);
        }

        [Fact]
        public void UnreachableServerIsDialledAgainOnceAFrame()
        {
            SignIn();
            GameData.socket.send(new KeepActiveSendBean { cmd = "keep_active" });
            Assert.True(RunUntil(() => server.ClientCount == 1));
            int errors = 0;
            // The third failed dial ends the dialling: the session counts as lost.
            GameData.socket.addEventListener(Events.SOCKET_ERROR, delegate(Events evt)
            {
                if (++errors == 3)
                {
                    GameData.socket.setLastSendMsgTime(0L);
                }
            });

            // With the server stopped every dial fails. Dials come once a frame, so one more frame
            // gives exactly one more error.
            server.Stop();

            Assert.True(RunUntil(() => errors > 0));
            Assert.Equal(1, errors);
            EngineLoop.Frame();
            Assert.Equal(2, errors);
        }

        [Fact]
        public void QQSignInHasNoAnswerUntilTheTestGivesOne()
        {
            WeiBoManager qq = WeiBoManager.instance;
            string uid = null;
            qq.addEventListener(Events.WEIBO_AUTH, delegate(Events evt) { uid = (string)evt.data.get("uid"); });

            // The sign-in opens a web page that closes by itself with no answer. The openid stays
            // empty until a reply is handed to requestUrlComplete.
            Assert.True(qq.login());

            Assert.True(Web.instance.isOpen);
            Assert.True(RunUntil(() => !Web.instance.isOpen));
            Assert.Null(uid);
            Assert.Equal(string.Empty, qq.getOpenid());

            qq.setAccessToken("token1", 3600);
            // The URL and the reply are escaped separately and joined by '&'. The reply carries
            // the openid.
            Main.instance.mainTick.requestUrlComplete(WWW.EscapeURL("https://graph.z.qq.com/moc2/me?access_token=token1") + "&" + WWW.EscapeURL("openid=OPEN1"));

            Assert.True(RunUntil(() => uid != null));
            Assert.Equal("OPEN1", uid);
            Assert.Equal("OPEN1", PlayerPrefs.GetString("openid"));
            Assert.Equal("token1", qq.getAccessToken());
        }

        [Fact]
        public void TrainingStartedShowsTheTrainingState()
        {
            SignIn();
            GameData.mainRole.diamondMoney = 100;
            RoleTrainModule train = RoleTrainModule.instance;
            train.show();
            Answered("train");
            RoleTrainView view = (RoleTrainView)train.view;
            Click(view.AddTrainTimeButton.gameObject);
            // Adding training time prices the high-level training at 20 diamonds.
            Assert.Equal("20", view.HightLevelTrainMoney.text);

            Click(view.HighLevelTrainStartButton.gameObject);
            // The first train order went out at show, and starting sends the second.
            Assert.True(RunUntil(() => server.Received.FindAll(cmd => cmd == "train").Count == 2));
            HeroTrainBean training = new HeroTrainBean { timeSpace = 2, needDiamond = 20, gainExp = 120, systemTime = TimeUtil.serverTimeMillis() };
            server.Push("train", new TrainRecvBean { cmd = "train", success = "Y", msg = string.Empty, handler = "sartTrain", diamondMoney = 80, heroTrainBean = training });

            Assert.True(RunUntil(() => view.HightLevelTrainLabel.text == "训练中"));
            Assert.Equal(80, GameData.mainRole.diamondMoney);
            Assert.True(view.HighLevelTrainStopButton.gameObject.activeSelf);
            Assert.False(view.HighLevelTrainStartButton.gameObject.activeSelf);
        }

        [Fact]
        public void BountyPublishedOnAnEnemyOpensTheBountyList()
        {
            SignIn();
            GameData.mainRole.goldMoney = 500;
            PursueEntrustModule entrust = PursueEntrustModule.instance;
            entrust.show();
            PursueEntrustView view = (PursueEntrustView)entrust.view;
            Answered("friendList");
            // With no enemies the target shows a placeholder. A later friendList reply of the
            // enemy kind fills it.
            Assert.Equal("没有仇人", view.PursueName.text);
            FriendListRecvBean enemies = new FriendListRecvBean { cmd = "friendList", success = "Y", kind = FriendModule.Enemy, page = 1, pageCount = 1 };
            enemies.list = new List<FriendDataBean> { new FriendDataBean { uid = "u3", screenName = "Enemy3", sign = string.Empty, roleKind = "Male", level = 2 } };
            server.Push("friendList", enemies);
            Assert.True(RunUntil(() => view.PursueName.text == "Enemy3"));

            view.AwardMoney.label.text = "100";
            Click(view.PublishEntrust.gameObject);

            Answered("pursue_publish");
            // The window slides out over frames before it counts as hidden.
            Assert.True(RunUntil(() => !entrust.isShow, 60));
            Assert.True(PursueModule.instance.isShow);
            Assert.False(WaitingModule.instance.isShow);
        }

        [Fact]
        public void LabGunListLetsTheGemsBeInlaid()
        {
            SignIn();
            WonderLabModule lab = WonderLabModule.instance;
            lab.show();
            Answered("wonderLab_upload");
            WonderLabRecvBean guns = new WonderLabRecvBean { cmd = "wonderLab_upload", success = "Y", msg = string.Empty };
            guns.gunList = new List<GunListBean> { new GunListBean { gunId = "WQ1001", attack = 30, speed = 5, volume = 12, accurate = 80, effect = string.Empty } };
            server.Push("wonderLab_upload", guns);
            WonderLabView view = (WonderLabView)lab.view;
            Assert.True(RunUntil(() => Rows(view.Grid) == 1));

            Click(view.InlayButton.gameObject);

            Answered("inlayGemHandler");
            Assert.True(InlayGemModule.instance.isShow);
            // The inlay window opens at once, while the lab closes only after its slide-out.
            Assert.True(RunUntil(() => !lab.isShow, 60));
        }

        [Fact]
        public void LabGemQueryOpensTheComposeWindow()
        {
            SignIn();
            WonderLabModule lab = WonderLabModule.instance;
            lab.show();

            Click(((WonderLabView)lab.view).GemButton.gameObject);

            Answered("gemHandler");
            Assert.True(GemModule.instance.isShow);
            // With no gems queried, the compose window opens with an empty sprite in its sixth
            // slot.
            Assert.Equal(string.Empty, ((ComposeGemView)GemModule.instance.view).SixBG.spriteName);
        }

        [Fact]
        public void TowerQueryReplyShowsTheTowerLevels()
        {
            SignIn();
            TowerLevelUpModule towers = TowerLevelUpModule.instance;
            towers.show();
            Answered("towerHandler");
            TowerRecvBean levels = new TowerRecvBean { cmd = "towerHandler", success = "Y", msg = string.Empty, handler = "query", towerId = "JianTa" };
            levels.towerLevelUpList = new List<TowerLevelUpBean> { new TowerLevelUpBean { towerId = "JianTa", fatherIndex = 0, level = 2, hp = 300, hurt = 25, range = 6, speed = 1, money = 400 } };

            server.Push("towerHandler", levels);

            TowerLevelUpView view = (TowerLevelUpView)towers.view;
            Assert.True(RunUntil(() => view.Hp.text == "300"));
            // The title joins the tower id and the level from the reply.
            Assert.Equal("JianTa 2级", view.TitleLabel.text);
            Assert.Equal("400", view.Money.text);
        }

        [Fact]
        public void WarehouseSellGoesToTheServer()
        {
            SignIn();
            GameData.mainRole.cangKu.muBanCount = 100;
            GameData.mainRole.cangKu.maxCount = 200;
            CangKuModule store = CangKuModule.instance;
            store.show();
            CangKuView view = (CangKuView)store.view;
            Assert.Equal("100", view.MuBanCount.text);

            Click(view.MoneyAddButton.gameObject);
            // The sell total is shown before the order goes out.
            Assert.Equal("1000", view.AllMoney.text);
            Click(view.SellGoodsButton.gameObject);

            Answered("sell_goods");
            // The sell reply leaves only its log line, which this reads.
            Assert.Contains("Y ", Debug.lines);
        }

        [Fact]
        public void FightChoiceGoesOutAndComesBackOnTheRole()
        {
            SignIn();
            GameData.mainRole.level = 1;
            GameData.mainRole.soldierTrough = new List<string> { "SB1001" };
            PPChooseModule choose = PPChooseModule.instance;
            choose.show();

            Click(((FightBeforeChooseView)choose.view).FightingButton.gameObject);

            Answered("fightChoose");
            Assert.Contains("success", Debug.lines);
            // The chosen troughs come back on the role unchanged.
            Assert.Equal(new List<string> { "SB1001" }, GameData.mainRole.soldierTrough);
            Assert.True(RunUntil(() => !choose.isShow, 60));
        }

        [Fact]
        public void BarracksLevelUpReplyRaisesTheSoldier()
        {
            SignIn();
            GameData.mainRole.bingYingLevel = 1;
            GameData.mainRole.shiBingList.Add(new ShiBingBean { id = 1, gunGoodsID = "SB1001", level = 1, count = 3 });
            RoleHeroModule barracks = RoleHeroModule.instance;
            barracks.show();

            Click(((RoleHeroView)barracks.view).LevelUpButton.gameObject);
            Answered("update_shibing_status");
            UpdateShiBingStatusRecvBean raised = new UpdateShiBingStatusRecvBean { cmd = "update_shibing_status", success = "Y", msg = string.Empty, kind = "levelup", goldMoney = 40 };
            raised.shiBingBean = new ShiBingBean { id = 1, gunGoodsID = "SB1001", level = 2, count = 3 };
            server.Push("update_shibing_status", raised);

            // The notice names the soldier and its new level, and the gold is taken from the
            // reply.
            Assert.True(RunUntil(() => Pushed("成功提升雪域熊人到2级")));
            Assert.Equal(2, GameData.mainRole.shiBingList[0].level);
            Assert.Equal(40, GameData.mainRole.goldMoney);
        }

        [Fact]
        public void WebReplyThatIsALoginOrderGoesToWLogin()
        {
            string order = "{\"cmd\":\"wLogin\",\"uid\":\"u7\",\"name\":\"Lily\"}";

            Main.instance.mainTick.requestUrlComplete(WWW.EscapeURL("http://web.example/login") + "&" + WWW.EscapeURL(order));

            // A web reply whose body is an order goes to the wLogin handler with its fields.
            Assert.True(Logged("orderMap:wLogin uid:u7 name:Lily"));
        }

        [Fact]
        public void MailListReplyShowsTheMailOfItsKind()
        {
            SignIn();
            MailModule mail = MailModule.instance;
            mail.show();
            Answered("mailList");
            MailListRecvBean list = new MailListRecvBean { cmd = "mailList", success = "Y", msg = string.Empty, kind = "personal" };
            // One '#'-separated string per mail. Its fourth and fifth fields show as the title and
            // the message.
            list.mailList = new List<string> { "m1#u2#Friend2#Hello#See you#10:00#N" };

            server.Push("mailList", list);

            MailView view = (MailView)mail.view;
            Assert.True(RunUntil(() => Rows(view.Grid) == 1));
            Click(view.Grid.transform.GetChild(0).gameObject);
            Assert.Equal("Hello", view.MailDataTitle.text);
            Assert.Equal("See you", view.MailDataMessage.text);
            // Opening a mail sends mailAction.
            Assert.True(RunUntil(() => server.Received.Contains("mailAction")));
        }

        [Fact]
        public void WindowShownAgainDuringItsSlideOutStaysShown()
        {
            SignIn();
            MailModule mail = MailModule.instance;
            mail.show();

            mail.hide();
            // show comes before the slide-out of hide ends, and the thirty frames run past it. The
            // window must stay shown.
            mail.show();
            EngineLoop.Run(30);

            Assert.True(mail.isShow);
            Assert.True(mail.view.gameObject.activeSelf);
        }

        [Fact]
        public void TaskReplyKeepsTheTaskStateAndATakenTaskIsFlagged()
        {
            SignIn();
            VelteLix.TaskModule task = VelteLix.TaskModule.instance;
            task.show();
            // This sends the task query, which a show alone does not.
            task.checkTaskHandler();
            Answered("taskHandler");
            TaskView view = (TaskView)task.view;
            Assert.Equal("Player1", view.NickName.text);
            TaskRecvBean open = new TaskRecvBean { cmd = "taskHandler", success = "Y", msg = string.Empty, handler = "queryTask" };
            open.taskUpdateList = new List<TaskUpdateBean> { new TaskUpdateBean { getFlag = 0, updateTime = 1000L } };
            server.Push("taskHandler", open);
            Assert.True(RunUntil(() => GameData.mainRole.taskUpdateList.Count == 1));

            Click(view.ConfirmButton.gameObject);

            // Confirming closes the window and sends a recvTask order.
            Assert.False(task.isShow);
            Assert.True(RunUntil(() => server.Received.FindAll(cmd => cmd == "taskHandler").Count == 2));
            // Orders and Received are filled together, so one index finds the order of a cmd.
            Assert.Equal("recvTask", ((RecvTaskSendBean)server.Orders[server.Received.LastIndexOf("taskHandler")]).handler);
            TaskRecvBean taken = new TaskRecvBean { cmd = "taskHandler", success = "Y", msg = string.Empty, handler = "recvTask" };
            taken.taskUpdateList = new List<TaskUpdateBean> { new TaskUpdateBean { getFlag = 1, updateTime = 1000L } };
            server.Push("taskHandler", taken);
            Assert.True(RunUntil(() => GameData.mainRole.taskUpdateList[0].getFlag == 1));
            // A refused recvTask pushes its message and leaves the taken flag set.
            server.Push("taskHandler", new TaskRecvBean { cmd = "taskHandler", success = "N", msg = "没有新任务", handler = "recvTask" });
            Assert.True(RunUntil(() => Pushed("没有新任务")));
            Assert.Equal(1, GameData.mainRole.taskUpdateList[0].getFlag);
        }

        [Fact]
        public void LevelUpReplyRaisesTheRole()
        {
            SignIn();
            GameData.socket.send(new KeepActiveSendBean { cmd = "keep_active" });
            Assert.True(RunUntil(() => server.ClientCount == 1));

            server.Push("levelUp", new LevelUpRecvBean { cmd = "levelUp", success = "Y", msg = string.Empty, level = 4, expPool = 30 });

            Assert.True(RunUntil(() => Pushed("恭喜你升级了")));
            Assert.Equal(4, GameData.mainRole.level);
            Assert.Equal(30, GameData.mainRole.expPool);
        }

        [Fact]
        public void PetListAndPetInfoRepliesFillTheRolesPets()
        {
            SignIn();
            GameData.socket.send(new KeepActiveSendBean { cmd = "keep_active" });
            Assert.True(RunUntil(() => server.ClientCount == 1));

            // Pets come as '#'-separated strings. The third field is the shown name and the sixth
            // is the PvP cell Y.
            server.Push("petList", new PetListRecvBean { cmd = "petList", success = "Y", msg = string.Empty, petList = new List<string> { "p1#HeroA#Anna#idle#3#4", "p2#HeroB#Bob#idle#0#0" } });
            Assert.True(RunUntil(() => GameData.mainRole.petList.Count == 2));
            PetBean anna = GameData.mainRole.petList[0];
            Assert.Equal("Anna", anna.tempName);
            Assert.Equal(4, anna.pvpFloorCellY);
            server.Push("requestPetInfo", new RecvPetInfoRecvBean { cmd = "requestPetInfo", success = "Y", msg = string.Empty, id = "p1", name = "Anna", libName = "HeroA", level = 0, hp = 120, hurt = 15, leaveLevelUpPoint = 5 });

            // A level of 0 in the reply shows as 1, and the temp values follow the new ones.
            Assert.True(RunUntil(() => anna.hp == 120));
            Assert.Equal(1, anna.level);
            Assert.Equal(120, anna.tempHP);
            Assert.Equal(5, anna.tempLeaveLevelUpPoint);
        }

        [Fact]
        public void PetOrdersAreConfirmedByTheServer()
        {
            SignIn();
            // The temp fields hold edits not yet saved.
            GameData.mainRole.petList.Add(new PetBean { id = "p1", name = "Anna", tempName = "Annie", hp = 100, tempHP = 110, leaveLevelUpPoint = 5, tempLeaveLevelUpPoint = 4, level = 1 });
            PetBean anna = GameData.mainRole.petList[0];

            GameData.socket.send(new SavePetInfoSendBean { cmd = "savePetInfo", petID = "p1", hp = 110, name = "Annie" });

            Answered("savePetInfo");
            Assert.Equal("成功保存英雄信息", Alerted());
            // A confirmed save copies the edited values over the saved ones.
            Assert.Equal(110, anna.hp);
            Assert.Equal("Annie", anna.name);
            server.Push("savePetLevelUp", new SavePetLevelUpRecvBean { cmd = "savePetLevelUp", success = "Y", msg = string.Empty, petID = "p1", level = 2, leaveLevelUpPoint = 8, expPool = 40 });
            Assert.True(RunUntil(() => anna.level == 2));
            Assert.Equal(8, anna.tempLeaveLevelUpPoint);
            Assert.Equal(40, GameData.mainRole.expPool);
            GameData.socket.send(new SaveFormationHeroSendBean { cmd = "saveFormationHero", isAttack = true });
            Answered("saveFormationHero");
            Assert.Equal("成功保存阵型", Alerted());
            GameData.socket.send(new DeletePetSendBean { cmd = "deletePet", petID = 1 });
            Answered("deletePet");
            Assert.Equal("成功解雇英雄", Alerted());
            GameData.socket.send(new CultivatePetSendBean { cmd = "cultivatePet", petId = "p1", chargeMode = 1 });
            Answered("cultivatePet");
        }

        [Fact]
        public void RefusedPetSaveKeepsTheEdit()
        {
            SignIn();
            GameData.mainRole.petList.Add(new PetBean { id = "p1", hp = 100, tempHP = 110 });
            GameData.socket.send(new KeepActiveSendBean { cmd = "keep_active" });
            Assert.True(RunUntil(() => server.ClientCount == 1));

            server.Push("savePetInfo", new SavePetInfoRecvBean { cmd = "savePetInfo", success = "N", msg = string.Empty, petID = "p1" });

            // A refused save keeps both the saved hp and the edit.
            Assert.True(RunUntil(() => Alerted() == "保存英雄信息失败"));
            Assert.Equal(100, GameData.mainRole.petList[0].hp);
            Assert.Equal(110, GameData.mainRole.petList[0].tempHP);
        }

        // The lab with the gun list of the wonderLab_upload reply.
        private WonderLabView LabWithGun(string gunId, int openUpGrid)
        {
            WonderLabModule lab = WonderLabModule.instance;
            lab.show();
            Answered("wonderLab_upload");
            // openUpGrid is sent as the caller gives it, so tests can start with the advancement
            // closed or open.
            WonderLabRecvBean guns = new WonderLabRecvBean { cmd = "wonderLab_upload", success = "Y", msg = string.Empty, openUpGrid = openUpGrid };
            guns.gunList = new List<GunListBean> { new GunListBean { gunId = gunId, attack = 30, speed = 5, volume = 12, accurate = 80, effect = string.Empty } };
            server.Push("wonderLab_upload", guns);
            WonderLabView view = (WonderLabView)lab.view;
            Assert.True(RunUntil(() => Rows(view.Grid) == 1));
            return view;
        }

        [Fact]
        public void LabStrengthenListsTheGunsPartsWithTheirElements()
        {
            SignIn();
            WonderLabView view = LabWithGun("WQ1001", 0);

            Click(view.StrengthenButton.gameObject);

            Answered("gunParts_query");
            // The strengthen button queries the parts with type strengthen.
            Assert.Equal("strengthen", ((WonderLabSendBean)server.Orders[server.Received.IndexOf("gunParts_query")]).type);
            GunPartsRecvBean parts = new GunPartsRecvBean { cmd = "gunParts_query", success = "Y", msg = string.Empty, type = "strengthen" };
            parts.gunPartsList = new List<GunPartsBean> { new GunPartsBean { gunPartName = "火", gunPartType = 1, gunPartLevel = 2, currentExp = 30, nextExp = 100, effect = string.Empty }, new GunPartsBean { gunPartName = "枪管", gunPartType = 2, gunPartLevel = 1, effect = string.Empty } };
            parts.fireEleList = new List<GunEleListBean> { new GunEleListBean { gunEleType = "Fire", gunEleLevel = 1, gunEleCount = 4 } };
            server.Push("gunParts_query", parts);
            Assert.True(RunUntil(() => Rows(view.Grid) == 2));
            Assert.Equal("2", view.PartLevel.text);
            Assert.Equal("4", view.PartOneCount.text);
            Assert.True(view.GunStrengthenPanel.gameObject.activeSelf);

            // The strengthened pipe comes back selected, and the advancement opens.
            PartStreRecvBean strengthened = new PartStreRecvBean { cmd = "gunParts_Stre", success = "Y", msg = string.Empty, gunPartType = 2, openUpGride = 1 };
            // The first part comes back unchanged. Only the pipe is raised, and it stays selected.
            strengthened.gunPartsList = new List<GunPartsBean> { parts.gunPartsList[0], new GunPartsBean { gunPartName = "枪管", gunPartType = 2, gunPartLevel = 3, effect = string.Empty } };
            strengthened.gunPipeEleList = new List<GunEleListBean> { new GunEleListBean { gunEleType = "GunPipe", gunEleLevel = 2, gunEleCount = 6 } };
            server.Push("gunParts_Stre", strengthened);
            Assert.True(RunUntil(() => view.PartLevel.text == "3"));
            Assert.Equal("6", view.PartTwoCount.text);
            // openUpGride 1 in the reply opens the advancement.
            Assert.True(view.EvolutionButton.gameObject.activeSelf);
        }

        [Fact]
        public void LabEvolutionListsTheCellsAndAdvancesTheGun()
        {
            SignIn();
            // An openUpGrid of 1 lets the evolution button query the cells.
            WonderLabView view = LabWithGun("WQ1002", 1);

            Click(view.EvolutionButton.gameObject);

            Answered("gunParts_query");
            GunPartsRecvBean cells = new GunPartsRecvBean { cmd = "gunParts_query", success = "Y", msg = string.Empty, type = "upGrid" };
            cells.gunUpGridList = new List<GunUpGridBean> { new GunUpGridBean { ID = "WQ1002", gunUpGrideName = "机枪", attackPropety = 50, effect = string.Empty } };
            server.Push("gunParts_query", cells);
            Assert.True(RunUntil(() => view.UpAttack.text == "50"));
            Assert.True(view.GunUpGridPanel.gameObject.activeSelf);
            Click(view.UpEvolutionButton.gameObject);
            Answered("gunUpGrid");
            GunUpGridSendBean order = (GunUpGridSendBean)server.Orders[server.Received.IndexOf("gunUpGrid")];
            // The advance order carries the current start of the gun.
            Assert.Equal(1, order.gunStart);
            GunUpGridRecvBean advanced = new GunUpGridRecvBean { cmd = "gunUpGrid", success = "Y", msg = string.Empty };
            advanced.gunUpGridList = new List<GunUpGridBean> { new GunUpGridBean { ID = "WQ100211", gunUpGrideType = 1, gunStart = 1, gunUpGrideName = "机枪", attackPropety = 60, effect = string.Empty } };
            advanced.gunList = new List<GunListBean> { new GunListBean { gunId = "WQ1002", attack = 80, effect = string.Empty } };

            server.Push("gunUpGrid", advanced);

            Assert.True(RunUntil(() => view.UpAttack.text == "60"));
            // The gun list in the reply replaces the role's gun stats.
            Assert.Equal(80, GameData.mainRole.gunsList[0].attack);
        }

        [Fact]
        public void LabDefenceRepliesShowItsElementsAndItsNewList()
        {
            SignIn();
            WonderLabModule lab = WonderLabModule.instance;
            lab.show();
            Answered("wonderLab_upload");
            // queryEleListType picks the Life list. Its count goes to the third part, and the
            // first stays 0 although a defence element is sent.
            DefenseRecvBean elements = new DefenseRecvBean { cmd = "defenseHandle", success = "Y", msg = string.Empty, type = "defQuery", queryEleListType = "Life" };
            elements.defenseEleList = new List<GunEleListBean> { new GunEleListBean { gunEleType = "Defense", gunEleLevel = 1, gunEleCount = 9 } };
            elements.lifeEleList = new List<GunEleListBean> { new GunEleListBean { gunEleType = "Life", gunEleLevel = 3, gunEleCount = 2 } };

            server.Push("defenseHandle", elements);

            WonderLabView view = (WonderLabView)lab.view;
            Assert.True(RunUntil(() => view.DefenseStrePanel.gameObject.activeSelf));
            Assert.Equal("2", view.PartThreeCount.text);
            Assert.Equal("0", view.PartOneCount.text);
            DefStreRecvBean strengthened = new DefStreRecvBean { cmd = "defense_stre", success = "Y", msg = string.Empty };
            strengthened.defenseList = new List<DefenseListBean> { new DefenseListBean { ID = "D1", defName = "铠甲", defLevel = 2 }, new DefenseListBean { ID = "D2", defName = "头盔", defLevel = 1 } };
            server.Push("defense_stre", strengthened);
            Assert.True(RunUntil(() => Rows(view.Grid) == 2));
            // The strengthen reply rebuilds the list and the role's defences from its list.
            Assert.Equal(2, GameData.mainRole.defenseList[0].defLevel);
        }

        [Fact]
        public void ShopMonoModuleOpensItsWindow()
        {
            // This module is a component made by hand. The frame runs its start before show.
            ShopMonoModule shop = new GameObject("ShopMonoModule").AddComponent<ShopMonoModule>();
            EngineLoop.Frame();

            shop.show();

            Assert.True(shop.isShow);
            Assert.True(((ShopMonoView)shop.view).XueYun.gameObject.activeInHierarchy);
        }

        [Fact]
        public void ExchangeOpensWithItsRowsAndTheWoodTab()
        {
            ExchangeModule exchange = ExchangeModule.instance;

            exchange.show();

            ExchangeView view = (ExchangeView)exchange.view;
            Assert.True(view.gameObject.activeSelf);
            // The exchange opens with twenty rows and the wood tab selected.
            Assert.Equal(20, Rows(view.Grid));
            Assert.True(view.GoodsMuCaiButton.selected);
        }

        [Fact]
        public void LookMoreInfoShowsTheTextUntilClicked()
        {
            LookMoreInfoModule info = LookMoreInfoModule.instance;

            info.alert("民居 等级:1");

            ChaKanView view = (ChaKanView)info.view;
            Assert.True(info.isShow);
            Assert.Equal("民居 等级:1", view.MessageText.text);
            // A click on the background closes the box.
            Click(view.BG.gameObject);
            Assert.False(info.isShow);
        }

        [Fact]
        public void BuildingMenuOffersItsButtonsAndTellsTheChoice()
        {
            GameObject building = new GameObject("M1");
            object chosen = null;
            PushLevelUpModule menu = PushLevelUpModule.instance;
            // The event gives the button's name and the object the menu was opened for.
            menu.addEventListener(Events.SELECT, delegate(Events evt) { chosen = evt.data.get("button") + " " + ((GameObject)evt.data.get("data")).name; });

            menu.openWindow("S1003", "1级民居", building, string.Empty, true);

            PushLevelUpView view = (PushLevelUpView)menu.view;
            Assert.Equal("1级民居", view.AlertLabel.text);
            Assert.Equal("信息", view.MoreInfoLabel.text);
            // The last argument being true shows the delete button.
            Assert.True(view.DeleteButton.gameObject.activeSelf);
            Click(view.MoreInfoButton.gameObject);
            Assert.Equal("more_info M1", chosen);
        }

        [Fact]
        public void HitHazeFadesOutAfterTheLastHit()
        {
            XueYunModule haze = XueYunModule.instance;

            haze.play();

            XueYunView view = (XueYunView)haze.view;
            Assert.True(haze.isShow);
            Assert.Equal(1f, view.XueYun.alpha);
            EngineLoop.Run(9);
            // A second hit raises the haze to full again before the first fade ends.
            haze.play();
            Assert.Equal(1f, view.XueYun.alpha);
            // The first hit's fade ends here, but the second hit keeps the haze up.
            EngineLoop.Run(9);
            Assert.True(haze.isShow);
            Assert.True(view.XueYun.alpha < 1f);
            // After the last hit the haze fades and hides by itself.
            Assert.True(RunUntil(() => !haze.isShow, 100));
        }

        [Fact]
        public void ClearedListDropsARowThatWasDestroyed()
        {
            GameObject list = new GameObject("GridList", typeof(UIDraggablePanel));
            GameObject grid = new GameObject("Grid", typeof(UIGrid));
            grid.transform.parent = list.transform;
            NGUIScrollView scroll = new NGUIScrollView(grid.GetComponent<UIGrid>(), false);
            GameObject row = scroll.addElement("MailListItem");
            scroll.addElement("MailListItem");
            UnityEngine.Object.Destroy(row);
            // Destroy takes effect at the end of a frame, so the row is gone only after this one.
            EngineLoop.Frame();

            // clear runs on a task with a five-second limit, so a clear that never ends fails the
            // test instead of hanging the run.
            Assert.True(System.Threading.Tasks.Task.Run(() => scroll.clear()).Wait(5000), "clear did not end");

            Assert.Equal(0, scroll.getCount());
        }

        // A PNG of the given size: the signature and the IHDR header, which is all a reader of
        // the size looks at.
        private static byte[] Png(int width, int height)
        {
            // Thirty-three bytes: the sixteen written below, thirteen of header data and four of
            // checksum. The checksum is left zero.
            byte[] png = new byte[33];
            new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52 }.CopyTo(png, 0);
            // Only the last byte of each big-endian size field is set, and the cast keeps the low
            // eight bits, so sizes must stay below 256.
            png[19] = (byte)width;
            png[23] = (byte)height;
            return png;
        }
    }
}
