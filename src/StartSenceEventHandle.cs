/*
 * Drives the start scene's main menu. Start sets some labels and, if
 * VelteLix.GameData.decryptXMLFlag is false, opens an info board that draws an error text. Click
 * handlers branch on the clicked object's name to open the about or help panel, open a link or
 * start a single mission, and helpers show the challenge panel, loading screen, ranking and
 * settings panels. ShowAllPanelByName is the panel switch other menu scripts call. It finds a
 * panel by its PanelName, toggles its UIPanel and BoxCollider, and moves it in or out; when
 * showing, it asks SettingSenceWords on "Panel" to fill the panel's texts.
 */
using UnityEngine;
using System;

public class StartSenceEventHandle : MonoBehaviour
{
    GlobalPlayerInfo globalPlayer;
    void Start()
    {
        Debug.Log("DataPath=" + Application.persistentDataPath);

        GameObject.Find("Btn_SureM").GetComponentInChildren<UILabel>().text = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("Yes");

        UILabel lab = GameObject.Find("lab_WarnStrMode").GetComponent<UILabel>();
        lab.text = StaticGameScripts.GetSceneScript("MainMenu").GetScript("UnlockEndlessModeCondition");

		if(!VelteLix.GameData.decryptXMLFlag)
		{
			Debug.Log("解析配置文件出错，弹出提示重启窗口");
			// ShowNeedGold is handed to the board as its drawing callback.
			VelteLix.GameData.commonInfoBroad.ShowInfoBroad(Board.NEED_GOLD, ShowNeedGold, StaticGameScripts.GetSceneScript("CommonDesc").GetScript("Yes"), null, 3e+08f);
		}
    }
	
