using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
	// Levels up the four kinds of defence tower (arrow tower, cannon tower, road block, magic
	// tower) and their three skills. Orders are towerHandler with a handler: query on show,
	// levelUp, and speedUp for a level-up that is still running. The reply's handler calls
	// refreshTower with the levels (towerLevelUpList) and the running level-up (towerLUTimeUpBean).
	public class TowerLevelUpModule : ModuleInterfaceNGUI
	{
		/// <summary>
		/// These ids also build the towerXMLMap key as id, "_" and the level passed through
		/// zeroPadding with width 2, for example "PaoTa_03" for level 3.
		/// </summary>
		private static string JianTa = "JianTa";
		private static string PaoTa = "PaoTa";
		private static string LuZhang = "LuZhang";
		private static string MoFaTa = "MoFaTa";

		private static TowerLevelUpModule _instance;

		private TowerLevelUpView _root;

		private List<TowerLevelUpBean> _towerList = new List<TowerLevelUpBean>();

		private TowerLUTimeUpBean _timeUpBean;

		/// <summary>
		/// This stays empty until the first select. show then falls back to JianTa.
		/// </summary>
		private string _towerId = string.Empty;

		// 0 is the tower itself, 1 to 3 its skills.
		private int _fatherIndex;

		private Timer _timer;

		public TowerLevelUpModule()
		{
			init();
		}

		public static TowerLevelUpModule instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new TowerLevelUpModule();
				}
				return _instance;
			}
		}

		private void init()
		{
			initWindow("TowerLevelUpView");
			_root = (TowerLevelUpView)view;
			_root.layer = NUIInterface.MiddleLayer;
			_root.addEvent(_root.CloseButton, Events.MOUSE_CLICK, closeClick);
			_root.addEvent(_root.LevelUpButton, Events.MOUSE_CLICK, levelUpClick);
			_root.addEvent(_root.SpeedUpButton, Events.MOUSE_CLICK, speedUpClick);
			_root.addEvent(_root.JianTaBG, Events.MOUSE_CLICK, jianTaClick);
			_root.addEvent(_root.PaoTaBG, Events.MOUSE_CLICK, paoTaClick);
			_root.addEvent(_root.LuZhangBG, Events.MOUSE_CLICK, luZhangClick);
			_root.addEvent(_root.MoFaTaBG, Events.MOUSE_CLICK, moFaTaClick);
			_root.addEvent(_root.SkillOneBG, Events.MOUSE_CLICK, skillOneClick);
			_root.addEvent(_root.SkillTwoBG, Events.MOUSE_CLICK, skillTwoClick);
			_root.addEvent(_root.SkillThreeBG, Events.MOUSE_CLICK, skillThreeClick);
			// The timer ticks every 1000 ms. It runs only between show and hide.
			_timer = new Timer(1000, 0);
			_timer.addEventListener(Events.TIMER, timerHandler);
			hide();
			// Set after the first hide, which then hides at once instead of sliding out.
			animationShow = true;
		}

		public override void show()
		{
			base.show();
			// The last chosen tower is kept, but the view always goes back to the tower itself
			// (index 0).
			select(_towerId == string.Empty ? JianTa : _towerId, 0);
			_timer.start();
			// The query goes after select, so it carries the chosen towerId and fatherIndex.
			sendTower("query");
		}

		public override void hide()
		{
			base.hide();
			_timer.stop();
		}

		public void refreshTower(TowerRecvBean recvBean)
		{
			if(recvBean == null)
			{
				return;
			}
			// A reply without a list keeps the last known levels. The running level-up is always
			// replaced, and a null clears it.
			if(recvBean.towerLevelUpList != null)
			{
				_towerList = recvBean.towerLevelUpList;
			}
			_timeUpBean = recvBean.towerLUTimeUpBean;
			showTower();
		}

		private void select(string towerId, int fatherIndex)
		{
			_towerId = towerId;
			_fatherIndex = fatherIndex;
			showTower();
		}

		private TowerLevelUpBean getTower(string towerId, int fatherIndex)
		{
			for(int i = 0; i < _towerList.Count; i++)
			{
				TowerLevelUpBean bean = _towerList[i];
				if(bean != null && bean.towerId == towerId && bean.fatherIndex == fatherIndex)
				{
					return bean;
				}
			}
			return null;
		}

		/// <summary>
		/// This checks only the selected tower and ignores fatherIndex, so it is also true while
		/// one of its skills is shown. Times are in ms: with startTime 10000 and needTime 5000 it
		/// holds until 15000.
		/// </summary>
		private bool isLevelingUp
		{
			get
			{
				return _timeUpBean != null && _timeUpBean.towerId == _towerId
					&& _timeUpBean.startTime + _timeUpBean.needTime > TimeUtil.serverTimeMillis();
			}
		}

		private void showTower()
		{
			TowerLevelUpBean bean = getTower(_towerId, _fatherIndex);
			// A missing or non-positive level shows as level 1.
			int level = bean == null ? 1 : (bean.level <= 0 ? 1 : bean.level);
			TowerLevelXMLBean xmlBean = (TowerLevelXMLBean)GameData.towerXMLMap.get(_towerId + "_" + StringUtil.zeroPadding(level + string.Empty, 2));
			string name = xmlBean == null ? _towerId : xmlBean.name;
			_root.TitleLabel.text = name + " " + level + "级";
			_root.DescInfoLabel.text = xmlBean == null ? string.Empty : xmlBean.info;
			_root.Hp.text = bean == null ? "0" : bean.hp + string.Empty;
			_root.Hurt.text = bean == null ? "0" : bean.hurt + string.Empty;
			_root.Rang.text = bean == null ? "0" : bean.range + string.Empty;
			_root.Speed.text = bean == null ? "0" : bean.speed + string.Empty;
			// Without a server bean, the price comes from the config row.
			_root.Money.text = bean == null ? (xmlBean == null ? "0" : xmlBean.money + string.Empty) : bean.money + string.Empty;
			if(isLevelingUp)
			{
				GameObjectUtil.hide(_root.LevelUpButton.gameObject);
				GameObjectUtil.show(_root.SpeedUpButton.gameObject);
			}
			else
			{
				GameObjectUtil.show(_root.LevelUpButton.gameObject);
				GameObjectUtil.hide(_root.SpeedUpButton.gameObject);
			}
			refreshTime();
		}

		private void refreshTime()
		{
			if(isLevelingUp)
			{
				_root.TimeUpLabel.text = TimeUtil.compareTimeTwo(_timeUpBean.startTime, _timeUpBean.needTime);
				_root.Timer.text = _root.TimeUpLabel.text;
			}
			else
			{
				_root.TimeUpLabel.text = string.Empty;
				_root.Timer.text = string.Empty;
			}
		}

		private void timerHandler(Events evt)
		{
			// The label's text is the only record of the last tick's state, so it must be read
			// before refreshTime changes it.
			bool wasLevelingUp = _root.TimeUpLabel.text != string.Empty;
			refreshTime();
			// The level-up just ended: its new level is asked for.
			if(wasLevelingUp && !isLevelingUp)
			{
				showTower();
				sendTower("query");
			}
		}

		private void sendTower(string handler)
		{
			TowerQuerySendBean bean = new TowerQuerySendBean();
			bean.cmd = "towerHandler";
			bean.handler = handler;
			bean.towerId = _towerId;
			bean.fatherIndex = _fatherIndex;
			send(bean);
		}

		private void levelUpClick(Events evt)
		{
			// Unlike isLevelingUp, this check covers any tower, so only one level-up can run at a
			// time.
			if(_timeUpBean != null && _timeUpBean.startTime + _timeUpBean.needTime > TimeUtil.serverTimeMillis())
			{
				PushMessageModule.instance.alert("已有塔在升级中");
				return;
			}
			TowerLevelUpBean bean = getTower(_towerId, _fatherIndex);
			// When the list has no bean, the gold check is skipped and the server decides.
			if(bean != null && GameData.mainRole.goldMoney < bean.money)
			{
				PushMessageModule.instance.alert("金币不足");
				return;
			}
			sendTower("levelUp");
		}

		private void speedUpClick(Events evt)
		{
			if(isLevelingUp)
			{
				sendTower("speedUp");
			}
		}

		private void jianTaClick(Events evt)
		{
			select(JianTa, 0);
		}

		private void paoTaClick(Events evt)
		{
			select(PaoTa, 0);
		}

		private void luZhangClick(Events evt)
		{
			select(LuZhang, 0);
		}

		private void moFaTaClick(Events evt)
		{
			select(MoFaTa, 0);
		}

		/// <summary>
		/// The skill buttons keep the current tower and change only the index.
		/// </summary>
		private void skillOneClick(Events evt)
		{
			select(_towerId, 1);
		}

		private void skillTwoClick(Events evt)
		{
			select(_towerId, 2);
		}

		private void skillThreeClick(Events evt)
		{
			select(_towerId, 3);
		}

		private void closeClick(Events evt)
		{
			hide();
		}
	}
}
