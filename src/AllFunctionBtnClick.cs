/*
 * Handles button events for several menu panels: sign-in and daily gifts, first-recharge offers,
 * the token shop, closing the achievement and ranking panels, achievement paging, and the help and
 * about text. Most handlers return unless exactly one touch is active. Close handlers destroy the
 * panel one or two levels above the clicked button. Some of them re-enable hero rotation in the
 * SelectHero scene, and some save player data. Paging calls go to the AchievePanelCenter
 * registered in GameData.
 */
using UnityEngine;
using VelteLix;

public class AllFunctionBtnClick : MonoBehaviour {
	private ShowBuyTokenPanel itemAllInfo;
	
	public GameObject TokenView;
	public UILabel loginStr;
	public GameObject starStar;
	//登录界面相关的
	public GameObject EveryDayGain;
	public GameObject FirstChongZhiPanel;

    //关于相关的显示按钮
    public GameObject btnHelpButton;
    public GameObject btnGoAboutButton;

    public GameObject AboutUsPanel;

	private void Start()
	{
		// The title is set only when this object sits under the sign panel clone with exactly this
		// name.
		if(this.gameObject.transform.parent.gameObject.name == "MasterSignPanel_0(Clone)")
		{
			loginStr.text =StaticGameScripts.GetSceneScript("SignPanel").GetScript("SignPanelTitle");
		}
        // Starts with help visible and about hidden. HelpClick and GoAboutClick swap the two, so
        // the visible button opens the text that is not currently shown.
        if (btnGoAboutButton != null)
        {
            GameObjectUtil.hide(btnGoAboutButton);
        }
        if (btnHelpButton != null)
        {
            GameObjectUtil.show(btnHelpButton);
        }
	}
    void HelpClick()
    {
        if (btnGoAboutButton != null)
        {
            GameObjectUtil.show(btnGoAboutButton);
        }
        if (btnHelpButton != null)
        {
            GameObjectUtil.hide(btnHelpButton);
        }
        AboutClickFunctionEvent("help");
    }
    void GoAboutClick()
    {
        if (btnGoAboutButton != null)
        {
            GameObjectUtil.hide(btnGoAboutButton);
        }
        if (btnHelpButton != null)
        {
            GameObjectUtil.show(btnHelpButton);
        }
        AboutClickFunctionEvent("about");
    }
    public void AboutClickFunctionEvent(string kind)
    {
        string content = string.Empty;
        // Only about and help fill the panel; any other kind leaves the labels untouched.
        if (kind == "about")
        {
            content +="       本游戏的版权归示例互动科技有限公司所有，";
            content +="游戏中的文字、图片等内容均为游戏版权所有者的";
            content +="个人态度或立场，样例发行公司对此不承担任何法律责任。\n\n";
            content += "游戏名称：盟军敢死队3D\n";
            content += "游戏类型：动作射击\n";
            content += "游戏版本：V1.8.8\n";
            content += "公司名称：示例互动科技有限公司\n";
            content += "客服电话：000-00000000\n";
            content += "客服邮箱：support@studio.example";
            
            ShowAboutUsPanel("AbutouUS", "关于我们", content, "免责声明");
        }
        else if (kind == "help")
        {
            content += "[e5ec32]操作方式：[-]\n"; 
            content += "左边的摇杆负责角色移动\n";
            content += "右边的摇杆负责角色射击\n\n\n";
            content += "[e5ec32]射击方式调整：[-]\n";
            content += "战斗前勾上<自动瞄准>按钮可以实现自动射击，相反勾掉变成非自动射击需要用户自主选择攻击对象。\n\n";
            content += "[e5ec32]无尽模式：[-]\n";
            content += "想体验一直击杀僵尸的快感么，进入无尽模式没有错，这里有数不尽的僵尸，还可以在排行榜上显示你的大名。\n\n";
            
            ShowAboutUsPanel("Help", "帮助", content, string.Empty);
        }
    }
    void ShowAboutUsPanel(string str, string title, string content, string contentTitle)
    {
        
        // GetComponentsInChildren without arguments returns only active labels, and each label is
        // matched by its object name.
        UILabel[] labels=AboutUsPanel.GetComponentsInChildren<UILabel>();
        
        foreach (var item in labels)
        {
            if (item.name.Equals("AboutUsStr_Title"))
            {
                item.text = title;
            }
            else if (item.name.Equals("Contents"))
            {
                item.text =content;
            }
            else if (item.name.Equals("ContentsTitle"))
            {
                item.text = contentTitle;
            }
        }
    }
	public void BuyTokenClickLift()
	{
		// Requires exactly one active touch, so the token list scrolls only on a single-finger
		// tap.
		if(Input.touchCount != 1)
		{
			return;
		}
		TokenView.GetComponent<UIDraggablePanel>().Scroll(5f);
	}
	