	private void ShowNeedGold()
    {
        // GUI.Label draws only during Unity's OnGUI pass, so this works only when invoked from
        // there.
        GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("CommonDesc").GetScript("xmlDecrypt"), CommonFunction.getGUIStyle());
    }

    /// <summary>
    /// Names other than the three matched do nothing.
    /// </summary>
    public void AboutClickFunctionEvent(GameObject obj)
    {
        string strInfo = string.Empty;
        if (obj.gameObject.name == "btnAboutUS")
        {
            strInfo += "       本游戏的版权归示例互娱工作室所有，";
            strInfo += "游戏中的文字、图片等内容均为游戏版权所有者的";
            strInfo += "个人态度或立场，发行平台对此不承担任何法律责任。\n\n";
            strInfo += "游戏名称：盟军敢死队3D\n";
            strInfo += "游戏类型：动作射击\n";
            strInfo += "游戏版本：V1.8.8\n";
            strInfo += "公司名称：示例互娱工作室\n";
            strInfo += "客服电话：000-00000000\n";
            strInfo += "客服邮箱：support@studio.example";

            ShowAboutUsPanel("AbutouUS", "关于我们", strInfo, "免责声明");
        }
        else if (obj.gameObject.name == "btnHelp")
        {
            // The bracketed markers are NGUI color tags around each heading.
            strInfo += "[e5ec32]操作方式：[-]\n";
            strInfo += "左边的摇杆负责角色移动\n";
            strInfo += "右边的摇杆负责角色射击\n\n\n";
            strInfo += "[e5ec32]射击方式调整：[-]\n";
            strInfo += "战斗前勾上<自动瞄准>按钮可以实现自动射击，相反勾掉变成非自动射击需要用户自主选择攻击对象。\n\n";
            strInfo += "[e5ec32]无尽模式：[-]\n";
            strInfo += "想体验一直击杀僵尸的快感么，进入无尽模式没有错，这里有数不尽的僵尸，还可以在排行榜上显示你的大名。\n\n";

            ShowAboutUsPanel("Help", "帮助", strInfo, string.Empty);

        }
        else if (obj.gameObject.name == "btnMoreGames")
        {
            // Opens the address in the system browser through Unity.
            Application.OpenURL("http://moregames.example");
        }
    }

    /// <summary>
    /// 显示关于我们界面
    /// </summary>
    private void ShowAboutUsPanel(string str, string title, string content, string contentTitle)
    {
        // Each call loads the prefab and creates a new panel under "FunctionPanelParent".
        GameObject _obj = Resources.Load("FunctionPanel/AboutUsPanel") as GameObject;
        GameObject obj = MonoBehaviour.Instantiate(_obj) as GameObject;
        obj.transform.parent = GameObject.Find("FunctionPanelParent").transform;
		
		// Labels are matched by exact name, and any others keep their prefab text.
		UILabel[] titlelabel = obj.GetComponentsInChildren< UILabel>();
		foreach(UILabel label in titlelabel)
		{
			if(label.name.Equals("AboutUsStr_Title"))
			{
				label.text = title	;
			}
			else if(label.name.Equals ("Contents"))
			{
				label.text = content;
			}
			else if(label.name.Equals("ContentsTitle"))
			{
				label.text = contentTitle;
			}
		}
		
		
        // Setting transform.parent keeps the world transform, so local position and scale are
        // reset afterwards.
        obj.transform.localPosition = new Vector3(0, 0, -390);
        obj.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// 在这个方法里面设置所有Button的点击事件
    /// </summary>
    public void ClickFunctionEvent(GameObject obj)
    {
        // globalPlayer is refreshed from GlobalData on every click, and keeps its earlier value if
        // GlobalData is missing.
        GameObject gameData = GameObject.Find("GlobalData");
        if (gameData != null)
        {
            globalPlayer = gameData.GetComponent<GlobalPlayerInfo>();
        }else{
            	Debug.Log("ClickFunctionEvent GlobalData is null");
        }

        if (obj == null)
        {
            Debug.Log("ClickFunctionEvent obj is null");
            return;
        }
        // Tapping the background starts the game the same as the go button.
        if (obj.gameObject.name == "ButtonGo" || obj.gameObject.name == "BgImage")
        {
        	Debug.Log("Start Game");
            //判断是否是第一次进入游戏，假如是第一次进入游戏则直接进入战斗界面
            if (!CommonFunction.firstPlayGameGoBattle())
            {
                CommonFunction.gamePointHandle(VelteLix.GamePointState.LOGIN_GAME);

                // DateTime.Parse throws if GameEndDate is not a valid date. After that moment has
                // passed, the click only logs.
                DateTime gameEndTime = DateTime.Parse(VelteLix.GameConstants.GameEndDate);
                if (DateTime.Now < gameEndTime)
                {
                    globalPlayer.currentGameMode = GameMode.SingleMission;

                    // Keeps GlobalData, with the mode just set, alive into the "SelectHero" scene,
                    // so it must happen before the load starts.
                    DontDestroyOnLoad(GameObject.Find("GlobalData"));
                    ShowLoadingState();
                    Application.LoadLevelAsync("SelectHero");
                }
                else
                {
                	Debug.Log("Game Over Time : " + VelteLix.GameConstants.GameEndDate);
                }
            }
        }
    }

    public void ShowRankingList()
    {
        // The rank query is sent before the panel is created.
        RankListManager.instance.QureyRankToServer();
        GameObject _obj = Resources.Load("FunctionPanel/RankingListPanel") as GameObject;
        GameObject obj = MonoBehaviour.Instantiate(_obj) as GameObject;
        obj.transform.parent = GameObject.Find("FunctionPanelParent").transform;
        obj.transform.localPosition = new Vector3(0, 0, -200);
        obj.transform.localScale = new Vector3(1, 1, 1);
    }

    private void ClickMutiGame()
    {
        GameObject chellgeMode = GameObject.Find("ChellgeMode");
        // Child index 1 of "ChellgeMode" must hold a UILabel. ShowTishi below uses the same layout
        // with a different text and x offset.
        chellgeMode.transform.GetChild(1).GetComponent<UILabel>().text = StaticGameScripts.GetSceneScript("Global").GetScript("NotOpenPro");
        chellgeMode.transform.GetChild(1).transform.localPosition = new Vector3(-150, 60, -25);
        chellgeMode.transform.localPosition = new Vector3(0, 0, -15);
        chellgeMode.GetComponent<UIPanel>().enabled = true;
        chellgeMode.GetComponent<BoxCollider>().enabled = true;
    }
    public void ShowAllPanelByName(PanelName Panelname, bool isActive = true)
    {
        // Convert.ToString gives the enum member name, so PanelName.CheckLinePanel finds the
        // object "CheckLinePanel".
        string name = Convert.ToString(Panelname);
        ActivePanel(GameObject.Find(name), isActive);
        if (isActive)
        {
            // Texts are filled only when showing, after the panel is activated.
            PreparePanelWords(Panelname);
        }
    }
    private void ActivePanel(GameObject panel, bool isActive)
    {
        // The collider is toggled with the panel so a hidden panel takes no clicks, and hiding
        // also moves the panel up 300 units.
        panel.GetComponent<UIPanel>().enabled = isActive;
        panel.GetComponent<BoxCollider>().enabled = isActive;

        if (isActive)
        {
            panel.transform.localPosition = new Vector3(0, 0, -15);
        }
        else
        {
            panel.transform.localPosition = new Vector3(0, 300, -15);
        }
    }

    private void PreparePanelWords(PanelName panelname)
    {
        GameObject.Find("Panel").GetComponent<SettingSenceWords>().PrepareForShow(panelname);
    }

    private void CloseWuJinMoshi(GameObject obj)
    {
        GameObject.Find("ChellgeMode").transform.localPosition = new Vector3(0, 300, -15);
        // Disables the panel and collider on the clicked button's parent, not on "ChellgeMode"
        // itself.
        obj.transform.parent.gameObject.GetComponent<UIPanel>().enabled = false;
        obj.transform.parent.gameObject.GetComponent<BoxCollider>().enabled = false;
    }

    public void ShowLoadingState()
    {
        // Only turns the loading view on; nothing here turns it off.
        GameObject loading = GameObject.Find("Loading");
        loading.GetComponent<UIPanel>().enabled = true;
        loading.GetComponent<LoadingAnimation>().enabled = true;
    }
    private void ShowTishi()
    {
        GameObject chellgeMode = GameObject.Find("ChellgeMode");
        chellgeMode.transform.GetChild(1).GetComponent<UILabel>().text = StaticGameScripts.GetSceneScript("MainMenu").GetScript("UnlockEndlessModeCondition");
        chellgeMode.transform.GetChild(1).transform.localPosition = new Vector3(-250, 60, -25);
        chellgeMode.transform.localPosition = new Vector3(0, 0, -15);
        chellgeMode.GetComponent<UIPanel>().enabled = true;
        chellgeMode.GetComponent<BoxCollider>().enabled = true;
    }

    private void SettingButtonClick()
    {
        GameObject _buttonbg = Resources.Load("FunctionPanel/SettingPanel") as GameObject;
        GameObject buttonbg = MonoBehaviour.Instantiate(_buttonbg) as GameObject;
        // Placed under "Anchor" rather than "FunctionPanelParent".
        buttonbg.transform.parent = GameObject.Find("Anchor").transform;
        buttonbg.transform.localPosition = new Vector3(0, 0, -400);
    }
}
