using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using VelteLix;
using Xunit;

namespace Game.Tests
{
    // The VelteLix city: its building list from the game server stand-in, its edits, its defence
    // battle, and the skills of its roles.
    public class CityTests : ServerEngine
    {
        // As the city starts (ServerEngine.StartCity), which loads the city's scenes (Country,
        // with its ground).
        public CityTests()
        {
            StartCity();
            GameData.mainRole = new GameUserBean();
            GameData.mainRole.uid = "u1";
            GameData.mainRole.screenName = "city owner";
        }

        public override void Dispose()
        {
            GameData.serverTimeDelay = 0L;
            base.Dispose();
        }

        // A row of the building list as the server sends it:
        // mapID#goodsID#level#x#y#moneyCount#fullHPPercent#goodsStatus.
        private static string Building(string mapID, string goodsID, float x, float y)
        {
            return mapID + "#" + goodsID + "#1#" + x + "#" + y + "#0#1#";
        }

        // The home city as the server describes it: showCity, then the building_list reply.
        private void ShowHomeCity(params string[] buildings)
        {
            CityModule.instance.showCity("u1", "city owner", null, null, GameConstants.citySceneName);
            Assert.True(RunUntil(() => server.Received.Contains("building_list")));
            BuildingListRecvBean reply = new BuildingListRecvBean();
            reply.cmd = "building_list";
            reply.uid = "u1";
            reply.level = 1;
            reply.sceneList = new List<string>(buildings);
            reply.roadList = new List<string> { "0#0" };
            server.Push("building_list", reply);
            Assert.True(RunUntil(() => CitySceneManager.instance.getGoodsKindList(CitySceneManager.JingJi).Count + CitySceneManager.instance.getGoodsKindList(CitySceneManager.JunShi).Count == buildings.Length));
        }

        // The label shown now that reads that text.
        private static UILabel Label(string text)
        {
            foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
            {
                if (label.text == text && label.gameObject.activeInHierarchy)
                {
                    return label;
                }
            }
            return null;
        }

        // The item of the build menu whose name label reads that text.
        private static GameObject MenuItem(string text)
        {
            return Label(text).transform.parent.gameObject;
        }

        // The build menu's house, placed on that ground point and confirmed.
        private void PlaceHouse(Vector3 ground)
        {
            Assert.True(UICamera.Click(MenuItem("民居")));
            Tap(ground);
            Assert.True(UICamera.Click("OkButton"));
            EngineLoop.Frame();
        }

        // The rows of an up_scene_status (kind#mapID#goodsID#x#z#data#level) as "kind goodsID x z",
        // sorted, after checking that each mapID is one the client made ("C" and a number).
        private static List<string> Rows(UpSceneStatusSendBean order)
        {
            List<string> rows = new List<string>();
            foreach (string row in order.list)
            {
                string[] cells = row.Split('#');
                Assert.Matches("^C[0-9]+$", cells[1]);
                rows.Add(cells[0] + " " + cells[2] + " " + cells[3] + " " + cells[4]);
            }
            rows.Sort(StringComparer.Ordinal);
            return rows;
        }
        // The role library names of those roles.
        private static List<string> Roles(List<Role> roles)
        {
            List<string> names = new List<string>();
            foreach (Role role in roles)
            {
                names.Add(role.libraryName);
            }
            return names;
        }

        // A soldier of the goods table put in the city as CitySceneManager places one.
        private static Role Soldier(string goodsID, string group, float x, float z)
        {
            ShiBingBean bean = new ShiBingBean();
            bean.gunGoodsID = goodsID;
            bean.level = 1;
            bean.groupName = group;
            bean.x = x;
            bean.y = z;
            return CitySceneManager.instance.putSoldier(bean);
        }

