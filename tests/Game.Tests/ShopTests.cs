using System.IO;
using System.Reflection;
using UnityEngine;
using VelteLix;
using Xunit;

namespace Game.Tests
{
    public class ShopTests : Engine
    {
        // What the UnicomPay channel calls the first diamond pack (20 diamonds), from ChargeItem.xml.
        private const string DiamondPack0 = "001";

        private ShopGUI shop;

        public ShopTests()
        {
            Relaunch();
        }

        // What a new start of the app clears: the save, the texts, the game's singletons, a
        // purchase under way and the purchase panel that listened to the pay agent.
        private static void Relaunch()
        {
            ForgetSave();
            SetStatic(typeof(StaticGameScripts), "allSceneScripts");
            SetStatic(typeof(Tick), "_instance");
            SetStatic(typeof(EventDispatcher), "_needDispatchEvent");
            SetStatic(typeof(SceneTalkManager), "_instance");
            SetStatic(typeof(GuideManager), "_instance");
            SetStatic(typeof(TaskModule), "m_TaskModule");
            SetStatic(typeof(DailyTaskModule), "m_DailyTaskModule");
            GameData.moneyPurchasePanel = null;
            GameData.payFlag = false;
            UnicomPayAgent.OnUnicomSuccess = null;
            UnicomPayAgent.OnUnicomFaild = null;
            UnicomPayAgent.OnUnicomCancel = null;
        }

        private static void ForgetSave()
        {
            SetStatic(typeof(PlayerStoreData), "m_StoredData");
        }

        // A scene object as the scene file holds it, awake: it keeps its name.
        private static GameObject Spawn(string path, bool kept)
        {
            GameObject prefab = Resources.Load(path, typeof(GameObject)) as GameObject;
            prefab.SetActive(false);
            GameObject go = (GameObject)Object.Instantiate(prefab);
            prefab.SetActive(true);
            go.name = prefab.name;
            if (kept)
            {
                Object.DontDestroyOnLoad(go);
            }
            go.SetActive(true);
            return go;
        }

        // The Shop scene as the host builds it, with the save as the test left it. Besides
        // GlobalData, the first scene leaves the pay agent of the host's channel, which asks its
        // SDK; the agent's Start ran there (it kept the object and began the story), so it is not
        // run again. With no hero kept, the shop builds the selected one.
        private void OpenShop()
        {
            OpenScene("Shop");
            shop = GameObject.Find("ShopGUI").GetComponent<ShopGUI>();
        }

        // A scene as the host builds it, behind the first scene's kept objects.
        private static void OpenScene(string scene)
        {
            PlayerStoreData.Instance.SaveData();
            SceneTable.Install();
            SceneTable.Start(scene);
            EngineLoop.Run(2);
        }

        // The shop's NGUI version, in place of the IMGUI one.
        private void OpenNguiShop()
        {
            PlayerStoreData.Instance.SaveData();
            EngineLoop.SceneLoadRequested += delegate(string scene)
            {
                Spawn("scene/Shop/UI Root", false);
            };
            Spawn("scene/GlobalData", false);
            EngineLoop.Frame();
            Application.LoadLevel("Shop");
            EngineLoop.Run(3);
        }

        // Clicks a button or toggle by what it shows, then lets the frame that handles it end.
        private static void Click(string key)
        {
            Assert.Contains("[" + key + "]", GUI.drawn);
            GUI.Click(key);
            EngineLoop.Run(2);
        }

        // The category tabs are toggles drawn from the last category down to the first.
        private void OpenCategory(ShopCategory category)
        {
            Click(category == ShopCategory.Innate ? "noneToggle" : "noneToggle#" + (5 - (int)category));
            Assert.Equal(category, shop.category);
        }

        // The diamond shortcut beside the tabs opens the purchase panel on the diamond packs; its
        // "购 买" buttons are the packs in order.
        private void BuyFirstDiamondPack()
        {
            Click("Label");
            Assert.True(RunUntil(() => GUI.drawn.Contains("[购 买]"), 30));
            Click("购 买");
        }

        private static string Text(string scene, string key)
        {
            return StaticGameScripts.GetSceneScript(scene).GetScript(key);
        }

