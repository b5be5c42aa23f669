using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using VelteLix;
using Xunit;

namespace Game.Tests
{
    // The city's modules as the program starts them: the cameras, "Anchor" for the windows, and
    // MainTick on "GlobalData", whose socket reaches the game server stand-in on 127.0.0.1.
    public class ModuleTests : Engine
    {
        private GameServer.Server server;

        public ModuleTests()
        {
            ForgetSingletons();
            GameData.mainRole = new GameUserBean();
            server = new GameServer.Server(0);
            server.Start();
            Sockets.serverPort = server.Port;
            GameObject mainCamera = new GameObject("Main Camera", typeof(Camera));
            mainCamera.tag = "MainCamera";
            GameData.ngui2DCamera = new GameObject("Camera", typeof(Camera));
            new GameObject("Anchor");
            new GameObject("GlobalData").AddComponent<MainTick>();
            EngineLoop.Frame();
        }

        public override void Dispose()
        {
            GameData.socket.close();
            server.Dispose();
            Sockets.serverPort = 0;
            ForgetSingletons();
            base.Dispose();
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

        // A line that PushMessageModule pops up.
        private static bool Pushed(string text)
        {
            Transform container = ((PushMessageView)PushMessageModule.instance.view).PopUpContainer.transform;
            for (int i = 0; i < container.childCount; i++)
            {
                if (container.GetChild(i).GetComponent<UILabel>().text == text)
                {
                    return true;
                }
            }
            return false;
        }

        // The text of the open alert box.
        private static string Alerted()
        {
            return AlertModule.instance.isShow ? ((AlertView)AlertModule.instance.view).AlertText.text : null;
        }

        // A click, and the frames that its queued event needs to reach the handler.
        private static void Click(GameObject button)
        {
            Assert.True(UICamera.Click(button), button.name + " not clickable");
            EngineLoop.Run(2);
        }

        private static void Click(string name)
        {
            Assert.True(UICamera.Click(name), name + " not clickable");
            EngineLoop.Run(2);
        }

        // Runs frames until the server has read cmd and the client has handled its reply.
        private void Answered(string cmd)
        {
            Assert.True(RunUntil(() => server.Received.Contains(cmd) && Logged("cmd:" + cmd)), cmd + " not answered");
            EngineLoop.Run(2);
        }

        [Fact]
        public void ChatSendGoesOutAndTheReplyJoinsTheWorldList()
        {
            SignIn();
            ChatModule chat = ChatModule.instance;
            chat.show();
            ChatView view = (ChatView)chat.view;
            view.Input.label.text = "hello";

            Click(view.SendButton.gameObject);

            Answered("chat");
            Assert.Equal(2, view.Grid.transform.childCount);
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

            Answered("skillHandler");
            HeroSkillView view = (HeroSkillView)skills.view;
            Assert.Equal("120", view.Gold.text);
            Assert.Equal("7", view.Diamond.text);
        }

        [Fact]
        public void PhotoPickedFromTheAlbumIsSavedOnTheServer()
        {
            SignIn();
            string album = System.IO.Path.Combine(Application.persistentDataPath, "Photos");
            System.IO.Directory.CreateDirectory(album);
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(album, "me.png"), Png(4, 2));
            PhotoModule photos = PhotoModule.instance;

            photos.open("false", "false", "u1", string.Empty);

            PhotoView view = (PhotoView)photos.view;
            Assert.Equal(1, Rows(view.Grid));
            Click(view.Grid.transform.GetChild(0).gameObject);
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

            Click(view.DaoJuKindItem);
            Click(view.GoodsListPanel.transform.GetChild(0).gameObject);
            Assert.Equal("喇叭", view.ItemName.text);
            Click(view.SilverBuyButton.gameObject);
            Click("YesButton");

            Answered("buy");
            Assert.True(Pushed("购买成功"));
            Assert.Equal(1, BagModule.instance.getItemCount("laba"));
            Assert.Equal("已购1", view.BuyFlagLabel.text);
        }

        [Fact]
        public void RefusedBuyTakesTheErrorPath()
        {
            SignIn();
            GameData.mainRole.goldMoney = 50;
            ShopModule.instance.show();
            GameData.socket.send(new KeepActiveSendBean { cmd = "keep_active" });
            Assert.True(RunUntil(() => server.ClientCount == 1));

            server.Push("buy", new BuyRecvBean { cmd = "buy", success = "N", msg = string.Empty, goodsID = "g1", goldMoney = 0 });

            Assert.True(RunUntil(() => Pushed("购买失败")));
            Assert.Equal(50, GameData.mainRole.goldMoney);
            Assert.False(BagModule.instance.contains("g1"));
        }