        [Fact]
        public void ShowCitySendsBuildingListAndTheReplysBuildingsStandInTheCity()
        {
            CityModule.instance.showCity("u1", "city owner", null, null, GameConstants.citySceneName);

            Assert.True(RunUntil(() => server.Received.Contains("building_list")));
            BuildingListRecvBean reply = new BuildingListRecvBean();
            reply.cmd = "building_list";
            reply.uid = "u1";
            reply.screenName = "city owner";
            reply.level = 1;
            reply.sceneList = new List<string> { Building("M1", "S1003", 41, 71) };
            server.Push("building_list", reply);

            Assert.True(RunUntil(() => CitySceneManager.instance.findGo("M1") != null));
            GameObject building = CitySceneManager.instance.findGo("M1");
            Assert.Equal("S1003", GameUtil.getBuildBean(building).goodsID);
            Assert.Same(CitySceneManager.instance.getCitySceneGo().transform, building.transform.parent);
            Assert.True(building.activeInHierarchy);
            Assert.Equal(41f, building.transform.position.x);
            Assert.Equal(71f, building.transform.position.z);
            Assert.Equal("M1", GameData.mainRole.buildingList[0][0]);
        }

        [Fact]
        public void PlacedBuildingsAreSentAsAddsBatchedOncePerSecondInUpSceneStatus()
        {
            GameData.mainRole.goldMoney = 1000;
            ShowHomeCity(Building("M1", "S1003", 41, 71));
            CityBuildingManager.instance.showBuidling();
            Assert.True(UICamera.Click(MenuItem("经济")));
            EngineLoop.Frame();

            PlaceHouse(new Vector3(51f, 0f, 81f));
            Assert.True(RunUntil(() => Orders<UpSceneStatusSendBean>().Count == 1, 60));
            PlaceHouse(new Vector3(61f, 0f, 81f));
            PlaceHouse(new Vector3(51f, 0f, 91f));
            Assert.True(RunUntil(() => Orders<UpSceneStatusSendBean>().Count == 2, 60));
            EngineLoop.Run(60);

            List<UpSceneStatusSendBean> orders = Orders<UpSceneStatusSendBean>();
            Assert.Equal(2, orders.Count);
            Assert.Equal(new string[] { "add S1003 51 81" }, Rows(orders[0]));
            Assert.Equal(new string[] { "add S1003 51 91", "add S1003 61 81" }, Rows(orders[1]));
            Assert.Equal(GameConstants.citySceneKind, orders[1].sceneKind);
        }

        // The attack on u2's city as the server starts it, up to the end of the countdown: the
        // ten seconds before the defenders come out pass on the server's clock.
        private Role Attack()
        {
            GameData.mainRole.gun = "WQ1001";
            GameData.mainRole.level = 1;
            ShowHomeCity(Building("M1", "S1003", 41, 71));
            AttackCityRecvBean city = new AttackCityRecvBean();
            city.cmd = "attack_city";
            city.success = "Y";
            city.uid = "u2";
            city.screenName = "enemy";
            city.level = 1;
            city.fightID = "F1";
            city.sceneList = new List<string> { Building("E1", "S1001", 41, 81) };
            city.roadList = new List<string> { "0#0" };
            server.Push("attack_city", city);

            Assert.True(RunUntil(() => CitySceneManager.instance.isAttackCity(), 200));
            Assert.Equal("u2", CitySceneManager.instance.fightUid);
            Role attacker = CitySceneManager.instance.mainAttacker;
            Assert.Equal(GameConstants.mainRoleLibrary, attacker.libraryName);
            EngineLoop.Run(60);
            Assert.Empty(CitySceneManager.instance.getArmyList());
            GameData.serverTimeDelay += 10000L;
            return attacker;
        }

        // The fight_result order that the click on the battle's last word sends.
        private FightResultSendBean FightResult()
        {
            AlertMovieChatView alert = (AlertMovieChatView)AlertMovieChatModule.instance.view;
            Assert.True(RunUntil(() => AlertMovieChatModule.instance.clickEnabled, 200));
            Assert.False(server.Received.Contains("fight_result"));
            Assert.True(UICamera.Click(alert.BG.gameObject));
            Assert.True(RunUntil(() => server.Received.Contains("fight_result")));
            return (FightResultSendBean)server.Orders[server.Received.IndexOf("fight_result")];
        }