        // The SDK reports every payment as paid to the agent's object, as UnitySendMessage does,
        // as many times as it is told.
        private static void PayEveryPayment(string agent, string payMethod, int reports = 1)
        {
            AndroidJavaObject.answer = delegate(string javaClass, string member, object[] args)
            {
                if (member == payMethod)
                {
                    for (int i = 0; i < reports; i++)
                    {
                        GameObject.Find(agent).SendMessage("PayResult", "2000&" + args[0]);
                    }
                }
                return null;
            };
        }

        [Fact]
        public void GunBoughtWithGoldTakesThePriceAndIsEquipped()
        {
            PlayerStoreData data = PlayerStoreData.Instance;
            data.Level = 3;
            data.MaxLevel = 3;
            data.Gold = 3500;
            OpenShop();

            // The first gun card to offer a purchase is gun 72 (3000 gold); gun 71 is owned.
            Click(Text("Shop", "Buy"));

            Assert.Equal(500, data.Gold);
            Assert.NotNull(data.GetGun(72));
            Assert.Equal(72, data.SelectedChar.outfit.currentGunID);
            Assert.Equal(72, shop.selectedGunID);
        }

        [Fact]
        public void ShotgunBoughtWithDiamondsBelowItsLevelIsEquippedOnItsOwnModel()
        {
            PlayerStoreData data = PlayerStoreData.Instance;
            int diamonds = data.Diamond;
            OpenShop();

            // The shotgun (gun 11) asks for level 5; its diamond price buys it at level 1.
            WeaponData shotgun = StaticGameData.GetWeaponData(11);
            Click("       " + shotgun.ignoreLvPrice);

            Assert.Equal(diamonds - shotgun.ignoreLvPrice, data.Diamond);
            Assert.Equal(11, data.SelectedChar.outfit.currentGunID);
            // Another kind of gun: the hero is rebuilt holding it.
            GameObject hero = GameObject.Find(data.SelectedChar.charName + "-shotgun");
            Assert.NotNull(hero.GetComponent<ShotGun>());
            Assert.Equal("shotgun_1", hero.GetComponent<Weapon>().gunName);
            EngineLoop.Run(2);
            Assert.False(Logged("Exception"), string.Join("\n", Debug.lines));
        }

        [Fact]
        public void ItemBoughtWithDiamondsTakesThemAndFillsAnEmptySlot()
        {
            PlayerStoreData data = PlayerStoreData.Instance;
            data.Gold = 0;
            data.Diamond = 30;
            OpenShop();
            OpenCategory(ShopCategory.Package);

            // The fifth card is item 2005, a magnet for 10 diamonds.
            Click(Text("Shop", "Buy") + "#5");

            Assert.Equal(20, data.Diamond);
            Assert.Equal(1, data.GetItemNum(2005));
            Assert.Contains(2005, data.itemPackage);
        }

        [Fact]
        public void TalentUpgradeTakesItsPriceAndStartsTheCooldown()
        {
            PlayerStoreData data = PlayerStoreData.Instance;
            data.Gold = 2500;
            OpenShop();
            OpenCategory(ShopCategory.Innate);

            Click(Text("Shop", "Buy"));

            Assert.Equal(1500, data.Gold);
            Assert.Equal(1, data.GetInnateLvl(6000));
            Assert.InRange(InnateManager.GetLeftCDTime(), 55, 60);

            // While the cooldown runs, the next talent's button offers to end it for diamonds and
            // takes no gold.
            Click(CsUtil.GetFullStrBySeconds(InnateManager.GetLeftCDTime()));
            Assert.Equal(1500, data.Gold);
            Assert.Equal(0, data.GetInnateLvl(6001));
            Assert.Equal(Board.INNATE_REQDIAMOND, shop.GetComponent<CommonInfoBroad>().BoardID);
        }

        [Fact]
        public void SkillUpgradeTakesTheNextLevelsPrice()
        {
            PlayerStoreData data = PlayerStoreData.Instance;
            data.Level = 5;
            data.Gold = 2500;
            data.SelectedChar.UpgradeSkill(5001, 1);
            OpenShop();
            OpenCategory(ShopCategory.Skill);

            Click(Text("Shop", "Upgrade"));

            Assert.Equal(500, data.Gold);
            Assert.Equal(2, data.SelectedChar.GetSkill(5001).skillLevel);
        }

