using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using VelteLix;

/// <summary>
/// Shared helpers of the zombie game: the main player and the battle state, the save file's
/// encryption, messages to the player, money and purchase hooks, and the reports sent to the
/// server.
/// </summary>
public static class CommonFunction
{
    // Diamonds a new save starts with.
    public const int InitDiamond = 200;

    // Map being played; BattleSceneManager sets it when a battle starts.
    public static int currentMapID = 0;

    private const string EndlessDayKey = "EndlessPlayDay";

    private static GUIStyle guiStyle;

    #region Battle

    public static bool isBattleFinished
    {
        get { return SceneTalkManager.instance.isBattleFinished; }
    }

    // The player this device controls: a Player-tagged object whose controller is the main one.
    // A LAN game marks the local player the same way. With isLan, a Player-tagged hero that has
    // no main controller also counts when none has one: the hero that the menus build for show
    // (createMainRole) and then look up this way.
    public static GameObject getMainPlayer(bool isLan = false)
    {
        GameObject shown = null;
        foreach (GameObject go in FindTag.instance.finds("Player", false))
        {
            PlayerController controller = go.GetComponent<PlayerController>();
            if (controller != null && controller.isMain)
            {
                return go;
            }
            if (isLan && shown == null)
            {
                shown = go;
            }
        }
        return shown;
    }

    public static List<PlayerController> getDeadPlayer()
    {
        List<PlayerController> dead = new List<PlayerController>();
        foreach (GameObject go in FindTag.instance.finds("Player", false))
        {
            PlayerController controller = go.GetComponent<PlayerController>();
            if (controller != null && isPlayerDead(go))
            {
                dead.Add(controller);
            }
        }
        return dead;
    }

    public static bool isPlayerDead(GameObject player)
    {
        if (player == null)
        {
            return true;
        }
        CharacterStatus status = player.GetComponent<CharacterStatus>();
        return status != null && !status.alive;
    }

    // Maps where a wounded helper lies on the ground and must be protected.
    public static bool IsHelpDeadExistBattle()
    {
        return Array.IndexOf(GameConstants.HelpDeadExistMapID, currentMapID) >= 0;
    }

    public static bool IsMapFinished()
    {
        return PlayerStoreData.Instance.IsMapFinished(currentMapID);
    }

    // isBullet: the direction is a heading and the ray is unbounded. Otherwise the direction is
    // the offset to a target and the ray stops there, for a line-of-sight test. Players are never
    // hit. An empty hit (no collider) means nothing was in the way.
    public static RaycastHit GetBulletHit(Vector3 origin, Vector3 direction, bool isBullet)
    {
        RaycastHit hit;
        float distance = isBullet ? Mathf.Infinity : direction.magnitude;
        int mask = ~LayerBits("myPlayer", "otherPlayer", "NGUI", "Hide");
        if (!Physics.Raycast(origin, direction.normalized, out hit, distance, mask))
        {
            hit = new RaycastHit();
        }
        return hit;
    }

    // The ground under a point, found by a ray cast down from above it; Vector3.zero when there is
    // no ground there.
    public static Vector3 getRoadPosition(Vector3 position)
    {
        RaycastHit hit;
        int mask = ~LayerBits("myPlayer", "otherPlayer", "zombie", "damagableItem", "NGUI", "Hide");
        if (Physics.Raycast(position + Vector3.up * 10f, Vector3.down, out hit, 100f, mask))
        {
            return hit.point;
        }
        return Vector3.zero;
    }

    private static int LayerBits(params string[] layerNames)
    {
        int bits = 0;
        foreach (string name in layerNames)
        {
            int layer = LayerMask.NameToLayer(name);
            if (layer >= 0)
            {
                bits |= 1 << layer;
            }
        }
        return bits;
    }

    // Whether a pickup plays its own eaten effect where it lay; slow phones (see
    // getMobilePhoneType) only play the sound on the player.
    public static bool EatenGold()
    {
        return !lowEndPhone;
    }

    // Scatters coins worth total gold around a point, perAmount each (the last one takes what is
    // left). The coins come from the pool and go back to it when picked up or gone.
    public static void DropGold(string goldName, Vector3 position, int total, int perAmount)
    {
        if (total <= 0)
        {
            return;
        }
        if (perAmount <= 0)
        {
            perAmount = 1;
        }
        int left = total;
        while (left > 0)
        {
            GameObject coin = GamePool.instance.createGameObject("Item/" + goldName);
            if (coin == null)
            {
                Debug.Log("DropGold: no coin " + goldName);
                return;
            }
            Vector2 offset = UnityEngine.Random.insideUnitCircle * 1.5f;
            coin.transform.parent = null;
            coin.transform.position = position + new Vector3(offset.x, 0.5f, offset.y);
            Gold gold = coin.GetComponent<Gold>();
            if (gold != null)
            {
                gold.gold = Mathf.Min(perAmount, left);
            }
            left -= perAmount;
            coin.show();
        }
    }

