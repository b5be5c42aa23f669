using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
	// The friend window with four lists: friends, friend requests, the black list and enemies.
	// A tab asks the server for its list (friendList); the reply, through FriendList, is drawn by
	// showServerRecvList. Clicking a row opens the buttons of that list for the row's player; the
	// actions are sent as friendAction, whose reply calls refresh.
	public class FriendModule : ModuleInterfaceNGUI
	{
		/// <summary>
		/// These list kinds are sent as kind and list_kind, so they must match the server's names.
		/// </summary>
		public static string HaoYou = "hao_you";
		public static string HaoYouQingQiu = "hao_you_qing_qiu";
		public static string HeiMingDan = "hei_ming_dan";
		public static string Enemy = "enemy";

		private static FriendModule _instance;

		private FriendView _root;

		private NGUIScrollView _scrollView;

		private string _kind = string.Empty;

		private int _page = 1;

		private OtherUserBean _selectUser;

		public FriendModule()
		{
			init();
		}

		/// <summary>
		/// Created on first use. The constructor builds the window and leaves it hidden.
		/// </summary>
		public static FriendModule instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new FriendModule();
				}
				return _instance;
			}
		}

		private void init()
		{
			initWindow("FriendView");
			_root = (FriendView)view;
			_root.layer = NUIInterface.MiddleLayer;
			_scrollView = new NGUIScrollView(_root.Grid, false);

			_root.addEvent(_root.CloseButton, Events.MOUSE_CLICK, closeClick);
			_root.addEvent(_root.RefreshButton, Events.MOUSE_CLICK, refreshClick);
			_root.addEvent(_root.HaoYouButton, Events.MOUSE_CLICK, haoYouClick);
			_root.addEvent(_root.HaoYouQingQiuButton, Events.MOUSE_CLICK, haoYouQingQiuClick);
			_root.addEvent(_root.HeiMingDanButton, Events.MOUSE_CLICK, heiMingDanClick);
			_root.addEvent(_root.EnemyButton, Events.MOUSE_CLICK, enemyClick);

			// The four button panels share one handler per action. Each handler reads _selectUser,
			// not the panel that was clicked.
			_root.addEvent(_root.HY_BackButton, Events.MOUSE_CLICK, backClick);
			_root.addEvent(_root.HY_ChaKanChengBaoButton, Events.MOUSE_CLICK, lookCityClick);
			_root.addEvent(_root.HY_ChaKanXinXiButton, Events.MOUSE_CLICK, lookInfoClick);
			_root.addEvent(_root.HY_FaSongYouJianButton, Events.MOUSE_CLICK, sendMailClick);
			_root.addEvent(_root.HY_HeiMingDanButton, Events.MOUSE_CLICK, blackListClick);
			_root.addEvent(_root.HY_ShanChuHaoYouButton, Events.MOUSE_CLICK, deleteClick);

			_root.addEvent(_root.HMD_BackButton, Events.MOUSE_CLICK, backClick);
			_root.addEvent(_root.HMD_ChaKanChengBaoButton, Events.MOUSE_CLICK, lookCityClick);
			_root.addEvent(_root.HMD_ChaKanXinXiButton, Events.MOUSE_CLICK, lookInfoClick);
			_root.addEvent(_root.HMD_ShanChuButton, Events.MOUSE_CLICK, deleteClick);

			_root.addEvent(_root.LXR_BackButton, Events.MOUSE_CLICK, backClick);
			_root.addEvent(_root.LXR_ChaKanChengBaoButton, Events.MOUSE_CLICK, lookCityClick);
			_root.addEvent(_root.LXR_ChaKanXinXiButton, Events.MOUSE_CLICK, lookInfoClick);
			_root.addEvent(_root.LXR_FaSongYouJianButton, Events.MOUSE_CLICK, sendMailClick);
			_root.addEvent(_root.LXR_HeiMingDanButton, Events.MOUSE_CLICK, blackListClick);
			_root.addEvent(_root.LXR_ShanChuButton, Events.MOUSE_CLICK, deleteClick);
			_root.addEvent(_root.LXR_TianJiaHaoYouButton, Events.MOUSE_CLICK, addFriendClick);

			_root.addEvent(_root.QQ_BackButton, Events.MOUSE_CLICK, backClick);
			_root.addEvent(_root.QQ_ChaKanChengBaoButton, Events.MOUSE_CLICK, lookCityClick);
			_root.addEvent(_root.QQ_ChaKanXinXiButton, Events.MOUSE_CLICK, lookInfoClick);
			_root.addEvent(_root.QQ_JuJueButton, Events.MOUSE_CLICK, refuseClick);
			_root.addEvent(_root.QQ_TongYiButton, Events.MOUSE_CLICK, agreeClick);
			hide();
			// Set after the first hide, which then hides at once instead of sliding out.
			animationShow = true;
		}

		public override void show()
		{
			base.show();
			showSelfTopInfo();
			// The first show opens the friend list. Later shows reopen the last tab.
			showKind(_kind == string.Empty ? HaoYou : _kind);
		}

		// Asks again for the list on screen, after a friend action changed it.
		public void refresh()
		{
			// A hidden window sends no query. show asks for the list anyway when it opens.
			if(isShow)
			{
				queryList(_kind, _page);
			}
		}

		public void addFriend(string uid)
		{
			uid = StringUtil.chgSpace(uid);
			// After chgSpace, an empty uid or the player's own uid sends nothing.
			if(uid == string.Empty || uid == GameData.mainRole.uid)
			{
				return;
			}
			// A friend request always goes under the friend list kind, whichever tab sent it.
			sendAction(HaoYou, "add_friend_req", uid);
		}

		// Draws the list stored on the main role for kind, when it is the list on screen.
		public void showServerRecvList(string kind, int page, int pageCount)
		{
			// A reply for a tab no longer on screen is dropped, so a late answer cannot overwrite
			// the current tab.
			if(kind != _kind)
			{
				return;
			}
			_page = page;
			// Rows go back to the pool; a row taken again gets its click handler only once.
			_scrollView.clear();
			// Open button panels close because their row may no longer be there.
			hideButtonPanels();
			List<OtherUserBean> list = getList(kind);
			if(list == null)
			{
				return;
			}
			// Null entries are skipped.
			for(int i = 0; i < list.Count; i++)
			{
				if(list[i] != null)
				{
					createItem(list[i]);
				}
			}
			_scrollView.refresh();
		}

		private List<OtherUserBean> getList(string kind)
		{
			if(kind == HaoYou)
			{
				return GameData.mainRole.haoYouList;
			}
			if(kind == HaoYouQingQiu)
			{
				return GameData.mainRole.haoYouQingQiuList;
			}
			if(kind == HeiMingDan)
			{
				return GameData.mainRole.heiMingDanList;
			}
			if(kind == Enemy)
			{
				return GameData.mainRole.enemyList;
			}
			// An unknown kind gives null, which leaves the list empty.
			return null;
		}

		private void showKind(string kind)
		{
			_kind = kind;
			_page = 1;
			// Switching tabs drops the selection, so no action reaches a player from another list.
			_selectUser = null;
			hideButtonPanels();
			// The stored list shows at once and is replaced when the server answers.
			showServerRecvList(kind, _page, 1);
			queryList(kind, _page);
		}

		private void queryList(string kind, int page)
		{
			WaitingModule.instance.show();
			FriendListSendBean bean = new FriendListSendBean();
			bean.cmd = "friendList";
			bean.kind = kind;
			bean.page = page;
			send(bean);
		}

		private void sendAction(string listKind, string actKind, string uid)
		{
			FriendActionSendBean bean = new FriendActionSendBean();
			bean.cmd = "friendAction";
			bean.list_kind = listKind;
			bean.act_kind = actKind;
			bean.targetUid = uid;
			send(bean);
		}

		private void showSelfTopInfo()
		{
			// A role kind missing from roleXMLMap keeps the previous head image.
			RoleXMLBean roleBean = (RoleXMLBean)GameData.roleXMLMap.get(GameData.mainRole.roleKind);
			if(roleBean != null)
			{
				_root.HeadImg.spriteName = roleBean.icon;
				_root.HeadImg.MakePixelPerfect();
			}
			// A level of 0 or below shows as 1.
			int level = GameData.mainRole.level <= 0 ? 1 : GameData.mainRole.level;
			_root.UserName.text = StringUtil.chgSpace(GameData.mainRole.screenName);
			_root.UserLevel.text = level + string.Empty;
			_root.UserQianMing.text = StringUtil.chgSpace(GameData.mainRole.sign);
		}

		private void createItem(OtherUserBean user)
		{
			GameObject go = _scrollView.addElement("FriendListItem");
			// A row that cannot be made is logged and skipped, and the rest of the list is still
			// drawn.
			if(go == null)
			{
				Debug.Log("FriendListItem is null");
				return;
			}
			GameObjectUtil.findChild(go, "NameLabel").GetComponent<UILabel>().text = StringUtil.chgSpace(user.screenName);
			GameObjectUtil.findChild(go, "LevelLabel").GetComponent<UILabel>().text = (user.level <= 0 ? 1 : user.level) + string.Empty;
			GameObjectUtil.findChild(go, "SignLabel").GetComponent<UILabel>().text = StringUtil.chgSpace(user.sign);
			// Stored on the row, so a click finds its player from the GameObject alone.
			go.GetComponent<SaveData>().data.put("OtherUserBean", user);
			_root.addGoEvent(go, Events.MOUSE_CLICK, itemClick);
		}

		private void itemClick(Events evt)
		{
			GameObject go = (GameObject)evt.data.get("go");
			// The row's stored player becomes the selection. A row without one does nothing.
			_selectUser = (OtherUserBean)go.GetComponent<SaveData>().data.get("OtherUserBean");
			if(_selectUser == null)
			{
				return;
			}
			// Only the panel for the current tab opens, and the LXR panel belongs to Enemy.
			hideButtonPanels();
			if(_kind == HaoYou)
			{
				GameObjectUtil.show(_root.LookButtonHYPanel.gameObject);
			}
			else if(_kind == HeiMingDan)
			{
				GameObjectUtil.show(_root.LookButtonHMDPanel.gameObject);
			}
			else if(_kind == HaoYouQingQiu)
			{
				GameObjectUtil.show(_root.LookButtonQQPanel.gameObject);
			}
			else if(_kind == Enemy)
			{
				GameObjectUtil.show(_root.LookButtonLXRPanel.gameObject);
			}
		}

		private void hideButtonPanels()
		{
			GameObjectUtil.hide(_root.LookButtonHYPanel.gameObject);
			GameObjectUtil.hide(_root.LookButtonHMDPanel.gameObject);
			GameObjectUtil.hide(_root.LookButtonQQPanel.gameObject);
			GameObjectUtil.hide(_root.LookButtonLXRPanel.gameObject);
		}

		private void haoYouClick(Events evt)
		{
			showKind(HaoYou);
		}

		private void haoYouQingQiuClick(Events evt)
		{
			showKind(HaoYouQingQiu);
		}

		private void heiMingDanClick(Events evt)
		{
			showKind(HeiMingDan);
		}

		private void enemyClick(Events evt)
		{
			showKind(Enemy);
		}

		private void refreshClick(Events evt)
		{
			queryList(_kind, _page);
		}

		private void backClick(Events evt)
		{
			// Back closes the buttons and forgets the selection.
			_selectUser = null;
			hideButtonPanels();
		}

		// Visits the player's city; leaving it comes back to this window.
		private void lookCityClick(Events evt)
		{
			if(_selectUser == null)
			{
				return;
			}
			OtherUserBean user = _selectUser;
			hide();
			// cityBack runs on return and reopens this window on its last tab.
			CityModule.instance.showCity(user.uid, user.screenName, cityBack, null, GameConstants.citySceneName);
		}

		private void cityBack(Events evt)
		{
			show();
		}

		private void lookInfoClick(Events evt)
		{
			if(_selectUser != null)
			{
				RoleModule.instance.openRoleInfo(_selectUser.uid, null, true);
			}
		}

		private void sendMailClick(Events evt)
		{
			if(_selectUser == null)
			{
				return;
			}
			OtherUserBean user = _selectUser;
			hide();
			// The window is closed before the mail writer opens, and nothing here reopens it.
			MailModule.instance.writeMail(user.uid, user.screenName);
		}

		private void blackListClick(Events evt)
		{
			// Blacklisting is sent as a HeiMingDan action from any tab.
			selectAction(HeiMingDan, "add_hei_ming_dan");
		}

		private void deleteClick(Events evt)
		{
			// Delete acts on the list of the current tab: a friend, a blacklist entry or an enemy.
			selectAction(_kind, "shan_chu");
		}

		private void addFriendClick(Events evt)
		{
			if(_selectUser != null)
			{
				addFriend(_selectUser.uid);
			}
		}

		private void refuseClick(Events evt)
		{
			// Both refusing and agreeing act on the request list.
			selectAction(HaoYouQingQiu, "ju_jue_req");
		}

		private void agreeClick(Events evt)
		{
			selectAction(HaoYouQingQiu, "tong_yi_req");
		}

		private void selectAction(string listKind, string actKind)
		{
			if(_selectUser == null)
			{
				return;
			}
			sendAction(listKind, actKind, _selectUser.uid);
			// The selection and buttons clear at once after sending. The list itself updates when
			// the reply calls refresh.
			_selectUser = null;
			hideButtonPanels();
		}

		private void closeClick(Events evt)
		{
			hide();
		}
	}
}
