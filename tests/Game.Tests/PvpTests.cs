using System;
using System.Collections.Generic;
using UnityEngine;
using VelteLix;
using Xunit;

namespace Game.Tests
{
    // The plaza, PvP, the world map and the towers: the city's other scenes, as the city starts
    // them, with the client talking to the game server stand-in.
    public class PvpTests : ServerEngine
    {
        // As the city starts (ServerEngine.StartCity).
        public PvpTests()
        {
            StartCity();
            GameData.mainRole = new GameUserBean();
            GameData.mainRole.uid = "u1";
            GameData.mainRole.screenName = "Player1";
            GameData.mainRole.roleKind = "Male";
            GameData.mainRole.level = 3;
        }

        // The duel's state as the server sends it.
        private void PushStatus(string kind, string uid, string success = "Y", string msg = "")
        {
            server.Push("pvp_status", new PVPStatusRecvBean { cmd = "pvp_status", success = success, msg = msg, kind = kind, uid = uid });
        }

        // A duel with the player u2 at the point where the player is ready and waits for u2.
        private PVPView ReadyForDuel()
        {
            GameData.mainRole.gun = "WQ1001";
            OtherUserBean rival = new OtherUserBean();
            rival.uid = "u2";
            rival.screenName = "Rival2";
            rival.roleKind = "Male";
            PVPModule.instance.start("u2", PVPModule.ONLINE_ROLE, rival);
            PVPView view = (PVPView)PVPModule.instance.view;
            Assert.Equal("Rival2", view.FighterName.text);
            Click(view.ReadyButton.gameObject);
            Answered("pvp_status");
            return view;
        }

        // The roles of that library standing in the scene now.
        private static List<Role> Standing(string library)
        {
            List<Role> roles = new List<Role>();
            foreach (SaveData save in UnityEngine.Object.FindObjectsOfType(typeof(SaveData)))
            {
                Role role = save.data.get("role") as Role;
                if (role != null && role.libraryName == library && save.gameObject.activeInHierarchy && !roles.Contains(role))
                {
                    roles.Add(role);
                }
            }
            return roles;
        }

        [Fact]
        public void FirstPersonCameraTakesTheMainCamerasFollowerAndADragAfterARestartHasNoRoleToMove()
        {
            FirstPersonFollow follow = GameData.camera.gameObject.AddComponent<FirstPersonFollow>();
            FirstPersonCameraManager camera = FirstPersonCameraManager.instance;
            Assert.True(follow.stop);
            camera.moveEnabled = true;
            camera.start();
            camera.stop();
            camera.start();

            Events drag = new Events();
            drag.type = Events.TOUCH_MOVE_START;
            drag.data.put("screenPos", new Vector2(100f, 100f));
            TouchControl.instance.dispatch(drag);
            EngineLoop.Frame();

            Assert.False(Logged("Object reference not set"));
            Assert.True(follow.stop);

            // The joystick's first-person camera, on the same drag.
            FPSVCFollowTarget joystickFollow = GameData.camera.gameObject.AddComponent<FPSVCFollowTarget>();
            FPSVCCameraManager.instance.start();
            FPSVCCameraManager.instance.stop();
            FPSVCCameraManager.instance.start();
            drag.data.put("touchIndex", 0);
            TouchControl.instance.dispatch(drag);
            drag.type = Events.TOUCH_MOVE;
            TouchControl.instance.dispatch(drag);
            EngineLoop.Frame();

            Assert.False(Logged("Object reference not set"));
            Assert.True(joystickFollow.stop);
        }

