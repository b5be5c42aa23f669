/*
 * Fills a main-menu panel's labels with text from the "MainMenu" script table.
 * StartLoadShouldWord, reached through PrepareForShow, picks a key array for the panel. Each array
 * lists object names, then a "0" marker, then text keys in reverse order. SettingPanelWords pairs
 * the name at index i with the key at Length-1-i and stops at the marker.
 */
using UnityEngine;
using System;
using VelteLix;

public class SettingSenceWords : MonoBehaviour
{
    public UILabel SingleGameWord;
    public UILabel MuitGameWord;
    public UILabel ChallengeWord;
    public UITexture LogoPic;
    public Texture LogoCH;
    public Texture LogoEN;
    private GameObject checkLine;
    private GameObject noWeb;
    private GameObject hasWeb;
    private GameObject InputName;
    private GameObject InputPass;
    private void Start()
    {
    }

    public void StartLoadShouldWord(PanelName PanelName)
    {
        string[] Keys = null;
        switch (PanelName)
        {
            case PanelName.CheckLinePanel:
                Keys = new string[] { "InternetBtn", "WlanBtn", "0", "WLAN", "Internet" };
                break;
            case PanelName.CheckNetPanelNoWeb:
                Keys = new string[] { "btnDone", "NoWebWarn", "0", "NoNet", "Sure" };
                break;
            case PanelName.CheckNetPanelWeb:
                Keys = new string[] { "btnNetPanelSure", "btnNetPanelClose", "WebWarn", "0", "HasNet", "Cancel", "Sure" };
                break;
            case PanelName.MuitGameName:
                Keys = new string[] { "btnCanelNamePanel", "btnClickSureBtn", "WarnName_head_00", "WarnName_head_01", "0", "InputNameWarmTips", "InputNameWord", "Cancel", "Sure" };
                break;
            case PanelName.MuitGamePass:
                Keys = new string[] { "btnPassPanelSure", "btnPassPanelClose", "Warn_head_00", "0", "InputPassWord", "Cancel", "Sure" };
                break;
        }
        SettingPanelWords(Keys);
    }
    public void SettingPanelWords(string[] keys)
    {
        for (int i = 0; i < keys.Length; i++)
        {
            if (keys[i] != "0")
            {
                // For CheckLinePanel, i=0 "InternetBtn" gets "Internet" (index 4) and i=1
                // "WlanBtn" gets "WLAN" (index 3). At i=2 the loop reaches "0" and returns.
                GameObject.Find(keys[i]).GetComponentInChildren<UILabel>().text = GetMenuItemWords(keys[(keys.Length - i - 1)]);
            }
            else
            {
                return;
            }
        }
    }
    private string GetMenuItemWords(string key)
    {
        if (key.Equals("HasNet"))
        {
            // The "HasNet" text gets a line break after every 15 characters.
            return (InsertFormat(StaticGameScripts.GetSceneScript("MainMenu").GetScript(key), 15, "\n"));
        }
        else
        {
            return StaticGameScripts.GetSceneScript("MainMenu").GetScript(key);
        }
    }

    public static string InsertFormat(string input, int interval, string value = "/r")
    {
        // Inserts value after every interval characters, and the +1 steps over a one-character
        // insert. With interval 15 and 40 characters, inserts go at 15 and 31; then 47 passes the
        // new length 42 and the loop ends.
        for (int i = interval; i < input.Length; input = input.Insert(i, value), i += interval + 1)
        {

        }
        return input;
    }
    public void PrepareForShow(PanelName PanelName)
    {
        StartLoadShouldWord(PanelName);
    }
}
