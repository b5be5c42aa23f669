/*
 * Singleton wait overlay on the top layer, limited by a 10000 timer. The first show opens it and
 * starts the timer, and a repeated show while it is open only resets the timer. When the timer
 * fires or hide is called, the overlay closes and the timer stops. Reply handlers such as
 * AttackCity call hide when the reply arrives.
 */
namespace VelteLix
{
	using UnityEngine;
	
	public class WaitingModule : ModuleInterfaceNGUI
	{
		private static WaitingModule _instance;
		
		private Timer _timer;
		
		private WaitingView _root;
		public WaitingModule()
		{
			init();
		}
		public static WaitingModule instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new WaitingModule();
				}
				return _instance;
			}
		}
		
		
		private void init()
		{
			initWindow("WaitingView");
			_timer = new Timer(10000, 0);
			_timer.addEventListener(Events.TIMER, timerHandler);
		    _root = (WaitingView)view;
			_root.layer = NUIInterface.TopLayer;
		}
		
		private void timerHandler(Events evt)
		{
			_timer.stop();
			hide();
		}
		
		public override void show()
		{
			if(isShow == false)
			{
				base.showNoSetCamera();
				_timer.start();
			}
			else
			{
				_timer.reset();
			}
		}
		
		public override void hide()
		{
			base.hide();
			_timer.stop();
		}
	}
}
