using System.Collections.Generic;
using UnityEngine;
using VelteLix;
using Xunit;

namespace Game.Tests
{
    // The city between accounts: the first client signs up through the City start (Lily, u1); the second account
    // (Bob) acts through orders on a plain socket (ServerEngine.Peer).
    public class CitySocialTests : ServerEngine
    {
        private readonly CityView city;

        public CitySocialTests()
        {
            // Static role replaced per test, as in CityArmsTests.
            GameData.mainRole = new GameUserBean();
            SignUp();
            // SignUp leaves the City module up; its view is what the tests click through.
            city = (CityView)CityModule.instance.view;
        }

        private Peer Bob()
        {
            // Each call signs up a new account on its own connection. Callers dispose it with
            // using, which closes it.
            return new Peer(server.Port, "bob", "Bob");
        }

        private static bool Shown(string text)
        {
            // Matches a whole label's text, not a part of it.
            return UILabel.VisibleTexts().Contains(text);
        }

        // The row of a list (a child of its grid) that shows a label reading that text.
        private static GameObject Row(string text)
        {
            foreach (UILabel label in Object.FindObjectsOfType(typeof(UILabel)))
            {
                Transform row = label.transform;
                // Climbs until the parent holds a UIGrid, so the result is a direct child of a
                // grid. A label outside any grid reaches the root and is skipped.
                while (row.parent != null && row.parent.GetComponent<UIGrid>() == null)
                {
                    row = row.parent;
                }
                // Part-of-text match on active labels only. A hidden row counts as gone, and the
                // Row(...) == null waits rely on that.
                if (row.parent != null && label.text.Contains(text) && label.gameObject.activeInHierarchy)
                {
                    return row.gameObject;
                }
            }
            return null;
        }

        private static List<string> Names(FriendListRecvBean list)
        {
            List<string> names = new List<string>();
            // A reply with no list is read as empty, so an empty friend list passes Assert.Empty.
            foreach (FriendDataBean friend in list.list ?? new List<FriendDataBean>())
            {
                names.Add(friend.screenName);
            }
            return names;
        }

        private static FriendListRecvBean Friends(Peer peer, string kind)
        {
            // Only page 1 is asked for, enough for the one or two rows these tests expect.
            peer.Send(new FriendListSendBean { cmd = "friendList", kind = kind, page = 1 });
            return peer.Reply<FriendListRecvBean>("friendList");
        }

        [Fact]
        public void ChatLineReachesTheOtherAccountWhichAddsItsSenderAsAFriendFromIt()
        {
            using (Peer bob = Bob())
            {
                Click(city.ChatButton.gameObject);
                ChatView chat = (ChatView)ChatModule.instance.view;
                bob.Send(new ChatSendBean { cmd = "chat", message = "hi", chanel = 2 });
                Assert.True(RunUntil(() => Shown("[世界]Bob:hi")));

                chat.Input.label.text = "hello";
                Click(chat.SendButton.gameObject);
                // Blocks on Bob's socket until Lily's line reaches him, carrying her uid and name.
                ChatRecvBean line = bob.Reply<ChatRecvBean>("chat");
                Assert.Equal("hello", line.msg);
                Assert.Equal(GameData.mainRole.uid, line.uid);
                Assert.Equal("Lily", line.userName);
                EngineLoop.Run(30);
                Assert.True(Shown("[世界]我:hello"));
                // A line showing the prefix with no name after it must not appear.
                Assert.False(Shown("[世界]:"));

                // Bob's line, clicked, offers him as a friend: the request waits on his list.
                Click(Row("Bob"));
                Click(chat.AddFriendButton.gameObject);
                Answered("friendAction");
                // The request is kept on Bob's request list, under Lily's name.
                Assert.Equal(new List<string> { "Lily" }, Names(Friends(bob, FriendModule.HaoYouQingQiu)));
            }
        }

