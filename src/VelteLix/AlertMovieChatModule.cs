using UnityEngine;

namespace VelteLix
{
	// A line of talk shown as in a film: the speaking role stands in the play panel and the text
	// below it. A click, once clickEnabled, raises ALERT_EVENT; the box closes itself on that
	// click unless the caller asked to close it.
	public class AlertMovieChatModule : ModuleInterfaceNGUI
	{
		private static AlertMovieChatModule _instance;

		private AlertMovieChatView _root;

		private Role _role;

		private bool _clickEnabled = true;

		private bool _clickClose = true;

		public AlertMovieChatModule()
		{
			init();
		}

		public static AlertMovieChatModule instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new AlertMovieChatModule();
				}
				return _instance;
			}
		}

		private void init()
		{
			initWindow("AlertMovieChatView");
			_root = (AlertMovieChatView)view;
			_root.layer = NUIInterface.AlertLayer - 2;
			_root.addEvent(_root.BG, Events.MOUSE_CLICK, bgClick);
			_root.addEvent(_root.PlayBG, Events.MOUSE_CLICK, bgClick);
			hide();
		}

		// While false, clicks are ignored, so the text cannot be dismissed yet.
		public bool clickEnabled
		{
			get
			{
				return _clickEnabled;
			}
			set
			{
				_clickEnabled = value;
			}
		}

		public void alert(string msg, Role role, bool clickClose = true)
		{
			alert(msg, role == null ? string.Empty : role.libraryName, clickClose);
		}

		public void alert(string msg, string roleLibraryName, bool clickClose = true)
		{
			_clickClose = clickClose;
			_clickEnabled = true;
			show();
			_root.AlertText.text = StringUtil.chgSpace(msg);
			showRole(StringUtil.chgSpace(roleLibraryName));
		}

		public void close()
		{
			hide();
		}

		public override void hide()
		{
			base.hide();
			freeRole();
		}

		// The speaker is built from its library like the role screen builds its model; with no
		// library, or none in the role table, the play panel stays empty.
		private void showRole(string libraryName)
		{
			freeRole();
			if(libraryName == string.Empty || GameData.roleXMLMap.get(libraryName) == null)
			{
				GameObjectUtil.hide(_root.PlayPanel.gameObject);
				return;
			}
			GameObjectUtil.show(_root.PlayPanel.gameObject);
			_role = new Role(libraryName, GameData.MainUICameraContainer, null, false);
			_role.groupName = GameConstants.defence;
			_role.sprite.show();
			_role.sprite.unityGO.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
			_role.start();
			GameObjectUtil.changeLayer(_role.sprite.unityGO, GameConstants.screenRenderLayer);
		}

		private void freeRole()
		{
			if(_role != null)
			{
				_role.free();
				_role = null;
			}
		}

		private void bgClick(Events evt)
		{
			if(!_clickEnabled)
			{
				return;
			}
			if(_clickClose)
			{
				close();
			}
			Events alertEvt = new Events();
			alertEvt.type = Events.ALERT_EVENT;
			dispatch(alertEvt);
		}
	}
}