    public static void ZombieDie(EnemyStatus zombie)
    {
        GameObject go = GameObject.Find("BattleSceneManager");
        if (go == null)
        {
            return;
        }
        BattleSceneManager manager = go.GetComponent<BattleSceneManager>();
        if (manager != null)
        {
            manager.ZombieDie(zombie);
        }
    }

    // The longest kill streak that has a reward; the streak table is keyed by the kill count.
    public static int GetMaxKillCount()
    {
        int max = 0;
        foreach (object key in GameData.killZombieXMLLMap.getKeyList())
        {
            int count;
            if (int.TryParse(string.Empty + key, out count) && count > max)
            {
                max = count;
            }
        }
        return max;
    }

    #endregion

    #region Progress

    // Price in diamonds of opening a map of a locked chapter: the base price times the chapter.
    public static int GetUnlockMapDiamond(int focusSceneID, int sceneID)
    {
        int chapter = sceneID > 0 ? sceneID : focusSceneID;
        return GameConstants.UnLockMapBaseDiamond * Mathf.Max(1, chapter);
    }

    // True for the first endless run of a day: on a new day (which is then remembered), or while
    // no endless run has been counted today.
    public static bool CheckFirstTimeToday()
    {
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        if (PlayerPrefs.GetString(EndlessDayKey) != today)
        {
            PlayerPrefs.SetString(EndlessDayKey, today);
            PlayerPrefs.Save();
            return true;
        }
        return PlayerStoreData.Instance.EndlessTimesToday == 0;
    }

    // True until some hero has an endless score.
    public static bool CheckFirstTimeInCareer()
    {
        foreach (CharacterStoreData charData in PlayerStoreData.Instance.charData)
        {
            if (charData != null && charData.endlessRecord != null && charData.endlessRecord.points > 0)
            {
                return false;
            }
        }
        return true;
    }

    // A player who has not finished the first map yet goes straight into it from the main menu.
    // Returns whether that battle was started. The game's end date holds here too: past it,
    // nothing starts.
    public static bool firstPlayGameGoBattle()
    {
        PlayerStoreData data = PlayerStoreData.Instance;
        if (!data.firstPlayGame)
        {
            return false;
        }
        if (data.IsMapFinished(101))
        {
            data.firstPlayGame = false;
            return false;
        }
        if (DateTime.Now >= DateTime.Parse(GameConstants.GameEndDate))
        {
            return false;
        }
        GlobalPlayerInfo global = GlobalPlayerInfo.Instance;
        if (global == null)
        {
            return false;
        }
        global.currentGameMode = GameMode.SingleMission;
        global.currentMapID = 101;
        global.nextLevelName = StaticGameData.SceneDatas[0].sceneName;
        global.lastLevelName = "SelectLevel";
        Debug.Log("First play, go to battle " + global.currentMapID);
        SceneTools.LoadLevelAsync("LoadingPage");
        return true;
    }

    // A recharge reward tier becomes claimable; the first-charge panel hands it out.
    public static void getChongZhiGift(int index)
    {
        PlayerStoreData data = PlayerStoreData.Instance;
        if (index < 0 || index >= data.PrizeHaveOrNo.Length)
        {
            return;
        }
        data.PrizeHaveOrNo[index] = true;
        data.HasFirstCharge = true;
        data.LocateItem = index;
        Debug.Log("ChongZhi gift ready: " + index);
        data.SaveData();
    }

    public static int GetInitDiamond()
    {
        return InitDiamond;
    }

    // Fills the achievement lists the panels share: the table, and the saved record of each
    // achievement (null while not started).
    public static void InitAchieveInfoItem()
    {
        GameData.achievements = StaticGameData.AchievementList;
        GameData.AllShowAchieveItem = new List<AchieveData>();
        foreach (Achievement achievement in GameData.achievements)
        {
            GameData.AllShowAchieveItem.Add(PlayerStoreData.Instance.achieveData.TryGetAchieveData(achievement.Index));
        }
    }

    #endregion

    #region Messages and money

    public static void ShowSuccess(string message)
    {
        ShowMessage(message, true);
    }

    public static void pushMessage(string message)
    {
        ShowMessage(message, false);
    }

    private static void ShowMessage(string message, bool success)
    {
        Debug.Log((success ? "Success: " : "Message: ") + message);
        if (GameData.alertGUIBroad != null)
        {
            GameData.alertGUIBroad.Show(message, success);
        }
    }

    // Tells every money label the current gold and diamonds: setting each to itself raises the
    // change events without changing anything.
    public static void refreshMoney()
    {
        PlayerStoreData data = PlayerStoreData.Instance;
        data.Gold = data.Gold;
        data.Diamond = data.Diamond;
        if (GameData.enableSelectHero != null)
        {
            GameData.enableSelectHero.changeMoney();
        }
    }