        [Fact]
        public void FriendRequestIsAgreedListedOnBothSidesAndRemoved()
        {
            using (Peer bob = Bob())
            {
                bob.Send(new FriendActionSendBean { cmd = "friendAction", list_kind = FriendModule.HaoYou, act_kind = "add_friend_req", targetUid = GameData.mainRole.uid });
                // Reading the reply makes sure the request is stored before Lily opens her request
                // list.
                bob.Reply<FriendActionRecvBean>("friendAction");
                Click(city.GoFriendButton.gameObject);
                FriendView view = (FriendView)FriendModule.instance.view;
                Click(view.HaoYouQingQiuButton.gameObject);
                Assert.True(RunUntil(() => Row("Bob") != null));

                Click(Row("Bob"));
                Click(view.QQ_TongYiButton.gameObject);
                // An agreed request leaves the request list.
                Assert.True(RunUntil(() => Row("Bob") == null));
                Click(view.HaoYouButton.gameObject);
                Assert.True(RunUntil(() => Row("Bob") != null));
                // Agreeing makes the friendship on both sides: Bob's list holds Lily too.
                Assert.Equal(new List<string> { "Lily" }, Names(Friends(bob, FriendModule.HaoYou)));

                Click(Row("Bob"));
                Click(view.HY_ShanChuHaoYouButton.gameObject);
                Assert.True(RunUntil(() => Row("Bob") == null));
                Assert.Empty(Names(Friends(bob, FriendModule.HaoYou)));
            }
        }

        [Fact]
        public void MailToAFriendIsKeptForItAndMailReceivedIsReadAndDeleted()
        {
            using (Peer bob = Bob())
            {
                bob.Send(new FriendActionSendBean { cmd = "friendAction", list_kind = FriendModule.HaoYou, act_kind = "add_friend_req", targetUid = GameData.mainRole.uid });
                bob.Reply<FriendActionRecvBean>("friendAction");
                // Lily agrees through her socket directly, because the mail's friend picker needs
                // an existing friend.
                GameData.socket.send(new FriendActionSendBean { cmd = "friendAction", list_kind = FriendModule.HaoYouQingQiu, act_kind = "tong_yi_req", targetUid = bob.uid });
                Answered("friendAction");
                Click(city.GoMailButton.gameObject);
                MailView view = (MailView)MailModule.instance.view;

                // Written to the friend that SelectFriendButton picks, and kept for him.
                Click(view.WriteMailButton.gameObject);
                Click(view.SelectFriendButton.gameObject);
                Assert.True(RunUntil(() => view.ReceiverName.text == "Bob"));
                view.InputTitle.label.text = "Hi";
                view.InputData.label.text = "Hello Bob";
                Click(view.SendMailButton.gameObject);
                // Lily's orders are answered in turn: her list asked after the mail means the mail is kept.
                Assert.True(RunUntil(() => server.Received.Contains("sendMail") && server.Received.LastIndexOf("mailList") > server.Received.IndexOf("sendMail")));
                bob.Send(new MailListSendBean { cmd = "mailList", kind = "personal" });
                List<string> mail = bob.Reply<MailListRecvBean>("mailList").mailList;
                Assert.Single(mail);
                // m1 is the first mail on the server for this test. Only the fixed cells at the
                // start and the flag at the end are checked.
                Assert.StartsWith("m1#" + GameData.mainRole.uid + "#Lily#Hi#Hello Bob#", mail[0]);
                Assert.EndsWith("#N", mail[0]);

                // Bob's mail to Lily: read (kept as read), then deleted.
                bob.Send(new SendMailSendBean { cmd = "sendMail", title = "Re", data = "Hello Lily", recv = new List<string> { GameData.mainRole.uid } });
                // Waits for the server to keep Bob's mail before Lily refreshes.
                bob.Answered();
                Click(view.RefreshButton.gameObject);
                Assert.True(RunUntil(() => Row("Re") != null));
                Click(Row("Re"));
                Assert.True(Shown("Hello Lily"));
                Click(view.GoBackButton.gameObject);
                Click(view.RefreshButton.gameObject);
                // After a refresh the NewIcon stays hidden, so the read state is kept by the
                // server, not only by the view.
                Assert.True(RunUntil(() => Row("Re") != null && GameObjectUtil.findChild(Row("Re"), "NewIcon").GetComponent<UISprite>().alpha == 0f));
                Click(Row("Re"));
                Click(view.DeleteMailButton.gameObject);
                // A new mail after the delete gives the next refresh something to wait for. Once
                // it shows, Row("Re") being null means the delete held and not that the list is
                // still loading.
                bob.Send(new SendMailSendBean { cmd = "sendMail", title = "Again", data = "Hello", recv = new List<string> { GameData.mainRole.uid } });
                bob.Answered();
                Click(view.RefreshButton.gameObject);
                Assert.True(RunUntil(() => Row("Again") != null));
                Assert.Null(Row("Re"));
            }
        }

        [Fact]
        public void RankListsTheAccountsCities()
        {
            using (Peer bob = Bob())
            {
                Click(city.RankOneButton.gameObject);
                Assert.True(RunUntil(() => Row("Bob") != null && Row("Lily") != null));
                List<FightRankBean> rank = GameData.mainRole.fightRankList;
                Assert.Equal(2, rank.Count);
                // A new account's city rates 4, for both accounts.
                Assert.Contains(rank, row => row.nickName == "Lily" && row.uid == GameData.mainRole.uid && row.fighting == 4);
                Assert.Contains(rank, row => row.nickName == "Bob" && row.uid == bob.uid && row.fighting == 4);
            }
        }