        [Fact]
        public void PlazaDummyTappedStartsThePractice()
        {
            PlazaModule plaza = PlazaModule.instance;

            plaza.show();

            Assert.True(RunUntil(() => server.Received.Contains("as")));
            Assert.Equal(new List<string> { "u1", "p", PlazaModule.WAITING, "1", "0", "0" }, Orders<ActionSceneSendBean>()[0].array);
            GameObject dummy = GameObject.Find("0-练习场");
            Assert.Equal("练习场", GameObjectUtil.findChild(dummy, "UserName").GetComponent<UILabel>().text);

            Tap(dummy.GetComponentInChildren<BoxCollider>().transform.position + Vector3.up);

            Assert.True(RunUntil(() => PVPModule.instance.isShow, 120));
            Assert.False(plaza.isShow);
            Assert.Equal(PlazaModule.BUSY, Orders<ActionSceneSendBean>()[1].array[2]);
            // A target stands up on the practice field every two seconds, as many as it has rows.
            Assert.True(RunUntil(() => Standing("RS_MaleBody").Count == GameConstants.pvpLineCount, 600));
            EngineLoop.Run(150);
            Assert.Equal(GameConstants.pvpLineCount, Standing("RS_MaleBody").Count);
        }

        [Fact]
        public void DuelReadySendsTheChoiceAndTheServersWordRunsTheFightToItsResult()
        {
            PVPView view = ReadyForDuel();

            PVPStatusSendBean ready = Orders<PVPStatusSendBean>()[0];
            Assert.Equal(PVPModule.SEND_REQ_FIGHT, ready.kind);
            Assert.Equal("u2", ready.uid);
            Assert.Equal("WQ1001", ready.selectGun);
            Assert.True(view.WaitOtherUserPanel.gameObject.activeSelf);
            Assert.Equal("等待其他玩家...", view.WaitAlertLabel.text);

            // u2 says yes: ten seconds on, the fight starts.
            PushStatus(PVPModule.SEND_OTHER_RES_FIGHT_Y, "u2");
            Assert.True(RunUntil(() => view.WaitAlertLabel.text == "9秒后开始战斗..."));
            Assert.True(RunUntil(() => view.FightingPanel.gameObject.activeSelf, 1000));
            Assert.False(view.WaitOtherUserPanel.gameObject.activeSelf);

            // u2 falls: the player's win goes to the server, whose word shows the result.
            PVPOnLineManager.instance.getRole().dead(null, true);
            Assert.True(RunUntil(() => Orders<PVPStatusSendBean>().Count == 2));
            Assert.Equal(PVPModule.SEND_FIGHT_RESULT, Orders<PVPStatusSendBean>()[1].kind);
            Assert.Equal("u1", Orders<PVPStatusSendBean>()[1].uid);
            PushStatus(PVPModule.SEND_WHO_WIN, "u1");
            Assert.True(RunUntil(() => view.FightResultPanel.gameObject.activeSelf));
            Assert.Equal("你赢得了这场枪战!", view.ResultAlert.text);
        }

        [Fact]
        public void RefusedDuelGoesBackToThePlaza()
        {
            ReadyForDuel();

            PushStatus(PVPModule.SEND_REQ_FIGHT, "u2", "N", "对方不在线");

            Assert.True(RunUntil(() => Pushed("对方不在线")));
            Assert.True(RunUntil(() => PlazaModule.instance.isShow, 120));
            Assert.False(PVPModule.instance.isShow);
        }

