using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
	// The mail window: personal mail, system mail and fight reports. A tab asks the server for its
	// list (mailList); refreshMailList draws the rows, each a "#"-joined row:
	// mailId#fromUid#fromName#title#content#time#read. A row opens the mail (sent as a read
	// mailAction); a fight report offers a fight back and the sender's figure. Mail is written to
	// one friend at a time (sendMail).
	public class MailModule : ModuleInterfaceNGUI
	{
		/// <summary>
		/// These strings are sent as the list kind and also key _mailListMap. A reply naming
		/// another kind is stored but never drawn.
		/// </summary>
		private static string PersonalMail = "personal";
		private static string SystemMail = "system";
		private static string ReportMail = "report";

		private static MailModule _instance;

		private MailView _root;

		private NGUIScrollView _scrollView;

		/// <summary>
		/// Maps each kind to the raw "#"-joined rows last received. deleteMailClick edits a stored
		/// list in place.
		/// </summary>
		private HashMap _mailListMap = new HashMap();

		private string _kind = string.Empty;

		private MailItemBean _selectMail;

		private string _receiverUid = string.Empty;

		/// <summary>
		/// Starts at -1 so the first friend list picks index 0. With 3 friends, successive lists
		/// pick 0, 1, 2, 0.
		/// </summary>
		private int _friendIndex = -1;

		private Role _role;

		public MailModule()
		{
			init();
		}

		public static MailModule instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new MailModule();
				}
				return _instance;
			}
		}

		private void init()
		{
			initWindow("MailView");
			_root = (MailView)view;
			_root.layer = NUIInterface.MiddleLayer;
			_scrollView = new NGUIScrollView(_root.Grid, false);

			_root.addEvent(_root.CloseButton, Events.MOUSE_CLICK, closeClick);
			_root.addEvent(_root.VoiceChatButton, Events.MOUSE_CLICK, chatClick);
			_root.addEvent(_root.RecvPersonalButton, Events.MOUSE_CLICK, personalClick);
			_root.addEvent(_root.RecvSystemButton, Events.MOUSE_CLICK, systemClick);
			_root.addEvent(_root.RecvReportButton, Events.MOUSE_CLICK, reportClick);
			_root.addEvent(_root.RefreshButton, Events.MOUSE_CLICK, refreshClick);
			_root.addEvent(_root.WriteMailButton, Events.MOUSE_CLICK, writeMailClick);
			_root.addEvent(_root.DeleteMailButton, Events.MOUSE_CLICK, deleteMailClick);
			_root.addEvent(_root.DeleteFightButton, Events.MOUSE_CLICK, deleteMailClick);
			_root.addEvent(_root.GoBackButton, Events.MOUSE_CLICK, goBackClick);
			_root.addEvent(_root.FightGoBackButton, Events.MOUSE_CLICK, goBackClick);
			_root.addEvent(_root.MailInfoButton, Events.MOUSE_CLICK, senderInfoClick);
			_root.addEvent(_root.InfomationButton, Events.MOUSE_CLICK, senderInfoClick);
			_root.addEvent(_root.FightingButton, Events.MOUSE_CLICK, fightingClick);
			_root.addEvent(_root.SelectFriendButton, Events.MOUSE_CLICK, selectFriendClick);
			_root.addEvent(_root.SendMailButton, Events.MOUSE_CLICK, sendMailClick);
			hide();
			// Set after the first hide, which then hides at once instead of sliding out.
			animationShow = true;
		}

		public override void show()
		{
			base.show();
			// The first open shows personal mail. Later opens return to the last tab and ask the
			// server again.
			showKind(_kind == string.Empty ? PersonalMail : _kind);
		}

		public override void hide()
		{
			base.hide();
			freeRole();
		}

		// Opens the window on a new mail to this player.
		public void writeMail(string uid, string screenName)
		{
			// Uses base.show, not show, so writing a mail neither switches to the list panel nor
			// requests a list.
			if(!isShow)
			{
				base.show();
			}
			showPanel(_root.MailWritePanel);
			_receiverUid = StringUtil.chgSpace(uid);
			_root.ReceiverName.text = StringUtil.chgSpace(screenName);
			_root.InputTitle.label.text = string.Empty;
			_root.InputData.label.text = string.Empty;
		}

		// The mail rows of kind, as the server sends them.
		public void refreshMailList(string kind, List<string> mailList)
		{
			// Kept even for a tab not shown, so switching to it draws this list before its own
			// reply arrives.
			_mailListMap.put(kind, mailList);
			if(kind == _kind)
			{
				showMailList();
			}
		}

		// The friend list arrived while this window is open: the receiver becomes the next friend.
		public void serverFriendList()
		{
			List<OtherUserBean> friends = GameData.mainRole.haoYouList;
			if(friends == null || friends.Count == 0)
			{
				PushMessageModule.instance.alert("没有好友");
				return;
			}
			// The modulo keeps the index in range even if the friend list shrank since the last
			// pick.
			_friendIndex = (_friendIndex + 1) % friends.Count;
			OtherUserBean friend = friends[_friendIndex];
			_receiverUid = friend.uid;
			_root.ReceiverName.text = StringUtil.chgSpace(friend.screenName);
		}

		// The sender's figure, from the req_role_info reply, stands in the play panel.
		public void show2DRole(OtherUserBean user)
		{
			// The old figure is freed first, so repeated sender-info replies never stack figures.
			freeRole();
			if(user == null)
			{
				return;
			}
			// A roleKind containing "Female" gives the female body. Anything else, empty included,
			// gives the male one.
			string kind = StringUtil.chgSpace(user.roleKind).IndexOf("Female") >= 0 ? "Female" : "Male";
			string roleName = "RS_" + kind + "Body";
			// With no body entry, nothing is drawn and the play panel stays hidden.
			if(GameData.roleXMLMap.get(roleName) == null)
			{
				return;
			}
			GameObjectUtil.show(_root.PlayPanel.gameObject);
			_role = new Role(roleName, GameData.MainUICameraContainer, null, false);
			_role.groupName = GameConstants.defence;
			_role.changeAniLinkName(kind);
			_role.sprite.show();
			_role.start();
			_role.characterCustomize(user.hat, user.hair, user.glass, user.face, user.beard, user.top, user.trousers, user.shoes, user.gun);
			GameObjectUtil.changeLayer(_role.sprite.unityGO, GameConstants.screenRenderLayer);
		}

		private void freeRole()
		{
			if(_role != null)
			{
				_role.free();
				_role = null;
			}
		}

		private void showKind(string kind)
		{
			_kind = kind;
			showPanel(_root.MailListPanel);
			// Draws the stored list at once, then asks for a fresh one. The reply redraws through
			// refreshMailList.
			showMailList();
			MailListSendBean bean = new MailListSendBean();
			bean.cmd = InterfaceConstant.ACTION_MAIL_LIST;
			bean.kind = kind;
			send(bean);
		}

		// Shows one of the list, read, report and write panels.
		private void showPanel(UIPanel panel)
		{
			// The play panel is hidden too, so any panel switch also hides a sender's figure.
			GameObjectUtil.hide(_root.MailListPanel.gameObject);
			GameObjectUtil.hide(_root.MailRecvPanel.gameObject);
			GameObjectUtil.hide(_root.MailFightPanel.gameObject);
			GameObjectUtil.hide(_root.MailWritePanel.gameObject);
			GameObjectUtil.hide(_root.PlayPanel.gameObject);
			GameObjectUtil.show(panel.gameObject);
			if(panel == _root.MailListPanel)
			{
				GameObjectUtil.show(_root.GridList.gameObject);
			}
		}

		private void showMailList()
		{
			// Rows go back to the pool; a row taken again gets its click handler only once.
			_scrollView.clear();
			List<string[]> rows = StringUtil.listStringTolistArray((List<string>)_mailListMap.get(_kind));
			// The list is cleared before this check, so a kind with no stored rows shows an empty
			// list.
			if(rows == null)
			{
				return;
			}
			for(int i = 0; i < rows.Count; i++)
			{
				// Rows need at least mailId through content (five fields). Time and read may be
				// missing.
				if(rows[i] != null && rows[i].Length >= 5)
				{
					createItem(rows[i]);
				}
			}
			_scrollView.refresh();
		}

		private void createItem(string[] row)
		{
			MailItemBean bean = new MailItemBean();
			bean.mailId = row[0];
			bean.fromUid = row[1];
			bean.fromName = row[2];
			bean.title = row[3];
			bean.content = row[4];
			bean.time = row.Length > 5 ? row[5] : string.Empty;
			// A mail counts as read only when a seventh field is exactly "Y". A missing one shows
			// NewIcon.
			bean.read = row.Length > 6 && row[6] == "Y";
			GameObject go = _scrollView.addElement("MailListItem");
			if(go == null)
			{
				Debug.Log("MailListItem is null");
				return;
			}
			GameObjectUtil.findChild(go, "TitleLabel").GetComponent<UILabel>().text = bean.title;
			GameObjectUtil.findChild(go, "NameLabel").GetComponent<UILabel>().text = bean.fromName;
			GameObjectUtil.findChild(go, "TimeLabel").GetComponent<UILabel>().text = bean.time;
			GameObjectUtil.findChild(go, "NewIcon").GetComponent<UISprite>().alpha = bean.read ? 0f : 1f;
			// Stored on the row, so a click finds its mail from the GameObject alone.
			go.GetComponent<SaveData>().data.put("MailItemBean", bean);
			_root.addGoEvent(go, Events.MOUSE_CLICK, itemClick);
		}

		private void itemClick(Events evt)
		{
			GameObject go = (GameObject)evt.data.get("go");
			_selectMail = (MailItemBean)go.GetComponent<SaveData>().data.get("MailItemBean");
			if(_selectMail == null)
			{
				return;
			}
			// Reports open the fight panel with fight-back. Personal and system mail open the
			// plain read panel.
			if(_kind == ReportMail)
			{
				showPanel(_root.MailFightPanel);
				showMailData(_root.FightDataPanel, _root.FightDataTitle, _root.FightDataSendName, _root.FightDataMessage, _root.FightDataLabel);
			}
			else
			{
				showPanel(_root.MailRecvPanel);
				showMailData(_root.MailDataPanel, _root.MailDataTitle, _root.MailDataSendName, _root.MailDataMessage, _root.MailDataLabel);
			}
			// The mail is marked read here first, so reopening it sends no second read action.
			if(!_selectMail.read)
			{
				_selectMail.read = true;
				mailAction(InterfaceConstant.ACTION_MAIL_READ, _selectMail.mailId);
			}
		}

		// The selected mail in the read panel or the fight report panel.
		private void showMailData(UIPanel panel, UILabel title, UILabel sendName, UILabel message, UILabel time)
		{
			GameObjectUtil.show(panel.gameObject);
			title.text = _selectMail.title;
			sendName.text = _selectMail.fromName;
			message.text = _selectMail.content;
			time.text = _selectMail.time;
		}

		private void mailAction(string action, string mailId)
		{
			MailActionSendBean bean = new MailActionSendBean();
			bean.cmd = InterfaceConstant.CMD_MAIL_MANIPULATION;
			bean.uid = GameData.mainRole.uid;
			bean.mailId = mailId;
			bean.selectKing = action;
			send(bean);
		}

		private void deleteMailClick(Events evt)
		{
			if(_selectMail == null)
			{
				return;
			}
			mailAction(InterfaceConstant.ACTION_MAIL_REMOVE, _selectMail.mailId);
			// The row leaves the stored list at once; the next list from the server agrees.
			List<string> mailList = (List<string>)_mailListMap.get(_kind);
			if(mailList != null)
			{
				// Matches on the row's first field, the mailId. _selectMail is read inside the
				// lambda, so it is cleared only after RemoveAll.
				mailList.RemoveAll(row => row != null && row.Split(StringUtil.RowSeparator)[0] == _selectMail.mailId);
			}
			_selectMail = null;
			showPanel(_root.MailListPanel);
			showMailList();
		}

		private void goBackClick(Events evt)
		{
			_selectMail = null;
			freeRole();
			showPanel(_root.MailListPanel);
		}

		private void senderInfoClick(Events evt)
		{
			// Without a selected mail and a sender uid, nothing is requested.
			if(_selectMail == null || StringUtil.chgSpace(_selectMail.fromUid) == string.Empty)
			{
				return;
			}
			RequestRoleInfoSendBean bean = new RequestRoleInfoSendBean();
			bean.cmd = "req_role_info";
			bean.uid = _selectMail.fromUid;
			send(bean);
		}

		// A fight report's attacker can be attacked back.
		private void fightingClick(Events evt)
		{
			if(_selectMail == null || StringUtil.chgSpace(_selectMail.fromUid) == string.Empty)
			{
				return;
			}
			string uid = _selectMail.fromUid;
			hide();
			CityModule.instance.sendFightOrder(uid);
		}

		private void writeMailClick(Events evt)
		{
			// With an empty receiver, sendMailClick refuses until a friend is picked.
			writeMail(string.Empty, string.Empty);
		}

		private void selectFriendClick(Events evt)
		{
			// Asks only for page 1 of friends. serverFriendList then steps through
			// GameData.mainRole.haoYouList.
			FriendListSendBean bean = new FriendListSendBean();
			bean.cmd = "friendList";
			bean.kind = FriendModule.HaoYou;
			bean.page = 1;
			send(bean);
		}

		private void sendMailClick(Events evt)
		{
			string title = StringUtil.chgSpace(_root.InputTitle.label.text);
			string data = StringUtil.chgSpace(_root.InputData.label.text);
			if(_receiverUid == string.Empty)
			{
				PushMessageModule.instance.alert("请选择收件人");
				return;
			}
			if(title == string.Empty || data == string.Empty)
			{
				PushMessageModule.instance.alert("请输入标题和内容");
				return;
			}
			SendMailSendBean bean = new SendMailSendBean();
			bean.cmd = "sendMail";
			bean.title = title;
			bean.data = data;
			bean.recv = new List<string>();
			bean.recv.Add(_receiverUid);
			send(bean);
			// Reported as sent as soon as the request goes out, without waiting for a reply.
			PushMessageModule.instance.alert("邮件已发送");
			// Falls back to personal mail because writeMail can open the window before any tab was
			// chosen.
			showKind(_kind == string.Empty ? PersonalMail : _kind);
		}

		private void personalClick(Events evt)
		{
			showKind(PersonalMail);
		}

		private void systemClick(Events evt)
		{
			showKind(SystemMail);
		}

		private void reportClick(Events evt)
		{
			showKind(ReportMail);
		}

		private void refreshClick(Events evt)
		{
			showKind(_kind);
		}

		private void chatClick(Events evt)
		{
			hide();
			ChatModule.instance.show();
		}

		private void closeClick(Events evt)
		{
			hide();
		}
	}

	// One mail of the list.
	public class MailItemBean
	{
		/// <summary>
		/// Built from one row by createItem. itemClick changes only read after that.
		/// </summary>
		public string mailId;
		public string fromUid;
		public string fromName;
		public string title;
		public string content;
		public string time;
		public bool read;
	}
}