        [Fact]
        public void CityBattleRunsTheBarrierWavesAndItsEndSendsFightResult()
        {
            Role attacker = Attack();

            // The barrier's groups come out of the door: two bears and one heavy soldier, and no
            // more; they kill the attacker, which ends the attack.
            Assert.True(RunUntil(() => CitySceneManager.instance.getArmyList().Count == 3, 300));
            Assert.Equal(GameData.fightRoleDoorPosition.x, CitySceneManager.instance.getArmyList()[0].sprite.position.x);
            Assert.True(RunUntil(() => !CitySceneManager.instance.isAttackCity(), 1500));
            Assert.True(attacker.isDead);
            List<string> defenders = Roles(CitySceneManager.instance.getArmyList());
            defenders.Sort(StringComparer.Ordinal);
            Assert.Equal(new List<string> { "R_XueYuXiongRen", "R_XueYuXiongRen", "R_ZhongJiShiBing" }, defenders);

            // The defeat is told, and the player's click on it ends the battle.
            AlertMovieChatView alert = (AlertMovieChatView)AlertMovieChatModule.instance.view;
            Assert.True(RunUntil(() => alert.AlertText.text == "您阵亡了陛下，我们会为你祈祷!!", 100));
            FightResultSendBean result = FightResult();
            Assert.Equal("u2", result.fightUid);
            Assert.Equal("N", result.isWin);
            Assert.True(RunUntil(() => server.Received.Contains("add_enemy")));
            Assert.Equal(string.Empty, CitySceneManager.instance.fightUid);
            Assert.True(BarrierResultModule.instance.isShow);
        }

        [Fact]
        public void FirstWaveRunsItsDelayAloneAndOutlastingTheClockIsAWin()
        {
            Role attacker = Attack();

            // The first wave's bears come out; the second wave is called when the first wave's
            // delay has run.
            Assert.True(RunUntil(() => CitySceneManager.instance.getArmyList().Count > 0, 100));
            Assert.False(Pushed("一大波敌人即将来袭"));
            Assert.True(RunUntil(() => Pushed("一大波敌人即将来袭"), 300));
            GameData.serverTimeDelay += 3 * 60 * 1000L;

            AlertMovieChatView alert = (AlertMovieChatView)AlertMovieChatModule.instance.view;
            Assert.True(RunUntil(() => alert.AlertText.text == "您胜利了陛下，欢呼吧!!", 100));
            Assert.False(attacker.isDead);
            Assert.Equal("Y", FightResult().isWin);
        }

        [Fact]
        public void SkillModuleOfTheSkillTablesClassHitsTheRoleInItsRange()
        {
            Role caster = Soldier("SB1002", GameConstants.attack, 50f, 50f);
            Role near = Soldier("SB1001", GameConstants.defence, 50f, 54f);
            Role far = Soldier("SB1001", GameConstants.defence, 50f, 60f);
            Assert.Equal(100f, near.hp);

            SkillModule skill = caster.playSkill("连击闪电");

            Assert.IsType<SkillModuleLianJiShanDian>(skill);
            Assert.Equal("SkillModuleLianJiShanDian", skill.className);
            Assert.Equal(6f, skill.skillBean.armsRange);
            Assert.True(skill.readySkill());
            Assert.Equal(100f - skill.skillBean.skill_hurt, near.hp);
            Assert.Equal(69f, near.hp);
            Assert.Equal(100f, far.hp);
            Assert.Equal(100f, caster.hp);
        }

        [Fact]
        public void MagicSkillPassesOverAMagicImmuneRoleInItsRange()
        {
            Role caster = Soldier("SB1002", GameConstants.attack, 50f, 50f);
            Role golem = Soldier("SB1003", GameConstants.defence, 52f, 50f);
            Role bear = Soldier("SB1001", GameConstants.defence, 50f, 54f);

            Assert.True(caster.playSkill("连击闪电").readySkill());

            Assert.Equal(100f, golem.hp);
            Assert.Equal(69f, bear.hp);
        }