        [Fact]
        public void SkillEquippedWithItsSlotsFullTakesTheLastSlotOfItsType()
        {
            // Skill bar places 0 and 1 hold type 0 skills, 2 to 4 type 1 skills; all are full.
            int[] bar = PlayerStoreData.Instance.SelectedChar.outfit.currentSkill;
            new int[] { 5003, 5009, 5001, 5002, 5006 }.CopyTo(bar, 0);
            OpenShop();

            shop.EquipSkill(5007);
            shop.EquipSkill(5008);

            Assert.Equal(new int[] { 5003, 5008, 5001, 5002, 5007 }, bar);
        }

        [Fact]
        public void DiamondPackThroughThePayAgentStaysUnpaid()
        {
            OpenShop();
            int diamonds = PlayerStoreData.Instance.Diamond;

            BuyFirstDiamondPack();
            EngineLoop.Run(30);

            Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity.payment(" + DiamondPack0 + ", " + Text("Shop", "Buy") + "20" + Text("SignPanel", "Diamonds") + ")", AndroidJavaObject.calls);
            Assert.Equal(diamonds, PlayerStoreData.Instance.Diamond);
            Assert.True(GameData.payFlag);
        }

        [Fact]
        public void PaidAnswerCreditsThePackOnce()
        {
            OpenShop();
            int diamonds = PlayerStoreData.Instance.Diamond;
            // The SDK reports the payment twice.
            PayEveryPayment("UnicomPayAgent", "payment", 2);

            BuyFirstDiamondPack();

            Assert.Equal(diamonds + 20, PlayerStoreData.Instance.Diamond);
            Assert.False(GameData.payFlag);
            Assert.True(Logged("已经支付过商品给玩家了~"));
            // The credit is saved: a new start loads it.
            ForgetSave();
            Assert.Equal(diamonds + 20, PlayerStoreData.Instance.Diamond);
        }

        [Fact]
        public void GunRefusedForTooLittleGoldLeavesTheSaveUnchanged()
        {
            PlayerStoreData data = PlayerStoreData.Instance;
            data.Level = 3;
            data.MaxLevel = 3;
            data.Gold = 2999;
            OpenShop();
            string saved = File.ReadAllText(PlayerStoreData.FilePath);

            Click(Text("Shop", "Buy"));
            EngineLoop.Run(5);

            Assert.Contains(Text("Shop", "NoGold"), GUI.drawn);
            Assert.Equal(2999, data.Gold);
            Assert.Null(data.GetGun(72));
            Assert.Equal(71, data.SelectedChar.outfit.currentGunID);
            Assert.Equal(saved, File.ReadAllText(PlayerStoreData.FilePath));
        }

        [Fact]
        public void NotEnoughGoldNoticeOffersTheGoldPacks()
        {
            PlayerStoreData.Instance.Gold = 100;
            OpenShop();
            MoneyPurchasePanel money = shop.GetComponent<MoneyPurchasePanel>();

            // Upgrading gun 71 costs 500 gold.
            Click(Text("Shop", "Upgrade"));
            Assert.Contains(Text("Shop", "NoGold"), GUI.drawn);
            Click(Text("Shop", "Buy"));

            Assert.True(money.enabled);
            Assert.True(RunUntil(() => GUI.drawn.Contains("2,000"), 30));
            Assert.Equal(100, PlayerStoreData.Instance.Gold);
        }

        [Fact]
        public void NguiShopSellsAGunForGold()
        {
            PlayerStoreData data = PlayerStoreData.Instance;
            data.Level = 3;
            data.MaxLevel = 3;
            data.Gold = 3500;
            OpenNguiShop();

            // The cards are the guns the hero can use, in table order: 71 (owned), then 72.
            GameObject card = GameObject.Find("ShopUIGrid").transform.GetChild(1).gameObject;
            Assert.Equal(72, card.GetComponent<ShopTaskItemCenter>().wdata.id);
            Assert.True(UICamera.Click(GameObjectUtil.findChild(card, "Buttonweapon1")));

            Assert.Equal(500, data.Gold);
            Assert.NotNull(data.GetGun(72));
            Assert.Equal(72, data.SelectedChar.outfit.currentGunID);
            Assert.Equal("500", GameObject.Find("Money_NUM").GetComponent<UILabel>().text);
        }

