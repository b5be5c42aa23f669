using UnityEngine;

namespace VelteLix
{
	// The message box on the alert layer. alert shows one button; confirm shows Yes and No. Either
	// button closes it and raises ALERT_EVENT with "button" ("Y" or "N") and the "data" given to
	// confirm, then calls the method given for that button.
	public class AlertModule : ModuleInterfaceNGUI
	{
		private static AlertModule _instance;

		private AlertView _root;

		private object _data;

		private Dispatcher.Method _yesMethod;

		private Dispatcher.Method _noMethod;

		public AlertModule()
		{
			init();
		}

		public static AlertModule instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new AlertModule();
				}
				return _instance;
			}
		}

		private void init()
		{
			initWindow("AlertView");
			_root = (AlertView)view;
			_root.layer = NUIInterface.AlertLayer;
			_root.addEvent(_root.YesButton, Events.MOUSE_CLICK, yesClick);
			_root.addEvent(_root.NoButton, Events.MOUSE_CLICK, noClick);
			hide();
		}

		public void alert(string text)
		{
			open(text, null, null, null, false);
		}

		public void confirm(string text, object data)
		{
			open(text, data, null, null, true);
		}

		public void confirm(string text, Dispatcher.Method yesMethod)
		{
			open(text, null, yesMethod, null, true);
		}

		public void confirm(string text, Dispatcher.Method yesMethod, Dispatcher.Method noMethod)
		{
			open(text, null, yesMethod, noMethod, true);
		}

		private void open(string text, object data, Dispatcher.Method yesMethod, Dispatcher.Method noMethod, bool hasNoButton)
		{
			_data = data;
			_yesMethod = yesMethod;
			_noMethod = noMethod;
			show();
			_root.AlertText.text = StringUtil.chgSpace(text);
			GameObjectUtil.show(_root.YesButton.gameObject);
			if(hasNoButton)
			{
				GameObjectUtil.show(_root.NoButton.gameObject);
			}
			else
			{
				GameObjectUtil.hide(_root.NoButton.gameObject);
			}
		}

		private void yesClick(Events evt)
		{
			answer("Y", _yesMethod);
		}

		private void noClick(Events evt)
		{
			answer("N", _noMethod);
		}

		private void answer(string button, Dispatcher.Method method)
		{
			Events evt = new Events();
			evt.type = Events.ALERT_EVENT;
			evt.data.put("button", button);
			evt.data.put("data", _data);
			_data = null;
			_yesMethod = null;
			_noMethod = null;
			hide();
			dispatch(evt);
			if(method != null)
			{
				method(evt);
			}
		}
	}
}
