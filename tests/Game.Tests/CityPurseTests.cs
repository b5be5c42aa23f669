using System.Threading;
using UnityEngine;
using VelteLix;
using Xunit;

namespace Game.Tests
{
    // What a new account spends from the purse that the game server stand-in keeps: the top bar,
    // the shop, a house and its tax, and the barracks, each from the City scene's start.
    public class CityPurseTests : ServerEngine
    {
        public CityPurseTests()
        {
            GameData.mainRole = new GameUserBean();
            SignUp();
        }

        // The kept account signed in again from the form; true when its purse then holds that gold.
        private bool SignInAgain(int gold)
        {
            LoginModule.instance.show();
            Click(((LoginView)LoginModule.instance.view).LoginButton.gameObject);
            return RunUntil(() => !LoginModule.instance.isShow && GameData.mainRole.goldMoney == gold);
        }

        // The active menu item, button or row whose label reads that text.
        private static GameObject Labelled(string text)
        {
            foreach (UILabel label in Object.FindObjectsOfType(typeof(UILabel)))
            {
                if (label.text == text && label.gameObject.activeInHierarchy)
                {
                    return label.transform.parent.gameObject;
                }
            }
            return null;
        }

        [Fact]
        public void NewAccountsPurseIsInTheTopBar()
        {

            CityView view = (CityView)CityModule.instance.view;
            Assert.Equal(GameServer.Server.StartGold + string.Empty, view.CityGoldMoney.text);
            Assert.Equal(GameServer.Server.StartDiamonds + string.Empty, view.CityDiamondMoney.text);
        }

        [Fact]
        public void ShopBuyTakesThePriceFromThePurse()
        {
            ShopModule.instance.show();
            ShopView view = (ShopView)ShopModule.instance.view;

            BuyFirst(view.DaoJuKindItem);
            Assert.True(Pushed("购买成功"));
            Assert.Equal(GameServer.Server.StartGold - 10 + string.Empty, view.SilverCount.text);
            Assert.True(SignInAgain(GameServer.Server.StartGold - 10));
        }

        [Fact]
        public void GoodsPastThePurseAreRefused()
        {
            ShopModule.instance.show();
            ShopView view = (ShopView)ShopModule.instance.view;

            Click(view.BaoShiKindItem);
            Click(view.GoodsListPanel.transform.GetChild(0).gameObject);
            Assert.Equal("1级生命宝石", view.ItemName.text);
            Click(view.SilverBuyButton.gameObject);

            Assert.True(Pushed("没有足够的金币"));
            EngineLoop.Run(30);
            Assert.Empty(Orders<BuySendBean>());
        }

        [Fact]
        public void HouseBuiltInEditModeIsKeptAndPaysItsTax()
        {
            CityView view = (CityView)CityModule.instance.view;

            Click(view.CityBuildingButton.gameObject);
            Click(Labelled("经济"));
            Click(Labelled("民居"));
            Tap(new Vector3(31f, 0f, 61f));
            Click(GameObject.Find("OkButton"));
            Answered("up_scene_status");
            // Ten gold a minute: after six seconds and more, one is due.
            Thread.Sleep(6500);

            int gold = GameServer.Server.StartGold - 200;
            Assert.True(SignInAgain(gold));
            CityModule.instance.showCity(GameData.mainRole.uid, GameData.mainRole.screenName, null, null, GameConstants.citySceneName);
            // The server's row: mapID#goodsID#level#x#y#moneyCount#...
            Assert.True(RunUntil(() => GameData.mainRole.buildingList.Exists(row => row[0] == "M5" && row[1] == "S1003")));
            string[] house = GameData.mainRole.buildingList.Find(row => row[0] == "M5");
            Assert.Equal("31", house[3]);
            Assert.Equal("61", house[4]);
            int tax = int.Parse(house[5]);
            Assert.True(tax >= 1);
            Click(view.TaxButton.gameObject);
            Answered("gc_tax");
            Assert.True(SignInAgain(gold + tax));
        }

        [Fact]
        public void BarracksHireAndLevelUpTakeTheirPrice()
        {
            RoleHeroModule.instance.show();
            RoleHeroView view = (RoleHeroView)RoleHeroModule.instance.view;

            Click(view.RequestHeroButton.gameObject);
            // The hire is due at once: the barracks' timer adds the soldier.
            Assert.True(RunUntil(() => GameData.mainRole.shiBingList.Count == 1 && GameData.mainRole.shiBingList[0].count == 1, 200));
            Assert.Equal(GameServer.Server.StartGold - 100, GameData.mainRole.goldMoney);
            Click(view.LevelUpButton.gameObject);

            Assert.True(RunUntil(() => Pushed("成功提升雪域熊人到2级")));
            Assert.Equal(GameServer.Server.StartGold - 100 - 150, GameData.mainRole.goldMoney);
            Assert.Equal("2级雪域熊人", view.GunName.text);
        }
    }
}