        [Fact]
        public void NguiShopSellsItsLastGunPastTheLevelLockForDiamonds()
        {
            PlayerStoreData data = PlayerStoreData.Instance;
            data.Level = 3;
            data.MaxLevel = 3;
            data.Diamond = 50;
            OpenNguiShop();

            // The last card is 31, locked below level 10: it sells past the lock for 50 diamonds.
            Transform grid = GameObject.Find("ShopUIGrid").transform;
            GameObject card = grid.GetChild(grid.childCount - 1).gameObject;
            Assert.Equal(31, card.GetComponent<ShopTaskItemCenter>().wdata.id);
            Assert.True(UICamera.Click(GameObjectUtil.findChild(card, "Buttonweapon3")));
            Assert.Equal(0, data.Diamond);
            Assert.NotNull(data.GetGun(31));
        }

        [Fact]
        public void EndlessUnlockPanelAsksFiveDiamonds()
        {
            GameObject parent = new GameObject("FunctionPanelParent");

            new GameObject("SelectLevel").AddComponent<EndlessUnlock>().ShowNeedPayPanel(UnlockType.Endless);

            PayForUnlockBasis panel = parent.GetComponentInChildren<PayForUnlockBasis>();
            Assert.Equal("X5", panel.priceLabel.text);
            Assert.Equal(Text("SelectLevel", "UnlockEndlessGameMode"), panel.describeLabel.text);
        }

        [Fact]
        public void GoldBoughtWithDiamondsIsRefusedWhenTooFewAreLeft()
        {
            PlayerStoreData data = PlayerStoreData.Instance;
            data.Gold = 0;
            data.Diamond = 3;
            new GameObject("Money_NUM").AddComponent<UILabel>();
            new GameObject("DFI_NUM").AddComponent<UILabel>();
            ConversionManager panel = Spawn("FunctionPanel/ConversionPanel", false).GetComponent<ConversionManager>();
            EngineLoop.Run(2);
            NotEnoughWarn warn = panel.DiamondNotEnought.GetComponent<NotEnoughWarn>();

            // The tiles are the five diamond packs, then the five gold packs; the first gold pack
            // is 2000 gold for 2 diamonds. Its tile asks first, and Sure buys it.
            GameObject goldPack = GameObject.Find("ConverItem5");
            Assert.True(UICamera.Click(goldPack));
            EngineLoop.Run(1);
            Assert.True(warn.BuyMode.activeSelf);
            Assert.Equal("X2000", warn.BuyMode.GetComponentInChildren<UILabel>().text);
            Assert.True(UICamera.Click(warn.btnSure));
            Assert.Equal(2000, data.Gold);
            Assert.Equal(1, data.Diamond);
            Assert.Equal("2000", GameObject.Find("Money_NUM").GetComponent<UILabel>().text);

            // With one diamond left, the same tile warns instead, and Sure buys nothing.
            Assert.True(UICamera.Click(goldPack));
            EngineLoop.Run(1);
            Assert.False(warn.BuyMode.activeSelf);
            Assert.Equal(Text("SelectCharacter", "WranBuyToken"), warn.WarnMode.GetComponentInChildren<UILabel>().text);
            Assert.True(UICamera.Click(warn.btnSure));
            Assert.False(warn.gameObject.activeSelf);
            Assert.Equal(2000, data.Gold);
            Assert.Equal(1, data.Diamond);
        }

        // Hero select, with the pay agent that the first scene left.
        private void OpenSelectHero()
        {
            ForgetSingletons();
            OpenScene("SelectHero");
        }

        private static void Tap(string path)
        {
            Assert.True(RunUntil(() => GameObject.Find(path) != null, 60), "no " + path);
            Assert.True(UICamera.Click(GameObject.Find(path)), "cannot click " + path);
            EngineLoop.Run(2);
        }

