/*
 * Handles main-menu button clicks for choosing a connection type, entering a player name and
 * closing the line panel, and each handler branches on the clicked GameObject's name. Start caches
 * the StartSenceEventHandle on "btnMuitGame" and the GlobalPlayerInfo on "GlobalData". The
 * handlers then set the game mode and show or hide panels by PanelName through that handle. The
 * name handler calls CheckNameLenth, which either writes a warning into "WarnName_head_01" or
 * stores the name in PlayerStoreData. Only a passing name leads to the loading screen and the
 * async load of "SelectHero".
 */
using UnityEngine;
using VelteLix;
using System.Text.RegularExpressions;

public class MuitGameAllbtnCilck : MonoBehaviour
{
    private StartSenceEventHandle senceEvent;
    GlobalPlayerInfo playerInfo;

    /// <summary>
    /// Both lookups run once, and a field stays null if its object is missing when Start runs.
    /// </summary>
    private void Start()
    {
        Debug.Log("MuitGameAllbtnCilck2 start name:" + this.gameObject.name);
        GameObject gameData = null;

        if (GameObject.Find("btnMuitGame") != null)
        {
            senceEvent = GameObject.Find("btnMuitGame").GetComponent<StartSenceEventHandle>();
        }

        if ((gameData = GameObject.Find("GlobalData")) != null )
        {
            playerInfo = gameData.GetComponent<GlobalPlayerInfo>();
        }
    }

    /// <summary>
    /// Both cases write the mode to the cached component and to a fresh GlobalData lookup, then
    /// show the name panel. CheckLinePanel is hidden afterwards for any button name, matched or
    /// not.
    /// </summary>
    private void CheckLinePanelClickEvent(GameObject obj)
    {
        switch (obj.name)
        {
            case "InternetBtn":
                playerInfo.currentGameMode = GameMode.InterGame;
                GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().currentGameMode = GameMode.InterGame;
                senceEvent.ShowAllPanelByName(PanelName.MuitGameName);
                break;
            case "WlanBtn":
                playerInfo.currentGameMode = GameMode.LANGame;
                GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().currentGameMode = GameMode.LANGame;
                senceEvent.ShowAllPanelByName(PanelName.MuitGameName);
                break;
        }
        senceEvent.ShowAllPanelByName(PanelName.CheckLinePanel, false);
    }

    private void NoWebPanelClickEvent(GameObject obj)
    {
        // Uses the StartSenceEventHandle on the clicked object itself rather than the cached one,
        // so that object must carry the component.
        obj.GetComponent<StartSenceEventHandle>().ShowAllPanelByName(PanelName.CheckNetPanelNoWeb, false);
    }

    private void HasWebPanelClickEvent(GameObject obj)
    {
        switch (obj.name)
        {
            case "btnNetPanelClose":
                break;

            case "btnNetPanelSure":
                break;
        }
    }

    private void InputName(GameObject obj)
    {
        switch (obj.name)
        {
            case "btnCanelNamePanel":
                // This case validates the name first. On success it shows loading and hides the
                // name panel through the handle on "btnSingleGame", then starts the "SelectHero"
                // load.
                if (CheckNameLenth())
                {
                    GameObject.Find("btnSingleGame").GetComponent<StartSenceEventHandle>().ShowLoadingState();
                    GameObject.Find("btnSingleGame").GetComponent<StartSenceEventHandle>().ShowAllPanelByName(PanelName.MuitGameName, false);
                    SceneTools.LoadLevelAsync("SelectHero");
                }
                break;
            case "btnClickSureBtn":
                // This case sets SingleMission and closes the panel without checking the name.
                playerInfo.currentGameMode = GameMode.SingleMission;
                GameObject.Find("btnSingleGame").GetComponent<StartSenceEventHandle>().ShowAllPanelByName(PanelName.MuitGameName, false);
                break;
        }
    }

    private void InputPassWord(GameObject obj)
    {
        switch (obj.name)
        {
            case "btnPassPanelSure":
                {

                }
                break;

            case "btnPassPanelClose":
                {

                }
                break;
        }
    }

    private void CloseButtonClick(GameObject obj)
    {
        if (obj.name == "BtnClose")
        {
            senceEvent.ShowAllPanelByName(PanelName.CheckLinePanel, false);
        }
    }
    private bool CheckNameLenth()
    {
        string NameString = GameObject.Find("InputName").GetComponentInChildren<UILabel>().text;
        Debug.Log(NameString);
        // Accepts one or more characters, none of which is % & ' , ; = ? $ or a double quote.
        string p = "^[^%&',;=?$\"]+$";
        // A name over 10 characters, or a non-empty name with any of those characters, gets the
        // "CheckNameWarn" text.
        if (NameString.Length > 10 || (NameString.Length > 0 && !Regex.IsMatch(NameString, p)))
        {
            Debug.Log("zhengze tongguo ");
            GameObject.Find("WarnName_head_01").GetComponent<UILabel>().text = StaticGameScripts.GetSceneScript("MainMenu").GetScript("CheckNameWarn");
        }
        else if (NameString.Length == 0)
        {
            // Reached only for an empty name, since a non-empty bad name was caught above.
            GameObject.Find("WarnName_head_01").GetComponent<UILabel>().text = StaticGameScripts.GetSceneScript("MainMenu").GetScript("CheckNameWarn01");
        }
        else
        {
            // This is the only path that returns true. For example, "Tom" is 3 characters and
            // matches the pattern, so it becomes playerName.
            PlayerStoreData.Instance.playerName = NameString;
            return true;
        }
        return false;
    }
}