        [Fact]
        public void BuildingPastTheLevelsLimitIsRefusedAndNothingIsSent()
        {
            GameData.mainRole.goldMoney = 1000;
            ShowHomeCity(Building("M1", "S1003", 41, 71), Building("M2", "S1003", 51, 71), Building("M3", "S1001", 61, 71));
            CityBuildingManager.instance.showBuidling();
            Assert.True(UICamera.Click(MenuItem("经济")));
            EngineLoop.Frame();

            Assert.True(UICamera.Click(MenuItem("民居")));
            Tap(new Vector3(51f, 0f, 81f));

            Assert.True(RunUntil(() => Label("提升等级可以建设更多") != null, 30));
            Assert.False(PushConfirmModule.instance.isShow);
            EngineLoop.Run(90);
            Assert.Empty(Orders<UpSceneStatusSendBean>());
        }

        [Fact]
        public void RoadPaintedInTheRoadEditorIsSentInSaveRoadWithTheServersRoad()
        {
            ShowHomeCity(Building("M1", "S1003", 41, 71));
            CityTouchRoadManager.instance.startEditor();
            CityTouchRoadManager.instance.addRoad();

            // A road cell is two grid cells wide: (51, 81) lies in road cell (7, 10), that is
            // grid cells 14..15 by 20..21 of the ground from (20, 40).
            Tap(new Vector3(51f, 0f, 81f));
            Assert.DoesNotContain("save_road", server.Received);
            CityTouchRoadManager.instance.stopEditor();

            Assert.True(RunUntil(() => server.Received.Contains("save_road")));
            SaveRoadSendBean order = (SaveRoadSendBean)server.Orders[server.Received.IndexOf("save_road")];
            Assert.Equal(new string[] { "0#0", "14#20", "15#20", "14#21", "15#21" }, order.list);
        }

        // A player with two bears (雪域熊人) hired places one from the soldier menu at (51, 81).
        private ShiBingBean PlaceBearFromTheSoldierMenu()
        {
            ShiBingBean bears = new ShiBingBean();
            bears.gunGoodsID = "SB1001";
            bears.level = 1;
            bears.count = 2;
            GameData.mainRole.shiBingList = new List<ShiBingBean> { bears };
            ShowHomeCity(Building("M1", "S1003", 41, 71));
            CityBuildingManager.instance.showBuidling();
            Assert.True(UICamera.Click(MenuItem("士兵")));
            EngineLoop.Frame();

            Assert.True(UICamera.Click(MenuItem("雪域熊人")));
            Tap(new Vector3(51f, 0f, 81f));
            Assert.Equal(1, bears.defenceCount);
            return bears;
        }

        [Fact]
        public void DefenderPlacedFromTheSoldierMenuIsSentInSaveDefenceSolider()
        {
            ShiBingBean bears = PlaceBearFromTheSoldierMenu();
            Assert.DoesNotContain("save_defence_solider", server.Received);
            Assert.False(CityBuildingManager.instance.buildingBackButtonClick());

            Assert.True(RunUntil(() => server.Received.Contains("save_defence_solider")));
            SaveDefenceSoliderSendBean order = (SaveDefenceSoliderSendBean)server.Orders[server.Received.IndexOf("save_defence_solider")];
            Assert.Single(order.defenceShiBingList);
            string[] cells = order.defenceShiBingList[0].Split('#');
            Assert.Equal("1", cells[2]);
            Assert.Equal(51.0, double.Parse(cells[3]), 0);
            Assert.Equal(81.0, double.Parse(cells[4]), 0);
            Assert.Equal("SB1001", cells[5]);
            Assert.Equal(1, GameData.mainRole.defenceShiBingList.Count);
        }