        [Fact]
        public void FindFightAttacksAnotherAccountsCityWhichKeepsTheAttackerAsAnEnemy()
        {
            Click(city.FindFightButton.gameObject);
            // Before Bob connects, Lily's is the only city, so there is nothing to attack.
            Assert.True(RunUntil(() => Pushed("没有可攻击的城市")));

            using (Peer bob = Bob())
            {
                Click(city.FindFightButton.gameObject);
                Assert.True(RunUntil(() => CitySceneManager.instance.isAttackCity(), 300));
                Assert.Equal(bob.uid, CitySceneManager.instance.fightUid);
                EngineLoop.Run(60);
                // Moves the client's server clock 10 s ahead, past the countdown before the
                // defenders come out.
                GameData.serverTimeDelay += 10000L;
                Assert.True(RunUntil(() => CitySceneManager.instance.getArmyList().Count > 0, 300));
                // Three more minutes outlast the battle clock, which makes it a win.
                GameData.serverTimeDelay += 3 * 60 * 1000L;
                AlertMovieChatView alert = (AlertMovieChatView)AlertMovieChatModule.instance.view;
                Assert.True(RunUntil(() => alert.AlertText.text == "您胜利了陛下，欢呼吧!!" && AlertMovieChatModule.instance.clickEnabled, 300));
                Click(alert.BG.gameObject);
                Answered("fight_result");
                Assert.Equal(bob.uid, Orders<FightResultSendBean>()[0].fightUid);
                // Bob's enemy list gets the attacker, Lily.
                Assert.Equal(new List<string> { "Lily" }, Names(Friends(bob, FriendModule.Enemy)));
            }
            // serverTimeDelay is static and would shift the next test's clock.
            GameData.serverTimeDelay = 0L;
        }

        [Fact]
        public void BountyOnTheAttackerIsPaidFromThePurseAndListed()
        {
            using (Peer bob = Bob())
            {
                // Bob attacks and beats Lily's city, which makes him an attacker she can put a
                // bounty on.
                bob.Send(new AttackCitySendBean { cmd = "attack_city", attackedUid = GameData.mainRole.uid });
                bob.Reply<AttackCityRecvBean>("attack_city");
                bob.Send(new FightResultSendBean { cmd = "fight_result", fightUid = GameData.mainRole.uid, isWin = "Y" });
                bob.Reply<FightResultRecvBean>("fight_result");
                PursueModule.instance.show();
                PursueView board = (PursueView)PursueModule.instance.view;
                Click(board.PublishEntrust.gameObject);
                // The board slides out before the publish window's answer shows it again.
                Assert.True(RunUntil(() => !PursueModule.instance.isShow));
                PursueEntrustView entrust = (PursueEntrustView)PursueEntrustModule.instance.view;
                Assert.True(RunUntil(() => entrust.PursueName.text == "Bob"));
                entrust.AwardMoney.label.text = "100";
                entrust.chanceButton.selected = true;
                Click(entrust.PublishEntrust.gameObject);
                // Also waits for the waiting screen to close, so the board is clickable again.
                Assert.True(RunUntil(() => Pushed("发布成功") && PursueModule.instance.isShow && !WaitingModule.instance.isShow, 3000));

                Click(board.MyEntrust.gameObject);
                Assert.True(RunUntil(() => Row("悬赏Bob") != null));
                bob.Send(new PursueSendBean { cmd = "pursue_handler", kind = "PursueList" });
                List<string> open = bob.Reply<PursueHandlerRecvBean>("pursue_handler").pursueList;
                Assert.Single(open);
                // The row holds publisher uid and name, target uid and name, title and award; 100
                // is the award typed above.
                Assert.StartsWith("p1#" + GameData.mainRole.uid + "#Lily#" + bob.uid + "#Bob#悬赏Bob#100#24#", open[0]);

                // The purse now holds less than a second bounty of all it had.
                Click(board.PublishEntrust.gameObject);
                Assert.True(RunUntil(() => entrust.PursueName.text == "Bob"));
                // Appending string.Empty turns the int into the input's text.
                entrust.AwardMoney.label.text = GameServer.Server.StartGold + string.Empty;
                Click(entrust.PublishEntrust.gameObject);
                Assert.True(RunUntil(() => Pushed("金币不足"), 3000));
            }
        }
    }
}
