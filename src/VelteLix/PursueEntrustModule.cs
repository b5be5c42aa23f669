using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
	// Publishes a bounty on an enemy: the target is taken from the enemy list (asked for on show,
	// and again by a click on the name, each reply moving to the next enemy), with the hours, the
	// reward and a title typed in. It is sent as pursue_publish, whose reply
	// (PursuePublishAction) closes this window and opens the board.
	public class PursueEntrustModule : ModuleInterfaceNGUI
	{
		private static PursueEntrustModule _instance;

		private PursueEntrustView _root;

		private OtherUserBean _target;

		private int _targetIndex = -1;

		public PursueEntrustModule()
		{
			init();
		}

		public static PursueEntrustModule instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new PursueEntrustModule();
				}
				return _instance;
			}
		}

		private void init()
		{
			initWindow("PursueEntrustView");
			_root = (PursueEntrustView)view;
			_root.layer = NUIInterface.MiddleLayer;
			_root.addEvent(_root.CloseButton, Events.MOUSE_CLICK, closeClick);
			_root.addEvent(_root.PublishEntrust, Events.MOUSE_CLICK, publishClick);
			_root.addEvent(_root.PursueName, Events.MOUSE_CLICK, nameClick);
			hide();
			// Set after the first hide, which then hides at once instead of sliding out.
			animationShow = true;
		}

		public override void show()
		{
			base.show();
			_target = null;
			_targetIndex = -1;
			_root.PursueName.text = "选择目标";
			_root.AllottedTime.label.text = "24";
			_root.AwardMoney.label.text = string.Empty;
			_root.InputTitle.label.text = string.Empty;
			queryEnemies();
		}

		// The enemy list arrived (through FriendList): the target moves to the next enemy.
		public void serverFriendList()
		{
			List<OtherUserBean> enemies = GameData.mainRole.enemyList;
			if(enemies == null || enemies.Count == 0)
			{
				_target = null;
				_root.PursueName.text = "没有仇人";
				return;
			}
			_targetIndex = (_targetIndex + 1) % enemies.Count;
			_target = enemies[_targetIndex];
			_root.PursueName.text = StringUtil.chgSpace(_target.screenName);
		}

		private void queryEnemies()
		{
			FriendListSendBean bean = new FriendListSendBean();
			bean.cmd = "friendList";
			bean.kind = FriendModule.Enemy;
			bean.page = 1;
			send(bean);
		}

		private void nameClick(Events evt)
		{
			queryEnemies();
		}

		private void publishClick(Events evt)
		{
			int hours = StringUtil.chgInt(_root.AllottedTime.label.text);
			int money = StringUtil.chgInt(_root.AwardMoney.label.text);
			string title = StringUtil.chgSpace(_root.InputTitle.label.text);
			if(_target == null)
			{
				PushMessageModule.instance.alert("请选择目标");
				return;
			}
			if(hours <= 0 || money <= 0)
			{
				PushMessageModule.instance.alert("请输入时间和赏金");
				return;
			}
			if(money > GameData.mainRole.goldMoney)
			{
				PushMessageModule.instance.alert("金币不足");
				return;
			}
			if(title == string.Empty)
			{
				title = "悬赏" + StringUtil.chgSpace(_target.screenName);
			}
			WaitingModule.instance.show();
			PursueSendBean bean = new PursueSendBean();
			bean.cmd = "pursue_publish";
			bean.kind = "publish";
			bean.uid = GameData.mainRole.uid;
			bean.nickName = GameData.mainRole.screenName;
			bean.pursueUid = _target.uid;
			bean.pursueName = _target.screenName;
			bean.pursueTitle = title;
			bean.pursueMoney = money;
			bean.pursueTime = hours;
			bean.entrustTime = TimeUtil.serverTimeMillis();
			// A selected box makes the bounty open to every player, not only to friends.
			bean.pursueType = _root.chanceButton.selected ? 1 : 0;
			send(bean);
		}

		private void closeClick(Events evt)
		{
			hide();
			PursueModule.instance.show();
		}
	}
}