        [Fact]
        public void DefenderTakenAwayAgainIsSentAsAnEmptySaveDefenceSolider()
        {
            ShiBingBean bears = PlaceBearFromTheSoldierMenu();

            // The "空" entry, then a tap on the soldier's body (the art's collider), takes it away.
            GameData.mainRole.defenceShiBingList[0].role.sprite.unityGO.AddComponent<BoxCollider>();
            Assert.True(UICamera.Click(MenuItem("空")));
            Tap(new Vector3(51f, 0f, 81f));
            Assert.Equal(0, bears.defenceCount);
            Assert.False(CityBuildingManager.instance.buildingBackButtonClick());

            Assert.True(RunUntil(() => server.Received.Contains("save_defence_solider")));
            SaveDefenceSoliderSendBean order = (SaveDefenceSoliderSendBean)server.Orders[server.Received.IndexOf("save_defence_solider")];
            Assert.True(order.defenceShiBingList == null || order.defenceShiBingList.Count == 0);
            Assert.Empty(GameData.mainRole.defenceShiBingList);
        }

        [Fact]
        public void HousesResidentWithNoLevelStartsWithTheHpOfItsRoleTable()
        {
            // As MinFangAI makes it: a role with no soldier entry, so no level.
            Role resident = new Role("R_LaoFuRen", SceneManager.instance.getCurrentSceneGO());
            resident.start();

            Assert.Equal(50f, resident.maxHP);
            Assert.Equal(50f, resident.hp);
        }

        [Fact]
        public void RolesAimPointIsTheMiddleOfItsBody()
        {
            Role bear = Soldier("SB1001", GameConstants.defence, 50f, 54f);
            // The model's body, as the art gives it: two high, standing on the ground.
            BoxCollider body = bear.sprite.unityGO.AddComponent<BoxCollider>();
            body.size = new Vector3(1f, 2f, 1f);
            body.center = new Vector3(0f, 1f, 0f);

            Assert.Equal(new Vector3(50f, 1f, 54f), bear.sprite.rolePosition);
        }

        [Fact]
        public void EffectBoundToAPointAimsFromThereAtItsTarget()
        {
            EffectPlayer effect = new EffectPlayer("e_penxue");
            Transform bond = new GameObject("bond").transform;
            bond.position = new Vector3(10f, 0f, 0f);
            Transform target = new GameObject("target").transform;
            target.position = new Vector3(10f, 0f, 10f);
            effect.bondTransform = bond;
            effect.targetTransform = target;

            effect.play();

            Assert.Equal(new Vector3(10f, 0f, 0f), effect.go.transform.position);
            Assert.Equal(Vector3.forward, effect.go.GetComponent<Xft.XffectComponent>().DirectionAxis);
        }

        [Fact]
        public void FlatSpriteWhoseGridDepthEqualsItsPlaceIsGivenItsZ()
        {
            // A sprite on the grid's first cell, whose grid depth is 0, the first place.
            GameObject sprite = new GameObject("sprite");
            sprite.transform.position = new Vector3(0f, 0f, 999f);
            sprite.AddComponent<BuildingDepth2D>().libBean = new Scene2DLibBean();

            EngineLoop.Run(10);

            Assert.Equal(GameConstants.depthW, sprite.transform.position.z);
        }

        [Fact]
        public void TaxButtonCollectsTheBuildingsMoneyWithGcTaxAndChangeTaxSetsTheTax()
        {
            // A house holding 30 gold not yet collected.
            ShowHomeCity("M1#S1003#1#41#71#30#1#");
            CityView view = (CityView)CityModule.instance.view;

            Assert.True(UICamera.Click(view.TaxButton.gameObject));

            Assert.True(RunUntil(() => server.Received.Contains("gc_tax")));
            GcTaxSendBean order = (GcTaxSendBean)server.Orders[server.Received.IndexOf("gc_tax")];
            Assert.Equal(string.Empty, order.mapID ?? string.Empty);
            Assert.Equal(0, GameUtil.getBuildBean(CitySceneManager.instance.findGo("M1")).moneyCount);
            ChangeTaxRecvBean reply = new ChangeTaxRecvBean();
            reply.cmd = "changeTax";
            reply.success = "Y";
            reply.msg = string.Empty;
            reply.tax = 40;
            reply.happy = 20;
            reply.happyInfo = "taxed";
            server.Push("changeTax", reply);
            Assert.True(RunUntil(() => GameData.mainRole.tax == 40));
            Assert.Equal(20, GameData.mainRole.happy);
        }

