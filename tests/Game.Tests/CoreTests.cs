using System.IO;
using System.Reflection;
using UnityEngine;
using VelteLix;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Every test starts as a fresh launch of the app, since the constructor relaunches before each
    /// one.
    /// </summary>
    public class CoreTests : Engine
    {
        public CoreTests()
        {
            // xUnit builds a new instance for each test, so no test sees the save, texts or
            // decrypt flag left by another.
            Relaunch();
        }

        // What a new start of the app clears: the loaded save, the loaded texts and the flag that
        // a save failed to decrypt. The save folder is kept.
        private static void Relaunch()
        {
            EngineLoop.Reset();
            // The next PlayerStoreData.Instance is built again rather than handing back the
            // previous launch's object, which the restart test checks with NotSame.
            typeof(PlayerStoreData).GetField("m_StoredData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(StaticGameScripts).GetField("allSceneScripts", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // Only a save that fails to decrypt lowers this flag. Raising it here keeps one test's
            // failed load from carrying into the next.
            GameData.decryptXMLFlag = true;
        }

        // A scene whose start objects hold GlobalData, as every scene after the main menu has.
        private static GlobalPlayerInfo StartGlobalData()
        {
            // The GlobalData object is made when the load is requested, so it is in the scene
            // before the scene's first frame.
            EngineLoop.SceneLoadRequested += delegate(string scene)
            {
                new GameObject("GlobalData", typeof(GlobalPlayerInfo), typeof(SoundFXController), typeof(CommonInfoBroad), typeof(AlertGUIBroad));
            };
            EngineLoop.StartScene("SelectLevel");
            // The components start during this frame and load the save and the texts. Instance is
            // read only after it.
            EngineLoop.Frame();
            return GlobalPlayerInfo.Instance;
        }

        [Fact]
        public void SaveIsWrittenEncryptedAndLoadsBackAfterARestart()
        {
            StartGlobalData();
            PlayerStoreData data = PlayerStoreData.Instance;
            data.Gold = 1500;
            data.Diamond = 260;
            data.Level = 4;
            data.UnlockMap(102);
            data.BuyGun(72);
            data.UpgradeGun(72, 2);
            data.SelectedChar.outfit.currentGunID = 72;
            data.BuyItem(2001, 3);
            data.itemPackage[0] = 2001;
            data.SaveData();

            // Plain XML would hold the type name, so its absence shows the file is written
            // encrypted.
            Assert.DoesNotContain("PlayerStoreData", File.ReadAllText(PlayerStoreData.FilePath));
            // Saving also writes the money backup beside the save.
            Assert.True(File.Exists(PlayerStoreData.BackUpMoneyFliePath));

            // The second launch must read the save from disk, not reuse the object still in
            // memory.
            Relaunch();
            StartGlobalData();
            PlayerStoreData loaded = PlayerStoreData.Instance;

            Assert.NotSame(data, loaded);
            Assert.True(GameData.decryptXMLFlag);
            Assert.Equal(1500, loaded.Gold);
            Assert.Equal(260, loaded.Diamond);
            Assert.Equal(4, loaded.Level);
            // Map 101 is open from the start and only 102 was unlocked, so 103 stays closed.
            Assert.True(loaded.IsMapAccessable(101));
            Assert.True(loaded.IsMapAccessable(102));
            Assert.False(loaded.IsMapAccessable(103));
            Assert.Equal(2, loaded.GetGun(72).grade);
            Assert.Equal(72, loaded.SelectedChar.outfit.currentGunID);
            Assert.Equal(3, loaded.GetItemNum(2001));
            Assert.Equal(2001, loaded.itemPackage[0]);
        }

        [Fact]
        public void SaveThatFailsToDecryptIsDroppedForTheBackupMoney()
        {
            StartGlobalData();
            PlayerStoreData data = PlayerStoreData.Instance;
            data.Gold = 800;
            data.Diamond = 90;
            data.UnlockMap(102);
            data.SaveData();
            // The player writes the save back as plain XML with more money.
            File.WriteAllText(PlayerStoreData.FilePath, "<PlayerStoreData gold=\"99999\" diamond=\"99999\" />");

            // No scene is started, so reading Instance alone loads the file.
            Relaunch();
            PlayerStoreData loaded = PlayerStoreData.Instance;

            // A save that fails to decrypt deletes both files and keeps only the backup money. The
            // gold comes from the backup, never from the edited XML.
            Assert.False(GameData.decryptXMLFlag);
            Assert.False(File.Exists(PlayerStoreData.FilePath));
            Assert.False(File.Exists(PlayerStoreData.BackUpMoneyFliePath));
            Assert.Null(loaded.mapData);
            Assert.Equal(800, PlayerStoreData.backUpMoneyData.Glod);
            Assert.Equal(90, loaded.Diamond);
        }

        [Fact]
        public void SaveThatDecryptsButIsNotTheSavesXmlIsReplacedByAFreshSave()
        {
            StartGlobalData();
            PlayerStoreData data = PlayerStoreData.Instance;
            data.Gold = 800;
            data.UnlockMap(102);
            data.SaveData();
            // The save is cut short while it is written, encrypted as the game writes it.
            CommonFunction.WriteFile(PlayerStoreData.FilePath, "<?xml version=\"1.0\" encoding=\"utf-16\"?><PlayerStoreData");

            Relaunch();
            PlayerStoreData loaded = PlayerStoreData.Instance;

            // The cut-off XML still decrypts, so the flag stays raised. The save starts over with
            // only map 101 and the initial diamonds.
            Assert.NotNull(loaded);
            Assert.True(loaded.IsMapAccessable(101));
            Assert.False(loaded.IsMapAccessable(102));
            Assert.Equal(CommonFunction.GetInitDiamond(), loaded.Diamond);
        }

        [Fact]
        public void TablesGiveAWeaponAMapAndACharactersLevels()
        {
            WeaponData gun = StaticGameData.GetWeaponData(72);
            Assert.Equal("黄金左轮", gun.WeaponName);
            Assert.Equal(3000, gun.Price);
            Assert.Equal(new[] { 8, 9, 10, 11, 12, 13, 14 }, gun.loaderSize);

            MapData map = StaticGameData.GetMapData(305);
            Assert.Equal(305, map.mapID);
            Assert.Equal(15, map.Level);
            Assert.Equal(GamePlayMode.DestroyObj, map.MapType);

            LevelData level5 = StaticGameData.GetCharacterLevelData(4, 5);
            Assert.Equal(5, level5.LV);
            Assert.Equal(392, level5.HP);
            // Asking for level 99 gives the row of level 70.
            Assert.Equal(70, StaticGameData.GetCharacterLevelData(4, 99).LV);
        }

        [Theory]
        [InlineData(SystemLanguage.Chinese, "开始")]
        [InlineData(SystemLanguage.English, "Start")]
        public void TextsFollowTheSystemLanguage(SystemLanguage systemLanguage, string start)
        {
            // The texts are chosen when the scene starts, so the language must be set before
            // StartGlobalData.
            Application.systemLanguage = systemLanguage;

            StartGlobalData();

            Assert.Equal(start, StaticGameScripts.GetSceneScript("Global").GetScript("Start"));
        }

        [Fact]
        public void WinningAMapUnlocksTheNextOne()
        {
            GlobalPlayerInfo global = StartGlobalData();
            global.currentMapID = 101;

            // The returned id is the map opened, and a task is added for it.
            Assert.Equal(102, global.UnlockNextMission());

            Assert.True(PlayerStoreData.Instance.IsMapAccessable(102));
            Assert.Contains(PlayerStoreData.Instance.taskData.taskData, task => task.MapId == 102);
        }

        [Fact]
        public void WinningTheLastMapOfAChapterUnlocksNothing()
        {
            GlobalPlayerInfo global = StartGlobalData();
            // From 105 neither 106 nor the next chapter's 201 opens. The -1 return means no map
            // was unlocked.
            PlayerStoreData.Instance.UnlockMap(105);
            global.currentMapID = 105;

            Assert.Equal(-1, global.UnlockNextMission());

            Assert.False(PlayerStoreData.Instance.IsMapAccessable(106));
            Assert.False(PlayerStoreData.Instance.IsMapAccessable(201));
        }
    }
}