	private void BuyTokenClickRight()
	{
		if(Input.touchCount != 1)
		{
			return;
		}
		TokenView.GetComponent<UIDraggablePanel>().Scroll(-5f);
	}
	
	private void ClickBuyTokenItem(GameObject obj)
	{
		if(Input.touchCount != 1)
		{
			return;
		}
		itemAllInfo=GameObject.Find("BuyTokenPrefab").GetComponent<ShowBuyTokenPanel>();
		// The item Id picks the purchase. Ids up to 4 buy diamonds at index Id-1, and larger Ids
		// buy gold at index Id-5, so Id 6 is gold option 1.
		int i=obj.transform.parent.gameObject.GetComponent<TokenItemAllInfo>().Id;
		
		if(i - 1 <= 3)
		{
			itemAllInfo.AttemptBuyDiamond(i - 1);
		}
		else
		{
			int diamonNum=itemAllInfo.GetGoldNumById(i - 5);
			// Gold is bought only if the diamond balance covers its price; otherwise the token
			// list is scrolled by -5 instead.
			if(PlayerStoreData.Instance.Diamond >= diamonNum)
			{
				itemAllInfo.AttemptBuyGold(i - 5,diamonNum);
			}
			else
			{
				BuyTokenClickRight();
			}
		}
	}
	
	private void ClickClosePanel(GameObject obj)
	{
		if(Input.touchCount != 1)
		{
			return;
		}
		// Hero rotation is re-enabled outside LuckyWheel. The select-level handler, if present, is
		// told before the panel two levels above the button is destroyed.
		if(Application.loadedLevelName != "LuckyWheel")
		{
			GoWorkRotateHero();
		}
		GameObject manager = GameObject.Find("eventHandle");
		if (manager != null)
		{
			manager.GetComponent<SelectLevelEventHandle>().HasBuyOrClosePanel();
		}
		Destroy(obj.transform.parent.parent.gameObject);
	}
	
	private void ReceiveDailyGain(GameObject btn)
	{
		transform.parent.parent.gameObject.GetComponent<LoginGiftManager>().CilckGetGain();//领取礼品
	}
	//选择周几登录
	private void WeekButtonClick(GameObject btn)
	{
		// The day number is read as one digit from the label: the second character for Chinese,
		// the last for English. Other languages leave index 0 and pass -1. A second character of 3
		// in Chinese selects index 2. A non-digit character makes int.Parse throw.
		string weekStr=btn.GetComponentInChildren<UILabel>().text;
		int index=0;
		
		if(GlobalPlayerInfo.Instance.Language == ScriptLanguage.Chinese)
		{
			index=int.Parse(weekStr[1].ToString());
		}
		else if(GlobalPlayerInfo.Instance.Language == ScriptLanguage.English)
		{
			index=int.Parse(weekStr[weekStr.Length - 1].ToString());
		}
		transform.parent.parent.parent.gameObject.GetComponent<LoginGiftManager>().InitAllBagShowUI(index - 1);
	}
	
	//每日登录关闭
	private void CloseSignPanel(GameObject close)
	{
		Debug.Log("CloseSignPanel");
		//进行礼品解锁判断直播网页
		GoWorkRotateHero();
		Destroy(close.transform.parent.gameObject);
		// Player data is saved after the sign panel is destroyed.
		PlayerStoreData.Instance.SaveData();

		bool abled=false;
		//礼品解锁
		if(GameData.loginGiftManager != null && GameData.loginGiftManager.ShowType == "Gift")
		{
			abled=true;
		}
		//礼品解锁链接
		SelectLevelEventHandle handle=GameData.seHandle;
		// AfterCloseStart runs only when the gift manager shows the Gift view and a select-level
		// handler is registered.
		if(handle != null && abled)
		{
			handle.AfterCloseStart();
		}
	}

	public void LoginClick(GameObject close)
	{
		//返回 显示每日登陆
		EveryDayGain.SetActive(true);
		GameObject fatherObj=close.transform.parent.gameObject;
		// The gift manager is found as the EveryDayGain_old child of the clicked button's
		// grandparent, and its daily view then replaces its gift view.
		GameObject AndBtn=GameObjectUtil.findChild(fatherObj.transform.parent.gameObject,"EveryDayGain_old");
		LoginGiftManager login=AndBtn.GetComponent<LoginGiftManager>();
		GameObjectUtil.hide(login.itemGift.gameObject);
		GameObjectUtil.show(login.everyDay.gameObject);
	}
	