        [Fact]
        public void BuildingKeptFromADeleteAnsweredNoStandsAfterALevelUpAnsweredYes()
        {
            GameData.mainRole.level = 2;
            GameData.mainRole.goldMoney = 1000;
            ShowHomeCity(Building("M1", "S1003", 41, 71));
            Assert.True(UICamera.Click(((CityView)CityModule.instance.view).CityBuildingButton.gameObject));
            EngineLoop.Frame();
            PushLevelUpView menu = (PushLevelUpView)PushLevelUpModule.instance.view;

            Tap(new Vector3(41f, 0f, 71f));
            Assert.True(UICamera.Click(menu.DeleteButton.gameObject));
            EngineLoop.Frame();
            Assert.True(UICamera.Click("NoButton"));
            EngineLoop.Frame();
            Tap(new Vector3(41f, 0f, 71f));
            Assert.True(UICamera.Click(menu.LevelUpButton.gameObject));
            EngineLoop.Frame();
            Assert.True(UICamera.Click("YesButton"));

            Assert.True(RunUntil(() => Orders<UpSceneStatusSendBean>().Count == 1, 90));
            Assert.NotNull(CitySceneManager.instance.findGo("M1"));
            Assert.Equal(2, GameUtil.getBuildBean(CitySceneManager.instance.findGo("M1")).level);
            Assert.StartsWith("update#M1#", Assert.Single(Orders<UpSceneStatusSendBean>()[0].list));
        }

        [Fact]
        public void RemovingTheBuildingUnderUpgradeLetsAnotherBuildingUpgrade()
        {
            GameData.mainRole.level = 2;
            GameData.mainRole.goldMoney = 1000;
            // An upgrade under way, as BuildingList hands it on before the buildings are placed.
            CityModule.instance.setLevelUpInfo("M1", TimeUtil.serverTimeMillis());
            ShowHomeCity(Building("M1", "S1003", 41, 71), Building("M2", "S1003", 51, 61));
            Assert.True(UICamera.Click(((CityView)CityModule.instance.view).CityBuildingButton.gameObject));
            EngineLoop.Frame();
            PushLevelUpView menu = (PushLevelUpView)PushLevelUpModule.instance.view;

            Tap(new Vector3(41f, 0f, 71f));
            Assert.True(UICamera.Click(menu.DeleteButton.gameObject));
            EngineLoop.Frame();
            Assert.True(UICamera.Click("YesButton"));
            EngineLoop.Run(3);
            Tap(new Vector3(51f, 0f, 61f));
            Assert.True(UICamera.Click(menu.LevelUpButton.gameObject));
            EngineLoop.Frame();
            Assert.True(UICamera.Click("YesButton"));

            Assert.True(RunUntil(() => Orders<UpSceneStatusSendBean>().Exists(order => order.list.Exists(row => row.StartsWith("update#M2#"))), 90));
        }

        [Fact]
        public void BuildingOfLevelTwoFromTheBuildingListKeepsItsLevelAndSendsNoUpdate()
        {
            // A house of level 2.
            ShowHomeCity("M1#S1003#2#41#71#0#1#");

            EngineLoop.Run(90);
            Assert.Empty(Orders<UpSceneStatusSendBean>());
            Assert.Equal(2, GameUtil.getBuildBean(CitySceneManager.instance.findGo("M1")).level);
            Assert.Equal("2", GameData.mainRole.buildingList[0][2]);
        }

    }
}
