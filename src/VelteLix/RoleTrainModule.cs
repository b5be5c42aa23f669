using UnityEngine;

namespace VelteLix
{
	// Hero training: the player sets the hours (1 to 24) and pays diamonds for the exp that the
	// training gives; the exp gathers in the exp pool and is collected with the receive button.
	// Every order is "train" with its handler (queryTrain, sartTrain, stopTrain, expRecv); the
	// reply, through TrainAction, calls queryTrainBack with the training state.
	public class RoleTrainModule : ModuleInterfaceNGUI
	{
		private static RoleTrainModule _instance;

		private static int _minHours = 1;

		private static int _maxHours = 24;

		private static int _diamondPerHour = 10;

		// Exp per hour for each level of the main role.
		private static int _expPerHourLevel = 20;

		private RoleTrainView _root;

		private HeroTrainBean _trainBean;

		private int _hours = 1;

		private Timer _timer;

		public RoleTrainModule()
		{
			init();
		}

		public static RoleTrainModule instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new RoleTrainModule();
				}
				return _instance;
			}
		}

		private void init()
		{
			initWindow("RoleTrainView");
			_root = (RoleTrainView)view;
			_root.layer = NUIInterface.MiddleLayer;
			_root.addEvent(_root.CloseTrainButton, Events.MOUSE_CLICK, closeClick);
			_root.addEvent(_root.AddTrainTimeButton, Events.MOUSE_CLICK, addTimeClick);
			_root.addEvent(_root.DelTrainTimeButton, Events.MOUSE_CLICK, delTimeClick);
			_root.addEvent(_root.HighLevelTrainStartButton, Events.MOUSE_CLICK, startClick);
			_root.addEvent(_root.HighLevelTrainStopButton, Events.MOUSE_CLICK, stopClick);
			_root.addEvent(_root.ExpRecvButton, Events.MOUSE_CLICK, expRecvClick);
			_timer = new Timer(1000, 0);
			_timer.addEventListener(Events.TIMER, timerHandler);
			hide();
			// Set after the first hide, which then hides at once instead of sliding out.
			animationShow = true;
		}

		public override void show()
		{
			base.show();
			refreshTrain();
			// The countdown label updates once a second, and only while the window is shown.
			_timer.start();
			// The window first shows the local state, and the query reply then refreshes it
			// through queryTrainBack.
			sendTrain("queryTrain");
		}

		public override void hide()
		{
			base.hide();
			_timer.stop();
		}

		public void queryTrainBack(HeroTrainBean trainBean)
		{
			_trainBean = trainBean;
			// Only a running training replaces the picked hours with its own. Otherwise the
			// player's choice stays.
			if(isTraining)
			{
				_hours = _trainBean.timeSpace;
			}
			refreshTrain();
		}

		private bool isTraining
		{
			get
			{
				// A positive systemTime marks a running training. Zero or below means idle.
				return _trainBean != null && _trainBean.systemTime > 0;
			}
		}

		private int needDiamond
		{
			get
			{
				// For example, 5 hours cost 5 * 10 = 50 diamonds.
				return _hours * _diamondPerHour;
			}
		}

		private int gainExp
		{
			get
			{
				// A level of 0 or below counts as 1. For example, 5 hours at level 3 give 5 * 20 *
				// 3 = 300 exp.
				int level = GameData.mainRole.level <= 0 ? 1 : GameData.mainRole.level;
				return _hours * _expPerHourLevel * level;
			}
		}

		private void refreshTrain()
		{
			bool training = isTraining;
			if(training)
			{
				GameObjectUtil.hide(_root.HighLevelTrainStartButton.gameObject);
				GameObjectUtil.show(_root.HighLevelTrainStopButton.gameObject);
				// While training, cost and exp come from the server's record, not from the hours
				// now set.
				_root.HightLevelTrainMoney.text = _trainBean.needDiamond + string.Empty;
				_root.HightLevelTrainExp.text = _trainBean.gainExp + string.Empty;
			}
			else
			{
				GameObjectUtil.show(_root.HighLevelTrainStartButton.gameObject);
				GameObjectUtil.hide(_root.HighLevelTrainStopButton.gameObject);
				_root.HightLevelTrainMoney.text = needDiamond + string.Empty;
				_root.HightLevelTrainExp.text = gainExp + string.Empty;
			}
			_root.SetTrainTime.label.text = _hours + string.Empty;
			_root.SetTrainTimeText.text = _hours + "小时";
			_root.HightLevelTrainLabel.text = training ? "训练中" : "高级训练";
			_root.HightLevelTrainExpLabel.text = "经验池:" + GameData.mainRole.expPool;
			if(GameData.mainRole.expPool > 0)
			{
				GameObjectUtil.show(_root.ExpRecvButton.gameObject);
			}
			else
			{
				GameObjectUtil.hide(_root.ExpRecvButton.gameObject);
			}
			refreshTime();
		}

		private void refreshTime()
		{
			if(isTraining)
			{
				// Converts hours to ms at 3600000 per hour, so 2 hours span 7200000 ms.
				_root.TimeUpLabel.text = TimeUtil.compareTimeTwo(_trainBean.systemTime, _trainBean.timeSpace * 3600000L);
			}
			else
			{
				_root.TimeUpLabel.text = string.Empty;
			}
		}

		private void timerHandler(Events evt)
		{
			refreshTime();
		}

		private void sendTrain(string handler)
		{
			// Every handler, the query included, sends the current hours, cost, exp and server
			// time.
			TrainSendBean bean = new TrainSendBean();
			bean.cmd = "train";
			bean.handler = handler;
			bean.timeSpace = _hours;
			bean.needDiamond = needDiamond;
			bean.gainExp = gainExp;
			bean.systemTime = TimeUtil.serverTimeMillis();
			send(bean);
		}

		private void addTimeClick(Events evt)
		{
			changeHours(1);
		}

		private void delTimeClick(Events evt)
		{
			changeHours(-1);
		}

		private void changeHours(int step)
		{
			// The hours are locked while a training runs.
			if(isTraining)
			{
				return;
			}
			// Hours stay between 1 and 24, and clicks past either end change nothing.
			_hours = Mathf.Clamp(_hours + step, _minHours, _maxHours);
			refreshTrain();
		}

		private void startClick(Events evt)
		{
			if(isTraining)
			{
				return;
			}
			if(GameData.mainRole.diamondMoney < needDiamond)
			{
				PushMessageModule.instance.alert("钻石不足");
				return;
			}
			sendTrain("sartTrain");
		}

		private void stopClick(Events evt)
		{
			if(isTraining)
			{
				sendTrain("stopTrain");
			}
		}

		private void expRecvClick(Events evt)
		{
			if(GameData.mainRole.expPool > 0)
			{
				sendTrain("expRecv");
			}
		}

		private void closeClick(Events evt)
		{
			hide();
		}
	}
}
