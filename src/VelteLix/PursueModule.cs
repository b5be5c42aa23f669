using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
	// The bounty board: bounties open to everyone (PursueEntrust), the ones this player published
	// (MyEntrust) and the ones taken on (OwnerEntrust). A tab asks pursue_handler for its list;
	// PursueHandlerAction stores it on the main role and calls refreshList. Each list row is
	// "#"-joined: pursueId#uid#nickName#pursueUid#pursueName#pursueTitle#pursueMoney#pursueTime
	// #entrustTime#receiveCount. An open bounty is fought through pursue_fight; one of this
	// player's opens in MyEntrustView, to be cancelled or paid back.
	public class PursueModule : ModuleInterfaceNGUI
	{
		private static string PursueEntrust = "PursueEntrust";
		private static string MyEntrust = "MyEntrust";
		private static string OwnerEntrust = "OwnerEntrust";

		private static PursueModule _instance;

		private PursueView _root;

		private MyEntrustView _entrustView;

		private NGUIScrollView _scrollView;

		private string _kind = string.Empty;

		private PursueItemBean _selectEntrust;

		public PursueModule()
		{
			init();
		}

		public static PursueModule instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new PursueModule();
				}
				return _instance;
			}
		}

		private void init()
		{
			initWindow("PursueView");
			_root = (PursueView)view;
			_root.layer = NUIInterface.MiddleLayer;
			_scrollView = new NGUIScrollView(_root.Grid, false);
			_root.addEvent(_root.CloseButton, Events.MOUSE_CLICK, closeClick);
			_root.addEvent(_root.PursueList, Events.MOUSE_CLICK, pursueListClick);
			_root.addEvent(_root.MyEntrust, Events.MOUSE_CLICK, myEntrustClick);
			_root.addEvent(_root.OwnerEntrust, Events.MOUSE_CLICK, ownerEntrustClick);
			_root.addEvent(_root.PublishEntrust, Events.MOUSE_CLICK, publishClick);

			_entrustView = new MyEntrustView();
			if(_entrustView.gameObject != null)
			{
				_entrustView.layer = NUIInterface.MiddleLayer + 2;
				_entrustView.addEvent(_entrustView.CloseButton, Events.MOUSE_CLICK, entrustCloseClick);
				_entrustView.addEvent(_entrustView.CancleButton, Events.MOUSE_CLICK, entrustCancelClick);
				_entrustView.addEvent(_entrustView.RecvMoneyButton, Events.MOUSE_CLICK, entrustRecvMoneyClick);
				_entrustView.addEvent(_entrustView.RecvButton, Events.MOUSE_CLICK, entrustRecvClick);
				GameObjectUtil.hide(_entrustView.gameObject);
			}
			hide();
			// Set after the first hide, which then hides at once instead of sliding out.
			animationShow = true;
		}

		public override void show()
		{
			base.show();
			showKind(_kind == string.Empty ? PursueEntrust : _kind);
		}

		public override void hide()
		{
			base.hide();
			hideEntrust();
		}

		// Draws the list of kind that the last reply stored on the main role.
		public void refreshList(string kind)
		{
			if(!isShow || kind != _kind)
			{
				return;
			}
			// Rows go back to the pool; a row taken again gets its click handler only once.
			_scrollView.clear();
			List<string[]> rows = StringUtil.listStringTolistArray(getList(kind));
			if(rows != null)
			{
				for(int i = 0; i < rows.Count; i++)
				{
					if(rows[i] != null && rows[i].Length >= 8)
					{
						createItem(rows[i]);
					}
				}
			}
			_scrollView.refresh();
		}

		private List<string> getList(string kind)
		{
			if(kind == PursueEntrust)
			{
				return GameData.mainRole.pursueList;
			}
			if(kind == MyEntrust)
			{
				return GameData.mainRole.myEntrustlList;
			}
			return GameData.mainRole.ownerEntrustList;
		}

		private void showKind(string kind)
		{
			_kind = kind;
			hideEntrust();
			if(kind == PursueEntrust)
			{
				_root.Title.text = "通缉令";
			}
			else if(kind == MyEntrust)
			{
				_root.Title.text = "我的委托";
			}
			else
			{
				_root.Title.text = "我接的委托";
			}
			refreshList(kind);
			WaitingModule.instance.show();
			// The reply names the list by the kind that was asked for.
			sendPursue("pursue_handler", kind == PursueEntrust ? "PursueList" : kind, null);
		}

		private void sendPursue(string cmd, string kind, PursueItemBean item)
		{
			PursueSendBean bean = new PursueSendBean();
			bean.cmd = cmd;
			bean.kind = kind;
			bean.uid = GameData.mainRole.uid;
			bean.nickName = GameData.mainRole.screenName;
			if(item != null)
			{
				bean.pursueId = item.pursueId;
				bean.ownerUid = item.uid;
				bean.ownerName = item.nickName;
				bean.pursueUid = item.pursueUid;
				bean.pursueName = item.pursueName;
				bean.pursueTitle = item.pursueTitle;
				bean.pursueMoney = item.pursueMoney;
				bean.pursueTime = item.pursueTime;
				bean.entrustTime = item.entrustTime;
			}
			send(bean);
		}

		private void createItem(string[] row)
		{
			PursueItemBean bean = new PursueItemBean();
			bean.pursueId = row[0];
			bean.uid = row[1];
			bean.nickName = row[2];
			bean.pursueUid = row[3];
			bean.pursueName = row[4];
			bean.pursueTitle = row[5];
			bean.pursueMoney = StringUtil.chgInt(row[6]);
			bean.pursueTime = StringUtil.chgInt(row[7]);
			bean.entrustTime = row.Length > 8 ? StringUtil.chgLong(row[8]) : 0L;
			bean.receiveCount = row.Length > 9 ? StringUtil.chgInt(row[9]) : 0;
			GameObject go = _scrollView.addElement("PursueListItem");
			if(go == null)
			{
				Debug.Log("PursueListItem is null");
				return;
			}
			setRowLabels(go, bean);
			setLabel(go, "ActionLabel", _kind == PursueEntrust ? "追杀" : (_kind == MyEntrust ? "查看" : "领取"));
			// The button carries the bounty, so its click finds it from the GameObject alone.
			GameObject button = GameObjectUtil.findChild(go, "ActionButton");
			GameObjectUtil.getSaveDataComponent(button).data.put("PursueItemBean", bean);
			_root.addGoEvent(button, Events.MOUSE_CLICK, itemActionClick);
		}

		// The labels that a list row and the entrust view's row share.
		private static void setRowLabels(GameObject row, PursueItemBean item)
		{
			setLabel(row, "TitleLabel", item.pursueTitle);
			setLabel(row, "NameLabel", item.pursueName);
			setLabel(row, "MoneyLabel", item.pursueMoney + string.Empty);
			setLabel(row, "TimeLabel", leaveTime(item));
		}

		private static void setLabel(GameObject row, string name, string text)
		{
			GameObjectUtil.findChild(row, name).GetComponent<UILabel>().text = text;
		}

		// Time left of a bounty: pursueTime hours from entrustTime.
		private static string leaveTime(PursueItemBean bean)
		{
			if(bean.entrustTime <= 0)
			{
				return bean.pursueTime + "小时";
			}
			return TimeUtil.compareTimeTwo(bean.entrustTime, bean.pursueTime * 3600000L);
		}

		private void itemActionClick(Events evt)
		{
			GameObject go = (GameObject)evt.data.get("go");
			PursueItemBean item = (PursueItemBean)GameObjectUtil.getSaveDataComponent(go).data.get("PursueItemBean");
			if(item == null)
			{
				return;
			}
			if(_kind == PursueEntrust)
			{
				if(item.pursueUid == GameData.mainRole.uid)
				{
					PushMessageModule.instance.alert("不能追杀自己");
					return;
				}
				WaitingModule.instance.show();
				sendPursue("pursue_fight", "fight", item);
			}
			else if(_kind == MyEntrust)
			{
				showEntrust(item);
			}
			else
			{
				WaitingModule.instance.show();
				sendPursue("pursue_handler", "recvAward", item);
			}
		}

		private void showEntrust(PursueItemBean item)
		{
			if(_entrustView.gameObject == null)
			{
				return;
			}
			_selectEntrust = item;
			GameObjectUtil.show(_entrustView.gameObject);
			GameObject row = _entrustView.PursueListItem;
			setRowLabels(row, item);
			setLabel(row, "CountLabel", item.receiveCount + string.Empty);
		}

		private void hideEntrust()
		{
			_selectEntrust = null;
			if(_entrustView != null && _entrustView.gameObject != null)
			{
				GameObjectUtil.hide(_entrustView.gameObject);
			}
		}

		private void entrustAction(string kind)
		{
			if(_selectEntrust == null)
			{
				return;
			}
			WaitingModule.instance.show();
			sendPursue("pursue_handler", kind, _selectEntrust);
			hideEntrust();
		}

		private void entrustCancelClick(Events evt)
		{
			entrustAction("cancelEntrust");
		}

		// Takes back the money of a bounty that ran out with nobody paid.
		private void entrustRecvMoneyClick(Events evt)
		{
			entrustAction("recvMoney");
		}

		// Accepts the result of a bounty that was carried out.
		private void entrustRecvClick(Events evt)
		{
			entrustAction("recvEntrust");
		}

		private void entrustCloseClick(Events evt)
		{
			hideEntrust();
		}

		private void pursueListClick(Events evt)
		{
			showKind(PursueEntrust);
		}

		private void myEntrustClick(Events evt)
		{
			showKind(MyEntrust);
		}

		private void ownerEntrustClick(Events evt)
		{
			showKind(OwnerEntrust);
		}

		private void publishClick(Events evt)
		{
			hide();
			PursueEntrustModule.instance.show();
		}

		private void closeClick(Events evt)
		{
			hide();
		}
	}

	// One bounty of the board.
	public class PursueItemBean
	{
		public string pursueId;
		public string uid;
		public string nickName;
		public string pursueUid;
		public string pursueName;
		public string pursueTitle;
		public int pursueMoney;
		public int pursueTime;
		public long entrustTime;
		public int receiveCount;
	}
}