        [Fact]
        public void WorldMapAsksForItsTilesAndTheReplysCityCanBeAttacked()
        {
            WorldMapModule.instance.show();

            Answered("request_city_list");
            // (2, 2) is looked at from the middle of tile (3, 3): columns 0..6 by rows 1..5.
            List<int> asked = Orders<RequestCityListSendBean>()[0].citys;
            Assert.Equal(35, asked.Count);
            Assert.Contains(3003, asked);
            Assert.Contains(6005, asked);
            RequestCityListRecvBean reply = new RequestCityListRecvBean { cmd = "request_city_list", success = "Y", msg = string.Empty };
            reply.cityList = new List<CityBean> { new CityBean { uid = "u2", x = 3, y = 3, type = "1", screenName = "Enemy2", level = 4, lastBattleUid = string.Empty, lastBattleScreenName = string.Empty, headPhotoUrl = "null" } };
            server.Push("request_city_list", reply);
            GameObject city = null;
            Assert.True(RunUntil(() => (city = GameObject.Find("SW_MapCity1(Clone)")) != null && city.activeInHierarchy));
            Assert.Equal(new Vector3(105f, 0f, 105f), city.transform.position);
            Assert.Contains("Enemy2", UILabel.VisibleTexts());

            Tap(city.transform.position);
            GameObject alert = GameObject.Find("WorldMapAlertView");
            Assert.True(alert.activeSelf);
            Click(GameObjectUtil.findChild(alert, "AlertFightButton"));
            Assert.True(PPChooseModule.instance.isShow);
            Click(((FightBeforeChooseView)PPChooseModule.instance.view).FightingButton.gameObject);

            Answered("fightChoose");
            Assert.True(RunUntil(() => server.Received.Contains("attack_city")));
            Assert.Equal("u2", Orders<AttackCitySendBean>()[0].attackedUid);
        }

        [Fact]
        public void RefusedCityListSaysWhy()
        {
            WorldMapModule.instance.show();
            Answered("request_city_list");

            server.Push("request_city_list", new RequestCityListRecvBean { cmd = "request_city_list", success = "N", msg = "世界地图维护中" });

            Assert.True(RunUntil(() => Pushed("世界地图维护中")));
        }

        [Fact]
        public void RefusedTowerLevelUpKeepsTheTowerAndSaysWhy()
        {
            GameData.mainRole.goldMoney = 500;
            TowerLevelUpModule towers = TowerLevelUpModule.instance;
            towers.show();
            Answered("towerHandler");
            TowerLevelUpView view = (TowerLevelUpView)towers.view;
            Click(view.LevelUpButton.gameObject);
            Assert.True(RunUntil(() => server.Received.FindAll(cmd => cmd == "towerHandler").Count == 2));
            Assert.Equal("levelUp", ((TowerQuerySendBean)server.Orders[server.Received.LastIndexOf("towerHandler")]).handler);
            TowerRecvBean refused = new TowerRecvBean { cmd = "towerHandler", success = "N", msg = "塔已满级", handler = "levelUp", towerId = "JianTa" };
            refused.towerLevelUpList = new List<TowerLevelUpBean> { new TowerLevelUpBean { towerId = "JianTa", fatherIndex = 0, level = 5, hp = 900, hurt = 60, range = 8, speed = 1, money = 0 } };

            server.Push("towerHandler", refused);

            Assert.True(RunUntil(() => Pushed("塔已满级")));
            Assert.Equal("0", view.Hp.text);
            Assert.Equal("JianTa 1级", view.TitleLabel.text);
        }

        // The bounty board with one open bounty, on u3, published by u2.
        private PursueView BountyBoard()
        {
            PursueModule.instance.show();
            Answered("pursue_handler");
            PursueHandlerRecvBean board = new PursueHandlerRecvBean { cmd = "pursue_handler", success = "Y", msg = string.Empty, info = "通缉令已刷新", error = string.Empty, kind = "PursueList" };
            board.pursueList = new List<string> { "P1#u2#Boss2#u3#Enemy3#恶霸#100#24" };
            server.Push("pursue_handler", board);
            PursueView view = (PursueView)PursueModule.instance.view;
            Assert.True(RunUntil(() => view.Grid.transform.childCount == 1));
            return view;
        }

        [Fact]
        public void BountyTakenFromTheBoardStartsTheAttackOnItsTarget()
        {
            PursueView view = BountyBoard();
            GameObject row = view.Grid.transform.GetChild(0).gameObject;
            Assert.Equal("Enemy3", GameObjectUtil.findChild(row, "NameLabel").GetComponent<UILabel>().text);
            Assert.True(Pushed("通缉令已刷新"));

            Click(GameObjectUtil.findChild(row, "ActionButton"));

            Answered("pursue_fight");
            PursueSendBean fight = Orders<PursueSendBean>().FindLast(order => order.cmd == "pursue_fight");
            Assert.Equal("u3", fight.pursueUid);
            Assert.Equal("P1", fight.pursueId);
            Assert.True(RunUntil(() => server.Received.Contains("attack_city")));
            Assert.True(RunUntil(() => !PursueModule.instance.isShow, 60));
            Assert.True(CityModule.instance.isPursue);
            Assert.Equal("P1", CityModule.instance.pursueId);
        }

