using UnityEngine;

namespace VelteLix
{
	// The backdrop shown behind a window that does not fill the screen. setNoFillScreenWindow shows
	// it, places its root just behind that window and records the window, whose hide hides it again.
	public class WinBGModule : ModuleInterfaceNGUI
	{
		private static WinBGModule _instance;

		private WindowBGView _root;

		private GameObject _showViewRoot;

		public WinBGModule()
		{
			init();
		}

		public static WinBGModule instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new WinBGModule();
				}
				return _instance;
			}
		}

		private void init()
		{
			initWindow("WindowBGView");
			_root = (WindowBGView)view;
			hide();
		}

		// The window that the backdrop stands behind now.
		public GameObject showViewRoot
		{
			get
			{
				return _showViewRoot;
			}
			set
			{
				_showViewRoot = value;
			}
		}

		public GameObject root
		{
			get
			{
				if(_root == null)
				{
					return null;
				}
				return _root.gameObject;
			}
		}

		public override void show()
		{
			base.show();
		}

		public override void hide()
		{
			base.hide();
			_showViewRoot = null;
		}
	}
}
