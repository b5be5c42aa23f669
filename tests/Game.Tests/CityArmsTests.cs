using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using VelteLix;
using Xunit;

namespace Game.Tests
{
    // The city's arms with a new account of the game server stand-in: the towers' level-up, the
    // lab's gun, the hero skills and the hero training, each spending the account's purse.
    public class CityArmsTests : ServerEngine
    {
        // A new device's quick start (ServerEngine.SignUp).
        public CityArmsTests()
        {
            // GameData.mainRole is static, so a new GameUserBean for each test keeps one test's
            // lists and purse out of the next; SignUp then fills this role.
            GameData.mainRole = new GameUserBean();
            SignUp();
        }

        // The gold that the server keeps for the account.
        private int KeptGold()
        {
            // The account table is a private field read by reflection, so renaming accountsByUid
            // makes GetField return null and this line throws. A uid that never signed up gives a
            // null account, and the next line throws.
            IDictionary accounts = (IDictionary)server.GetType().GetField("accountsByUid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server);
            object account = accounts[GameData.mainRole.uid];
            // The value comes from the server's record and not the client's, so a charge is
            // checked even where the client's display lags. The field must be an int, or the
            // unboxing cast fails.
            return (int)account.GetType().GetField("gold").GetValue(account);
        }

        /// <summary>
        /// Confirms the open dialog and runs two frames so the order the click sends goes out.
        /// </summary>
        private void Yes()
        {
            Assert.True(UICamera.Click("YesButton"));
            EngineLoop.Run(2);
        }

        // Runs frames until the client has handled the count-th reply to cmd.
        private static void AnsweredAgain(string cmd, int count)
        {
            // The count covers every log line since the test began, so the first reply is 1, the
            // next 2, and so on. Any command whose name starts with cmd is counted too. The two
            // extra frames let the view take in the reply.
            Assert.True(RunUntil(() => Debug.lines.FindAll(line => line.Contains("cmd:" + cmd)).Count == count), cmd + " not answered");
            EngineLoop.Run(2);
        }

        [Fact]
        public void TowerShowsItsLevelsStatsAndTheLevelUpTakesTheNextLevelsGold()
        {
            TowerLevelUpModule.instance.show();
            TowerLevelUpView view = (TowerLevelUpView)TowerLevelUpModule.instance.view;
            // Hp reading 300 is the sign that the level table has arrived; the other labels are
            // read only after it.
            Assert.True(RunUntil(() => view.Hp.text == "300"));
            Assert.Equal("JianTa 1级", view.TitleLabel.text);
            Assert.Equal("20", view.Hurt.text);
            Assert.Equal("300", view.Money.text);

            Click(view.LevelUpButton.gameObject);

            Assert.True(RunUntil(() => view.TitleLabel.text == "JianTa 2级"));
            Assert.Equal("400", view.Hp.text);
            Assert.Equal("30", view.Hurt.text);
            // The first level-up costs the 300 that Money showed at level 1.
            Assert.Equal(GameServer.Server.StartGold - 300, KeptGold());
            Click(view.LevelUpButton.gameObject);
            // Level 2 is the top, so the second click is refused and the kept gold stays as it
            // was.
            Assert.True(RunUntil(() => Pushed("已是最高级")));
            Assert.Equal(GameServer.Server.StartGold - 300, KeptGold());
        }

        [Fact]
        public void LabListsTheFirstGunAndItsPartIsStrengthenedWithABoughtElementForGold()
        {
            ShopModule.instance.show();
            BuyFirst(((ShopView)ShopModule.instance.view).LingJianKindItem);
            ShopModule.instance.hide();
            // Read after the purchase, so the check at the end measures the strengthening alone.
            int gold = KeptGold();

            WonderLabModule lab = WonderLabModule.instance;
            lab.show();
            WonderLabView view = (WonderLabView)lab.view;
            Assert.True(RunUntil(() => view.Attack.text == "20"));
            Assert.Equal("WQ1001", GameData.mainRole.gunsList[0].gunId);
            Click(view.StrengthenButton.gameObject);
            Assert.True(RunUntil(() => view.PartOneCount.text == "5"));
            Click(view.PartOneButton.gameObject);
            Click(view.PartStrengthenButton.gameObject);

            Answered("gunParts_Stre");
            PartStreSendBean order = Orders<PartStreSendBean>()[0];
            // The order carries the price, and the server takes exactly that from the purse.
            Assert.Equal(100, order.money);
            Assert.Equal(50, order.streExp);
            Assert.Equal(gold - 100, KeptGold());
            // The part's whole count is used up, so the count reads 0 and its button hides.
            Assert.Equal("0", view.PartOneCount.text);
            Assert.False(view.PartOneButton.gameObject.activeSelf);
        }

        [Fact]
        public void HeroSkillsAreListedAndOneIsOpenedForDiamondsAndLevelledUpForGold()
        {
            HeroSkillModule.instance.show();
            HeroSkillView view = (HeroSkillView)HeroSkillModule.instance.view;
            // Reply 1 is the skill list, reply 2 the opening, reply 3 the level-up.
            Answered("skillHandler");
            Assert.Equal(4, GameData.mainRole.heroList.Count);
            Assert.Equal(4, view.Grid.transform.childCount);
            GameObject item = view.Grid.transform.GetChild(0).gameObject;
            // The name is read before the click and used as the key into skillXMLMap for the
            // unlock price.
            string name = GameObjectUtil.findChild(item, "Name").GetComponent<UILabel>().text;
            Click(item);
            Click(view.OpenButton.gameObject);
            Yes();

            AnsweredAgain("skillHandler", 2);
            int unlock = ((SkillXMLBean)GameData.skillXMLMap.get(name)).unlockMoney;
            Assert.Equal(GameServer.Server.StartDiamonds - unlock, GameData.mainRole.diamondMoney);
            Assert.Equal(name, GameData.mainRole.fightSkillList[0].skillName);
            Click(view.LevelUpButton.gameObject);
            Yes();
            AnsweredAgain("skillHandler", 3);
            Assert.Equal(2, GameData.mainRole.fightSkillList[0].level);
            // A level-up from 1 to 2 costs 100 gold, read here from the client's role after the
            // reply.
            Assert.Equal(GameServer.Server.StartGold - 100, GameData.mainRole.goldMoney);
        }

        [Fact]
        public void OpenButtonClickedBeforeAnySkillIsPickedAsksNothing()
        {
            HeroSkillModule.instance.show();
            HeroSkillView view = (HeroSkillView)HeroSkillModule.instance.view;
            Answered("skillHandler");

            Click(view.OpenButton.gameObject);

            // The text is the message of .NET's NullReferenceException. The second argument prints
            // the logged line if the check fails.
            Assert.False(Logged("Object reference not set"), Debug.lines.Find(line => line.Contains("Object reference not set")));
            Assert.False(AlertModule.instance.isShow);
        }

        [Fact]
        public void TrainingStartsForTheDiamondsOfItsHoursAndASkillPastThePurseIsRefused()
        {
            RoleTrainModule.instance.show();
            RoleTrainView view = (RoleTrainView)RoleTrainModule.instance.view;
            Answered("train");
            // Eight clicks of AddTrainTimeButton bring the high-level price shown to 90.
            for (int i = 0; i < 8; i++)
            {
                Click(view.AddTrainTimeButton.gameObject);
            }
            Assert.Equal("90", view.HightLevelTrainMoney.text);
            Click(view.HighLevelTrainStartButton.gameObject);
            AnsweredAgain("train", 2);
            Assert.Equal("训练中", view.HightLevelTrainLabel.text);
            Assert.Equal(GameServer.Server.StartDiamonds - 90, GameData.mainRole.diamondMoney);
            RoleTrainModule.instance.hide();

            // Opening a skill (20 or 30 diamonds) is past the 10 left: the server refuses it.
            HeroSkillModule.instance.show();
            HeroSkillView skills = (HeroSkillView)HeroSkillModule.instance.view;
            Answered("skillHandler");
            Click(skills.Grid.transform.GetChild(0).gameObject);
            Click(skills.OpenButton.gameObject);
            Yes();
            // A refusal is still a reply, so this waits for the second one.
            AnsweredAgain("skillHandler", 2);
            Assert.True(Pushed("钻石不足"));
            // Nothing was opened, and the diamonds stay at what training left.
            Assert.Empty(GameData.mainRole.fightSkillList);
            Assert.Equal(GameServer.Server.StartDiamonds - 90, GameData.mainRole.diamondMoney);
        }
    }
}
