/*
 * Singleton chat window with world, system and personal tabs. Each tab's messages live in a list
 * found by kind in _chatListMap and capped at _maxLineCount. addMessage formats a line with NGUI
 * colour tags; for a hidden tab it only stores the line, and for the shown tab it also builds a
 * one- or two-line row in the scroll view. Switching tabs through showMessage clears the view and
 * replays the stored list through addMessage, rebuilding the rows. Clicking a row selects it, and
 * sendClick uses its sender as the private-chat target.
 */
namespace VelteLix
{
	using System.Collections.Generic;
	using UnityEngine;
	
	public class ChatModule : ModuleInterfaceNGUI
	{
		private static ChatModule _instance;
		public static string WorldChat = "WorldChat";
		public static string SystemChat = "SystemChat";
		public static string PersonalChat = "PersonalChat";
		/// <summary>
		/// TempChat has no list in _chatListMap, so its lines appear in the current view but are
		/// never stored, trimmed or replayed.
		/// </summary>
		public static string TempChat = "TempChat";
		
		private NGUIScrollView _scrollView;
		private ChatView _root;
		/// <summary>
		/// Heights of the one- and two-line row prefabs; addMessage also divides the measured text
		/// height by _oneLineHeight to choose a prefab.
		/// </summary>
		private float _oneLineHeight = 26;
		private float _twoLineHeight = 48;
		
		/// <summary>
		/// Cap per tab list; adding to a full list drops its oldest message first.
		/// </summary>
		private int _maxLineCount = 20;
		
		/// <summary>
		/// Hidden label used only to measure how tall a formatted message wraps.
		/// </summary>
		private UILabel _testWidthLabel;
		private List<ChatMessageBean> _worldMsgList;
		private List<ChatMessageBean> _sysMsgList;
		private List<ChatMessageBean> _personalMsgList;
		
		/// <summary>
		/// Row last clicked. Its sender is the private-chat target, and its background stays at
		/// alpha 0.6 while selected.
		/// </summary>
		private ChatMessageBean _selectMSGBean;
		
		private HashMap _chatListMap = new HashMap();
		
		/// <summary>
		/// Tab currently shown; addMessage compares each message's kind with it to decide whether
		/// to build a row.
		/// </summary>
		private string _selectKind = string.Empty;
		
		/// <summary>
		/// Callback passed to show(method), called once by closeClick and then cleared.
		/// </summary>
		private Dispatcher.Method _backMethod;
		
		public ChatModule()
		{
			initWindow("ChatView");
			
			_root = (ChatView)view;
			
			_root.layer = NUIInterface.BottomLayer + 1;
			animationShow = true;
			
			_root.addEvent(_root.CloseButton, Events.MOUSE_CLICK, closeClick);
			_root.addEvent(_root.ChatShiJieButton, Events.MOUSE_DOWN, shiJieClick);
			_root.addEvent(_root.ChatXiTongButton, Events.MOUSE_DOWN, xiTongClick);
			_root.addEvent(_root.ChatGeRenButton, Events.MOUSE_DOWN, geRenClick);
			_root.addEvent(_root.SendButton, Events.MOUSE_CLICK, sendClick);
			_root.addEvent(_root.AddFriendButton, Events.MOUSE_CLICK, addFriendClick);
			
			_root.HeadImg.MakePixelPerfect();
			
			_root.Input.label.text = string.Empty;
			
			_scrollView = new NGUIScrollView(_root.Grid, false);
			

			_worldMsgList = new List<ChatMessageBean>();
			_sysMsgList = new List<ChatMessageBean>();
			_personalMsgList = new List<ChatMessageBean>();
			
			_chatListMap.put(WorldChat, _worldMsgList);
			_chatListMap.put(SystemChat, _sysMsgList);
			_chatListMap.put(PersonalChat, _personalMsgList);
			
			GameObject go = GamePool.instance.createGameObject("TestTextLineCountItem");
			go.transform.parent = _root.gameObject.transform;
			go.transform.localPosition = new Vector3(2 * Screen.width, 2 * Screen.height, 0);
			
			_testWidthLabel = go.GetComponent<UILabel>();
			// Wraps at the grid cell width, so the measured height matches the text laid out in a
			// cell.
			_testWidthLabel.lineWidth = (int)_root.Grid.cellWidth;
			_testWidthLabel.text = string.Empty;
			_testWidthLabel.MakePixelPerfect();
		}
		
