/*
 * Handles level-button clicks on the level select screen. It derives a map id from the button's
 * name and its grandparent's name, then checks scene and map unlock state. An unlocked level opens
 * the task briefing through AllLevelTaskPanelhandler; a locked one asks TaskStringAll to pop an
 * unlock panel with its diamond cost. Unlocking with diamonds goes through UnlockClickMap, which
 * charges, saves and replays the click on the stored button.
 */
using UnityEngine; 
using System.Collections;

public class LevelClick : MonoBehaviour 
{
    /// <summary>
    /// Last clicked map and scene, read by the warning panels and the unlock cost.
    /// </summary>
    int ClickMapID;
    public int ClickSceneID;

    /// <summary>
    /// Last clicked button; set to null by ChlidLevelClickByID, in which case an unlock skips the
    /// button's visual update.
    /// </summary>
    GameObject ButtonGo;

    public void ChlidLevelClick(GameObject btn)
    {
        // Saved in GameData so setNameAndMapid can replay this click later; that method clears
        // them afterwards.
        VelteLix.GameData.itemNameLevel = btn.transform.parent.parent.gameObject.name;
        // Button names are expected to hold the map index after the first underscore.
        VelteLix.GameData.mapIdLevel = btn.gameObject.name.Split('_')[1];
        VelteLix.GameData.currentLevelBtnParent = gameObject.name;

        ButtonGo = btn;
        setItemNameAndMapId(ButtonGo);
    }

    void setItemNameAndMapId(GameObject btn)
    {
        string itemName = btn.transform.parent.parent.gameObject.name;
        string mapId = btn.gameObject.name.Split('_')[1];
        ShowMap(itemName, mapId);
    }

    public void setNameAndMapid()
    {
        string itemName = VelteLix.GameData.itemNameLevel;
        string mapId = VelteLix.GameData.mapIdLevel;
        ShowMap(itemName, mapId);
        VelteLix.GameData.itemNameLevel = string.Empty;
        VelteLix.GameData.mapIdLevel = string.Empty;
    }

    void ShowMap(string itemName, string mapId)
    {
        string name = itemName;
        string mapid = mapId;
      
        string[] item = name.Split('_');

        // The grandparent name is expected to hold the scene id after the first underscore.
        int sceneId = int.Parse(item[1]);

        int id = 0;
        // Scene 11 offsets its map index by one. Grandparent "X_11" with button "Y_3" gives 1104;
        // scene 5 with "Y_3" gives 503.
        if (sceneId == 11)
        {
            id = sceneId * 100 + int.Parse(mapid) + 1;
        }
        else
        {
            id = sceneId * 100 + int.Parse(mapid);
        }
        
        ClickMapID = id;
        ClickSceneID = sceneId;
        Debug.Log("level MapId=" + id + " Name:" + this.gameObject.name);
        // Global unlock flag or a map bought with diamonds bypasses both the scene check and the
        // map check.
        if (PlayerStoreData.Instance.IsSceneAccessable(sceneId) || VelteLix.GameConstants.UnLockAllScene || PlayerStoreData.Instance.UnLockMapIDs.Contains(id))
        {
            if (PlayerStoreData.Instance.IsMapAccessable(id) || VelteLix.GameConstants.UnLockAllScene || PlayerStoreData.Instance.UnLockMapIDs.Contains(id))
            {
                GlobalPlayerInfo global = GlobalPlayerInfo.Instance;
                global.nextLevelName = StaticGameData.SceneDatas[id / 100 - 1].sceneName;//场景名
                global.currentMapID = id;
                GameObject.Find("StringOnTask").GetComponent<AllLevelTaskPanelhandler>().ShowStartTaskBattle(id);
            }
            else
            {
                PopWarnBoardForMap();
            }
        }
        else
        {
            PopWarnBoardForScene();
        }
    }

    /// <summary>
    /// Instantiates the shortage prefab under Anchor at z -400. If both flags are true, the diamond
    /// text wins because it is assigned last.
    /// </summary>
    public void NotEnoughDFIBorads(bool NoGold=false, bool NoDiamond=false)
    {
        Debug.Log("RotateHero  enable=false");
        GameObject NotTokenPanel = Resources.Load("SelectHero/NotEnoughTokenPanel") as GameObject;
        GameObject panelnot = Instantiate(NotTokenPanel) as GameObject;
        panelnot.transform.parent = GameObject.Find("Anchor").transform;
        panelnot.transform.localPosition = new Vector3(0, 0, -400);
        panelnot.transform.localScale = new Vector3(1, 1, 1);
        NotEnoughTokenPanel notenoughTokenPanel = panelnot.GetComponent<NotEnoughTokenPanel>();


        notenoughTokenPanel.NotTokenStr.lineWidth = 330;

        notenoughTokenPanel.NotTokenStr.multiLine=true;
        if (NoGold)
        {
            notenoughTokenPanel.NotTokenStr.text = StaticGameScripts.GetSceneScript("Shop").GetScript("NoGold");
        }
        if (NoDiamond)
        {
            notenoughTokenPanel.NotTokenStr.text = StaticGameScripts.GetSceneScript("Shop").GetScript("NoDiamond");
        }
    }

