using UnityEngine;

namespace VelteLix
{
	// The small OK/Cancel pop-up of the city editor (placing a new building). Its buttons raise
	// CONFIRM_SELECT with "select" ("Y" or "N") and "go", the object it was opened for.
	public class PushConfirmModule : ModuleInterfaceNGUI
	{
		private static PushConfirmModule _instance;

		private PushConfirmView _root;

		private GameObject _targetGo;

		public PushConfirmModule()
		{
			init();
		}

		public static PushConfirmModule instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new PushConfirmModule();
				}
				return _instance;
			}
		}

		private void init()
		{
			initWindow("PushConfirmView");
			_root = (PushConfirmView)view;
			_root.layer = NUIInterface.MiddleLayer + 1;
			_root.addEvent(_root.OkButton, Events.MOUSE_CLICK, okClick);
			_root.addEvent(_root.CancelButton, Events.MOUSE_CLICK, cancelClick);
			hide();
		}

		// An empty text keeps the label's own question.
		public void openWindow(string text, GameObject go)
		{
			_targetGo = go;
			showNoSetCamera();
			text = StringUtil.chgSpace(text);
			if(text != string.Empty)
			{
				_root.AlertLabel.text = text;
			}
		}

		public void closeWindow()
		{
			if(isShow)
			{
				hide();
			}
			_targetGo = null;
		}

		private void okClick(Events evt)
		{
			select("Y");
		}

		private void cancelClick(Events evt)
		{
			select("N");
		}

		private void select(string answer)
		{
			Events evt = new Events();
			evt.type = Events.CONFIRM_SELECT;
			evt.data.put("select", answer);
			evt.data.put("go", _targetGo);
			closeWindow();
			dispatch(evt);
		}
	}
}