    // Buys something other than the diamond packs (a gift pack, the quick level up...). The pack
    // id is turned into the pay channel's own id from the ChargeItem table.
    public static void zhiFuOther(string packID)
    {
        if (GameData.moneyPurchasePanel == null)
        {
            Debug.Log("zhiFuOther: no purchase panel, pack " + packID);
            return;
        }
        string payID = StaticGameData.GetChargeID(GlobalPlayerInfo.Instance.payChannel.ToString(), packID);
        Debug.Log("zhiFuOther pack:" + packID + " payID:" + payID);
        GameData.moneyPurchasePanel.checkInitPayMethod();
        GameData.moneyPurchasePanel.OnAttemptBuyOther(payID);
    }

    // Makes a tab button show one sprite whatever its state.
    public static void ChangeButtonStatus(UIImageButton button, string spriteName)
    {
        if (button == null)
        {
            return;
        }
        button.normalSprite = spriteName;
        button.hoverSprite = spriteName;
        button.pressedSprite = spriteName;
        button.UpdateImage(false);
    }

    public static GUIStyle getGUIStyle()
    {
        if (guiStyle == null)
        {
            guiStyle = new GUIStyle();
            guiStyle.normal.textColor = Color.white;
            guiStyle.alignment = TextAnchor.MiddleCenter;
            guiStyle.fontStyle = FontStyle.Bold;
            guiStyle.richText = true;
            guiStyle.wordWrap = true;
        }
        if (GlobalPlayerInfo.Instance != null)
        {
            guiStyle.font = GlobalPlayerInfo.Instance.font;
        }
        guiStyle.fontSize = (int)CsGUI.CY(30);
        return guiStyle;
    }

    #endregion

    #region Device and server

    private static bool lowEndPhone = false;

    // Asks the Android activity which operator the SIM belongs to (1 China Mobile, 2 Unicom,
    // 3 Telecom), which market the game came from, and whether the phone is a slow one. What the
    // activity does not answer keeps its old value.
    public static void getMobilePhoneType()
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                if (jo == null)
                {
                    return;
                }
                int operatorType;
                if (int.TryParse(jo.Call<string>("getMobilePhoneType"), out operatorType) && operatorType > 0)
                {
                    GameData.simiYYS = operatorType;
                }
                string platform = jo.Call<string>("getPlatformDesc");
                if (!string.IsNullOrEmpty(platform))
                {
                    GameData.PTDesc = platform;
                }
                lowEndPhone = jo.Call<string>("isLowEndPhone") == "true";
            }
        }
        catch (Exception e)
        {
            Debug.Log("getMobilePhoneType: " + e.Message);
        }
        Debug.Log("simiYYS:" + GameData.simiYYS + " PTDesc:" + GameData.PTDesc);
    }

    // Asks the server for the nickname stored under this device.
    public static void getUserNickName()
    {
        if (GameData.socket == null)
        {
            Debug.Log("getUserNickName: not connected");
            return;
        }
        try
        {
            NickNameGetSendBean bean = new NickNameGetSendBean();
            bean.cmd = "getNickName";
            bean.id = GameData.DeviceID;
            GameData.socket.send(bean);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message + "\n" + e.StackTrace);
        }
    }

    // Reports one counted event (GamePointState) with an optional record such as
    // "price#what#currency".
    public static void gamePointHandle(string pointState, string record = "")
    {
        Debug.Log("gamePoint " + pointState + " " + record);
        if (GameData.socket == null)
        {
            return;
        }
        try
        {
            GamePointSendBean bean = new GamePointSendBean();
            bean.cmd = "gamePoint";
            bean.pointState = pointState;
            bean.countRecord = 1;
            bean.strRecord = record;
            bean.deviceID = GameData.DeviceID;
            GameData.socket.send(bean);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message + "\n" + e.StackTrace);
        }
    }

    #endregion

    #region Files

    // Reads a file written by WriteFile. A missing file, or one that does not decrypt, gives "".
    public static string ReadFile(string path)
    {
        try
        {
            if (!File.Exists(path))
            {
                return string.Empty;
            }
            string text = File.ReadAllText(path);
            if (text.Length == 0)
            {
                return string.Empty;
            }
            return Crypt.Decrypt(text);
        }
        catch (Exception e)
        {
            Debug.Log("ReadFile " + path + " failed: " + e.Message);
            return string.Empty;
        }
    }

    // Writes the text encrypted with this device's key.
    public static void WriteFile(string path, string text)
    {
        try
        {
            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            File.WriteAllText(path, Crypt.Encrypt(text));
        }
        catch (Exception e)
        {
            Debug.Log("WriteFile " + path + " failed: " + e.Message);
        }
    }

    // Deletes a file, or, given a folder, the save file and the backup money file in it.
    public static void deleteFile(string path)
    {
        try
        {
            if (Directory.Exists(path))
            {
                foreach (string save in new string[] { PlayerStoreData.FilePath, PlayerStoreData.BackUpMoneyFliePath })
                {
                    string file = Path.Combine(path, Path.GetFileName(save));
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                }
            }
            else if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
        catch (Exception e)
        {
            Debug.Log("deleteFile " + path + " failed: " + e.Message);
        }
    }

    #endregion
}