		public static ChatModule instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new ChatModule();
				}
				return _instance;
			}
			
		}
		
		private void addFriendClick(Events evt)
		{
			if(_selectMSGBean != null)
			{
				FriendModule.instance.addFriend(_selectMSGBean.fromUid);
			}
		}
		
		private void shiJieClick(Events evt)
		{
			showWorldMsg();
		}
		
		private void xiTongClick(Events evt)
		{
			showSystemMsg();
		}
		
		private void geRenClick(Events evt)
		{
			showGeRenMsg(string.Empty);
		}
				
		/// <summary>
		/// Sends the trimmed input as channel 2 on the world tab or channel 1 on the personal tab;
		/// on the system tab nothing is sent. Personal chat needs a selected row with a sender uid
		/// and name. The message is added locally before sending. The target is the selected row's
		/// sender even on the world tab, and with no matching tab the channel stays 0.
		/// </summary>
		private void sendClick(Events evt)
		{

			string content = StringUtil.chgSpace(_root.Input.label.text);
			
			if(content == string.Empty)
			{
				return;
			}
			_root.Input.label.text = string.Empty;
			
			string fromUid = GameData.mainRole.uid;
			string fromName = GameData.mainRole.screenName;
			string toUid = string.Empty;
			string toName = string.Empty;
			int chanel = 0;
			if(_selectMSGBean != null)
			{
				toUid = _selectMSGBean.fromUid;
				toName = _selectMSGBean.fromName;
			}
			
			if(_selectKind == WorldChat)
			{
				chanel = 2;
				addMessage(_selectKind, fromUid, fromName, string.Empty, string.Empty, content);
			}
			else if(_selectKind == SystemChat)
			{
				return;
			}
			else if(_selectKind == PersonalChat)
			{
				if(toUid == string.Empty || toName == string.Empty)
				{
					PushMessageModule.instance.alert("没有私聊对象");
					return;
				}
				chanel = 1;
				addMessage(_selectKind, fromUid, fromName, toUid, toName, content);
			}
			ChatSendBean chatBean = new ChatSendBean();
			chatBean.cmd = "chat";
			chatBean.target = toUid;
			chatBean.message = content;
            chatBean.chanel = chanel;
            
            send(chatBean);
		}
		
		/// <summary>
		/// The view is redrawn only when the tab changes; choosing the current tab again only
		/// refreshes the header.
		/// </summary>
		private void showWorldMsg()
		{
			showSelfTopInfo();
			
			if(_selectKind != WorldChat)
			{
				showMessage(WorldChat, _worldMsgList);
			}
			_selectKind = WorldChat;
		}
		
		private void showSystemMsg()
		{
			showSelfTopInfo();
			
			if(_selectKind != SystemChat)
			{
				showMessage(SystemChat, _sysMsgList);
			}
			_selectKind = SystemChat;
		}
		
		/// <summary>
		/// The header shows the main role only for an empty or own uid; for another uid it keeps
		/// its current content. With a row selected, a TempChat line naming the chat partner is
		/// added to the view.
		/// </summary>
		private void showGeRenMsg(string uid)
		{
			uid = StringUtil.chgSpace(uid);
			if(uid == string.Empty || uid == GameData.mainRole.uid)
			{
				showSelfTopInfo();
			}
			
			if(_selectKind != PersonalChat)
			{
				showMessage(PersonalChat, _personalMsgList);
			}
			_selectKind = PersonalChat;
			
			if(_selectMSGBean != null)
			{
				addMessage(TempChat, string.Empty, string.Empty, string.Empty, string.Empty, "开始和" + _selectMSGBean.fromName + "聊天");
			}
		}
		
		private void showSelfTopInfo()
		{
			// Needs an entry for the main role's kind in roleXMLMap, because its icon is read
			// directly.
			RoleXMLBean roleBean = (RoleXMLBean)GameData.roleXMLMap.get(GameData.mainRole.roleKind);
			
			string uid = GameData.mainRole.uid;
			string screenName = GameData.mainRole.screenName;
			string icon = roleBean.icon;
			int level = GameData.mainRole.level;
			string sign = GameData.mainRole.sign;
			
			showUserTopInfo(uid, screenName, icon, level, sign);
		}
		
		private void showUserTopInfo(string uid, string screenName, string icon, int level, string sign)
		{
			_root.HeadImg.spriteName = icon;
			_root.HeadImg.MakePixelPerfect();

			// A level of 0 or below is shown as 1.
			level = level <= 0 ? 1 : level;
			sign = StringUtil.chgSpace(sign);
			icon = StringUtil.chgSpace(icon);
			
			screenName = StringUtil.chgSpace(screenName);
			uid = StringUtil.chgSpace(uid);
			
			_root.UserName.text = screenName;
			_root.UserLevel.text = level + string.Empty;
			_root.UserQianMing.text = sign;
		}
		
		public void clearGridList()
		{
			_scrollView.clear();
		}
		
		/// <summary>
		/// Replays a stored list. The list is copied and cleared first because addMessage appends
		/// each message back to it, this time with a row, since _selectKind now equals kind.
		/// Without the clear, every message would be stored twice and trimming would drop history.
		/// </summary>
		private void showMessage(string kind, List<ChatMessageBean> msgList)
		{
			_selectKind = kind;
			clearGridList();
			if(msgList == null)
			{
				return;
			}
			if(msgList.Count == 0)
			{
				return;
			}

			ChatMessageBean bean;
			ChatMessageBean[] temp = msgList.ToArray();
			msgList.Clear();

			for(int i = 0; i < temp.Length; i++)
			{
				bean = temp[i];
				if(bean == null)
				{
					continue;
				}
				addMessage(kind, bean.fromUid, bean.fromName, bean.toUid, bean.toName, bean.message);
			}
			_scrollView.refresh();
		}
		
		/// <summary>
		/// Adds a received line and, for world chat, also queues its formatted text in
		/// ChatMessageManager. When the world tab is hidden, addMessage only stores the line and
		/// returns null, so the text is taken from the last stored world bean, which is the one
		/// just added.
		/// </summary>
		public GameObject addServerMessage(string kind, string fromUid, string fromUserName, string toUid, string toUserName, string message)
		{
			GameObject go = null;
			SaveData data = null;
			
			go = addMessage(kind, fromUid, fromUserName, toUid, toUserName, message);
			if(go == null)
			{
				if(kind == WorldChat && _worldMsgList.Count > 0)
				{
					ChatMessageManager.instance.addTask(_worldMsgList[_worldMsgList.Count - 1].displayMessage);
				}
				return null;
			}
			data = go.GetComponent<SaveData>();
			if(data == null)
			{
				return null;
			}
			
			ChatMessageBean bean = (ChatMessageBean)data.data.get("ChatMessageBean");
			if(bean == null)
			{
				return null;
			}
			
			if(kind == WorldChat)
			{
				ChatMessageManager.instance.addTask(bean.displayMessage);
			}
			return go;
		}

		/// <summary>
		/// Returns the new row, or null when the message is only stored for a hidden tab. The steps
		/// run in order: trim the oldest entry, format the text, then either store the bean or
		/// measure the text and build the row.
		/// </summary>
		public GameObject addMessage(string kind, string fromUid, string fromUserName, string toUid, string toUserName, string message)
		{
			ChatMessageBean bean = null;
			GameObject go = null;
			GameObject msgGO;
			GameObject bgGO;
			SaveData data;
			UILabel msgLabel = null;
			UISprite bgSprite = null;
			
			List<ChatMessageBean> chatList = null;
			chatList = (List<ChatMessageBean>)_chatListMap.get(kind);
			
			// Example: with the cap of 20 and 20 messages stored, item 0 is removed. If its tab is
			// shown, its row and click handler are removed too. Its background alpha is reset to
			// 1, and its view references are cleared.
			if(chatList != null && chatList.Count + 1 > _maxLineCount)
			{
				ChatMessageBean temp = chatList[0];
				chatList.Remove(temp);
				if(kind == _selectKind)
				{
					_scrollView.removeElement(temp.go);
					_root.removeGoEvent(temp.go, Events.MOUSE_CLICK, chatItemMouseClick);
				}
				if(temp.bg != null)
				{
					temp.bg.alpha = 1;
				}
				temp.bg = null;
				temp.label = null;
				temp.go = null;
			}
			
			// The format is the tab tag, then the self label in red for own messages or the sender
			// name in green (system lines omit the name), then the message; personal lines also
			// name the receiver. TempChat lines use the raw text. [rrggbb]...[-] pairs are NGUI
			// colour tags.
			string content = string.Empty;
			string uid = GameData.mainRole.uid;
			if(kind == TempChat)
			{
				content = message;
			}
			else
			{
				if(kind == WorldChat)
				{
					content += "[0f9900][世界][-]";
				}
				else if(kind == SystemChat)
				{
					content += "[0f9900][系统][-]";
				}
				else if(kind == PersonalChat)
				{
					content += "[0f9900][私聊][-]";
				}
				
				if(fromUid == uid)
				{
					content += "[ff0000]我[-]";
				}
				else if(kind != SystemChat)
				{
					content += "[00ff00]" + fromUserName + "[-]";
				}
				
				if(kind == WorldChat)
				{
					content += "[0f5577]:" + message + "[-]";
				}
				else if(kind == SystemChat)
				{
					content += "[0f5577]" + message + "[-]";	
				}
				else if(kind == PersonalChat)
				{
					content += "[0f5577]对[-]" + "[0f5577]" + toUserName +  "[-]" + "说:" + "[0f5577]" + message + "[-]";	
				}
			}
			// Messages for a tab that is not displayed are only stored; their rows are built
			// when that tab is shown.
			if(chatList != null && kind != _selectKind)
			{
				bean = new ChatMessageBean();
				bean.message = message;
				bean.fromUid = fromUid;
				bean.fromName = fromUserName;
				bean.toUid = toUid;
				bean.toName = toUserName;
				bean.displayMessage = content;
				chatList.Add(bean);
				return null;
			}
			// Example: a measured height of 50 gives 50 / 26 ≈ 1.92, which is above 1.5, so the
			// two-line row of height 48 is used; a height of 26 gives 1.0 and a one-line row.
			_testWidthLabel.text = content;
			_testWidthLabel.MakePixelPerfect();
			
			float x = _testWidthLabel.relativeSize.y * _testWidthLabel.transform.localScale.y;
			float lineCount = x / _oneLineHeight;
			
			if(lineCount > 1.5)
			{
				go = _scrollView.addElement("ChatItem2Line", _twoLineHeight);
			}
			else
			{
				go = _scrollView.addElement("ChatItem1Line", _oneLineHeight);
			}
			
			data = go.GetComponent<SaveData>();
			Vector3 pos = go.transform.localPosition;
			pos.z = -3;
			go.transform.localPosition = pos;

			msgGO = GameObjectUtil.findChild(go, "Message");
			// If the prefab lacks either child, the row is removed but still returned, and the
			// message is not stored in the list.
			if(msgGO == null)
			{
				Debug.Log("chat message label is null");
				_scrollView.removeElement(go);
				return go;
			}
			
			bgGO = GameObjectUtil.findChild(go, "Background");
			if(bgGO == null)
			{
				Debug.Log("chat message bg is null");
				_scrollView.removeElement(go);
				return go;
			}
			
			msgLabel = msgGO.GetComponent<UILabel>();
			msgLabel.text = content;
			msgLabel.MakePixelPerfect();
			
			bgSprite = bgGO.GetComponent<UISprite>();

			bean = new ChatMessageBean();
			bean.message = message;
			bean.fromUid = fromUid;
			bean.fromName = fromUserName;
			bean.toUid = toUid;
			bean.toName = toUserName;
			bean.label = msgLabel;
			bean.bg = bgSprite;
			bean.go = go;
			
			bean.displayMessage = content;
			
			if(chatList != null)
			{
				chatList.Add(bean);
			}

			// Attaching the bean to the row's SaveData lets chatItemMouseClick and
			// addServerMessage find it from the GameObject.
			data.data.put("ChatMessageBean", bean);
			
			_root.addGoEvent(bean.go, Events.MOUSE_CLICK, chatItemMouseClick);
			return go;
		}
		
		/// <summary>
		/// The previous selection returns to alpha 1 and the new one goes to 0.6. If the row has a
		/// sender uid and name, the personal tab opens, and the add-friend button is shown only for
		/// senders who are not yet friends. TempChat rows have empty senders, so they can be
		/// selected but do not switch tabs.
		/// </summary>
		private void chatItemMouseClick(Events evt)
		{
			GameObject go = (GameObject)evt.data.get("go");
			if(go == null)
			{
				return;
			}
			SaveData data = go.GetComponent<SaveData>();
			if(data == null)
			{
				return;
			}
			ChatMessageBean bean = (ChatMessageBean)data.data.get("ChatMessageBean");
			if(bean == null)
			{
				return;
			}
			if(_selectMSGBean != null)
			{
				if(_selectMSGBean.bg != null)
				{
					_selectMSGBean.bg.alpha = 1;
				}
				_selectMSGBean = null;
			}
			_selectMSGBean = bean;
			bean.bg.alpha = 0.6f;
			if(_selectMSGBean.fromUid != string.Empty && _selectMSGBean.fromName != string.Empty)
			{
				showGeRenMsg(_selectMSGBean.fromUid);
				if(GameUtil.isAlreadyAddFriend(_selectMSGBean.fromUid))
				{
					GameObjectUtil.hide(_root.AddFriendButton.gameObject);
				}
				else
				{
					GameObjectUtil.show(_root.AddFriendButton.gameObject);
				}
			}
		}

		private void closeClick(Events evt)
		{
			hide();
			if(_backMethod != null)
			{
				_backMethod(null);
				_backMethod = null;
			}
		}

		/// <summary>
		/// Stores the callback for closeClick, then opens the window normally.
		/// </summary>
		public void show(Dispatcher.Method method)
		{
			_backMethod = method;
			show();
		}
		
		/// <summary>
		/// Each opening switches to world chat and hides the add-friend button until a row is
		/// clicked.
		/// </summary>
		public override void show()
		{
			base.show();
			showWorldMsg();
			GameObjectUtil.hide(_root.AddFriendButton.gameObject);
		}

		/// <summary>
		/// Clearing the selection on hide means the next opening has no private-chat target.
		/// </summary>
		public override void hide()
		{
			base.hide();
			if(_selectMSGBean != null)
			{
				if(_selectMSGBean.bg != null)
				{
					_selectMSGBean.bg.alpha = 1;
				}
				_selectMSGBean = null;
			}
		}
	}
	/// <summary>
	/// A stored chat line. go, label and bg are set only for messages built as a row and are
	/// cleared when the message is trimmed.
	/// </summary>
	public class ChatMessageBean
	{
		public GameObject go;
		public UILabel label;
		public UISprite bg;

		public string fromUid = string.Empty;
		public string fromName = string.Empty;
		public string toUid = string.Empty;
		public string toName = string.Empty;
		public string message = string.Empty;
		public string displayMessage = string.Empty;
	}
}
