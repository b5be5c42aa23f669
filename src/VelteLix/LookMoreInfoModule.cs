using UnityEngine;

namespace VelteLix
{
	// The box that shows more about a city building (its level and income); it opens the look
	// window, ChaKanView, and a click on it closes it.
	public class LookMoreInfoModule : ModuleInterfaceNGUI
	{
		private static LookMoreInfoModule _instance;

		private ChaKanView _root;

		public LookMoreInfoModule()
		{
			init();
		}

		public static LookMoreInfoModule instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new LookMoreInfoModule();
				}
				return _instance;
			}
		}

		private void init()
		{
			initWindow("ChaKanView");
			_root = (ChaKanView)view;
			_root.layer = NUIInterface.AlertLayer - 1;
			_root.addEvent(_root.BG, Events.MOUSE_CLICK, closeClick);
			_root.addEvent(_root.WindowBG, Events.MOUSE_CLICK, closeClick);
			hide();
		}

		public void alert(string content)
		{
			show();
			_root.MessageText.text = StringUtil.chgSpace(content);
		}

		private void closeClick(Events evt)
		{
			hide();
		}
	}
}