        [Fact]
        public void LoginSendsTheKeptAccount()
        {
            PlayerPrefs.SetString("velteLixUserName", "player1");
            PlayerPrefs.SetString("velteLixPassword", "secret");
            LoginModule login = LoginModule.instance;

            login.show();

            LoginView view = (LoginView)login.view;
            Assert.Equal("player1", view.UserNameInput.label.text);
            Click(view.LoginButton.gameObject);
            Assert.True(RunUntil(() => server.Received.Contains("login")));
            Assert.Equal("登录中...", view.AlertLabel.text);
            Assert.True(WaitingModule.instance.isShow);
        }

        [Fact]
        public void NewDeviceMakesAnAccountAndItsRole()
        {
            LoginModule login = LoginModule.instance;
            login.show();
            GameObject noID = GameObject.Find("LoginNoIDView");
            Assert.True(noID.activeSelf);

            Click(GameObjectUtil.findChild(noID, "LoginButton"));

            Assert.True(RunUntil(() => server.Received.Contains("createUid")));
            GameObject selectRole = GameObject.Find("SelectRoleView");
            Assert.True(selectRole.activeSelf);
            Assert.NotEqual(string.Empty, PlayerPrefs.GetString("velteLixPassword"));
            Click(GameObjectUtil.findChild(selectRole, "Role2Head"));
            GameObjectUtil.findChild(selectRole, "Input").GetComponent<UIInput>().label.text = "Lily";
            Click(GameObjectUtil.findChild(selectRole, "OkButton"));
            Assert.True(RunUntil(() => server.Received.Contains("createRole")));
            CreateRoleSendBean role = (CreateRoleSendBean)server.Orders[server.Received.IndexOf("createRole")];
            Assert.Equal("Female", role.roleKind);
            Assert.Equal("Lily", role.nickName);
        }

        [Fact]
        public void DroppedLineReconnectsWithTheSession()
        {
            SignIn();
            GameData.mainRole.sessionID = "s1";
            GameData.socket.send(new KeepActiveSendBean { cmd = "keep_active" });
            Assert.True(RunUntil(() => server.ClientCount == 1));

            server.DropClients();

            Answered("reConnect");
            Assert.True(Pushed("重新连接服务器..."));
            Assert.True(GameData.socket.connected);
        }

        [Fact]
        public void RefusedReconnectSignsInAgain()
        {
            SignIn();
            GameData.mainRole.sessionID = "s1";
            GameData.socket.send(new KeepActiveSendBean { cmd = "keep_active" });
            Assert.True(RunUntil(() => server.ClientCount == 1));

            server.Push("reConnect", new ReConnectRecvBean { cmd = "reConnect", success = "N", kind = "relogin", msg = string.Empty });

            Assert.True(RunUntil(() => server.Received.Contains("login2")));
            Assert.True(LoginModule.instance.isShow);
            Assert.False(Pushed("重新连接服务器..."));
        }

        [Fact]
        public void QQSignInHasNoAnswerUntilTheTestGivesOne()
        {
            WeiBoManager qq = WeiBoManager.instance;
            string uid = null;
            qq.addEventListener(Events.WEIBO_AUTH, delegate(Events evt) { uid = (string)evt.data.get("uid"); });

            Assert.True(qq.login());

            Assert.True(Web.instance.isOpen);
            Assert.True(RunUntil(() => !Web.instance.isOpen));
            Assert.Null(uid);
            Assert.Equal(string.Empty, qq.getOpenid());

            qq.setAccessToken("token1", 3600);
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
            Assert.Equal("20", view.HightLevelTrainMoney.text);

            Click(view.HighLevelTrainStartButton.gameObject);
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
            Assert.Equal("没有仇人", view.PursueName.text);
            FriendListRecvBean enemies = new FriendListRecvBean { cmd = "friendList", success = "Y", kind = FriendModule.Enemy, page = 1, pageCount = 1 };
            enemies.list = new List<FriendDataBean> { new FriendDataBean { uid = "u3", screenName = "Enemy3", sign = string.Empty, roleKind = "Male", level = 2 } };
            server.Push("friendList", enemies);
            Assert.True(RunUntil(() => view.PursueName.text == "Enemy3"));

            view.AwardMoney.label.text = "100";
            Click(view.PublishEntrust.gameObject);

            Answered("pursue_publish");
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
            Assert.Equal("1000", view.AllMoney.text);
            Click(view.SellGoodsButton.gameObject);

            Answered("sell_goods");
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

            Assert.True(RunUntil(() => Pushed("成功提升雪域熊人到2级")));
            Assert.Equal(2, GameData.mainRole.shiBingList[0].level);
            Assert.Equal(40, GameData.mainRole.goldMoney);
        }

        // A PNG of the given size: the signature and the IHDR header, which is all a reader of
        // the size looks at.
        private static byte[] Png(int width, int height)
        {
            byte[] png = new byte[33];
            new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52 }.CopyTo(png, 0);
            png[19] = (byte)width;
            png[23] = (byte)height;
            return png;
        }
    }
}