	private void FirstChongZhi()
	{
		// The sign panel is destroyed first, then the first-recharge panel is loaded and placed
		// under FunctionPanelParent at z -1500.
		Destroy(GameObject.Find("MasterSignPanel"));
		GameObject obj=Resources.Load("FunctionPanel/FirstChongZhiPanel") as GameObject;
		GameObject newobj=Instantiate(obj) as GameObject;
		newobj.name="FirstChongZhiPanel";
		newobj.transform.parent=GameObject.Find("FunctionPanelParent").transform;
		newobj.transform.localPosition=new Vector3(0,0,-1500);
		newobj.transform.localScale=new Vector3(1,1,1);
	}
	
	//老的充值界面
	private void FirstChouzhiOld()
	{
		if(Input.touchCount != 1)
		{
			return;
		}
		EveryDayGain.SetActive(false);
		FirstChongZhiPanel.SetActive(true);
	}
	
	//老的界面领取礼物
	private void AwardFirstGiftBag(GameObject btn)
	{
		// Players who have already recharged claim the first-recharge items; others are sent to
		// the purchase flow.
		if(PlayerStoreData.Instance.HasFirstCharge)
		{
			GameObject.Find("FirstChong_old").GetComponent<FirstChongZhiPanel>().GetAllChongZhiItem();
		}
		else
		{
			GameObject.Find("EventHandle").GetComponent<EventHandleFunction>().BuyDFIClick();
		}
	}
	//私有
	private void ChongZhiClick(GameObject btn)
	{
		if(Input.touchCount != 1)
		{
			return;
		}
		Debug.Log("充值1");
		if(!PlayerStoreData.Instance.HasFirstCharge)
		{
			// The handler object depends on the scene: AllClickEvent in SelectLevel, EventHandle
			// everywhere else.
			if(Application.loadedLevelName != "SelectLevel")
			{
				GameObject.Find("EventHandle").GetComponent<EventHandleFunction>().BuyDFIClick();
			}
			else
			{
				GameObject.Find("AllClickEvent").GetComponent<EventHandleFunction>().BuyDFIClick();
			}
		}
		else
		{
			// Once the first recharge is done, the button just hides itself.
			btn.SetActive(false);
		}
	}
	
	//关闭第一次的panel
	public void CloseFirstPanel(GameObject obj)
	{
		Destroy(obj.transform.parent.parent.gameObject);
	}
	
	private void AchievementClosePanel(GameObject btn)
	{
		if(Input.touchCount != 1)
		{
			return;
		}
		GoWorkRotateHero();
		Destroy(btn.transform.parent.parent.gameObject);
		// Player data is saved on close, after any reward claimed in the panel has changed the
		// diamond count.
		PlayerStoreData.Instance.SaveData();
	}
	
	private void RankingListClosePanel(GameObject btn)
	{
		if(Input.touchCount != 1)
		{
			return;
		}
		GoWorkRotateHero();
		Destroy(btn.transform.parent.parent.gameObject);
	}
	
	private void AboutUsClosePanel(GameObject btn)
	{
		if(Input.touchCount != 1)
		{
			return;
		}
		// Rotation is restored through GameData.eventHandleFunction when one is registered,
		// instead of through GoWorkRotateHero.
		if(GameData.eventHandleFunction != null)
		{
			Debug.Log("SetActiveRotate true");
			GameData.eventHandleFunction.SetActiveRotate(true);
		}
		Destroy(btn.transform.parent.parent.gameObject);
	}
	
	private void GoWorkRotateHero()
	{
		// When the caller runs without exactly one active touch, rotation stays off.
		if(Input.touchCount != 1)
		{
			return;
		}
		if(Application.loadedLevelName == "SelectHero")
		{
			Camera.main.gameObject.GetComponent<RotateHero>().enabled=true;
		}
	}
	//返回上一页
	private void achievePrePage()
	{
		// GameData.achievePanelCenter is set in AchievePanelCenter.Start, so paging works only
		// after that panel has started.
		GameData.achievePanelCenter.prePageButtonClick();
	}
	//下一页
	private void achieveNextPage()
	{
		GameData.achievePanelCenter.nextPageButtonClick();
	}
}