        [Fact]
        public void TopUpRewardsShowATiersGiftsAndTheGetButtonAsksForATopUp()
        {
            OpenSelectHero();
            int diamonds = PlayerStoreData.Instance.Diamond;

            Tap("btnBuyDiamond");
            Tap("AddUp");
            Tap("AddUpItem2");

            // The second tier: the fourth hero, two of item 2003, 48 diamonds and 4000 gold.
            Assert.Equal("2", GameObject.Find("Prize2/Num").GetComponent<UILabel>().text);
            Assert.Equal("48", GameObject.Find("Prize3/Num").GetComponent<UILabel>().text);
            Assert.Equal("4000", GameObject.Find("Prize4/Num").GetComponent<UILabel>().text);
            Assert.Null(GameObject.Find("Prize5"));
            Tap("btnGetGift");
            EngineLoop.Run(10);

            Assert.Contains(AndroidJavaObject.calls, call => call.Contains(".payment(002, "));
            Assert.Equal(diamonds, PlayerStoreData.Instance.Diamond);
        }

        [Fact]
        public void GiftPackOfTheSignInPanelPaidThroughThePayAgentGivesItsItems()
        {
            OpenSelectHero();
            PayEveryPayment("UnicomPayAgent", "payment");

            Tap("GiftBack");
            Tap("Tabs/GiftButton");
            Tap("GiftItem(Clone)/ItemBuy");

            // Pack 2101: three of item 2001 and two of item 2002.
            Assert.Equal(3, PlayerStoreData.Instance.GetItem(2001).number);
            Assert.Equal(2, PlayerStoreData.Instance.GetItem(2002).number);
        }

        [Fact]
        public void NewPlayersPackOfferedAtHeroSelectGivesItsItemsOncePaid()
        {
            PlayerStoreData.Instance.isYiJiaoRecharge = false;
            OpenSelectHero();
            PayEveryPayment("UnicomPayAgent", "payment");

            Assert.True(RunUntil(() => GameObject.Find("OneJiaoGiftPack(Clone)") != null, 100));
            Assert.Equal("0.1", GameObject.Find("OneJiaoGiftPack(Clone)/Money").GetComponent<UILabel>().text);
            Tap("OneJiaoGiftPack(Clone)/btnBuy");

            Assert.Equal(5, PlayerStoreData.Instance.GetItem(2003).number);
            Assert.True(PlayerStoreData.Instance.isYiJiaoRecharge);
            Assert.Null(GameObject.Find("OneJiaoGiftPack(Clone)"));
        }

        [Fact]
        public void NbSdkPaymentCreditsThePackItReports()
        {
            OpenShop();
            GlobalPlayerInfo.Instance.payChannel = IAPPlugin.NbPay;
            NbSdkPayAgent.OnNbPaySuccess = null;
            NbSdkPayAgent.OnNbPayFaild = null;
            NbSdkPayAgent.OnNbPayCancel = null;
            new GameObject("I91MobileAgent").AddComponent<NbSdkPayAgent>().enabled = false;
            int diamonds = PlayerStoreData.Instance.Diamond;
            // The SDK signs in first, then pays.
            AndroidJavaObject.answer = delegate(string javaClass, string member, object[] args)
            {
                GameObject agent = GameObject.Find("I91MobileAgent");
                if (member == "ndLogin")
                {
                    agent.SendMessage("PayResult", "3001");
                }
                else if (member == "payment")
                {
                    agent.SendMessage("PayResult", "2000&" + args[0]);
                }
                return null;
            };

            BuyFirstDiamondPack();

            Assert.Equal(diamonds + 20, PlayerStoreData.Instance.Diamond);
        }

        [Fact]
        public void MmSdkPaymentReportedTwiceCreditsThePackOnce()
        {
            OpenShop();
            GlobalPlayerInfo.Instance.payChannel = IAPPlugin.AndriodAppPay;
            MmSdkAgent.onMmSuccess = null;
            MmSdkAgent.onMmFailure = null;
            MmSdkAgent.onMmPayCancel = null;
            new GameObject("IMmAppPayAgent").AddComponent<MmSdkAgent>().enabled = false;
            int diamonds = PlayerStoreData.Instance.Diamond;
            PayEveryPayment("IMmAppPayAgent", "phonemePayment", 2);

            BuyFirstDiamondPack();

            Assert.Equal(diamonds + 20, PlayerStoreData.Instance.Diamond);
        }
    }
}