        [Fact]
        public void RefusedBountyListSaysWhy()
        {
            PursueModule.instance.show();
            Answered("pursue_handler");

            server.Push("pursue_handler", new PursueHandlerRecvBean { cmd = "pursue_handler", success = "N", msg = string.Empty, info = string.Empty, error = "通缉令暂不可用", kind = "PursueList" });

            Assert.True(RunUntil(() => Pushed("通缉令暂不可用")));
            Assert.Equal(0, ((PursueView)PursueModule.instance.view).Grid.transform.childCount);
            Assert.False(WaitingModule.instance.isShow);
        }

        [Fact]
        public void NoRunAwayOgreListReplyIsKeptOnTheRole()
        {
            GameData.socket.send(new KeepActiveSendBean { cmd = "keep_active" });
            Assert.True(RunUntil(() => server.ClientCount == 1));

            server.Push("noRunAwayOgreList", new NoRunAwayOgreListRecvBean { cmd = "noRunAwayOgreList", success = "Y", msg = string.Empty, list = new List<string> { "o1", "o2" } });

            Assert.True(RunUntil(() => GameData.mainRole.noRunAwayOgre.Count == 2));
            Assert.Equal(new List<string> { "o1", "o2" }, GameData.mainRole.noRunAwayOgre);
        }

        [Fact]
        public void GunViewShowsTheCrosshairAndSaysWhenTheAimIsOutOfRange()
        {
            AiInterface.FightRoleAIStart = true;
            // The follow script that the camera managers put on the camera.
            GameData.camera.gameObject.AddComponent<FPSVCFollowTarget>();
            OtherUserBean self = new OtherUserBean();
            self.copyMainRole();
            self.gun = "WQ1001";
            Role shooter = new Role("RS_MaleBody");
            shooter.groupName = GameConstants.attack;
            shooter.sprite.show();
            shooter.start();
            FPSVCCameraManager camera = FPSVCCameraManager.instance;
            camera.setFollowCameraRole(shooter, self);

            camera.start();
            EngineLoop.Run(2);

            PVPGunPointView view = (PVPGunPointView)PVPGunPointModule.instance.view;
            Assert.True(PVPGunPointModule.instance.isShow);
            Assert.False(view.AlertPanel.gameObject.activeSelf);
            // A dummy 30 units ahead, past the rifle's 12: the shot is refused for a moment.
            Role far = new Role("R_HuoQiangShou");
            far.groupName = GameConstants.defence;
            far.sprite.show();
            far.sprite.position = GameData.camera.transform.position + GameData.camera.transform.forward * 30f - Vector3.up;
            far.start();
            Assert.True(RunUntil(() => view.AlertPanel.gameObject.activeSelf, 10));
            Assert.Equal("超出射击范围", view.Message.text);
            camera.stop();
            Assert.False(PVPGunPointModule.instance.isShow);
        }

        [Fact]
        public void TowerFightSelectOffersNoBarrierThatTheTableLacks()
        {
            TowerFightSelectModule select = TowerFightSelectModule.instance;

            select.show();

            TaFangSelBarrierView view = (TaFangSelBarrierView)select.view;
            Assert.Equal("1/2", view.CurrentMap.text);
            Assert.True(view.Map1.gameObject.activeSelf);
            Assert.False(view.Map2.gameObject.activeSelf);
            Assert.False(view.BS1_01.gameObject.activeSelf);
            Click(view.CloseButton.gameObject);
            Assert.True(RunUntil(() => !select.isShow, 120));
        }
    }
}