    public void UnlockClickMap(int mapID)
    {
        StartCoroutine(delayUnlockClickMap(mapID));
    }

    /// <summary>
    /// After a 0.1 s delay, an already-unlocked map just replays the click; otherwise it charges
    /// diamonds, records the map and saves.
    /// </summary>
    IEnumerator delayUnlockClickMap(int mapID)
    {
        yield return new WaitForSeconds(0.1f);
        Debug.Log("UnlockClickMap " + mapID);
        if (PlayerStoreData.Instance.UnLockMapIDs.Contains(mapID))
        {
            if (ButtonGo != null)
                setItemNameAndMapId(ButtonGo);
            yield break;
        }
        // Cost depends on both the focused scene and the clicked scene.
        int needDiamond = CommonFunction.GetUnlockMapDiamond(VelteLix.GameData.CurrentFocusSceneID, ClickSceneID);
        if (PlayerStoreData.Instance.Diamond < needDiamond)
        {
            NotEnoughDFIBorads(false, true);
            yield break;
        }
        // Deduction, unlock record and save happen before the button refresh, so the replayed
        // click passes the UnLockMapIDs check.
        PlayerStoreData.Instance.Diamond -= needDiamond;
        PlayerStoreData.Instance.UnLockMapIDs.Add(mapID);
        PlayerStoreData.Instance.SaveData();

        //将本关卡变亮
        string spriteName = "btn_checkpoint_5";
        // All four button states get the same sprite so the level looks unlocked whatever its
        // state.
        if (ButtonGo != null)
        {
            UIImageButton button = ButtonGo.GetComponent<UIImageButton>();
            button.normalSprite = spriteName;
            button.hoverSprite = spriteName;
            button.disabledSprite = spriteName;
            button.pressedSprite = spriteName;
            button.UpdateImage(false);

            setItemNameAndMapId(ButtonGo);
        }
        CommonFunction.pushMessage(StaticGameScripts.GetSceneScript("SelectLevel").GetScript("UnLockNewMapID"));
    }

    public void ChlidLevelClickByID(int id)
    {
        // Scene is the first decimal digit of id, so 305 gives scene 3. Unlike ShowMap, no
        // unlock-all flag or bought map is consulted here.
        string sceneIDstr = id.ToString().Substring(0,1);
        int sceneId = int.Parse(sceneIDstr);
        ClickMapID = id;
        ClickSceneID = sceneId;
        ButtonGo = null;

        if (PlayerStoreData.Instance.IsSceneAccessable(sceneId))
        {
            if (PlayerStoreData.Instance.IsMapAccessable(id))
            {
                GlobalPlayerInfo global = GlobalPlayerInfo.Instance;
                global.nextLevelName = StaticGameData.SceneDatas[id / 100 - 1].sceneName;//场景名
                global.currentMapID = id;
                GameObject.Find("StringOnTask").GetComponent<AllLevelTaskPanelhandler>().ShowStartTaskBattle(id);
            }
            else
            {
                PopWarnBoardForMap();
            }
        }
        else
        {
            PopWarnBoardForScene();
        }
    }

    public void TaskButtonClick()
    {
        // Loads the LoadingPage scene asynchronously.
        SceneTools.LoadLevelAsync("LoadingPage");
    }

    /// <summary>
    /// Scene and map lock both open the same unlock panel with the same cost, passing this
    /// component so the panel can call UnlockClickMap.
    /// </summary>
    void PopWarnBoardForScene()
    {
        int unlockCost = CommonFunction.GetUnlockMapDiamond(VelteLix.GameData.CurrentFocusSceneID, ClickSceneID);

        GameObject.Find("StringOnTask").GetComponent<TaskStringAll>().PopUnLockScenePanel(ClickMapID, this, unlockCost);
    }
    void PopWarnBoardForMap()
    {
        Debug.Log("关卡暂未解锁");
        //弹出提示对话框，用钻石解锁的价格
        int unlockCost = CommonFunction.GetUnlockMapDiamond(VelteLix.GameData.CurrentFocusSceneID, ClickSceneID);
        GameObject.Find("StringOnTask").GetComponent<TaskStringAll>().PopUnLockScenePanel(ClickMapID, this, unlockCost);
    }
}
